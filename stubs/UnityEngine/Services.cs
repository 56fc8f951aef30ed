// Stand-in for the Unity engine: input, time, screen, application, logging, player prefs, scenes,
// the Java bridge, audio, vibration and WWW. Members marked "host side" exist for the example only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool _held, _down, _up;
		static float _scroll;
		static readonly List<Touch> _touches = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
		public static bool GetMouseButton(int button) { return button == 0 && (_held || _down); }
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? _scroll : 0; }
		public static int touchCount { get { return _touches.Count; } }
		public static Touch GetTouch(int index) { return _touches[index]; }

		/// <summary>Host side: the pointer for the next frame; press is 1 (down), -1 (up) or 0 (move).</summary>
		public static void SetPointer(float x, float y, int press)
		{
			mousePosition = new Vector3(x, y, 0);
			_down = press > 0;
			_up = press < 0;
			_held = press == 0 ? _held : press > 0;
		}
		/// <summary>Host side: turns the wheel for the next frame.</summary>
		public static void SetScroll(float delta) { _scroll = delta; }
		/// <summary>Host side: the touches for the next frame.</summary>
		public static void SetTouches(params Touch[] touches) { _touches.Clear(); _touches.AddRange(touches); }

		internal static void EndFrame()
		{
			_down = _up = false;
			_scroll = 0;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>Set by the host; desktop by default.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>Host side: true once Quit was called.</summary>
		public static bool QuitRequested { get; set; }
		public static void Quit() { QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception ex) { Console.WriteLine("Exception: " + ex); }
	}

	/// <summary>Kept in a JSON file so saved values survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VelsaVio", "playerprefs.json");

		/// <summary>Host side: the file the values live in.</summary>
		public static string FilePath
		{
			get { return _file; }
			set { _file = value; _values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
					_values = File.Exists(_file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file)) : new Dictionary<string, string>();
				return _values;
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
			File.WriteAllText(_file, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>Stands for the Java bridge: it prints the Java class and the arguments it was made with.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			Console.WriteLine("AndroidJavaObject " + className + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class Handheld
	{
		/// <summary>Host side: how many times the handset was asked to vibrate.</summary>
		public static int VibrateCount { get; set; }
		public static void Vibrate() { VibrateCount++; }
	}

	/// <summary>Keeps what plays; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		float[] _data;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, _data = new float[lengthSamples * channels] };
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, _data, offsetSamples * channels, Math.Min(data.Length, _data.Length - offsetSamples * channels));
			return true;
		}
	}

	/// <summary>Reads file and http URLs at once; yielding it resumes the next frame.</summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly System.Net.Http.HttpClient _http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public override bool keepWaiting { get { return false; } }

		public WWW(string url)
		{
			try
			{
				var uri = new Uri(url);
				bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : _http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
			}
			catch (Exception ex) { error = ex.Message; }
		}

		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				if (bytes != null) tex.LoadImage(bytes);
				return tex;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>The scene is rebuilt by the host's builder at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { EngineHost.RequestLoad(); }
		public static Scene GetActiveScene() { return new Scene { name = "Main" }; }
	}
}
