/*
 * A click on this swatch passes its Image color to the Color_Picker above it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VelsaVio.UI
{
	public class ColorPickerColor : MonoBehaviour, IPointerClickHandler
	{
		public void OnPointerClick (PointerEventData eventData)
		{
			GetComponentInParent<Color_Picker>().SetColor(GetComponent<Image>().color);
		}
	}
}
