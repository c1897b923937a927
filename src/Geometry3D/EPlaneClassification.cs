/*
 * Byte-sized classification against a plane; none is the default value 0.
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EPlaneClassification : byte
	{
		none,
		front,
		back,
		planar
	}
}
