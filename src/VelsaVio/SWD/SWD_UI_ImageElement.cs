using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.SWD
{
	public class SWD_UI_ImageElement : SWD_ElementBase
	{
		public Image Picture;

		public void LoadImageByUrl(string url)
		{
			StartCoroutine(LoadImage(url));
		}

		private IEnumerator LoadImage(string url)
		{
			WWW www = new WWW(url);
			yield return www;

			// A failed load leaves the element without a sprite, so Save skips it.
			if (string.IsNullOrEmpty(www.error))
				SetImage(www.texture);
			else
				Debug.Log(www.error);
		}

		public void SetImage(Texture2D texture)
		{
			Picture.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
