// Stand-in for the Unity engine: objects, game objects, components and behaviours.
// Plain C#; the frame loop that drives them is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)] public class SerializeField : Attribute { }

	public class Object
	{
		static int _nextId;
		internal readonly int _id = ++_nextId;
		internal bool _destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return _id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a._destroyed, bn = (object)b == null || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && _destroyed; }
		public override int GetHashCode() { return _id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static Object Instantiate(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			// The copy keeps the source's name unchanged. Unity adds "(Clone)" to the name of the
			// root copy.
			var copy = Cloner.CloneTree(go, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			else EngineHost.AddRoot(copy);
			Cloner.CopyFields(map);
			if (copy.activeInHierarchy) EngineHost.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		/// <summary>
		/// The delay t is ignored in this stub, so the object is destroyed at the end of the
		/// current frame. Unity waits t seconds first.
		/// </summary>
		public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.QueueDestroy(obj); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.Hierarchy(false).SelectMany(g => g._components).OfType<T>()
				.Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _asset;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_asset = EngineHost.CreatingAssets;
			var t = new Transform { _go = this };
			_components.Add(t);
			if (!_asset) EngineHost.AddRoot(this);
			foreach (var c in components) AddComponent(c);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && !_destroyed && (transform._parent == null || transform._parent._go.activeInHierarchy); }
		}
		internal bool InScene { get { return !_destroyed && !transform.root.gameObject._asset; } }

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool before = activeInHierarchy;
			if (!value && before) EngineHost.Deactivate(this);
			_activeSelf = value;
			if (value && activeInHierarchy && InScene) EngineHost.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (typeof(Transform).IsAssignableFrom(type) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type))
			{
				if (!(transform is RectTransform)) Cloner.MakeRect(this);
				if (type == typeof(RectTransform)) return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			if (activeInHierarchy && InScene) EngineHost.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return _components.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

		public static GameObject Find(string name)
		{
			// The name must match exactly here. Unity also accepts a path with '/' separators.
			return EngineHost.Hierarchy(false).FirstOrDefault(g => g.name == name);
		}
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return _go.GetComponent(t); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(_go, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g._components.OfType<T>());
			foreach (var child in g.transform._children.ToList()) Collect(child._go, list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t._parent)
			{
				if (!t._go.activeInHierarchy) continue;
				var c = t._go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool _awoken, _started, _onEnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled) return;
				m_Enabled = value;
				if (_go == null || !_go.activeInHierarchy || !_go.InScene) return;
				if (value) EngineHost.Awaken(this);
				else EngineHost.Disable(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !_destroyed && _go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The coroutine starts even when the owner's game object is inactive. Unity logs an
			// error and does not start it in that case.
			var co = new Coroutine { _owner = this };
			co._stack.Push(routine);
			EngineHost.StepCoroutine(co);
			if (!co._done) EngineHost.Coroutines.Add(co);
			return co;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _until;
		internal bool _done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true in this stub, unlike Unity, where it reports whether the operation has
		/// finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}
}
