/*
 * Drives one output pin at a constant level: OnInit loads the picture named "logic_" plus Level
 * and puts the pin on the right edge, and each Calculate sets the pin HIGH when Level is 1,
 * otherwise LOW. Subclasses change the level only by overriding Level.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// Constant LOW source; Device_Logic_1 overrides Level for HIGH.
    /// </summary>
    public class Device_Logic_0 : ComponentBase
    {
        private DevicePin Pin_Output;
        private Texture _tex;

        protected virtual int Level
        {
            get { return 0; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            SetBounds(new Vector2(.36f, .36f));
            SetColliderBounds(new Vector2(.24f, .24f));

            _tex = Resources.Load<Texture>("logic_" + Level);

            Pin_Output = new DevicePin(this, LogicDeviceType.OUTPUT, new Vector2(0.2f, 0f));
        }

        protected override void Calculate()
        {
            // Any Level other than 1, such as 2, gives LOW.
            Pin_Output.Pin.Logic.State = Level == 1 ? SignalValue.HIGH : SignalValue.LOW;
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
