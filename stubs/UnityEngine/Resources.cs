// Stand-in for the Unity engine: Resources reads the Resources folder copied next to the build:
// text files as TextAsset, PNG as Texture2D or Sprite, .prefab files (a small JSON description of
// objects, components and field values, "#N" naming object N) as prefabs that Instantiate brings to life.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
		static Dictionary<string, Type> _types;

		/// <summary>Host side: the folder assets are read from.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (_cache.TryGetValue((path, type), out var cached)) return cached;
			var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			var name = Path.GetFileName(path);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f).ToList() : new List<string>();
			Object result = null;
			string png = file.FirstOrDefault(f => f.EndsWith(".png")), prefab = file.FirstOrDefault(f => f.EndsWith(".prefab"));
			// Unity hands back the prefab asset itself; here ReadPrefab builds new scene
			// GameObjects from the JSON, and the cache returns those same objects afterwards.
			if (type.IsAssignableFrom(typeof(GameObject)) && prefab != null) result = ReadPrefab(prefab);
			else if (type.IsAssignableFrom(typeof(Texture2D)) && png != null)
			{
				var tex = new Texture2D(2, 2) { name = name };
				tex.LoadImage(File.ReadAllBytes(png));
				result = tex;
			}
			else if (type == typeof(Sprite) && png != null)
			{
				var tex = Load<Texture2D>(path);
				result = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			else if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				// Any file that is not PNG or prefab is read as a TextAsset, where Unity takes
				// only its text-asset extensions.
				var text = file.FirstOrDefault(f => !f.EndsWith(".png") && !f.EndsWith(".prefab"));
				if (text != null) result = new TextAsset { name = name, bytes = File.ReadAllBytes(text), text = File.ReadAllText(text) };
			}
			_cache[(path, type)] = result;
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static GameObject ReadPrefab(string file)
		{
			var items = JsonNode.Parse(File.ReadAllText(file))["objects"].AsArray();
			var objects = new List<GameObject>();
			EngineHost.CreatingAssets = true;
			try
			{
				foreach (var item in items)
				{
					var g = new GameObject((string)item["name"]);
					if (item["parent"] != null) g.transform.SetParent(objects[(int)item["parent"]].transform, false);
					if (item["position"] != null) g.transform.localPosition = (Vector3)Json.Read(item["position"], typeof(Vector3), null);
					if (item["active"] != null) g._activeSelf = (bool)item["active"];
					var comps = item["components"]?.AsObject();
					if (comps != null)
						foreach (var kv in comps) g.AddComponent(FindType(kv.Key));
					objects.Add(g);
				}
				Func<string, Type, object> refs = (s, t) =>
				{
					if (!s.StartsWith("#")) return null;
					var g = objects[int.Parse(s.Substring(1))];
					return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
				};
				for (int i = 0; i < objects.Count; i++)
				{
					var comps = items[i]["components"]?.AsObject();
					if (comps == null) continue;
					foreach (var kv in comps)
					{
						var c = objects[i].GetComponent(FindType(kv.Key));
						if (kv.Value is JsonObject values) Json.Fill(c, values, refs);
					}
				}
			}
			finally { EngineHost.CreatingAssets = false; }
			return objects[0];
		}

		/// <summary>
		/// Components are found by short class name, the first found winning, where Unity prefabs
		/// name scripts by asset id.
		/// </summary>
		static Type FindType(string name)
		{
			if (_types == null || !_types.ContainsKey(name))
			{
				_types = new Dictionary<string, Type>();
				foreach (var t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } }))
					if (typeof(Component).IsAssignableFrom(t) && !_types.ContainsKey(t.Name)) _types[t.Name] = t;
			}
			if (!_types.TryGetValue(name, out var type)) throw new ArgumentException("No component type " + name);
			return type;
		}
	}
}
