/*
 * Keeps an interval as a two-entry vector and maps points linearly between it and the reference
 * range [-1, 1]; subclasses set the limits through the protected constructors.
 */
using VMP = CALBETO.Visual.Components.Util.VMP;


namespace CALBETO.Visual.Components.Util.Numerics
{
    public class Function_1D
    {
        private VMP.Vector _limits;
        public VMP.Vector Limits
        {
            get { return _limits; }
        }
        public void limits(double l1, double l2)
        {
            _limits[0] = l1;
            _limits[1] = l2;
        }

        /// <summary>
        /// Example: limits 2 and 6 give midpoint 4 and half-width 2, so x = 5 maps to 0.5, and
        /// Transform_zx(0.5) gives 2·0.25 + 6·0.75 = 5 back. Equal limits make the half-width zero.
        /// </summary>
        public double Transform_xz(double x)
        {
            double a = x - 0.5 * (_limits[0] + _limits[1]);
            double b = 0.5 * (_limits[1] - _limits[0]);
            return a / b;
        }

        public double Transform_zx(double z)
        {
            double a = _limits[0] * 0.5 * (1.0 - z);
            double b = _limits[1] * 0.5 * (1.0 + z);
            return a + b;
        }

        protected Function_1D()
        {
            _limits = new VMP.Vector(2);
        }

        protected Function_1D(double l0, double l1)
        {
            _limits = new VMP.Vector(new double[] { l0, l1 });
        }

        protected Function_1D(Function_1D function)
        {
            _limits = function._limits;
        }
    }
}
