using System;
using System.Linq;

namespace CALBETO.Visual.Components.Util.VMP
{
	/// <summary> 
	/// Row of symmetric matrix. 
	/// </summary>
    public class SMatrixLine : MatrixLine
    {
        /// <summary>
        /// Number of line.
        /// </summary>
        protected int _lineNumber;

        /// <summary>
        /// Contructor of SMatrixLine object. It has a special structure, which optimize the saving
        /// of symmetric matrix.
        /// </summary>
        /// <param name="dim">A count of values.</param>
        public SMatrixLine(int dim)
            : base(dim)
        {
            // A new row starts as line 0 until LineNumber or Values sets it.
            _lineNumber = 0;
        }

        /// <summary>
        /// Count of line.
        /// </summary>
        public int LineNumber
        {
            get { return _lineNumber; }

            set { _lineNumber = value; }
        }

        /// <summary>
        /// Setting of elements in the matrix line.
        /// </summary>
        /// <param name="ln">Number of line.</param>
        /// <param name="values">Value array.</param>
        public void Values(int ln, double[] values)
        {
            _lineNumber = ln;
            // The input array is copied element by element, so later changes to the caller's array
            // do not affect this row.
            _values = new double[values.Length];
            for (int i = 0; i < _values.Length; i++)
            {
                _values[i] = values[i];
            }
        }

        /// <summary>
        /// Array reference by index.
        /// </summary>
        /// <value>Reference value from array by index.</value>
        /// <param name="column">Index.</param>
        public override double this[int column]
        {
            get
            {
                // Packed lower-triangle storage: element (r, c) with c <= r sits at r(r+1)/2 + c,
                // and the larger index picks the row. Example: line 2, column 1 gives 3 + 1 = 4,
                // and line 1, column 2 gives the same slot 4.
                if (column < _lineNumber)
                {
                    return _values[(_lineNumber * (_lineNumber + 1) / 2) + column];
                }
                else
                {
                    return _values[(column * (column + 1) / 2) + _lineNumber];
                }
            }

            set
            {
                if (column < _lineNumber)
                {
                    _values[(_lineNumber * (_lineNumber + 1) / 2) + column] = value;
                }
                else
                {
                    _values[(column * (column + 1) / 2) + _lineNumber] = value;
                }
            }
        }

        /// <summary>
        /// Copies array from object. Shallow copy.
        /// </summary>
        /// <param name="anotherObject">Another matrix line object, from which will copy in this object. Shallow copy.</param>
        public SMatrixLine Set(SMatrixLine anotherObject)
        {
            // Values reallocates and copies, so the two rows never share an array.
            Values(anotherObject._lineNumber, anotherObject._values);
            return this;
        }

        /// <summary>
        /// Equality method.
        /// </summary>
        /// <param name="obj">Another matrix line object to compare to the current state.</param>
        /// <returns>Returns true if the values in both matrixes the same, otherwise false.</returns>
        public bool ISEqual(SMatrixLine obj)
        {
            bool eq = false;
            if (obj != null)
            {
                SMatrixLine another = obj;
                // Rows with a different line number or length are always unequal.
                if (_lineNumber == another._lineNumber && Dim == another.Dim)
                {
                    // Two zero-length rows with the same line number are equal.
                    eq = true;
                    for (int i = 0; i < Dim; i++)
                    {
                        // Exact double comparison with no tolerance.
                        if (_values[i] == another._values[i])
                        {
                            eq = true;
                        }
                        else
                        {
                            eq = false;
                            break;
                        }
                    }
                    return eq;
                }
                else
                {
                    return eq;
                }
            }
            else
            {
                return eq;
            }
        }
    }
}
