using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVio
{
	/// <summary>
	/// A free pin. A press on it starts a connection; its state is pulled from the wires each
	/// physics step.
	/// </summary>
	public class Entity_Pin : EntityHandle
	{
		public static event EventHandler OnCreateConnection;

		private LogicDevice _logic;

		public LogicDevice Logic
		{
			get
			{
				if (_logic == null)
					_logic = new LogicDevice();

				return _logic;
			}
		}

		/// <summary>
		/// True for a pin whose state its part sets.
		/// </summary>
		protected virtual bool IsDriver
		{
			get { return false; }
		}

		protected override void OnInit()
		{
			base.OnInit();

			SetBounds(new Vector2(0.06f, 0.06f));
			SetColliderBounds(new Vector2(0.06f, 0.06f));
		}

		public override void Input_Begin()
		{
			// No drag: a press on a pin starts a wire.
			if (InSelectMode)
				return;

			if (OnCreateConnection != null)
				OnCreateConnection(this, EventArgs.Empty);
		}

		public List<string> FindAllConnectedPins()
		{
			return ConnectedPins().ConvertAll(p => p.Identifier);
		}

		public Action_CreatePin GetObjectData()
		{
			return new Action_CreatePin(this is Entity_WireNode, Identifier, FindAllConnectedPins(), Position);
		}

		protected override void OnRemove()
		{
			ActionSequence.Instance.AddUndo(GetObjectData());
			RemoveWires();
		}

		/// <summary>
		/// Removes the wires on this pin, each into the multi-step undo that is being gathered
		/// (outside one, the step is dropped).
		/// </summary>
		protected void RemoveWires()
		{
			foreach (EntityBase obj in Objects.ToArray())
			{
				var wire = obj as Entity_Wire;

				if (wire != null && (ReferenceEquals(wire.Pin1, this) || ReferenceEquals(wire.Pin2, this)))
				{
					ActionSequence.Instance.ReadMultiAction();
					wire.Remove();
				}
			}
		}

		private List<Entity_Pin> ConnectedPins()
		{
			var pins = new List<Entity_Pin>();

			foreach (EntityBase obj in Objects)
			{
				var wire = obj as Entity_Wire;

				if (wire == null)
					continue;

				if (ReferenceEquals(wire.Pin1, this))
					pins.Add(wire.Pin2);
				else if (ReferenceEquals(wire.Pin2, this))
					pins.Add(wire.Pin1);
			}

			return pins;
		}

		void FixedUpdate()
		{
			if (!IsDriver)
				Logic.State = FindDriverState();
		}

		/// <summary>
		/// The state of the first driver reached through the wires and the pins between, else
		/// UNDEFINED.
		/// </summary>
		private SignalValue FindDriverState()
		{
			var visited = new HashSet<Entity_Pin> { this };
			var queue = new Queue<Entity_Pin>();
			queue.Enqueue(this);

			while (queue.Count > 0)
			{
				foreach (Entity_Pin pin in queue.Dequeue().ConnectedPins())
				{
					if (pin == null || !visited.Add(pin))
						continue;

					if (pin.IsDriver)
						return pin.Logic.State;

					queue.Enqueue(pin);
				}
			}

			return SignalValue.UNDEFINED;
		}

		protected override void ConfigureMaterial()
		{
			SetMaterial(TextureType.Pin);
		}
	}
}
