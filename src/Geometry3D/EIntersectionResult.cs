/*
 * Byte-sized intersection outcome; ContactAndIntersection (3) equals Contact (1) OR Intersection
 * (2).
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EIntersectionResult : byte
	{
		None,
		Contact,
		Intersection,
		ContactAndIntersection
	}
}
