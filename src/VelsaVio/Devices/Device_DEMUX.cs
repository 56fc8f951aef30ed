/*
 * Routes the data input D to one of four outputs picked by the two address pins, and holds every
 * output LOW while E is HIGH. Each Calculate first clears all four outputs and then writes D only
 * to the selected one, so the other three always read LOW. UpdateObject tints the sprite with the
 * device color.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_DEMUX : ComponentBase
    {
        public SpriteRenderer Pict;
        public Entity_FixedPin A0;
        public Entity_FixedPin A1;
        public Entity_FixedPin D;
        public Entity_FixedPin E;

        public Entity_FixedPin Q0;
        public Entity_FixedPin Q1;
        public Entity_FixedPin Q2;
        public Entity_FixedPin Q3;

        private int _state;

        protected override void Render(Camera camera)
        {

        }
        protected override void UpdateObject()
        {
            base.UpdateObject();
            Pict.color = GetColor();

        }
        protected override void Calculate()
        {
            // Clearing all outputs first makes a deselected output drop back to LOW. The early
            // return for a HIGH E relies on this. An UNDEFINED E is not HIGH, so routing still
            // runs.
            Q0.Logic.State = SignalValue.LOW;
            Q1.Logic.State = SignalValue.LOW;
            Q2.Logic.State = SignalValue.LOW;
            Q3.Logic.State = SignalValue.LOW;
            if (E.Logic.State == SignalValue.HIGH) return;
            // A0 is the low address bit and A1 the high one, so A0 HIGH with A1 LOW selects Q1. If
            // either address pin is UNDEFINED, no branch matches and all outputs stay LOW.
            if (A0.Logic.State == SignalValue.LOW && A1.Logic.State == SignalValue.LOW)
            {
                // D is copied as it is, so an UNDEFINED D appears UNDEFINED on the selected
                // output.
                Q0.Logic.State = D.Logic.State;
            }
            else if (A0.Logic.State == SignalValue.HIGH && A1.Logic.State == SignalValue.LOW)
            {
                Q1.Logic.State = D.Logic.State;
            }
            else if (A0.Logic.State == SignalValue.LOW && A1.Logic.State == SignalValue.HIGH)
            {
                Q2.Logic.State = D.Logic.State;
            }
            else if (A0.Logic.State == SignalValue.HIGH && A1.Logic.State == SignalValue.HIGH)
            {
                Q3.Logic.State = D.Logic.State;
            }
        }
    }
}
