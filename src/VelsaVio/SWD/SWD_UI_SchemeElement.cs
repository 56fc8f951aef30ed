namespace VelsaVio.SWD
{
	/// <summary>
	/// A text element that holds a scheme's JSON; clicked in view mode it loads the scheme.
	/// </summary>
	public class SWD_UI_SchemeElement : SWD_UI_TextElement
	{
		public string Scheme;
	}
}
