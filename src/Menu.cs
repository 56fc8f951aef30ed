using UnityEngine;

public class Menu : MonoBehaviour
{
	private void Update()
	{
		// Any release outside this rect, tested at the screen pointer, closes the parent menu.
		if (VelsaVio.InputController.Input_End() && !RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition))
			transform.parent.gameObject.SetActive(false);
	}
}
