/*
 * Builds fixed numeric objects: D returns a 3x3 identity held in an SMatrix, and CaseOperation
 * packs its three arguments into a length-3 Vector in argument order. Neither method reads
 * instance state.
 */
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
	public class SF_2DT3N
	{
		#region constructors/destructors
		/// <summary>
		/// Constructor
		/// </summary>
		public SF_2DT3N()
		{

		}
		
		/// <summary>
		/// Copy-Constructor
		/// </summary>
		/// <param name="f">Shape function object to copy</param>
		public SF_2DT3N(SF_2DT3N f)
		{

		}

		#endregion

		public Matrix D()
		{
			SMatrix help = new SMatrix(3);
			help.SetIdentity();
			return help;
		}

		public Vector CaseOperation(double z1, double z2, double z3)
		{
			Vector help = new Vector(3);
			help[0] = z1;
			help[1] = z2;
			help[2] = z3;
			return help;

		}
	}

}
