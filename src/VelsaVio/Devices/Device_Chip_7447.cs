using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// BCD to 7-segment decoder/driver: inputs A (low bit) to D, outputs a to g active-low (LOW
    /// lights the segment). Codes above 9 light nothing; all inputs UNDEFINED give UNDEFINED
    /// outputs. Pins: A, B, C, D, a, b, c, d, e, f, g.
    /// </summary>
    public class Device_Chip_7447 : ComponentBase
    {
        /// <summary>
        /// Lit segments per digit 0..9, segment a in bit 0 to g in bit 6.
        /// </summary>
        private static readonly int[] Digits = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F };

        private DevicePin[] Pin_BCD = new DevicePin[4];
        private DevicePin[] Pin_Segment = new DevicePin[7];

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .6f));
            SetColliderBounds(new Vector2(.24f, .52f));

            _tex = Resources.Load<Texture>("chip_7447");

            for (int i = 0; i < 4; i++)
            {
                Pin_BCD[i] = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.15f - 0.1f * i));
            }
            for (int i = 0; i < 7; i++)
            {
                Pin_Segment[i] = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0.21f - 0.07f * i));
            }
        }

        /// <summary>
        /// The segments (bit 0 = a) lit for the BCD value on pins (first pin = low bit, only HIGH
        /// counts as 1), or -1 when every pin is UNDEFINED.
        /// </summary>
        public static int Decode(DevicePin[] pins)
        {
            int value = 0;
            bool undefined = true;
            for (int i = 0; i < pins.Length; i++)
            {
                undefined &= IsUndefined(pins[i].Pin.Logic);
                if (pins[i].Pin.Logic.State == SignalValue.HIGH)
                    value |= 1 << i;
            }
            if (undefined)
                return -1;
            return value <= 9 ? Digits[value] : 0;
        }

        protected override void Calculate()
        {
            int segments = Decode(Pin_BCD);
            for (int i = 0; i < 7; i++)
            {
                if (segments < 0)
                    Pin_Segment[i].Pin.Logic.State = SignalValue.UNDEFINED;
                else
                    Pin_Segment[i].Pin.Logic.State = ((segments >> i) & 1) == 1 ? SignalValue.LOW : SignalValue.HIGH;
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
