/*
 * Pin level; UNDEFINED is both the starting state and the result when no driver is reached.
 */
namespace VelsaVio
{
	public enum SignalValue
	{
		LOW,
		HIGH,
		UNDEFINED
	}
}
