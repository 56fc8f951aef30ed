// Stand-in for the Unity engine: the UI widgets, the event system and UnityEvent. Nothing is drawn;
// a widget is over the pointer when its RectTransform holds the pointer's screen position.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> _calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { _calls.Add(call); }
		public void RemoveListener(UnityAction call) { _calls.Remove(call); }
		public void Invoke() { foreach (var c in _calls.ToList()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (var c in _calls.ToList()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable() { current = this; }

		/// <summary>True when an active graphic that takes raycasts holds the pointer.</summary>
		public bool IsPointerOverGameObject()
		{
			Vector2 p = Input.mousePosition;
			return EngineHost.Hierarchy(false).SelectMany(g => g.GetComponents<UI.Graphic>())
				.Any(g => g.enabled && g.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, p));
		}
	}


	public class PointerEventData { }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class InputField : UIBehaviour
	{
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();

		public string text
		{
			get { return m_Text; }
			set
			{
				// Unity's setter also raises onValueChanged and applies the character limit; this
				// only stores the text.
				m_Text = value ?? "";
			}
		}
	}

	public class Slider : UIBehaviour
	{
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public int constraintCount = 2;
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
