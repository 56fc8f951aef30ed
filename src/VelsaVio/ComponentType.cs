namespace VelsaVio
{
	/// <summary>
	/// Library categories; Gates is 0, the one shown first.
	/// </summary>
	public enum ComponentType
	{
		Gates,
		Latches,
		IO,
		Chip,
		Misc
	}
}
