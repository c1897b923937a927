using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
    /// <summary>
    /// Form functions for 1-dim. Hermitish interpolation with two nodes
    /// </summary>
    public class SF_1DH2N 
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SF_1DH2N()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="s"></param>
        public SF_1DH2N(SF_1DH2N s)
        {
        }

        /// <summary>
        /// Matrix of first derivation in local coordinates z from -1 to 1
        /// </summary>
        public Vector D(double z)
        {
            // Entries 0 and 1 belong to the node values, entries 2 and 3 to the node slopes; order
            // must match CaseOperator.
            Vector S = new Vector(4);
            // At z = -1 this gives entries 0, 0, 1, 0 after dividing by 4, so only the first slope
            // entry is nonzero at the left end.
            S[0] = -3.0 + 3.0 * z * z;
            S[1] = 3.0 - 3.0 * z * z;
            S[2] = -1.0 - 2.0 * z + 3.0 * z * z;
            S[3] = -1.0 + 2.0 * z + 3.0 * z * z;
            // The common factor of 1/4 is applied once to all four entries.
            S /= 4.0;

            return S;
        }

        /// <summary>
        /// Case operator (B operator)
        /// </summary>
        public Vector CaseOperator(double z)
        {
            Vector S = new Vector(4);
            // At z = -1 the values are 1, 0, 0, 0 and at z = 1 they are 0, 1, 0, 0, so each node
            // value weight is 1 at its own node.
            S[0] = 2.0 - 3.0 * z + z * z * z;
            S[1] = 2.0 + 3.0 * z - z * z * z;
            S[2] = 1.0 - z - z * z + z * z * z;
            S[3] = -1.0 - z + z * z + z * z * z;
            S /= 4.0;

            return S;
        }
    }
}
