/*
 * A two-input AND gate drawn as a textured quad. OnInit sets the bounds and the smaller collider,
 * loads the "gate_and" texture, and creates two inputs and an output. Calculate drives the output
 * from the inputs, and ConfigureMaterial binds texture, scale and color before the pass is
 * activated. The pins exist only after OnInit has run.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate_And : ComponentBase
    {

        public DevicePin Pin_Input1;
        public DevicePin Pin_Input2;
        public DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            _tex = Resources.Load<Texture>("gate_and");

            // The inputs sit at x = -0.2, 0.045 above and below centre. The output is at (0.2, 0).
            Pin_Input1 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.045f));
            Pin_Input2 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.045f));
            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0));
        }

        protected override void Calculate()
        {
            // UNDEFINED only when both inputs are UNDEFINED. One such input alone still
            // runs the truth table.
            if (IsUndefined(Pin_Input1.Pin.Logic) && IsUndefined(Pin_Input2.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // An UNDEFINED input is not HIGH, so HIGH with UNDEFINED gives LOW.
            if (Pin_Input1.Pin.Logic.State == SignalValue.HIGH &&
                Pin_Input2.Pin.Logic.State == SignalValue.HIGH)
            {
                Pin_Output.Pin.Logic.State = SignalValue.HIGH;
            }
            else
            {
                Pin_Output.Pin.Logic.State = SignalValue.LOW;
            }
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            // SetPass is last so it activates the pass with the values just set.
            MaterialManager.Material.SetPass(0);
        }
    }
}
