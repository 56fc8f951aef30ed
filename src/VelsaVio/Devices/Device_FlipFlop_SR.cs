/*
 * Models a clocked SR flip-flop in which S and R act only at a rising edge of Sync. Between edges
 * their levels are ignored, unlike the D, JK and T devices, which apply S/R on every call.
 * _positiveEdge records that Sync was seen HIGH, so one clock pulse takes a single sample.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_FlipFlop_SR : ComponentBase
    {
        public Entity_FixedPin Pin_S;
        public Entity_FixedPin Pin_Sync;
        public Entity_FixedPin Pin_R;
        public Entity_FixedPin Pin_Q;
        public Entity_FixedPin Pin_notQ;

        private bool _positiveEdge;

        public SpriteRenderer Pict;

        protected override void Calculate()
        {
            // The flag starts false, so a Sync already HIGH on the first call counts as an edge.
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
            // At the edge, S LOW with R HIGH resets and S HIGH with R LOW sets. Both LOW, both
            // HIGH or any UNDEFINED level keeps Q and notQ unchanged.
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
