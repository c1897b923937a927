/*
 * Byte-sized relation between two directions: undefined, parallel or opposed.
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EDirectionClassification : byte
	{
		undefined,
		parallel,
		opposed
	}
}
