using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Decade counter: counts 0 to 9 and wraps on each falling edge (HIGH to LOW) of CLK, as the
    /// real chip does. R9 HIGH sets 9 and wins over R0; R0 HIGH resets to 0; both act at once and
    /// hold the count while HIGH. Outputs QA (low bit) to QD. Pins: CLK, R0, R9, QA, QB, QC, QD.
    /// </summary>
    public class Device_Chip_7490 : ComponentBase
    {
        private DevicePin Pin_Clock;
        private DevicePin Pin_R0;
        private DevicePin Pin_R9;
        private DevicePin[] Pin_Q = new DevicePin[4];

        private int _count;
        private bool _clockHigh;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .48f));
            SetColliderBounds(new Vector2(.24f, .4f));

            _tex = Resources.Load<Texture>("chip_7490");

            Pin_Clock = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.1f));
            Pin_R0 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));
            Pin_R9 = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.1f));
            for (int i = 0; i < 4; i++)
            {
                Pin_Q[i] = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0.15f - 0.1f * i));
            }
        }

        protected override void Calculate()
        {
            SignalValue clock = Pin_Clock.Pin.Logic.State;
            if (Pin_R9.Pin.Logic.State == SignalValue.HIGH)
            {
                _count = 9;
            }
            else if (Pin_R0.Pin.Logic.State == SignalValue.HIGH)
            {
                _count = 0;
            }
            else if (_clockHigh && clock == SignalValue.LOW)
            {
                _count = (_count + 1) % 10;
            }
            // Only a seen HIGH followed by LOW is an edge; UNDEFINED ends neither.
            if (clock != SignalValue.UNDEFINED)
                _clockHigh = clock == SignalValue.HIGH;

            for (int i = 0; i < 4; i++)
            {
                Pin_Q[i].Pin.Logic.State = ((_count >> i) & 1) == 1 ? SignalValue.HIGH : SignalValue.LOW;
            }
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
