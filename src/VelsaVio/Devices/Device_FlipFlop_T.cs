/*
 * Models a toggle flip-flop. S/R force Q on every call, and at each rising Sync edge a HIGH T
 * swaps Q and notQ. Start sets Q LOW and notQ HIGH, so the first swap gives a real change. Every
 * later swap keeps the two opposite because they start opposite.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_FlipFlop_T : ComponentBase
    {
        public Entity_FixedPin Pin_T;
        public Entity_FixedPin Pin_S;
        public Entity_FixedPin Pin_Sync;
        public Entity_FixedPin Pin_R;
        public Entity_FixedPin Pin_Q;
        public Entity_FixedPin Pin_notQ;

        private bool _positiveEdge;

        public SpriteRenderer Pict;

        void Start()
        {
            Pin_notQ.Logic.State = SignalValue.HIGH;
            Pin_Q.Logic.State = SignalValue.LOW;
        }

        protected override void Calculate()
        {
            // S LOW with R HIGH resets and S HIGH with R LOW sets. Both are applied before the
            // clock check in the same call.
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

            // _positiveEdge is set on the first HIGH and cleared only on LOW, so a clock held HIGH
            // toggles once, not on every call.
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
            // T LOW or UNDEFINED holds the outputs. For example, Q LOW and notQ HIGH with T HIGH
            // give Q HIGH and notQ LOW, and the next edge swaps them back.
            if (Pin_T.Logic.State == SignalValue.HIGH)
            {
                SignalValue state = Pin_Q.Logic.State;
                Pin_Q.Logic.State = Pin_notQ.Logic.State;
                Pin_notQ.Logic.State = state;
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
