namespace VelsaVio
{
	/// <summary>
	/// The signal on one pin.
	/// </summary>
	public class LogicDevice
	{
		public SignalValue State = SignalValue.UNDEFINED;
	}
}
