using System;
using System.Linq;

namespace CALBETO.Visual.Components.Util.VMP
{
	/// <summary> 
	/// Row of undefined matrix. 
	/// </summary>
    public class MatrixLine
    {
        /// <summary>
        /// Values array.
        /// </summary>
        protected double[] _values;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MatrixLine(int dim)
        {
            // With dim of zero or less, _values stays null, and the indexer and Dim then throw
            // NullReferenceException.
            if (dim > 0)
            {
                _values = new double[dim];
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected MatrixLine()
        {
        }

        /// <summary>
        /// Array access.
        /// </summary>
        /// <value>Value from array.</value>
        /// <param name="i">Index.</param>
        public virtual double this[int i]
        {
            get { return _values[i]; }

            set { _values[i] = value; }
        }

        /// <summary>
        /// Return dimension.
        /// </summary>
        public virtual int Dim
        {
            get
            {
                // Dim is the length of the storage array, not a matrix order.
                return _values.Length;
            }
        }
	}
}
