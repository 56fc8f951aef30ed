using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.SWD
{
	/// <summary>
	/// The panel that edits a text element: Set opens it with the element's text, Apply writes the
	/// text back and closes it.
	/// </summary>
	public class SWD_TextEditor : MonoBehaviour
	{
		public static SWD_TextEditor Instance { get; private set; }

		public InputField Input;

		private SWD_UI_TextElement _element;

		void Awake()
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		public void Set(SWD_UI_TextElement element)
		{
			_element = element;
			gameObject.SetActive(true);
			Input.text = element.Text;
		}

		public void Apply()
		{
			if (_element != null)
				_element.Text = Input.text;
			_element = null;
			gameObject.SetActive(false);
		}
	}
}
