using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives the Image on this object its base colour, e.g. the stripe of a list row.
/// </summary>
public class UI_Highlight : MonoBehaviour
{
	public Color BaseColor = Color.white;

	public void Refresh()
	{
		GetComponent<Image>().color = BaseColor;
	}
}
