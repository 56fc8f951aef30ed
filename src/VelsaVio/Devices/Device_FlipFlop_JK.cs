/*
 * Models a clocked JK flip-flop with direct set and reset. S/R are applied on every call, and J/K
 * are sampled only on a rising Sync edge found through _positiveEdge. Start gives Q and notQ
 * opposite starting levels. The toggle case needs this because it swaps the two pins rather than
 * inverting Q.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_FlipFlop_JK : ComponentBase
    {
        public Entity_FixedPin Pin_J;
        public Entity_FixedPin Pin_K;
        public Entity_FixedPin Pin_S;
        public Entity_FixedPin Pin_Sync;
        public Entity_FixedPin Pin_R;
        public Entity_FixedPin Pin_Q;
        public Entity_FixedPin Pin_notQ;

        private bool _positiveEdge;

        public SpriteRenderer Pict;

        void Start()
        {
            // If the two pins started equal, a J=K=HIGH toggle would swap two equal values and
            // change nothing.
            Pin_notQ.Logic.State = SignalValue.HIGH;
            Pin_Q.Logic.State = SignalValue.LOW;
        }

        protected override void Calculate()
        {
            // S LOW with R HIGH forces reset and S HIGH with R LOW forces set. Any other pair
            // leaves the outputs to the clock. These run before the edge check within the same
            // call.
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

            // Only a change to HIGH runs Trigger. The flag clears once Sync reads LOW, and an
            // UNDEFINED Sync leaves it as it was, so a clock held HIGH triggers once.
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
            // J=HIGH,K=LOW sets Q, J=LOW,K=HIGH resets it, both HIGH toggles; both LOW, or any
            // UNDEFINED input, holds.
            SignalValue j = Pin_J.Logic.State;
            SignalValue k = Pin_K.Logic.State;
            if (j == SignalValue.HIGH && k == SignalValue.HIGH)
            {
                // The temporary is needed for the swap: Q LOW, notQ HIGH becomes Q HIGH, notQ LOW.
                SignalValue state = Pin_Q.Logic.State;
                Pin_Q.Logic.State = Pin_notQ.Logic.State;
                Pin_notQ.Logic.State = state;
            }
            else if (j == SignalValue.HIGH && k == SignalValue.LOW)
            {
                Pin_Q.Logic.State = SignalValue.HIGH;
                Pin_notQ.Logic.State = SignalValue.LOW;
            }
            else if (j == SignalValue.LOW && k == SignalValue.HIGH)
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
