/*
 * Models a clocked D flip-flop with direct set and reset. Each Calculate first applies the S/R
 * pair, then checks Sync, and on a rising edge copies D to Q and its inverse to notQ.
 * _positiveEdge keeps the last clock level seen between calls, so Trigger runs once per
 * LOW-to-HIGH transition.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_FlipFlop_D : ComponentBase
    {
        public Entity_FixedPin Pin_D;
        public Entity_FixedPin Pin_S;
        public Entity_FixedPin Pin_Sync;
        public Entity_FixedPin Pin_R;
        public Entity_FixedPin Pin_Q;
        public Entity_FixedPin Pin_notQ;

        private bool _positiveEdge;

        public SpriteRenderer Pict;

        protected override void Calculate()
        {
            // S LOW with R HIGH resets and S HIGH with R LOW sets. Equal or UNDEFINED levels leave
            // Q alone. This runs on every call, so an active pair takes Q back on the next call
            // even after a clock edge changed it.
            if (Pin_S.Logic.State == SignalValue.LOW && Pin_R.Logic.State == SignalValue.HIGH)
            {
                Pin_Q.Logic.State = SignalValue.LOW;
                Pin_notQ.Logic.State = SignalValue.HIGH;
            }
            else if (Pin_S.Logic.State == SignalValue.HIGH && Pin_R.Logic.State == SignalValue.LOW)
            {
                Pin_Q.Logic.State = SignalValue.HIGH;
                Pin_notQ.Logic.State = SignalValue.LOW;
            }

            // The flag starts false, so a Sync already HIGH on the first call counts as an edge.
            // An UNDEFINED Sync neither sets nor clears the flag.
            if (!_positiveEdge && Pin_Sync.Logic.State == SignalValue.HIGH)
            {
                _positiveEdge = true;
                Trigger();
            }
            if (_positiveEdge && Pin_Sync.Logic.State == SignalValue.LOW)
            {
                _positiveEdge = false;
            }
        }

        private void Trigger()
        {
            if (Pin_D.Logic.State == SignalValue.HIGH)
            {
                Pin_Q.Logic.State = SignalValue.HIGH;
                Pin_notQ.Logic.State = SignalValue.LOW;
                return;
            }
            // An UNDEFINED D matches neither branch, and Q and notQ keep their values.
            if (Pin_D.Logic.State == SignalValue.LOW)
            {
                Pin_Q.Logic.State = SignalValue.LOW;
                Pin_notQ.Logic.State = SignalValue.HIGH;
            }
        }

        protected override void UpdateObject()
        {
            base.UpdateObject();
            Pict.color = GetColor();
        }

        protected override void Render(Camera camera)
        {
        }
    }
}
