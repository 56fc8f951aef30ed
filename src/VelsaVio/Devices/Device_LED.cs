using UnityEngine;
using VelsaVio.UI;

namespace VelsaVio.Devices
{
    /// <summary>
    /// One input; its "Light" child SpriteRenderer shows the colour in ReservedField (a Color,
    /// default red) while the input is HIGH, dark grey otherwise. A tap opens Color_Picker.
    /// </summary>
    public class Device_LED : ComponentBase
    {
        public static readonly Color DefaultColor = new Color(1f, 0f, 0f, 1f);
        public static readonly Color OffColor = new Color(.25f, .25f, .25f, 1f);

        private DevicePin Pin_Input;
        private SpriteRenderer _light;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("icon_led");
            _light = AddLight(transform, "Light", Vector2.zero, new Vector2(.16f, .16f));

            Pin_Input = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));

            if (ReservedField == null)
                ReservedField = DefaultColor;
        }

        /// <summary>
        /// Adds a child SpriteRenderer of the placeholder "pixel" sprite, scaled to size (for a
        /// one-unit sprite), starting dark.
        /// </summary>
        public static SpriteRenderer AddLight(Transform parent, string name, Vector2 position, Vector2 size)
        {
            GameObject obj = new GameObject(name);
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = position;
            obj.transform.localScale = new Vector3(size.x, size.y, 1f);
            SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
            sprite.sprite = Resources.Load<Sprite>("pixel");
            sprite.color = OffColor;
            return sprite;
        }

        protected override void OnClick()
        {
            Color_Picker.Instance.Show(this);
        }

        protected override void Calculate()
        {
            // A null reserved value (a load may give one) counts as the default colour.
            Color lit = ReservedField is Color ? (Color)ReservedField : DefaultColor;
            _light.color = Pin_Input.Pin.Logic.State == SignalValue.HIGH ? lit : OffColor;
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
