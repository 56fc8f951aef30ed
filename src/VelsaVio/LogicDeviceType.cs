/*
 * Role of a part's pin: OUTPUT pins drive the wires, INPUT pins read them.
 */
namespace VelsaVio
{
	public enum LogicDeviceType
	{
		INPUT,
		OUTPUT
	}
}
