/*
 * Library entry that shows a component's label and picture, and fires CreateElementEvent once the
 * pointer has been held on it for more than 0.4 seconds. Init shows the info button only when a
 * help document name is given, and ShowInfo opens that document from the HelpCenter resources.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VelsaVio.SWD;

namespace VelsaVio.UI
{
	public class ComponentLibraryHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public Text Label;
		public Image Info;
		private float _clickTime = 0.0f;
		private bool _pressed = false;

		private string _swd;

		private Image _img;

		public event EventHandler<EventArgs> CreateElementEvent;

		public string Prefab { get; set; }

		public ComponentType Type { get; private set; }

		void Awake()
		{
			_img = GetComponent<Image>();
		}

		public void Init(ComponentType type, string label, Sprite pict, string swd = null)
		{
			Type = type;
			Label.text = label;
			_img.sprite = pict;
			_swd = swd;

			if (swd == null)
				Info.gameObject.SetActive(false);
			else
				Info.gameObject.SetActive(true);
		}

		public void ShowInfo()
		{
			SWDEditorView.Instance.ShowDocument(Resources.Load<TextAsset>("HelpCenter/" + _swd).text);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_clickTime = Time.time;
			_pressed = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_clickTime = 0;
			_pressed = false;
		}

		void Update()
		{
			if (_pressed && Time.time - _clickTime > 0.4f)
			{
				// The flag is cleared before the event is raised, so one long press creates one
				// element; releasing earlier fires nothing.
				_pressed = false;

				if (CreateElementEvent != null)
					CreateElementEvent(this, EventArgs.Empty);
			}
		}
	}
}
