// Stand-in for the Unity engine: the player loop, activation, destruction and Instantiate's copy.
// EngineHost is the stand-in's host side: the example runs frames and resets the scene through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<Object> _pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool CreatingAssets;

		/// <summary>Host side: builds the scene; SceneManager.LoadScene runs it again.</summary>
		public static Action SceneBuilder;
		static bool _loadPending;

		internal static void AddRoot(GameObject g) { if (!Roots.Contains(g)) Roots.Add(g); }

		/// <summary>Host side: every scene object in hierarchy order.</summary>
		public static IEnumerable<GameObject> Hierarchy(bool includeInactive)
		{
			foreach (var r in Roots.ToList())
				foreach (var g in Walk(r, includeInactive)) yield return g;
		}
		static IEnumerable<GameObject> Walk(GameObject g, bool includeInactive)
		{
			if (g._destroyed || (!includeInactive && !g.activeInHierarchy)) yield break;
			yield return g;
			foreach (var c in g.transform._children.ToList())
				foreach (var x in Walk(c._go, includeInactive)) yield return x;
		}

		/// <summary>Host side: destroys the scene and builds it anew.</summary>
		public static void LoadScene()
		{
			foreach (var r in Roots.ToList()) DestroyNow(r);
			Roots.Clear();
			Coroutines.Clear();
			_pendingDestroy.Clear();
			SceneBuilder?.Invoke();
		}
		internal static void RequestLoad() { _loadPending = true; }

		/// <summary>Host side: one frame: FixedUpdate, Update, coroutines, render callbacks, destroys.</summary>
		public static void RunFrame()
		{
			Time.time += Time.deltaTime;
			var list = Hierarchy(false).SelectMany(g => g._components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (var b in list)
				if (!b._started && b.isActiveAndEnabled) { b._started = true; Send(b, "Start"); }
			// This stub sends FixedUpdate exactly once per frame, ahead of Update. Unity runs it
			// on its own fixed timestep, so a frame can see it zero, one or several times.
			foreach (var b in list) if (b.isActiveAndEnabled) Send(b, "FixedUpdate");
			// Only Start, FixedUpdate, Update and the coroutines run here. LateUpdate is never
			// sent in this stub, unlike Unity, which calls it after Update each frame.
			foreach (var b in list) if (b.isActiveAndEnabled) Send(b, "Update");
			foreach (var co in Coroutines.ToList())
			{
				if (co._done) continue;
				if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) { co._done = true; continue; }
				StepCoroutine(co);
			}
			Coroutines.RemoveAll(c => c._done);
			var cam = Camera.main;
			if (cam != null) cam.PostRender();
			foreach (var o in _pendingDestroy.ToList()) DestroyNow(o);
			_pendingDestroy.Clear();
			Input.EndFrame();
			if (_loadPending)
			{
				_loadPending = false;
				LoadScene();
			}
		}

		internal static void Send(Component c, string message)
		{
			var type = c.GetType();
			if (!_messages.TryGetValue((type, message), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				_messages[(type, message)] = m;
			}
			if (m == null) return;
			try
			{
				var r = m.Invoke(c, null);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		internal static void StepCoroutine(Coroutine co)
		{
			while (!co._done)
			{
				if (co._wait != null)
				{
					var w = co._wait;
					bool waiting = w is WaitForSeconds ? Time.time < co._until
						: w is Coroutine c ? !c._done
						: w is CustomYieldInstruction y && y.keepWaiting;
					if (waiting) return;
					co._wait = null;
				}
				var top = co._stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co._done = true; return; }
				if (!moved)
				{
					co._stack.Pop();
					if (co._stack.Count == 0) co._done = true;
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { co._stack.Push(nested); continue; }
				if (cur is WaitForSeconds s) co._until = Time.time + s._seconds;
				co._wait = cur is YieldInstruction || cur is CustomYieldInstruction ? cur : null;
				if (!(cur is Coroutine) || !(cur as Coroutine)._done) return;
			}
		}

		internal static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy || !g.InScene) return;
			foreach (var c in g._components.ToList()) Awaken(c);
			foreach (var child in g.transform._children.ToList()) Activate(child._go);
		}

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b._destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b._awoken)
			{
				b._awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b._onEnableCalled && !b._destroyed && c.gameObject.activeInHierarchy)
			{
				b._onEnableCalled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b._onEnableCalled) return;
			b._onEnableCalled = false;
			Send(b, "OnDisable");
		}

		internal static void Deactivate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var child in g.transform._children.ToList()) Deactivate(child._go);
			foreach (var c in g._components.OfType<Behaviour>().ToList()) Disable(c);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!_pendingDestroy.Contains(o)) _pendingDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			// Destroying a Transform here destroys its whole game object. Unity refuses that call
			// and logs an error asking for the game object to be destroyed instead.
			if (o is Transform t) o = t.gameObject;
			if (o is GameObject g)
			{
				Deactivate(g);
				foreach (var child in g.transform._children.ToList()) DestroyNow(child._go);
				foreach (var c in g._components.ToList()) Kill(c);
				g._destroyed = true;
				if (g.transform._parent != null) g.transform._parent._children.Remove(g.transform);
				Roots.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b) Disable(b);
				Kill(c);
				c.gameObject._components.Remove(c);
			}
			else o._destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b && b._awoken) Send(b, "OnDestroy");
			c._destroyed = true;
		}
	}

	/// <summary>Instantiate's copy: the object tree, then what Unity serializes, with references into the copy remapped.</summary>
	static class Cloner
	{
		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = CloneObject(src, map);
			copy.transform.localPosition = src.transform.position;
			copy.transform._angle = src.transform.rotation.eulerAngles.z;
			copy.transform.localScale = src.transform.lossyScale;
			return copy;
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			EngineHost.CreatingAssets = true;
			var g = new GameObject(src.name);
			EngineHost.CreatingAssets = false;
			g._asset = false;
			g._activeSelf = src._activeSelf;
			if (src.transform is RectTransform srt)
			{
				MakeRect(g);
				var rt = (RectTransform)g.transform;
				rt.sizeDelta = srt.sizeDelta; rt.offsetMin = srt.offsetMin; rt.offsetMax = srt.offsetMax;
			}
			map[src] = g;
			foreach (var c in src._components)
			{
				var nc = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				nc._go = g;
				if (!(c is Transform)) g._components.Add(nc);
				map[c] = nc;
			}
			var st = src.transform;
			g.transform.localPosition = st.localPosition;
			g.transform._angle = st._angle;
			g.transform.localScale = st.localScale;
			foreach (var child in st._children)
			{
				var cg = CloneObject(child._go, map);
				cg.transform._parent = g.transform;
				g.transform._children.Add(cg.transform);
			}
			return g;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyInto(c, pair.Value, map);
		}

		static void CopyInto(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
				f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map));
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
						yield return f;
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| ((t.IsValueType || t.IsClass) && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable && t != typeof(object));
		}

		static object Copy(object v, Type t, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is string || t.IsPrimitive || t.IsEnum) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), t.GetElementType(), map), i);
				return na;
			}
			if (v is IList l)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in l) nl.Add(Copy(x, t.GetGenericArguments()[0], map));
				return nl;
			}
			var copy = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
			CopyInto(v, copy, map);
			return copy;
		}

		/// <summary>Gives the object a RectTransform in place of its Transform.</summary>
		internal static void MakeRect(GameObject g)
		{
			var old = g.transform;
			var rt = new RectTransform { _go = g, localPosition = old.localPosition, _angle = old._angle, localScale = old.localScale, _parent = old._parent };
			rt._children.AddRange(old._children);
			foreach (var c in rt._children) c._parent = rt;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			g._components[0] = rt;
		}
	}
}
