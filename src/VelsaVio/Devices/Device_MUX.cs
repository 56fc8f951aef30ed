using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Passes one of D0..D3 to Y, chosen by A0 (low bit) and A1. E is active-low as on the DEMUX:
    /// a HIGH enable, or an UNDEFINED address pin, gives LOW. Pins: D0, D1, D2, D3, A0, A1, E, Y.
    /// </summary>
    public class Device_MUX : ComponentBase
    {
        private DevicePin[] Pin_D = new DevicePin[4];
        private DevicePin Pin_A0;
        private DevicePin Pin_A1;
        private DevicePin Pin_E;
        private DevicePin Pin_Y;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .48f));
            SetColliderBounds(new Vector2(.24f, .4f));

            _tex = Resources.Load<Texture>("MUX");

            // Data on the left edge, address below, enable above, output on the right.
            for (int i = 0; i < 4; i++)
            {
                Pin_D[i] = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.15f - 0.1f * i));
            }
            Pin_A0 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.05f, -0.26f));
            Pin_A1 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(0.05f, -0.26f));
            Pin_E = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(0f, 0.26f));
            Pin_Y = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0f));
        }

        protected override void Calculate()
        {
            SignalValue a0 = Pin_A0.Pin.Logic.State;
            SignalValue a1 = Pin_A1.Pin.Logic.State;
            if (Pin_E.Pin.Logic.State == SignalValue.HIGH || a0 == SignalValue.UNDEFINED || a1 == SignalValue.UNDEFINED)
            {
                Pin_Y.Pin.Logic.State = SignalValue.LOW;
                return;
            }
            Pin_Y.Pin.Logic.State = Pin_D[(a0 == SignalValue.HIGH ? 1 : 0) + (a1 == SignalValue.HIGH ? 2 : 0)].Pin.Logic.State;
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            MaterialManager.Material.SetPass(0);
        }
    }
}
