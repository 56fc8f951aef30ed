/*
 * A three-input NOR gate. OnInit sets the bounds and the smaller collider, loads the "gate3_nor"
 * texture, and creates three left-side inputs and one right-side output. ConfigureMaterial binds
 * that texture and the device color before drawing. Calculate drives HIGH only when all three
 * inputs are LOW, and it reads pins that OnInit must create first.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Gate3_Nor : ComponentBase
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

            _tex = Resources.Load<Texture>("gate3_nor");

            // The inputs are spaced 0.07 apart at x = -0.2, with the output centred at x = 0.2.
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
            // Setting the pass last makes it take the texture, scale and color chosen above.
            MaterialManager.Material.SetPass(0);
        }

        protected override void Calculate()
        {
            // UNDEFINED is output only when all three inputs are UNDEFINED.
            if (IsUndefined(Pin_Input1.Pin.Logic) &&
                IsUndefined(Pin_Input2.Pin.Logic) &&
                IsUndefined(Pin_Input3.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            // UNDEFINED is not LOW, so it pulls the output LOW: LOW, LOW, UNDEFINED gives LOW.
            if (Pin_Input1.Pin.Logic.State == SignalValue.LOW &&
                Pin_Input2.Pin.Logic.State == SignalValue.LOW &&
                Pin_Input3.Pin.Logic.State == SignalValue.LOW)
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
