/*
 * A three-input AND gate drawn as a textured quad. OnInit sizes the device and its collider, loads
 * the "gate3_and" texture, and creates three input pins and one output pin. ConfigureMaterial
 * loads texture, scale and color into the shared material before drawing. Calculate drives the
 * output from the three inputs and reads pins that exist only after OnInit has run.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate3_And : ComponentBase
    {

        public DevicePin Pin_Input1;
        public DevicePin Pin_Input2;
        public DevicePin Pin_Input3;
        public DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            // The collider, 0.24 by 0.2, is smaller than the 0.36 square bounds.
            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            _tex = Resources.Load<Texture>("gate3_and");

            // The inputs sit on the left edge at x = -0.2, spaced 0.065 apart vertically. The
            // output is centred on the right at x = 0.2.
            Pin_Input1 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.065f));
            Pin_Input2 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));
            Pin_Input3 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.065f));
            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0));
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            // SetPass comes last so the pass is activated with the texture, scale and color
            // already set.
            MaterialManager.Material.SetPass(0);
        }

        protected override void Calculate()
        {
            // The output goes UNDEFINED only when all three inputs are UNDEFINED. Otherwise
            // the normal truth table applies.
            if (IsUndefined(Pin_Input1.Pin.Logic) &&
                IsUndefined(Pin_Input2.Pin.Logic) &&
                IsUndefined(Pin_Input3.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // An UNDEFINED input is not HIGH, so it forces LOW: HIGH, HIGH, UNDEFINED gives LOW.
            if (Pin_Input1.Pin.Logic.State == SignalValue.HIGH &&
                Pin_Input2.Pin.Logic.State == SignalValue.HIGH &&
                Pin_Input3.Pin.Logic.State == SignalValue.HIGH)
            {
                Pin_Output.Pin.Logic.State = SignalValue.HIGH;
            }
            else
            {
                Pin_Output.Pin.Logic.State = SignalValue.LOW;
            }
        }
    }
}
