/*
 * Wraps a document element's Text component: Text reads and writes it directly, and Align stores a
 * code and sets upper left, centre or right for 0, 1 or 2, with any other code giving left.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.SWD
{
	public class SWD_UI_TextElement : SWD_ElementBase
	{
		public Text TextObject;

		private int _align;

		public string Text
		{
			get { return TextObject.text; }
			set { TextObject.text = value; }
		}

		public int Align
		{
			get { return _align; }
			set { SetAlign(value); }
		}

		/// <summary>
		/// 0 left, 1 centre, 2 right.
		/// </summary>
		public void SetAlign(int align)
		{
			_align = align;
			TextObject.alignment = align == 1 ? TextAnchor.UpperCenter : (align == 2 ? TextAnchor.UpperRight : TextAnchor.UpperLeft);
		}
	}
}
