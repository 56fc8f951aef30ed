namespace VelsaVio.Devices
{
    /// <summary>
    /// Placeholder type for Device_Frequency's unused analyzer field.
    /// </summary>
    public class LogicAnalyzer
    {
    }
}
