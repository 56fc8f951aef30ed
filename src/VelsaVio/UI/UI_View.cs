using UnityEngine;

namespace VelsaVio.UI
{
	/// <summary>
	/// A panel that initialises once, hides itself and tells its subclass when the screen turns.
	/// Subclasses must not declare Awake or Update, which this class uses.
	/// </summary>
	public abstract class UI_View : MonoBehaviour
	{
		private bool _shown = false;
		private bool _orientationKnown = false;
		private bool _portrait;

		void Awake()
		{
			OnUiInit();
			CheckOrientation();
			// A view first woken by Show stays shown.
			if (!_shown)
				Hide();
		}

		void Update()
		{
			CheckOrientation();
		}

		public void Show()
		{
			_shown = true;
			gameObject.SetActive(true);
			CheckOrientation();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs once in Awake, while the view is still active.
		/// </summary>
		protected virtual void OnUiInit()
		{
		}

		protected abstract void OnPortrait();

		protected abstract void OnLandscape();

		private void CheckOrientation()
		{
			bool portrait = Screen.height > Screen.width;
			if (_orientationKnown && portrait == _portrait)
				return;

			_orientationKnown = true;
			_portrait = portrait;

			if (portrait)
				OnPortrait();
			else
				OnLandscape();
		}
	}
}
