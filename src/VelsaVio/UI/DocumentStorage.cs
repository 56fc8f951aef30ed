/*
 * Saves and loads circuit documents in PlayerPrefs. The key Documents holds a comma-separated list
 * of names, and each name is also a key whose value is the JSON from ActionSequence. The list UI
 * is rebuilt from that index after init, save and removal, and a row's click or remove goes
 * through ConfirmDialog. In pick mode, which PickItem sets and disabling the view resets,
 * confirming a row stores its name and JSON in the Picked fields instead of loading it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.UI
{
	public class DocumentStorage : UI_View
	{
		public string PickedSchemeName;
		public string PickedScheme;

		public Transform DocumentList;
		public DocumentListItem Item;
		public InputField InputName;

		private bool _pickItem = false;

		public static DocumentStorage Instance { get; private set; }

		public void PickItem()
		{
			_pickItem = true;
			Show();
		}

		void OnEnable()
		{			
			InputName.text = string.Empty;
		}

		void OnDisable()
		{
			_pickItem = false;
		}

		void AddDocument(string name, string json)
		{
			var docs = new List<string>(PlayerPrefs.GetString("Documents").Split(','));
			docs.Add(name);
			PlayerPrefs.SetString("Documents", string.Join(",", docs.ToArray()));
			PlayerPrefs.SetString(name, json);
		}

		void RemoveDocument(string name)
		{
			var docs = new List<string>(PlayerPrefs.GetString("Documents").Split(','));
			docs.Remove(name);
			PlayerPrefs.SetString("Documents", string.Join(",", docs.ToArray()));
		}

		protected override void OnUiInit()
		{
			Instance = this;
			RefreshDocumentList();
		}

		private void RefreshDocumentList()
		{
			var oldItems = DocumentList.GetComponentsInChildren<DocumentListItem>();
			foreach (var i in oldItems)
				Destroy(i.gameObject);

			var docs = new List<string>(PlayerPrefs.GetString("Documents").Split(','));
			var count = 0;

			// The first entry of the split index is always skipped, so at least two entries are
			// needed before any row appears.
			if (docs.Count > 1)
			{
				foreach (var doc in docs)
				{
					if (docs.IndexOf(doc) == 0)
						continue;

					count++;
					var item = Instantiate(Item);
					item.transform.SetParent(DocumentList);
					item.transform.localScale = Vector3.one;

					// Rows alternate colour: the first row (count 1) gets the darker shade and the
					// second row the lighter one.
					var color = (count % 2 == 0) ? new Color(144f / 256f, 164f / 256f, 187f / 256f) : new Color(131f / 256f, 147f / 256f, 165f / 256f);

					item.Init(doc, color);
					item.ClickEvent += OnItemClick;
					item.RemoveEvent += OnRemove;
				}
			}
		}

		public void Save()
		{
			// An empty name becomes Unnamed document, and longer names are cut to 25 characters,
			// so a 30-character name keeps its first 25.
			string name = (!string.IsNullOrEmpty(InputName.text)) ? InputName.text : "Unnamed document";
            if (name.Length > 25)
                name = name.Substring(0, 25);
			AddDocument(name, ActionSequence.Instance.GenerateJSON());
			RefreshDocumentList();
			Hide();
		}

		private void OnItemClick(object sender, System.EventArgs e)
		{
			// The stored scheme is read only when the user confirms. In normal mode, an empty
			// stored scheme is not loaded.
			ConfirmDialog.Instance.ConfirmAction = () => {
				var scheme = PlayerPrefs.GetString((sender as DocumentListItem).Label);
				
				if (_pickItem)
				{
					PickedSchemeName = (sender as DocumentListItem).Label;
					PickedScheme = scheme;
					Hide();
				}
				else if (!string.IsNullOrEmpty(scheme))
				{
					ActionSequence.Instance.Load(scheme);
				}
			};

			ConfirmDialog.Instance.ConfirmBtnText = "Load";
			ConfirmDialog.Instance.Text = "Load " + (sender as DocumentListItem).Label + "?";
		}

		private void OnRemove(object sender, System.EventArgs e)
		{
			ConfirmDialog.Instance.ConfirmAction = () => {
				RemoveDocument((sender as DocumentListItem).Label);
				RefreshDocumentList();
			};

			ConfirmDialog.Instance.ConfirmBtnText = "Remove";
			ConfirmDialog.Instance.Text = "Remove " + (sender as DocumentListItem).Label + "?";
		}

		protected override void OnLandscape()
		{
		}

		protected override void OnPortrait()
		{
		}
	}
}
