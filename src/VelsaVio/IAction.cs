/*
 * A step that callers run through its single Perform method.
 */
namespace VelsaVio
{
	public interface IAction
	{
		void Perform();
	}
}
