// Stand-in for the Unity engine: JsonUtility (public and [SerializeField] fields only, no constructor
// runs), written on System.Text.Json's nodes. The prefab reader shares the value conversion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return Write(obj, obj.GetType()).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		/// <summary>
		/// Asking for a UnityEngine.Object type gives null here, while Unity throws and wants
		/// FromJsonOverwrite for such types.
		/// </summary>
		public static object FromJson(string json, Type type) { return Json.Read(JsonNode.Parse(json), type, null); }

		static JsonNode Write(object v, Type t)
		{
			if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
			if (t == typeof(bool)) return JsonValue.Create((bool)v);
			if (t == typeof(float)) return JsonValue.Create((float)v);
			if (t == typeof(double)) return JsonValue.Create((double)v);
			if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
			if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object o ? o.GetInstanceID() : 0 };
			var et = Json.ElementType(t);
			if (et != null) return new JsonArray(((IEnumerable)v ?? new object[0]).Cast<object>().Select(x => Write(x, et)).ToArray());
			var obj = new JsonObject();
			if (v == null) return obj;
			foreach (var f in Cloner.SerializedFields(t)) obj[f.Name] = Write(f.GetValue(v), f.FieldType);
			return obj;
		}
	}

	static class Json
	{
		internal static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		/// <summary>Converts a node to the type; refs resolves "#N" references for the prefab reader.</summary>
		internal static object Read(JsonNode n, Type t, Func<string, Type, object> refs)
		{
			if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return n.GetValue<object>().ToString();
			if (t.IsEnum)
			{
				var s = n.ToString();
				return int.TryParse(s, out var i) ? Enum.ToObject(t, i) : Enum.Parse(t, s);
			}
			if (t.IsPrimitive) return Convert.ChangeType(n.ToString(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return refs != null && n is JsonValue ? refs(n.ToString(), t) : null;
			var et = ElementType(t);
			if (et != null)
			{
				var items = n.AsArray().Select(x => Read(x, et, refs)).ToArray();
				if (t.IsArray)
				{
					var a = Array.CreateInstance(et, items.Length);
					for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in items) list.Add(x);
				return list;
			}
			// Unity's JsonUtility reads vectors and colours only as objects with named fields, not
			// as arrays.
			if (n is JsonArray arr)
			{
				var f = arr.Select(x => (float)x.GetValue<double>()).ToArray();
				if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
				if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
			}
			var obj = RuntimeHelpers.GetUninitializedObject(t);
			Fill(obj, n.AsObject(), refs);
			return obj;
		}

		internal static void Fill(object obj, JsonObject values, Func<string, Type, object> refs)
		{
			var fields = Cloner.SerializedFields(obj.GetType()).ToDictionary(f => f.Name);
			foreach (var kv in values)
			{
				if (fields.TryGetValue(kv.Key, out var f)) f.SetValue(obj, Read(kv.Value, f.FieldType, refs));
				else if (refs != null)
				{
					var p = obj.GetType().GetProperty(kv.Key);
					if (p == null || !p.CanWrite) throw new ArgumentException(obj.GetType().Name + " has no field " + kv.Key);
					p.SetValue(obj, Read(kv.Value, p.PropertyType, refs));
				}
			}
		}
	}
}
