using UnityEngine;

namespace VelsaVio
{
	/// <summary>
	/// An entity that can be moved: dragged by a press, or made to follow the pointer.
	/// </summary>
	public class EntityHandle : EntityBase
	{
		/// <summary>
		/// While on, dragged positions snap to a grid of Grid world units.
		/// </summary>
		public static bool RulerMode;

		private const float Grid = 0.1f;

		private bool _follow;
		private bool _dragging;
		private bool _moved;
		private Vector2 _pressPoint;
		private Vector2 _grabOffset;
		private Vector2 _startPosition;

		public void Move(Vector2 position)
		{
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}

		/// <summary>
		/// Follows the pointer every frame until Move(false).
		/// </summary>
		public void Move(bool follow)
		{
			_follow = follow;
			MoveTo(InputController.InputPosition);
		}

		public override void Input_Begin()
		{
			base.Input_Begin();

			if (InSelectMode)
				return;

			_dragging = true;
			_moved = false;
			_pressPoint = InputController.InputPosition;
			_startPosition = Position;
			_grabOffset = Position - _pressPoint;
		}

		public override void Input_End()
		{
			base.Input_End();

			if (!_dragging)
				return;

			Drag();
			_dragging = false;

			if (_moved)
			{
				ActionSequence.Instance.ReadAction();
				ActionSequence.Instance.AddUndo(new Action_MoveObject(Identifier, _startPosition));
			}
			else
			{
				OnClick();
			}
		}

		/// <summary>
		/// A tap: press and release without a drag.
		/// </summary>
		protected virtual void OnClick() { }

		protected override void UpdateObject()
		{
			base.UpdateObject();

			if (_follow)
				MoveTo(InputController.InputPosition);
			else if (_dragging)
				Drag();
		}

		private void Drag()
		{
			// Nothing moves until the pointer leaves the press point, so a tap never snaps.
			if (InputController.InputPosition != _pressPoint)
				_moved = true;

			if (_moved)
				MoveTo(InputController.InputPosition + _grabOffset);
		}

		private void MoveTo(Vector2 position)
		{
			if (RulerMode)
				position = new Vector2(Mathf.Round(position.x / Grid) * Grid, Mathf.Round(position.y / Grid) * Grid);

			Move(position);
		}
	}
}
