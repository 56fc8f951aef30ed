using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// BCD to 7-segment display: inputs A (low bit) to D; child SpriteRenderers "a" to "g" are
    /// red when lit, dark grey when not (decoded as on Device_Chip_7447, so all inputs
    /// UNDEFINED or a code above 9 shows nothing). Pins: A, B, C, D.
    /// </summary>
    public class Device_SevenSegment : ComponentBase
    {
        private static readonly Color LitColor = new Color(1f, 0f, 0f, 1f);

        /// <summary>
        /// Centre of segments a..g; a, d and g (every third) lie flat.
        /// </summary>
        private static readonly Vector2[] Bars =
        {
            new Vector2(0.03f, 0.14f), new Vector2(0.1f, 0.07f), new Vector2(0.1f, -0.07f), new Vector2(0.03f, -0.14f),
            new Vector2(-0.04f, -0.07f), new Vector2(-0.04f, 0.07f), new Vector2(0.03f, 0f)
        };

        private DevicePin[] Pin_BCD = new DevicePin[4];
        private SpriteRenderer[] _segments = new SpriteRenderer[7];

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .4f));
            SetColliderBounds(new Vector2(.24f, .36f));

            _tex = Resources.Load<Texture>("7seg");

            for (int i = 0; i < 7; i++)
            {
                Vector2 size = i % 3 == 0 ? new Vector2(.12f, .02f) : new Vector2(.02f, .12f);
                _segments[i] = Device_LED.AddLight(transform, ((char)('a' + i)).ToString(), Bars[i], size);
            }
            for (int i = 0; i < 4; i++)
            {
                Pin_BCD[i] = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.12f - 0.08f * i));
            }
        }

        protected override void Calculate()
        {
            int segments = Device_Chip_7447.Decode(Pin_BCD);
            for (int i = 0; i < 7; i++)
            {
                _segments[i].color = segments >= 0 && ((segments >> i) & 1) == 1 ? LitColor : Device_LED.OffColor;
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
