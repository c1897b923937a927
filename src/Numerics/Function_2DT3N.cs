using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
    /// <summary> 
    /// Shape function of linear three-node triangle finite element. 
    /// </summary>
    public class Function_2DT3N
    {
        /// <summary>
        /// N coefficient vector.
        /// </summary>
        protected Vector _values;

        /// <summary>
        /// Special constructor.
        /// </summary>
        /// <param name="v1">Value.</param>
        /// <param name="v2">Value.</param>
        /// <param name="v3">Value.</param>
        public Function_2DT3N(double v1, double v2, double v3)
        {
            // The three coefficients weight the three arguments linearly.
            _values = new Vector(3);
            _values[0] = v1;
            _values[1] = v2;
            _values[2] = v3;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="i">Another object, from which will copy in this object.</param>
        public Function_2DT3N(Function_2DT3N i)
        {
            // Copies the reference, so both instances share the same Vector.
            _values = i._values;
        }

        /// <summary>
        /// Function N.
        /// </summary>
        /// <param name="z1">Argument1.</param>                
        /// <param name="z2">Argument2.</param>                
        /// <param name="z3">Argument3.</param>                
        /// <returns>Node function N_i for shape function N.</returns>
        public double N(double z1, double z2, double z3)
        {
            // Example: coefficients (1, 0, 0) give N = z1, which is the first node's function.
            double rez = _values[0] * z1 + _values[1] * z2 + _values[2] * z3;
            return rez;
		}
    }
}
