using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// A text on the canvas: its TextMesh shows the string in ReservedField (default "Note").
    /// No pins.
    /// </summary>
    public class Device_Note : ComponentBase
    {
        private const string DefaultText = "Note";

        private TextMesh _text;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.6f, .2f));
            SetColliderBounds(new Vector2(.6f, .2f));

            _text = gameObject.AddComponent<TextMesh>();

            if (ReservedField == null)
                ReservedField = DefaultText;
        }

        protected override void OnSetReserved()
        {
            // A load may pass null, which shows the default.
            string text = ReservedField as string;
            _text.text = text ?? DefaultText;
        }

        protected override void UpdateObject()
        {
            base.UpdateObject();
            _text.color = GetColor();
        }

        protected override void Render(Camera camera)
        {
        }
    }
}
