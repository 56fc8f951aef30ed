using System;
using UnityEngine;

namespace VelsaVio
{
	/// <summary>
	/// A wire between two pins. A press on it asks to split it; it goes away with either pin.
	/// </summary>
	public class Entity_Wire : EntityBase
	{
		public static event EventHandler<WireDivideEventData> DivideEvent;

		public Entity_Pin Pin1 { get; private set; }
		public Entity_Pin Pin2 { get; private set; }

		/// <summary>
		/// Wires sit behind pins and parts (z 0), so a press on a pin reaches the pin.
		/// </summary>
		private const float Depth = 0.5f;

		private PolygonCollider2D _collider;

		protected override void OnInit()
		{
			base.OnInit();
			_collider = gameObject.AddComponent<PolygonCollider2D>();
		}

		public void Initialize(Entity_Pin pin1, Entity_Pin pin2)
		{
			Pin1 = pin1;
			Pin2 = pin2;
			UpdateCollider();
		}

		public Action_CreateWire GetObjectData()
		{
			return new Action_CreateWire(Identifier, Pin1.Identifier, Pin2.Identifier);
		}

		public override void Input_Begin()
		{
			base.Input_Begin();

			if (!InSelectMode && DivideEvent != null)
				DivideEvent(this, new WireDivideEventData(Pin1, Pin2));
		}

		protected override void OnRemove()
		{
			ActionSequence.Instance.AddUndo(GetObjectData());
		}

		protected override void UpdateObject()
		{
			base.UpdateObject();

			if (Pin1 == null || Pin2 == null)
			{
				Remove();
				return;
			}

			UpdateCollider();
		}

		private void UpdateCollider()
		{
			Vector2 start = Pin1.Position;
			Vector2 end = Pin2.Position;
			Vector2 middle = (start + end) / 2f;
			transform.position = new Vector3(middle.x, middle.y, Depth);

			// The ends stop short of the pins, so the pins stay easy to press.
			Vector2 inset = (end - start).normalized * 0.03f;
			var shape = new Shape_Line(start + inset, end - inset, 0.02f);

			var points = new Vector2[shape.Points.Length];
			for (int i = 0; i < points.Length; i++)
				points[i] = shape.Points[i] - middle;

			_collider.points = points;
		}

		protected override void Render(Camera camera)
		{
			if (Pin1 == null || Pin2 == null)
				return;

			DrawShape(new Shape_Line(Pin1.Position, Pin2.Position, 0.007f));
		}
	}
}
