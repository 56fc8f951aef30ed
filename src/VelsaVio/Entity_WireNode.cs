namespace VelsaVio
{
	/// <summary>
	/// The pin that splitting a wire puts between the two new wires.
	/// </summary>
	public class Entity_WireNode : Entity_Pin
	{
		protected override void ConfigureMaterial()
		{
			SetMaterial(TextureType.Midpoint);
		}
	}
}
