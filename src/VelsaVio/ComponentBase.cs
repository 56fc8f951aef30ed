/*
 * Base for placed components. It records undo steps on the shared ActionSequence when its reserved
 * value changes or when it is removed. It can also turn itself into an Action_CreateComponent
 * snapshot holding its identifier, pins, pin connections, prefab, position, angle and reserved
 * value. Subclasses hook in through Calculate, which runs each physics step, and through
 * OnSetReserved, which runs after each reserved-value change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVio
{
    public abstract class ComponentBase : EntityHandle
    {
        public string Prefab;

        private System.Object _reserved = null;

        protected ComponentBase()
            : base()
        { }

        public System.Object ReservedField
        {
            get { return _reserved; }
            set
            {
                // The old value is captured before the assignment, so the undo entry restores the
                // previous value through this same setter.
                ActionSequence.Instance.AddUndo(new Action_ChangeReserved(Identifier, _reserved));
                _reserved = value;
                OnSetReserved();
            }
        }

        void FixedUpdate()
        {
            Calculate();
        }

        public virtual void Rotate(bool reverse = false)
        {
            int rot = reverse ? -90 : 90;
            // The stored angle cycles 0, 90, 180, 270 in either direction, never 360 or below 0,
            // so it stays one Shape_Rect handles, and the transform turns the same way.
            RenderAngle = (RenderAngle + rot + 360) % 360;
            transform.Rotate(-transform.forward, rot);
        }

        protected override void OnInit()
        {
            base.OnInit();
        }

        protected override void OnRemove()
        {
            // Removal records a full creation snapshot, so undoing a delete rebuilds the component
            // with its pins, wires and reserved value.
            ActionSequence.Instance.AddUndo(GetObjectData());
        }

        public Action_CreateComponent GetObjectData()
        {
            Entity_Pin[] pins = GetComponentsInChildren<Entity_Pin>();

            List<List<string>> connected_rel = new List<List<string>>();
            List<string> pin_identifiers = new List<string>();
            // Pin identifiers and their connection lists are added in the same child order.
            // Action_CreateComponent.Perform relies on that order to match identifiers back to
            // pins by index.
            foreach (Entity_FixedPin p in pins)
            {
                connected_rel.Add(p.FindAllConnectedPins());
                pin_identifiers.Add(p.Identifier);
            }
            return new Action_CreateComponent(Identifier, pin_identifiers, connected_rel, Prefab, Position, RenderAngle,_reserved);
        }

        protected override void UpdateObject()
        {
            base.UpdateObject();
        }

        public static bool IsUndefined(LogicDevice device)
        {
            if (device.State == SignalValue.UNDEFINED)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnSetReserved() { }
        protected virtual void Calculate() { }
    }
}
