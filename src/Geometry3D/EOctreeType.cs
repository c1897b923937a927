/*
 * Byte-sized octree type; empty is 0, and point, line, face and volume are 1 to 4.
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EOctreeType : byte { empty, point, line, face, volume };
}
