using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// SR latch: the clocked SR flip-flop's rule applied on every step. S=HIGH,R=LOW sets Q,
    /// S=LOW,R=HIGH resets it, anything else holds. Q starts LOW. Pins: S, R, Q, notQ.
    /// </summary>
    public class Device_Latch_SR : ComponentBase
    {
        private DevicePin Pin_S;
        private DevicePin Pin_R;
        private DevicePin Pin_Q;
        private DevicePin Pin_notQ;

        private bool _q;
        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("latch_sr");

            Pin_S = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0.08f));
            Pin_R = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, -0.08f));
            Pin_Q = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0.08f));
            Pin_notQ = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, -0.08f));
        }

        protected override void Calculate()
        {
            SignalValue s = Pin_S.Pin.Logic.State;
            SignalValue r = Pin_R.Pin.Logic.State;
            if (s == SignalValue.HIGH && r == SignalValue.LOW)
            {
                _q = true;
            }
            else if (s == SignalValue.LOW && r == SignalValue.HIGH)
            {
                _q = false;
            }
            Pin_Q.Pin.Logic.State = _q ? SignalValue.HIGH : SignalValue.LOW;
            Pin_notQ.Pin.Logic.State = _q ? SignalValue.LOW : SignalValue.HIGH;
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
