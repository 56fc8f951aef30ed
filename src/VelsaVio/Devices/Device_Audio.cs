using UnityEngine;
using VelsaVio.UI;

namespace VelsaVio.Devices
{
    /// <summary>
    /// One input; while it is HIGH the AudioSource loops a sine at the frequency in ReservedField
    /// (an int, Hz, default 440). A tap opens AnalogFrequencyPicker.
    /// </summary>
    public class Device_Audio : ComponentBase
    {
        private const int DefaultHz = 440;
        private const int Rate = 44100;

        private DevicePin Pin_Input;
        private AudioSource _source;
        private int _clipHz;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("Audio");
            _source = gameObject.AddComponent<AudioSource>();
            _source.loop = true;

            Pin_Input = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));

            // AnalogFrequencyPicker.Show casts the value to int, so it must never stay null.
            if (ReservedField == null)
                ReservedField = DefaultHz;
        }

        protected override void OnClick()
        {
            AnalogFrequencyPicker.Instance.Show(this);
        }

        protected override void Calculate()
        {
            if (Pin_Input.Pin.Logic.State != SignalValue.HIGH)
            {
                if (_source.isPlaying)
                    _source.Stop();
                return;
            }

            int hz = ReservedField is int ? (int)ReservedField : DefaultHz;
            if (_source.clip == null || hz != _clipHz)
            {
                // One second of a whole-Hz sine loops without a seam; the phase is taken modulo
                // the rate in integers so it stays exact.
                float[] data = new float[Rate];
                for (int i = 0; i < Rate; i++)
                {
                    data[i] = Mathf.Sin(2f * Mathf.PI * ((long)hz * i % Rate) / Rate);
                }
                AudioClip clip = AudioClip.Create("Tone" + hz + "Hz", Rate, 1, Rate, false);
                clip.SetData(data, 0);
                _source.clip = clip;
                _clipHz = hz;
                _source.Play();
            }
            else if (!_source.isPlaying)
            {
                _source.Play();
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
