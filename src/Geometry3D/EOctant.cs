/*
 * Eight byte-sized octant names: Q_VII is 0 and Q_I is 7, so the numerals don't follow value
 * order.
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
	public enum EOctant : byte { Q_VII, Q_III, Q_VI, Q_II, Q_VIII, Q_IV, Q_V, Q_I };
}
