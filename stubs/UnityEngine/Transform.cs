// Stand-in for the Unity engine: Transform and RectTransform. Rotations are about z only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal float _angle;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		float WorldAngle { get { return (_parent == null ? 0 : _parent.WorldAngle) + _angle; } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}
		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, 0, WorldAngle); }
			set { _angle = value.eulerAngles.z - (_parent == null ? 0 : _parent.WorldAngle); }
		}
		public Vector3 forward { get { return Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var d = Quaternion.Euler(0, 0, -WorldAngle) * (p - position);
			var s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		/// <summary>Turns about the axis; only the z part of the axis counts.</summary>
		public void Rotate(Vector3 axis, float angle) { _angle += axis.z > 0 ? angle : axis.z < 0 ? -angle : 0; }

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			var pos = position;
			var angle = WorldAngle;
			var scale = lossyScale;
			bool wasActive = _go.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			else EngineHost.Roots.Remove(_go);
			_parent = p;
			if (p == null) EngineHost.Roots.Add(_go);
			else p._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				_angle = angle - (p == null ? 0 : p.WorldAngle);
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (!wasActive && _go.activeInHierarchy && _go.InScene) EngineHost.Activate(_go);
		}

		public int GetSiblingIndex() { return _parent != null ? _parent._children.IndexOf(this) : EngineHost.Roots.IndexOf(_go); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null)
			{
				EngineHost.Roots.Remove(_go);
				EngineHost.Roots.Insert(Mathf.Clamp(index, 0, EngineHost.Roots.Count), _go);
				return;
			}
			_parent._children.Remove(this);
			_parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
		}
	}

	/// <summary>A UI transform: position is in screen pixels, the rectangle is sizeDelta about it.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 offsetMin, offsetMax;

	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			if (rect == null) return false;
			// The rectangle stays axis-aligned, with rotation not applied, where Unity tests the
			// rotated corners.
			var size = Vector3.Scale(rect.lossyScale, rect.sizeDelta);
			var d = (Vector2)rect.position - screenPoint;
			return size.x > 0 && size.y > 0 && Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			// The camera is ignored, as Unity does for an overlay canvas; for a camera canvas
			// Unity maps through it.
			return RectangleContainsScreenPoint(rect, screenPoint);
		}
	}
}
