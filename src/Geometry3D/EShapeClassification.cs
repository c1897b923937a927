/*
 * Byte-sized position relative to a shape, from none (0) to outside (4).
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EShapeClassification : byte
	{
		none,
		inside,
		onEdge,
		onVertex,
		outside
	}
}
