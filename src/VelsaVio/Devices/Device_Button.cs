namespace VelsaVio.Devices
{
    /// <summary>
    /// Push button: its output is HIGH while it is held down, LOW otherwise; a tap does nothing
    /// more.
    /// </summary>
    public class Device_Button : Device_Switch
    {
        protected override string Picture
        {
            get { return "device_button"; }
        }

        public override void Input_Begin()
        {
            base.Input_Begin();
            _on = !InSelectMode;
        }

        public override void Input_End()
        {
            base.Input_End();
            _on = false;
        }

        protected override void OnClick()
        {
        }
    }
}
