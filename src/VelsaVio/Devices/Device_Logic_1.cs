namespace VelsaVio.Devices
{
    /// <summary>
    /// Constant HIGH source.
    /// </summary>
    public class Device_Logic_1 : Device_Logic_0
    {
        protected override int Level
        {
            get { return 1; }
        }
    }
}
