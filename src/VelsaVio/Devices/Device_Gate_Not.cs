using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Inverter. Its pins are private and are created in OnInit.
    /// </summary>
    public class Device_Gate_Not : ComponentBase
    {
        private DevicePin Pin_Input;
        private DevicePin Pin_Output;

        private Texture _tex;

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .2f));

            // The texture is loaded by name from Resources. A missing asset gives null.
            _tex = Resources.Load<Texture>("gate_not");

            Pin_Input = new DevicePin(this, LogicDeviceType.INPUT, new Vector2(-0.2f, 0));
            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0));
        }
        /// <summary>
        /// An input that is neither LOW nor HIGH, and is not UNDEFINED, leaves the output
        /// at its previous value.
        /// </summary>
        protected override void Calculate()
        {
            // When the input is UNDEFINED, the output is forced to UNDEFINED before
            // inversion is tried.
            if (IsUndefined(Pin_Input.Pin.Logic))
            {
                Pin_Output.Pin.Logic.State = SignalValue.UNDEFINED;
                return;
            }

            if (Pin_Input.Pin.Logic.State == SignalValue.LOW)
            {
                Pin_Output.Pin.Logic.State = SignalValue.HIGH;
            }
            else if (Pin_Input.Pin.Logic.State == SignalValue.HIGH)
            {
                Pin_Output.Pin.Logic.State = SignalValue.LOW;
            }
        }

        /// <summary>
        /// The material settings are applied before SetPass(0) activates the pass.
        /// </summary>
        protected override void ConfigureMaterial()
        {
            MaterialManager.SetTexture(_tex);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(GetColor());
            MaterialManager.Material.SetPass(0);
        }
    }
}
