// Stand-in for the Unity engine: 2D colliders and the point raycast. No physics is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		static readonly List<Collider2D> _all = new List<Collider2D>();
		internal static IEnumerable<Collider2D> All { get { _all.RemoveAll(c => c._destroyed); return _all.ToList(); } }

		public Vector2 offset;

		protected Collider2D() { _all.Add(this); }

		/// <summary>
		/// Unlike Unity, where a disabled collider reports no point, this ignores enabled and
		/// active; Raycast filters those itself.
		/// </summary>
		public bool OverlapPoint(Vector2 point) { return Contains((Vector2)transform.InverseTransformPoint(point) - offset); }
		internal abstract bool Contains(Vector2 local);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains(Vector2 p) { return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2; }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override bool Contains(Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				var a = points[i];
				var b = points[j];
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
					inside = !inside;
			}
			return inside;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector2 point { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		/// <summary>Only the point matters: the hit is the collider that contains it, nearest the camera
		/// (lowest z) first, and among equals the one made last.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			var hit = Collider2D.All.Select((c, i) => new { c, i })
				.Where(x => x.c.enabled && x.c.gameObject.activeInHierarchy && x.c.gameObject.InScene && x.c.OverlapPoint(origin))
				.OrderBy(x => x.c.transform.position.z).ThenByDescending(x => x.i).FirstOrDefault();
			return new RaycastHit2D { collider = hit?.c, point = origin };
		}
	}
}
