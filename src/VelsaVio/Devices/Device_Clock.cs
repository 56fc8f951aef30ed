using UnityEngine;
using VelsaVio.UI;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Square-wave source at the frequency in ReservedField (an int, Hz, default 1): HIGH in the
    /// first half of each period, counted from time 0. A tap opens Frequency_Picker.
    /// </summary>
    public class Device_Clock : ComponentBase
    {
        private const int DefaultHz = 1;

        private DevicePin Pin_Output;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("device_clock_icon");

            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0f));

            // Through the setter, so saving and the picker see the default.
            if (ReservedField == null)
                ReservedField = DefaultHz;
        }

        protected override void OnClick()
        {
            Frequency_Picker.Instance.Show(this);
        }

        protected override void Calculate()
        {
            // A null or foreign value (a load may give one) counts as the default. The small
            // offset keeps float steps that land on a half period on the same side each time.
            int hz = ReservedField is int ? (int)ReservedField : DefaultHz;
            bool high = hz > 0 && (int)(Time.time * hz * 2f + .001f) % 2 == 0;
            Pin_Output.Pin.Logic.State = high ? SignalValue.HIGH : SignalValue.LOW;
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
