/*
 * A three-input NAND gate. OnInit sets the bounds and the smaller collider, loads the "gate3_nand"
 * texture, and places three inputs on the left and one output on the right. ConfigureMaterial
 * binds that texture and the current color before drawing. Calculate drives the inverse of the AND
 * of the inputs, reading pins that exist only after OnInit.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate3_Nand : ComponentBase
    {
        public DevicePin Pin_Input1;
        public DevicePin Pin_Input2;
        public DevicePin Pin_Input3;
        public DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            _tex = Resources.Load<Texture>("gate3_nand");

            // The inputs are 0.07 apart vertically at x = -0.2, and the output is at (0.2, 0).
            Pin_Input1 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.07f));
            Pin_Input2 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));
            Pin_Input3 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.07f));
            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0));
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            // The pass is activated only after texture, scale and color are set, so the draw uses
            // them.
            MaterialManager.Material.SetPass(0);
        }

        protected override void Calculate()
        {
            // UNDEFINED is output only when every input is UNDEFINED.
            if (IsUndefined(Pin_Input1.Pin.Logic) &&
                IsUndefined(Pin_Input2.Pin.Logic) &&
                IsUndefined(Pin_Input3.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // Only three HIGH inputs give LOW. Any input that is not HIGH, UNDEFINED included,
            // gives HIGH, so HIGH, HIGH, UNDEFINED yields HIGH.
            if (Pin_Input1.Pin.Logic.State == SignalValue.HIGH &&
                Pin_Input2.Pin.Logic.State == SignalValue.HIGH &&
                Pin_Input3.Pin.Logic.State == SignalValue.HIGH)
            {
                Pin_Output.Pin.Logic.State = SignalValue.LOW;
            }
            else
            {
                Pin_Output.Pin.Logic.State = SignalValue.HIGH;
            }
        }
    }
}
