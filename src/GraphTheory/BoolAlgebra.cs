/*
 * Supplies Boolean values for the Algebra base: Zero is false and Unit is true. Concat acts as
 * logical AND and Unite as logical OR, each returning edgeB only when edgeA alone does not decide.
 */
namespace CALBETO.Visual.Components.Util.GraphTheory
{
	public class BoolAlgebra : Algebra<bool>
	{
		#region constructors/destructors
		public BoolAlgebra()
		{}
		#endregion

		#region public methods

		public override bool Zero() { return false; }
		public override bool Unit() { return true; }
		public override bool Concat(bool edgeA, bool edgeB)
		{
			if (edgeA)
			{
				return edgeB;
			}
			else
			{
				return false;
			}
		}
		public override bool Unite(bool edgeA, bool edgeB)
		{
			if (!edgeA)
			{
				return edgeB;
			}
			else
			{
				return true;
			}
		}
		#endregion
	}
}
