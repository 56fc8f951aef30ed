/*
 * Picture that SetMaterial picks; pins use Pin and wire nodes use Midpoint.
 */
namespace VelsaVio
{
	public enum TextureType
	{
		Normal,
		Dashed,
		Pin,
		Midpoint
	}
}
