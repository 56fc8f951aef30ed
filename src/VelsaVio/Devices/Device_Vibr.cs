using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// One input; vibrates the handset on its rising edge and again every half second while it
    /// stays HIGH (one Vibrate call is a short buzz).
    /// </summary>
    public class Device_Vibr : ComponentBase
    {
        private DevicePin Pin_Input;
        private float _next;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("vibr_indication");

            Pin_Input = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0f));
        }

        protected override void Calculate()
        {
            if (Pin_Input.Pin.Logic.State != SignalValue.HIGH)
            {
                _next = 0f;
                return;
            }
            if (Time.time >= _next)
            {
                Handheld.Vibrate();
                _next = Time.time + .5f;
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
