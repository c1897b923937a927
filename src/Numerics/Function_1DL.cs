/*
 * Represents a function by its values at evenly spaced nodes on [-1, 1] and evaluates between them
 * with Numerics.Common.Lagrange. Function_1DL2N fixes two nodes and adds Z, which solves that
 * straight line for the position of a value.
 */
using VMP = CALBETO.Visual.Components.Util.VMP;


namespace CALBETO.Visual.Components.Util.Numerics
{
    public class Function_1DL : Function_1D
    {
        protected VMP.Vector _u;
        protected VMP.Vector _z;
        /// <summary>
        /// _u and _z stay null here.
        /// </summary>
        public Function_1DL()
        {
        }

        /// <summary>
        /// Node layout follows u.Dim: a single value sits at 0; otherwise nodes step by 2/(Dim-1)
        /// from -1, with both ends set exactly. Example: Dim 3 gives -1, 0, 1.
        /// </summary>
        public Function_1DL(VMP.Vector u, double l1, double l2)
            : base(l1, l2)
        {
            _u = u;
            _z = new VMP.Vector(u.Dim);
            if (_u.Dim == 1)
            {
                _z[0] = 0;
            }
            else
            {
                double dz = 2.0 / (_u.Dim - 1);
                _z[0] = -1;
                for (int i = 1; i < _u.Dim - 1; ++i)
                {
                    _z[i] = -1 + i * dz;
                }
                _z[_u.Dim - 1] = 1;
            }
        }

        public VMP.Vector Values()
        {
            return _u;
        }

        public double U(double z)
        {
            return Numerics.Common.Lagrange(z, _z, _u);
        }

        /// <summary>
        /// Copies values, nodes and limits.
        /// </summary>
        public Function_1DL(Function_1DL s)
            : base(s)
        {
            _u = s._u;
            _z = s._z;
        }

    }

    public class Function_1DL2N : Function_1DL
    {
        public Function_1DL2N(double u1, double u2, double l1, double l2)
            : base(new VMP.Vector(2), l1, l2)
        {
            _u[0] = u1;
            _u[1] = u2;
        }

        /// <summary>
        /// The copy keeps the two values and the limits.
        /// </summary>
        public Function_1DL2N(Function_1DL2N i)
            : base(new VMP.Vector(2), i.Limits[0], i.Limits[1])
        {
            _u[0] = i.Values()[0];
            _u[1] = i.Values()[1];
        }


        /// <summary>
        /// Inverse of the two-node line: u1 = 10, u2 = 20 and u = 15 give (30 - 30) / 10 = 0. When
        /// u1 equals u2, the division is by zero.
        /// </summary>
        public double Z(double u)
        {
            double u1 = _u[0];
            double u2 = _u[1];
            return (2 * u - u1 - u2) / (u2 - u1);
        }
    }
}
