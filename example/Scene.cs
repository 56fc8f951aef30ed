// The scene, built as the Unity scene would hold it: the example plays the engine's part here.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelsaVio;
using VelsaVio.SWD;
using VelsaVio.UI;

namespace Example
{
	public static class Scene
	{
		/// <summary>Objects are made inactive and woken together once every inspector field is set.</summary>
		public static void Build()
		{
			var camera = Root("Main Camera");
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>().orthographicSize = 1.5f;

			Root("EventSystem").AddComponent<EventSystem>();

			var canvas = Root("Canvas");
			canvas.AddComponent<RectTransform>();
			var undo = UI("UndoButton", canvas, 30, 450, 50, 50);
			var selectionTools = UI("SelectionTools", canvas, 400, 20, 240, 40);
			selectionTools.SetActive(false);

			var main = Root("Main");
			// The input controller runs first, so the pointer's world position is current in Main.
			main.AddComponent<InputController>();
			main.AddComponent<Main>().SelectionTools = selectionTools;
			main.AddComponent<ActionSequence>().UndoBtn = undo;

			var library = UI("ComponentLibrary", canvas, 400, 240, 800, 480).AddComponent<ComponentLibrary>();
			library.Container = UI("Components", library.gameObject, 400, 240, 0, 0, false).AddComponent<GridLayoutGroup>();

			var storage = UI("DocumentStorage", canvas, 400, 240, 800, 480).AddComponent<DocumentStorage>();
			storage.DocumentList = UI("List", storage.gameObject, 400, 240, 0, 0, false).transform;
			storage.Item = Resources.Load<GameObject>("UI/DocumentListItem").GetComponent<DocumentListItem>();
			storage.InputName = UI("Name", storage.gameObject, 400, 450, 300, 30).AddComponent<InputField>();

			var confirm = UI("ConfirmDialog", canvas, 400, 240, 300, 150).AddComponent<ConfirmDialog>();
			confirm.TextObject = UI("Text", confirm.gameObject, 400, 260, 0, 0, false).AddComponent<Text>();
			confirm.ConfirmBtnTextObject = UI("ConfirmText", confirm.gameObject, 400, 200, 0, 0, false).AddComponent<Text>();

			var colors = UI("Color_Picker", canvas, 400, 240, 200, 60).AddComponent<Color_Picker>();
			foreach (var c in new[] { Color.red, Color.green, Color.blue, Color.yellow })
			{
				var swatch = UI("Swatch", colors.gameObject, 0, 0, 40, 40);
				swatch.GetComponent<Image>().color = c;
				swatch.AddComponent<ColorPickerColor>();
			}
			UI("Frequency_Picker", canvas, 400, 240, 200, 60).AddComponent<Frequency_Picker>();
			var analog = UI("AnalogFrequencyPicker", canvas, 400, 240, 200, 60).AddComponent<AnalogFrequencyPicker>();
			analog.FrequencySlider = UI("Slider", analog.gameObject, 0, 0, 180, 20, false).AddComponent<Slider>();
			analog.FrequencySlider.minValue = 20;
			analog.FrequencySlider.maxValue = 2000;
			analog.FrequencySlider.wholeNumbers = true;
			analog.FrequencySlider.onValueChanged.AddListener(v => analog.SetFrequency());
			analog.Frequency = UI("Frequency", analog.gameObject, 0, 0, 0, 0, false).AddComponent<Text>();

			var evaluator = UI("BooleanEvaluator", canvas, 400, 240, 800, 480).AddComponent<VelsaVio.UI.BooleanEvaluator>();
			evaluator.Expression = UI("Expression", evaluator.gameObject, 400, 450, 0, 0, false).AddComponent<Text>();
			evaluator.Controls = UI("Controls", evaluator.gameObject, 400, 200, 0, 0, false);
			evaluator.Table = UI("Table", evaluator.gameObject, 400, 200, 0, 0, false);
			evaluator.TruthTable = UI("TruthTable", evaluator.Table, 400, 200, 0, 0, false).AddComponent<Text>();
			evaluator.Table.SetActive(false);

			var view = UI("SWDEditorView", canvas, 400, 240, 800, 480).AddComponent<SWDEditorView>();
			var editor = UI("Document", view.gameObject, 400, 240, 0, 0, false).AddComponent<SWDocumentEditor>();
			editor.TitlePlaceholder = UI("Title", view.gameObject, 400, 460, 0, 0, false).transform;
			editor.Code = UI("Code", view.gameObject, 400, 20, 0, 0, false).AddComponent<InputField>();
			editor.UrlInput = UI("Url", view.gameObject, 400, 40, 0, 0, false).AddComponent<InputField>();
			editor.TextTools = UI("TextTools", view.gameObject, 400, 60, 0, 0, false);
			editor.TextTools.SetActive(false);
			editor.TextElementPrefab = Resources.Load<GameObject>("UI/TextElement").GetComponent<SWD_UI_TextElement>();
			editor.SchemeElementPrefab = Resources.Load<GameObject>("UI/SchemeElement").GetComponent<SWD_UI_SchemeElement>();
			editor.ImageElementPrefab = Resources.Load<GameObject>("UI/ImageElement").GetComponent<SWD_UI_ImageElement>();
			var textEditor = UI("SWD_TextEditor", canvas, 400, 240, 400, 200).AddComponent<SWD_TextEditor>();
			textEditor.Input = UI("Input", textEditor.gameObject, 400, 240, 0, 0, false).AddComponent<InputField>();

			var png = UI("SaveToPng", canvas, 400, 240, 800, 480).AddComponent<SaveToPng>();
			png.Watermark = new Texture2D(64, 16);
			png.Screenshot = UI("Screenshot", png.gameObject, 400, 240, 0, 0, false).AddComponent<Image>();

			var menuPanel = UI("MenuPanel", canvas, 400, 240, 0, 0, false);
			UI("Menu", menuPanel, 100, 240, 200, 480).AddComponent<Menu>();
			menuPanel.SetActive(false);

			Root("Ads").AddComponent<AdmobVNTIS>();
			Root("Interstitial").AddComponent<AdmobVNTIS_Interstitial>();
			foreach (var t in new[] { typeof(clickToHideBanner), typeof(clickToShowBanner), typeof(clickToShowMargin),
				typeof(clickToShowMarginAndThenAlign), typeof(clickToShowRules), typeof(clicktoloadinterstitial) })
				Root(t.Name).AddComponent(t);

			foreach (var root in _roots) root.SetActive(true);
			_roots.Clear();
		}

		static readonly System.Collections.Generic.List<GameObject> _roots = new System.Collections.Generic.List<GameObject>();

		static GameObject Root(string name)
		{
			var g = new GameObject(name);
			g.SetActive(false);
			_roots.Add(g);
			return g;
		}

		/// <summary>A UI object at a screen rectangle; with an Image it takes the pointer while shown.</summary>
		static GameObject UI(string name, GameObject parent, float x, float y, float w, float h, bool image = true)
		{
			var g = new GameObject(name);
			var rect = g.AddComponent<RectTransform>();
			rect.SetParent(parent.transform);
			rect.position = new Vector3(x, y, 0);
			rect.sizeDelta = new Vector2(w, h);
			if (image) g.AddComponent<Image>();
			return g;
		}
	}
}
