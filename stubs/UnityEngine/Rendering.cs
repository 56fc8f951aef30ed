// Stand-in for the Unity engine: camera, textures, sprites and the drawing calls. Nothing is drawn:
// GL and Material calls are taken and dropped; a render target holds the camera's background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> _all = new List<Camera>();
		public delegate void CameraCallback(Camera cam);
		public static CameraCallback onPostRender;

		public float orthographicSize = 5;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public RenderTexture targetTexture;

		public Camera() { _all.Add(this); }

		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera; this takes the first enabled,
		/// active scene camera with no tag check.
		/// </summary>
		public static Camera main
		{
			get
			{
				_all.RemoveAll(c => c._destroyed);
				return _all.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.InScene);
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}

		/// <summary>Fills the target with the background colour and runs the post-render callbacks.</summary>
		public void Render()
		{
			if (targetTexture != null) targetTexture._fill = backgroundColor;
			PostRender();
		}

		internal void PostRender()
		{
			if (onPostRender == null) return;
			foreach (CameraCallback cb in onPostRender.GetInvocationList())
			{
				try { cb(this); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
		}
	}

	public static class GL
	{
		public const int LINES = 1, QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord(Vector3 v) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for an unknown shader name; this always makes a new Shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Unity keeps every named property; here only _Color is kept.
		/// </summary>
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; }
		public bool SetPass(int pass) { return true; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color _fill = Color.black;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	/// <summary>Pixels are kept bottom row first, as in Unity; PNG work goes to StbImageSharp and StbImageWriteSharp.</summary>
	public class Texture2D : Texture
	{
		Color[] _pixels;
		readonly bool _opaque;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { _opaque = format == TextureFormat.RGB24; Resize(width, height); }

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			_pixels = Enumerable.Repeat(Color.white, w * h).ToArray();
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return _pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = _opaque ? new Color(c.r, c.g, c.b) : c; }
		/// <summary>
		/// Empty here, where Unity uploads changes to the GPU; SetPixel already writes the array
		/// GetPixel and EncodeToPNG read.
		/// </summary>
		public void Apply() { }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			// Unity copies the active target's pixels, or the screen's; here each pixel gets the
			// target's fill colour, or black.
			var fill = RenderTexture.active != null ? RenderTexture.active._fill : Color.black;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, fill);
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = _pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
				}
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255); }

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch { Resize(8, 8); return false; }
			Resize(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = (y * width + x) * 4;
					var d = img.Data;
					_pixels[(height - 1 - y) * width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
				}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
