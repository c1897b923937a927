/*
 * Gives the two linear shape weights for a point z and their constant derivatives, each call
 * building a new two-entry vector.
 */
using VMP = CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
    public class SF_1D2N
    {
        public SF_1D2N()
        {

        }

        public SF_1D2N(SF_1D2N s)
        {
        }

        public VMP.Vector D()
        {
            VMP.Vector retVal = new VMP.Vector(2);
            retVal[0] = -1.0;
            retVal[1] = 1.0;
            return retVal;
        }

        /// <summary>
        /// The weights sum to 1: z = 0.25 gives 0.75 and 0.25.
        /// </summary>
        public VMP.Vector CaseOperator(double z)
        {
            VMP.Vector retVal = new VMP.Vector(2);
            retVal[0] = 1 - z;
            retVal[1] = z;
            return retVal;
        }
    }
}
