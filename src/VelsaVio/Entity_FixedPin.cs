namespace VelsaVio
{
	/// <summary>
	/// A pin that belongs to a part: its OUTPUT state is set by the part, an INPUT pulls its
	/// state from the wires. It is never selected or moved on its own.
	/// </summary>
	public class Entity_FixedPin : Entity_Pin
	{
		public LogicDeviceType Type;

		protected override bool IsDriver
		{
			get { return Type == LogicDeviceType.OUTPUT; }
		}

		/// <summary>
		/// The part's own undo step rebuilds the pin; only its wires are recorded.
		/// </summary>
		protected override void OnRemove()
		{
			RemoveWires();
		}
	}
}
