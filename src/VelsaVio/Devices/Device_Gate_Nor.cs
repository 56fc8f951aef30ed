/*
 * A two-input NOR gate. OnInit sets the bounds and the smaller collider, loads the "gate_nor"
 * texture, and creates two inputs and an output. ConfigureMaterial binds that texture and the
 * current color for drawing. Calculate drives HIGH only when both inputs are LOW, and it needs
 * OnInit to have created the pins.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate_Nor : ComponentBase
    {
        private DevicePin Pin_Input1;
        private DevicePin Pin_Input2;
        private DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            _tex = Resources.Load<Texture>("gate_nor");

            // The inputs are 0.05 above and below centre at x = -0.2, and the output is at (0.2,
            // 0).
            Pin_Input1 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.05f));
            Pin_Input2 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.05f));
            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0));
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            // The pass is set last so the draw uses the texture, scale and color above.
            MaterialManager.Material.SetPass(0);
        }

        protected override void Calculate()
        {
            // UNDEFINED only when both inputs are UNDEFINED.
            if (IsUndefined(Pin_Input1.Pin.Logic) && IsUndefined(Pin_Input2.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // UNDEFINED is not LOW, so LOW with UNDEFINED gives LOW.
            if (Pin_Input1.Pin.Logic.State == SignalValue.LOW &&
                Pin_Input2.Pin.Logic.State == SignalValue.LOW)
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
