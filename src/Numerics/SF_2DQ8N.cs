using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
	/// <summary> 
	/// Shape function of quadratic eight-node quadrilateral finite element. 
	/// </summary>
    public class SF_2DQ8N
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SF_2DQ8N()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="f">Another object, from which will copy in this object.</param>
        public SF_2DQ8N(SF_2DQ8N f)
        {
        }

        /// <summary>
        /// Gradient matrix [dim by dof].
        /// </summary>
        /// <param name="z1">Argument1.</param>                
        /// <param name="z2">Argument2.</param>                
        /// <returns>Gradient matrix [8x2] for node functions N_i of 
        /// the shape function N.</returns>
        public AMatrix D(double z1, double z2)
        {
            AMatrix m = new AMatrix(8, 2);
            // Helper factors: z1_z20 and z2_z20 are (1 - z)/2, z1_z2_01 and z1_z2_02 are (1 +
            // z)/2, z1_z2_2 is 1 - z1^2 and z1_z2_4 is 1 - z2^2.
            double z1_z20 = 0.5 * (1.0 - z1);
            double z2_z20 = 0.5 * (1.0 - z2);
            double z1_z2_2 = (1.0 - z1) * (1.0 + z1);
            double z1_z2_4 = (1.0 - z2) * (1.0 + z2);
            double z1_z2_01 = 0.5 * (1.0 + z1);
            double z1_z2_02 = 0.5 * (1.0 + z2);
            // Mid-side rows 4..7 must be filled first, because the corner rows 0..3 subtract
            // halves of them.
            m[4, 0] = -2 * z1 * z2_z20;
            m[5, 0] = 0.5 * z1_z2_4;
            m[6, 0] = -2 * z1 * z1_z2_02;
            m[7, 0] = -0.5 * z1_z2_4;
            // Each corner derivative is the bilinear term minus half of its two neighbouring
            // mid-side terms, the same rule used for the values in CaseOperation.
            m[0, 0] = 0.5 * (-z2_z20 - m[4, 0] - m[7, 0]);
            m[1, 0] = 0.5 * (z2_z20 - m[5, 0] - m[4, 0]);
            m[2, 0] = 0.5 * (z1_z2_02 - m[6, 0] - m[5, 0]);
            m[3, 0] = 0.5 * (-z1_z2_02 - m[7, 0] - m[6, 0]);
            // Column 1 holds the derivatives with respect to z2, built in the same order as column
            // 0.
            m[4, 1] = -0.5 * z1_z2_2;
            m[5, 1] = -2 * z2 * z1_z2_01;
            m[6, 1] = 0.5 * z1_z2_2;
            m[7, 1] = -2 * z2 * z1_z20;
            m[0, 1] = 0.5 * (-z1_z20 - m[4, 1] - m[7, 1]);
            m[1, 1] = 0.5 * (-z1_z2_01 - m[5, 1] - m[4, 1]);
            m[2, 1] = 0.5 * (z1_z2_01 - m[6, 1] - m[5, 1]);
            m[3, 1] = 0.5 * (z1_z20 - m[7, 1] - m[6, 1]);
            return m;
        }

        /// <summary>
        /// Method of visit.
        /// </summary>
        /// <param name="z1">Argument1.</param>                
        /// <param name="z2">Argument2.</param>                
        /// <returns>Operation case vector [8].</returns>
        public Vector CaseOperation(double z1, double z2)
        {
            // Returns the eight node values N_i at (z1, z2). At the centre (0, 0) the mid-side
            // values are 0.5 and the corner values are -0.25.
            Vector operationCase = new Vector(8);
            double z1_z20 = 0.5 * (1.0 - z1);
            double z2_z20 = 0.5 * (1.0 - z2);
            double z1_z2_2 = (1.0 - z1) * (1.0 + z1);
            double z1_z2_4 = (1.0 - z2) * (1.0 + z2);
            double z1_z2_01 = 0.5 * (1.0 + z1);
            double z1_z2_02 = 0.5 * (1.0 + z2);
            // Mid-side values must be computed before the corners, which reuse them.
            operationCase[4] = z1_z2_2 * z2_z20;
            operationCase[5] = z1_z2_01 * z1_z2_4;
            operationCase[6] = z1_z2_2 * z1_z2_02;
            operationCase[7] = z1_z20 * z1_z2_4;
            // Example at corner (-1, -1): operationCase[0] = 1 * 1 - 0 = 1 and every other entry
            // is 0.
            operationCase[0] = z1_z20 * z2_z20 - 0.5 * (operationCase[4] + operationCase[7]);
            operationCase[1] = z1_z2_01 * z2_z20 - 0.5 * (operationCase[5] + operationCase[4]);
            operationCase[2] = z1_z2_01 * z1_z2_02 - 0.5 * (operationCase[6] + operationCase[5]);
            operationCase[3] = z1_z20 * z1_z2_02 - 0.5 * (operationCase[7] + operationCase[6]);
            return operationCase;
		}
    }
}
