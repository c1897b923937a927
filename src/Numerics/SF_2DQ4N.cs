using CALBETO.Visual.Components.Util;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
    /// <summary>
    /// Represents the shape function of interpolation in a bilinear rectangular element.
    /// </summary>
    public class SF_2DQ4N
    {
        /// <summary>
        /// Corner nodes in order (-1,-1), (1,-1), (1,1), (-1,1) of the parent square with z1, z2 in
        /// [-1, 1].
        /// </summary>
        public SF_2DQ4N()
        {
        }

        public SF_2DQ4N(SF_2DQ4N s)
        {

        }

        /// <summary>
        /// Calculates the matrix of derivative of the shape function matrix N.
        /// </summary>
        /// <param name="z1">One coordinate inside a parent element.</param>
        /// <param name="z2">Another coordinate inside a parent element.</param>
        /// <returns>A matrix 4x2 which contains the derivative of the shape function matrix N</returns>
        public AMatrix D(double z1, double z2)
        {
            // the matrix D contains 4x2 elements
            AMatrix mD = new AMatrix(4, 2);

            // Row i holds the derivatives of shape function i; example: at (0,0) every entry is
            // plus or minus 0.25.
            mD[0, 0] = -0.25 * (1.0 - z2); // dN1/dz1
            mD[0, 1] = -0.25 * (1.0 - z1); // dN1/dz2
            mD[1, 0] = 0.25 * (1.0 - z2); // dN2/dz1
            mD[1, 1] = -0.25 * (1.0 + z1); // dN2/dz2
            mD[2, 0] = 0.25 * (1.0 + z2); // dN3/dz1
            mD[2, 1] = 0.25 * (1.0 + z1); // dN3/dz2
            mD[3, 0] = -0.25 * (1.0 + z2); // dN4/dz1
            mD[3, 1] = 0.25 * (1.0 - z1); // dN4/dz2

            return mD;
        }

        /// <summary>
        /// Calculates the matrix of case operation
        /// </summary>
        /// <param name="z1">One coordinate inside a parent element.</param>
        /// <param name="z2">Another coordinate inside a parent element.</param>
        /// <returns>A vector of 4 elements which contains the values of the shape functions</returns>
        public Vector CaseOperation(double z1, double z2)
        {
            // the Vector c contains 4x1 elements
            Vector c = new Vector(4);
            // Each function is 1 at its own corner and 0 at the other three, and the four always
            // add up to 1; at (0,0) each is 0.25.
            c[0] = 0.25 * (1.0 - z1) * (1.0 - z2);
            c[1] = 0.25 * (1.0 + z1) * (1.0 - z2);
            c[2] = 0.25 * (1.0 + z1) * (1.0 + z2);
            c[3] = 0.25 * (1.0 - z1) * (1.0 + z2);

            return c;
        }
    }
}
