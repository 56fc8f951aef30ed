/*
 * Row of the saved-document list: Init sets the child Text label and, when a UI_Highlight is
 * present, its base colour, and a pointer click or the remove button each raise an event with the
 * row as sender.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DocumentListItem : MonoBehaviour, IPointerClickHandler
{
	public event EventHandler<EventArgs> ClickEvent;
	public event EventHandler<EventArgs> RemoveEvent;

	public string Label
	{
		get { return GetComponentInChildren<Text>().text; }
	}

	public void Init(string Label, Color color)
	{
		GetComponentInChildren<Text>().text = Label;
        var h = GetComponent<UI_Highlight>();

        if (h != null)
        {
            h.BaseColor = color;
            h.Refresh();
        }
    }

	public void OnPointerClick(PointerEventData eventData)
	{
		if (ClickEvent != null)
			ClickEvent(this, EventArgs.Empty);
	}

	public void OnRemoveClick()
	{
		if (RemoveEvent != null)
			RemoveEvent(this, EventArgs.Empty);
	}
}
