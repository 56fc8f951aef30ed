/*
 * Base for every canvas entity, kept in the shared static lists Objects and SelectedObjects and in
 * the Focused reference. Awake registers the entity under a new GUID, runs the subclass OnInit,
 * and hooks Render onto Camera.onPostRender, which draws the shape as GL quads with the material
 * that ConfigureMaterial sets up. Remove runs OnRemove once, takes the entity out of Objects,
 * removes its child entities and destroys the object. OnDestroy then unhooks rendering and clears
 * the entity from both lists and from Focused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVio
{
	/// <summary>
	/// Anything on the canvas: parts, pins and wires. It registers itself, draws itself after the
	/// camera renders, and records its undo step when removed.
	/// </summary>
	public abstract class EntityBase : MonoBehaviour
	{
		/// <summary>
		/// Every live entity in the order it woke; FindById searches this list in order.
		/// </summary>
		public static List<EntityBase> Objects = new List<EntityBase>();
		public static List<EntityBase> SelectedObjects = new List<EntityBase>();
		public static EntityBase Focused;

		public string Identifier { get; private set; }
		public int RenderAngle { get; protected set; }

		public Vector2 Position
		{
			get { return transform.position; }
		}

		private Vector2 _bounds;
		private bool _removed;

		protected static bool InSelectMode
		{
			get { return Main.Instance != null && Main.Instance.SelectMode; }
		}

		/// <summary>
		/// Toggles the entity in the selection; null and fixed pins are ignored.
		/// </summary>
		public static void Select(EntityBase entity)
		{
			if (entity == null || entity as Entity_FixedPin != null)
				return;

			// Remove returns false when the entity is absent, so a second call on the same entity
			// deselects it.
			if (!SelectedObjects.Remove(entity))
				SelectedObjects.Add(entity);
		}

		public static void DeselectAll()
		{
			SelectedObjects.Clear();
		}

		public static EntityBase FindById(string id)
		{
			// Gives the first match or null, so if SetGuid gives two entities one id, only the
			// earlier one is found.
			return Objects.Find(o => o.Identifier == id);
		}

		public static bool IsEntityExists(string id)
		{
			return FindById(id) != null;
		}

		public static void ClearStatic()
		{
			Objects.Clear();
			SelectedObjects.Clear();
			Focused = null;
		}

		void Awake()
		{
			Objects.Add(this);
			// OnInit runs after the identifier is set, so subclasses may read it there; SetGuid
			// can replace it later.
			Identifier = System.Guid.NewGuid().ToString();
			OnInit();
			Camera.onPostRender += Render;
		}

		void Update()
		{
			UpdateObject();
		}

		protected virtual void OnDestroy()
		{
			Camera.onPostRender -= Render;
			// Remove has usually taken the entity out of Objects already; in that case RemoveAll
			// finds nothing.
			Objects.RemoveAll(o => ReferenceEquals(o, this));
			SelectedObjects.RemoveAll(o => ReferenceEquals(o, this));

			if (ReferenceEquals(Focused, this))
				Focused = null;
		}

		public void SetGuid(string id)
		{
			Identifier = id;
		}

		/// <summary>
		/// Records the undo step (OnRemove), then removes the child entities and destroys the
		/// object. It leaves Objects at once, so FindById no longer finds it.
		/// </summary>
		public void Remove()
		{
			// Destroy takes effect only at the end of the frame, so this flag stops a second call
			// before then from recording OnRemove again.
			if (_removed)
				return;

			_removed = true;
			OnRemove();
			Objects.Remove(this);

			// GetComponentsInChildren also returns this entity's own component, hence the check
			// below.
			foreach (EntityBase child in GetComponentsInChildren<EntityBase>())
			{
				if (child != this)
					child.Remove();
			}

			Destroy(gameObject);
		}

		public virtual void Input_Begin() { }
		public virtual void Input_End() { }

		protected virtual void OnInit() { }
		protected virtual void OnRemove() { }
		protected virtual void UpdateObject() { }

		protected virtual void Render(Camera camera)
		{
			DrawShape(new Shape_Rect(Position, _bounds, RenderAngle));
		}

		protected void DrawShape(Shape shape)
		{
			ConfigureMaterial();
			GL.Begin(GL.QUADS);

			int index = 0;
			foreach (Vector2 point in shape)
			{
				// Each point takes the texture coordinate at the same position in
				// MaterialManager.texCoords.
				GL.TexCoord(MaterialManager.texCoords[index]);
				GL.Vertex(point);

				index++;
			}

			GL.End();
		}

		protected virtual void ConfigureMaterial()
		{
			SetMaterial(TextureType.Normal);
		}

		protected void SetMaterial(TextureType texture)
		{
			MaterialManager.SetTexture(texture);
			MaterialManager.SetScale(Vector2.one);
			MaterialManager.SetColor(GetColor());
			MaterialManager.Material.SetPass(0);
		}

		protected virtual Color GetColor()
		{
			if (SelectedObjects.Contains(this))
				return new Color(0.25f, 0.6f, 1f, 1f);

			return new Color(1f, 1f, 1f, 1f);
		}

		protected void SetBounds(Vector2 bounds)
		{
			_bounds = bounds;
		}

		protected void SetColliderBounds(Vector2 bounds)
		{
			var box = GetComponent<BoxCollider2D>();

			if (box == null)
				box = gameObject.AddComponent<BoxCollider2D>();

			box.size = bounds;
		}
	}
}
