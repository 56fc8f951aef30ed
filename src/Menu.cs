using UnityEngine;

public class Menu : MonoBehaviour
{
	private void Update()
	{
		// Any release outside this rect closes the parent menu; InputPosition is in world space
		// but is tested as a screen point.
		if (VelsaVio.InputController.Input_End() && !RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, VelsaVio.InputController.InputPosition))
			transform.parent.gameObject.SetActive(false);
	}
}
