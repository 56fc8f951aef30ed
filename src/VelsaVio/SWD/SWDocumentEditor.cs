/*
 * Edits or displays a document whose text, image and scheme elements are children of this object,
 * with the title held under TitlePlaceholder. EditDocument and ShowDocument set the mode and call
 * Load, which rebuilds the children from JSON and puts them back in their saved order. Save walks
 * the same hierarchy and writes JSON into Code. In edit mode a click selects an element for the
 * text, move and remove tools; in view mode a click on a scheme element raises LoadScheme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VelsaVio.UI;

namespace VelsaVio.SWD
{
	public class SWDocumentEditor : MonoBehaviour
	{
		public static SWDocumentEditor Instance
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Set only by SetActiveElement in edit mode and cleared by RemoveActiveElement; the tool
		/// methods do nothing while it is null or of another element type.
		/// </summary>
		public SWD_ElementBase ActiveElement
		{
			get;
			private set;
		}

		public InputField Code;
		public SWD_UI_TextElement TextElementPrefab;
		public SWD_UI_SchemeElement SchemeElementPrefab;
		public SWD_UI_ImageElement ImageElementPrefab;
		public InputField UrlInput;

		/// <summary>
		/// Shown only while a plain text element is selected in edit mode.
		/// </summary>
		public GameObject TextTools;

		/// <summary>
		/// Parent of the title, the text element saved with index 0: Load puts it here and Save
		/// lists it first.
		/// </summary>
		public Transform TitlePlaceholder;

		private void Awake()
		{
			Instance = this;
		}

		void OnEnable()
		{
			// The first entry is TitlePlaceholder itself, so a count above 1 means a title exists;
			// that entry is dropped and only the objects beneath it are destroyed.
			List<Transform> title = TitlePlaceholder.GetComponentsInChildren<Transform>().ToList();
			if(title != null && title.Count > 1)
			{
				title.RemoveAt(0);
				title.ForEach(item => Destroy(item.gameObject));
			}
		}

		public void InsertImage()
		{
			// SetParent keeps the world scale, so scale is reset to one; SetAsLastSibling puts the
			// new element at the end of the body.
			SWD_UI_ImageElement element = Instantiate(ImageElementPrefab);
			element.transform.SetParent(transform);
			element.transform.localScale = Vector3.one;
			element.transform.SetAsLastSibling();

			element.LoadImageByUrl(UrlInput.text);
		}

		public void InsertText()
		{
			SWD_UI_TextElement element = Instantiate(TextElementPrefab);
			element.transform.SetParent(transform);
			element.transform.localScale = Vector3.one;
			element.transform.SetAsLastSibling();

			element.Text = "<Text Element>";
		}

		public void ConvertToTable()
		{
			SWD_UI_TextElement element = ActiveElement as SWD_UI_TextElement;

			if(element != null)
			{
				// Each line becomes a row and each single space ends a cell, so "a b\nc d" gives
				// rows [a, b] and [c, d]; two spaces together give an empty cell.
				List<string[]> tableData = new List<string[]>();
				foreach(string s in element.Text.Split('\n').ToList())
				{
					tableData.Add(s.Split(' '));
				}
				element.Text = TablePrinter.GetDataInTableFormat(tableData);
			}
		}

		public void InsertScheme()
		{
			// PickItem opens the storage picker; the coroutine waits for it to close before
			// reading the choice.
			DocumentStorage.Instance.PickItem();
			StartCoroutine(WaitForSchemePick());
		}

		public void SetActiveElement(SWD_ElementBase element)
		{
			// Outside edit mode nothing is selected or highlighted; only a scheme element reacts,
			// by raising LoadScheme with its scheme.
			if(!_editMode)
			{
				SWD_UI_SchemeElement elm = element as SWD_UI_SchemeElement;
				if(elm != null)
				{
					if(LoadScheme != null)
						LoadScheme(this, new LoadSchemeEventData(elm.Scheme));
				}

				return;
			}

			// Scheme elements are excluded so the text tools show only for plain text elements.
			if(element is SWD_UI_TextElement && !(element is SWD_UI_SchemeElement))
				TextTools.SetActive(true);
			else
				TextTools.SetActive(false);

			// The old selection is unhighlighted first, so at most one element is highlighted.
			if(ActiveElement != null)
				ActiveElement.SetHighlight(false);

			ActiveElement = element;
			ActiveElement.SetHighlight(true);
		}

		public event EventHandler<LoadSchemeEventData> LoadScheme;

		public void SetActiveTextAlign(int align)
		{
			if((ActiveElement as SWD_UI_TextElement) != null)
				(ActiveElement as SWD_UI_TextElement).SetAlign(align);
		}

		public void EditActiveText()
		{
			if(ActiveElement != null)
			{
				SWD_UI_TextElement element = ActiveElement as SWD_UI_TextElement;
				if(element != null)
				{
					SWD_TextEditor.Instance.Set(element);
				}
			}
		}

		public void RemoveActiveElement()
		{
			if(ActiveElement != null)
			{
				ActiveElement.Remove();
				ActiveElement = null;

				TextTools.SetActive(false);
			}
		}

		private IEnumerator WaitForSchemePick()
		{
			// Checks once per frame until the picker object is deactivated, whether or not a
			// scheme was chosen.
			while(DocumentStorage.Instance.gameObject.activeSelf)
				yield return null;

			if(!string.IsNullOrEmpty(DocumentStorage.Instance.PickedScheme))
			{
				SWD_UI_SchemeElement scheme = Instantiate(SchemeElementPrefab);
				scheme.transform.SetParent(transform);
				scheme.transform.localScale = Vector3.one;
				scheme.transform.SetAsLastSibling();
				scheme.Text = DocumentStorage.Instance.PickedSchemeName;
				scheme.Scheme = DocumentStorage.Instance.PickedScheme;

				// Cleared so that a later pick closed without a choice does not insert this scheme
				// again.
				DocumentStorage.Instance.PickedScheme = null;
			}
		}

		private bool _editMode = false;

		public void EditDocument(string swd = null)
		{
			_editMode = true;
			Load(swd);
		}

		public void MoveActiveElement(int dir)
		{
			// dir is added to the sibling index, so -1 moves the element one place up; Save writes
			// this order as the indexes.
			if(ActiveElement != null)
				ActiveElement.transform.SetSiblingIndex(ActiveElement.transform.GetSiblingIndex() + dir);
		}

		public void ShowDocument(string swd = null)
		{
			_editMode = false;
			Load(swd);
		}

		public void Save()
		{
			// An element's saved index is its place in this hierarchy order, after the title that
			// Load put under TitlePlaceholder. Load uses that index to rebuild the order. Images
			// with no sprite are not saved, so they take no index either.
			List<SWD_ElementBase> elements = TitlePlaceholder.GetComponentsInChildren<SWD_ElementBase>().Concat(GetComponentsInChildren<SWD_ElementBase>())
				.Where(el => !(el is SWD_UI_ImageElement) || (el as SWD_UI_ImageElement).Picture.sprite != null).ToList();

			List<SWDText> texts = new List<SWDText>();
			List<SWDScheme> schemes = new List<SWDScheme>();
			List<SWDImage> images = new List<SWDImage>();

			foreach(SWD_ElementBase el in elements)
			{
				if((el as SWD_UI_ImageElement) != null)
				{
					SWD_UI_ImageElement data = el as SWD_UI_ImageElement;

					if(data.Picture.sprite != null)
					{
						SWDImage image = new SWDImage(elements.IndexOf(el), data.Picture.sprite.texture);
						images.Add(image);
					}
				}
				else if((el as SWD_UI_SchemeElement) != null)
				{
					SWD_UI_SchemeElement data = el as SWD_UI_SchemeElement;

					// A loaded scheme shows its name inside Load's caption; the bare name is saved, so
					// a reload does not wrap it again.
					string name = data.Text.StartsWith("Click to load scheme (") && data.Text.EndsWith(")") ? data.Text.Substring(22, data.Text.Length - 23) : data.Text;
					// For the caption "Click to load scheme (Adder)", 28 characters, the
					// 22-character prefix and the closing parenthesis are cut, so Substring(22, 5)
					// gives "Adder".
					SWDScheme scheme = new SWDScheme(elements.IndexOf(el), data.Scheme, name, data.Align);
					schemes.Add(scheme);
				}
				else if((el as SWD_UI_TextElement) != null)
				{
					SWD_UI_TextElement data = el as SWD_UI_TextElement;

					SWDText text = new SWDText(elements.IndexOf(el), data.Text, data.Align);
					texts.Add(text);
				}
			}

			SWD_Document document = new SWD_Document(texts.ToArray(), images.ToArray(), schemes.ToArray());
			Code.text = JsonUtility.ToJson(document);
		}

		public void Load(string swd = null)
		{
			// Index 0 is this object's own transform. It always exists, so RemoveAt(0) cannot fail
			// even when the document is empty. Destroy waits for the end of the frame, so the old
			// elements are hidden at once and take no part in the ordering below.
			List<Transform> root = GetComponentsInChildren<Transform>().ToList();
			root.RemoveAt(0);
			root.ForEach(item => { item.gameObject.SetActive(false); Destroy(item.gameObject); });

			if(swd != null)
			{
				SWD_Document document = JsonUtility.FromJson<SWD_Document>(swd);
				foreach(SWDText text in document.TextElements)
				{
					SWD_UI_TextElement element = Instantiate(TextElementPrefab);
					// Index 0 marks the title, which goes under TitlePlaceholder instead of the
					// body.
					if(text.I == 0)
						element.transform.SetParent(TitlePlaceholder);
					else
						element.transform.SetParent(transform);
					
					element.transform.localScale = Vector3.one;
					element.Text = text.T;
					element.SetAlign(text.A);
					element.Index = text.I;
				}

				foreach(SWDImage image in document.ImageElements)
				{
					SWD_UI_ImageElement element = Instantiate(ImageElementPrefab);
					element.transform.SetParent(transform);
					element.transform.localScale = Vector3.one;
					element.SetImage(image.RetrieveTexture());
					element.Index = image.I;
				}

				foreach(SWDScheme scheme in document.SchemeElements)
				{
					SWD_UI_SchemeElement element = Instantiate(SchemeElementPrefab);
					element.transform.SetParent(transform);
					element.transform.localScale = Vector3.one;
					// The saved name is wrapped in a caption; Save removes this caption again.
					element.Text = "Click to load scheme (" + scheme.T.TrimEnd('\n') + ")";
					element.Align = scheme.A;
					Debug.Log(scheme.I);
					element.Index = scheme.I;
					element.Scheme = scheme.S;
				}

				List<SWD_ElementBase> element_pool = GetComponentsInChildren<SWD_ElementBase>().ToList();

				// set element sibling indexes right, in index order, so each element's predecessor
				// is already in place
				foreach(SWD_ElementBase element in element_pool.OrderBy(e => e.Index))
				{
					// Example: body indexes 1, 2, 3: element 1 has no predecessor in the pool and
					// goes to sibling 0, 2 follows it at 1, and 3 at 2. Any element whose
					// predecessor is missing goes to the front.
					SWD_ElementBase prev = element_pool.Find(i => i.Index == element.Index - 1);
					if(prev != null)
						element.transform.SetSiblingIndex(prev.transform.GetSiblingIndex() + 1);
					else
						element.transform.SetSiblingIndex(0);
				}
			}
		}
	}

}
