using VelsaVio.UI;

namespace VelsaVio.SWD
{
	/// <summary>
	/// The document panel. Its child SWDocumentEditor holds the elements; a scheme clicked in view
	/// mode is loaded into the simulator and the panel closes.
	/// </summary>
	public class SWDEditorView : UI_View
	{
		public static SWDEditorView Instance { get; private set; }

		protected override void OnUiInit()
		{
			Instance = this;
		}

		public void ShowDocument(string swd)
		{
			Open();
			SWDocumentEditor.Instance.ShowDocument(swd);
		}

		public void NewDocument()
		{
			Open();
			SWDocumentEditor.Instance.EditDocument();
		}

		/// <summary>
		/// Edits the document written in the editor's code field.
		/// </summary>
		public void EditCode()
		{
			Open();
			string swd = SWDocumentEditor.Instance.Code.text;
			SWDocumentEditor.Instance.EditDocument(string.IsNullOrEmpty(swd) ? null : swd);
		}

		private void Open()
		{
			// Hiding first re-enables the editor, whose OnEnable clears the last title. The editor
			// wakes on the first Show, so it is subscribed here.
			Hide();
			Show();
			SWDocumentEditor.Instance.LoadScheme -= OnLoadScheme;
			SWDocumentEditor.Instance.LoadScheme += OnLoadScheme;
		}

		private void OnLoadScheme(object sender, LoadSchemeEventData e)
		{
			ActionSequence.Instance.Load(e.Scheme);
			Hide();
		}

		protected override void OnPortrait()
		{
		}

		protected override void OnLandscape()
		{
		}
	}
}
