/*
 * Captures the main camera into a texture, stamps a watermark in its top-right corner and shows
 * the result in the Screenshot image. GetPicture renders into a temporary render texture, reads it
 * back, blends the watermark, builds a sprite and then restores the camera. The orientation
 * overrides reapply the full-size layout.
 */
using VelsaVio.UI;
using UnityEngine;
using UnityEngine.UI;

public class SaveToPng : UI_View
{
	public Texture2D Watermark;
	public Image Screenshot;

	private Texture2D _screenShot;

	public void GetPicture()
	{
		gameObject.SetActive(true);

		var targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
		Camera.main.targetTexture = targetTexture;
		// The last capture's texture and sprite are released before a new one replaces them.
		if (_screenShot != null)
		{
			Destroy(Screenshot.sprite);
			Destroy(_screenShot);
		}
		_screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Camera.main.Render();
		// ReadPixels copies from the active render texture, so this must be set after rendering
		// and before the read.
		RenderTexture.active = targetTexture;
		_screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

		for (int x = 0; x < Watermark.width; x++)
		{
			for (int y = 0; y < Watermark.height; y++)
			{
				// With a 1920-pixel-wide screen and a 100-pixel watermark, px runs from 1810 to
				// 1909, which leaves a 10-pixel margin; py likewise stops 10 pixels short of the
				// top edge.
				int px = _screenShot.width - 10 - Watermark.width + x;
				int py = _screenShot.height - 10 - Watermark.height + y;

				var screenPx = _screenShot.GetPixel(px, py);
				var waterPx = Watermark.GetPixel(x, y);

				var result = (waterPx.a * waterPx) + ((1.0f - waterPx.a) * screenPx);

				_screenShot.SetPixel(px, py, result);
			}
		}
			
		_screenShot.Apply();

		Screenshot.sprite = Sprite.Create(_screenShot, new Rect(Vector2.zero, new Vector2(_screenShot.width, _screenShot.height)), Vector2.one / 2f);
	   
		SetScale();

		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(targetTexture);
	}

	private void SetScale()
	{
		(Screenshot.transform as RectTransform).offsetMin = Vector2.zero;
		(Screenshot.transform as RectTransform).offsetMax = Vector2.zero;
	}

	protected override void OnPortrait()
	{
		SetScale();
	}

	protected override void OnLandscape()
	{
		SetScale();
	}
}
