using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VelsaVio.SWD
{
	/// <summary>
	/// One element of a document. Its root Image is the background, tinted while it is selected.
	/// </summary>
	public class SWD_ElementBase : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>
		/// The saved place in the document; only set by SWDocumentEditor.Load.
		/// </summary>
		public int Index { get; set; }

		public void OnPointerClick(PointerEventData eventData)
		{
			SWDocumentEditor.Instance.SetActiveElement(this);
		}

		public void SetHighlight(bool highlight)
		{
			GetComponent<Image>().color = highlight ? new Color(1f, 0.85f, 0.4f, 0.5f) : new Color(1f, 1f, 1f, 0f);
		}

		public void Remove()
		{
			Destroy(gameObject);
		}
	}
}
