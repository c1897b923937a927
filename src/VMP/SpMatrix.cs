using System;

namespace CALBETO.Visual.Components.Util.VMP
{
    using Math = System.Math;
    public class SpMatrix
    {
        protected int _dim;        // matix dimension
        protected int _initialized;
        protected SpMatrixLine[] _lines;

        // Constructor
        public SpMatrix()
        {
            _dim = 0;
        }
        public SpMatrix(int p_dim)
        {
            _lines = null;

            Dim = p_dim;
        }         // dimension

        // Copy-Constructors:
        public SpMatrix(SpMatrix m)
        {
            // Each line is copied, so decomposing one matrix leaves the other as it was.

            _dim = m.Dim;
            _lines = new SpMatrixLine[_dim];
            for (int i = 0; i < _dim; i++)
            {
                _lines[i] = new SpMatrixLine(m._lines[i]);
            }
        }

        public SpMatrix(SMatrix m)
        {
            _dim = m.NumRows;
            _lines = new SpMatrixLine[_dim];
            for (int row = 0; row < _dim; row++)
            {
                int profile = 0;
                // Profile is the first column whose magnitude exceeds 1e-12; an all-zero row ends
                // with profile = row + 1, giving an empty band.
                for (; profile <= row; profile++)
                    if (Math.Abs(m[row, profile]) > 1.0e-12)
                        break;
                SpMatrixLine line = new SpMatrixLine(_dim, row, profile);
                line.Init();
                for (; profile <= row; profile++)
                    line[profile] = m[row, profile];
                _lines[row] = line;
            }
        }

        public int Dim
        {
            get
            {
                return _dim;
            }
            set
            {
                _dim = value;
                _lines = new SpMatrixLine[_dim];
                for (int i = 0; i < _dim; i++)
                {
                    // Profile starts one past the diagonal, so bands are empty until
                    // SetLeftProfile lowers them and init allocates storage.
                    SpMatrixLine line = new SpMatrixLine(_dim, i, i + 1);
                    _lines[i] = line;
                }
            }
        }

        public void init()
        {
            if (_dim == 0) //  may be not initialized
                return;

            for (int i = 0; i < _dim; i++)
            {
                _lines[i].Init();
            }
        }

        // Help routine to set profile
        //
        // Used to set the profile of matrix using the elements matrix in the
        // original sistem
        //
        // Arguments:
        //
        //              dim_state                                 : Internal matrix dimension
        //              eleToSys    (=original_matrix_to_system): Element System's index (in the original system) 
        //                                                          corresponding to element number i
        //              ln_error    (OUT)                         : Element number associated to an error

        public Error SetLeftProfile(int dim_state, int[] eleToSys, ref int ln_error)
        {
            // All indices are validated first so no profile is changed when any index is out of
            // range.
            for (int i = 0; i < dim_state; i++)
            {
                int n1 = eleToSys[i];
                if (n1 < 0 || n1 >= _dim)
                {
                    ln_error = i;
                    return Error.CPmError;
                }
            }
            //
            // Search for the minimun index for each matrix line
            //
            for (int i = 0; i < dim_state; i++)
            {
                int n1 = eleToSys[i];
                // Each line's profile becomes the smallest coupled system index not above it,
                // keeping the lower triangle in skyline form.
                for (int j = 0; j < dim_state; j++)
                {
                    int n2 = eleToSys[j];
                    if (n2 <= n1)
                    {
                        if (_lines[n1].Profile > n2) _lines[n1].Profile = n2;
                    }
                }
            }
            return Error.CPmOK;
        }

        public SpMatrixLine this[int line]
        {
            get { return _lines[line]; }
        }

        // Perform Cholesky decomposition
        public void Decompose()
        {
            int n, m, j;

            for (n = 0; n < _dim; ++n)
            {
                // Only lines with dual status are factored; all others are skipped and leave their
                // stored values unchanged.
                if (_lines[n].Status == LineStatus.dual) // Do nothing if the n-th equation contains no unknown variable
                {
                    SpMatrixLine p_n = _lines[n];
                    for (j = _lines[n].Profile; j < n; ++j) // Components of other 
                    {
                        SpMatrixLine p_j = _lines[j];
                        if (p_j.Status == LineStatus.dual) // row (=line) n is operated with row (=line) j
                        {
                            int m1 = p_n.Profile;
                            if (p_j.Profile > m1) m1 = p_j.Profile;
                            for (m = m1; m < j; ++m)
                            {
                                if (_lines[m].Status == LineStatus.dual)
                                    p_n[j] -= (p_n[m] * p_j[m]);
                            }
                        }
                        if (_lines[j].Status == LineStatus.dual) // if component of the j-th equation contains an unknwon variable
                        {
                            // Off-diagonal entries are scaled by the stored inverse of row j's
                            // diagonal, since each diagonal is kept as 1/sqrt after factoring.
                            p_n[j] *= p_j[j]; // calculate components of the n-th column (=row) of the transposed matrix.
                            p_n[n] -= (p_n[j] * p_n[j]);
                        }
                    }
                    // The diagonal is stored as its reciprocal square root. A non-positive pivot
                    // gives NaN or infinity.
                    p_n[n] = 1.0 / Math.Sqrt(p_n[n]);  // calc. diagonal element of R
                }
            }
        }
        // Cast function: From SpMatrix 2 SMatrix
        public static explicit operator SMatrix(SpMatrix sp)
        {
            SMatrix m = new SMatrix(sp.Dim);
            if (sp._lines != null)
            {
                for (int line = 0; line < sp.Dim; line++)
                    for (int col = sp._lines[line].Profile; col <= line; col++)
                        m[line, col] = sp._lines[line][col];
            }
            return m;
        }
    }
}
