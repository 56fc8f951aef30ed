using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Toggle switch: a tap flips its one output between LOW and HIGH. Its TextMesh shows "ON" or
    /// "OFF". Device_Button reuses it with a different picture and input.
    /// </summary>
    public class Device_Switch : ComponentBase
    {
        protected bool _on;

        private DevicePin Pin_Output;
        private TextMesh _label;
        private Texture _texOn;
        private Texture _texOff;

        /// <summary>
        /// Resources name of the pictures, without the "_on"/"_off" suffix.
        /// </summary>
        protected virtual string Picture
        {
            get { return "device_switch"; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _texOn = Resources.Load<Texture>(Picture + "_on");
            _texOff = Resources.Load<Texture>(Picture + "_off");
            _label = gameObject.AddComponent<TextMesh>();

            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0f));
        }

        protected override void OnClick()
        {
            _on = !_on;
        }

        protected override void Calculate()
        {
            Pin_Output.Pin.Logic.State = _on ? SignalValue.HIGH : SignalValue.LOW;
            _label.text = _on ? "ON" : "OFF";
        }

        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_on ? _texOn : _texOff);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            MaterialManager.Material.SetPass(0);
        }
    }
}
