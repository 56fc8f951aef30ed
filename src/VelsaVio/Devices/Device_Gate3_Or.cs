/*
 * A three-input OR gate. OnInit sets the bounds and the smaller collider, loads the "gate3_or"
 * texture, and creates three left-side inputs and one right-side output. ConfigureMaterial binds
 * that texture and the device color for drawing. Calculate drives HIGH when any input is HIGH, and
 * it depends on the pins OnInit creates.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate3_Or : ComponentBase
    {
        private DevicePin Pin_Input1;
        private DevicePin Pin_Input2;
        private DevicePin Pin_Input3;
        private DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            _tex = Resources.Load<Texture>("gate3_or");

            // The inputs are stacked 0.07 apart at x = -0.2, and the output sits at (0.2, 0).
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
            // The pass is activated after texture, scale and color so the draw uses them.
            MaterialManager.Material.SetPass(0);
        }

        protected override void Calculate()
        {
            // The output goes UNDEFINED only if all three inputs are UNDEFINED.
            if (IsUndefined(Pin_Input1.Pin.Logic) &&
                IsUndefined(Pin_Input2.Pin.Logic) &&
                IsUndefined(Pin_Input3.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // One HIGH input is enough whatever the others are: HIGH, UNDEFINED, UNDEFINED gives
            // HIGH, while LOW, UNDEFINED, UNDEFINED gives LOW.
            if (Pin_Input1.Pin.Logic.State == SignalValue.HIGH ||
                Pin_Input2.Pin.Logic.State == SignalValue.HIGH ||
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
