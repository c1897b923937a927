namespace CALBETO.Visual.Components.Util.VMP
{
    public class SpMatrixLine : MatrixLine
    {
        private static readonly double _default = 0.0;

        protected Vector _vec;      // array of floats eg. with a band
        protected int _lineNumber;  // number of line in a (n x p)-matrix: actual element index
        protected int _profile;     // number of first element: start index
        protected LineStatus _status;

        // Constructor
        public SpMatrixLine()
        {
            _lineNumber = 0;
            _profile = 0;
            _status = LineStatus.none;
        }
        public SpMatrixLine(SpMatrixLine p) : base(p.Dim)
        {
            // double array copied
            _values = new double[p.Dim];

            _lineNumber = p.LineNumber;
            _profile = p.Profile;
            _status = p.Status;
            // Copies the profile band values; _values is allocated fresh and not copied from p. A
            // line whose band was dropped by the LineNumber or Profile setter copies without one.
            if (p._vec != null)
            {
                _vec = new Vector(p._vec.Dim);
                for (int i = 0; i < p._vec.Dim; i++)
                {
                    _vec[i] = p._vec[i];
                }
            }
        }
        public SpMatrixLine(int dim, int lineNumber, int profile)
        {
            Init(dim, lineNumber, profile);
        }

        public int LineNumber //number of line in a square matrix
        {
            get { return _lineNumber; }
            set
            {
                // Changing the line number or profile drops the band, because its length depends
                // on both; Init must be called again before values can be stored.
                _vec = null; _lineNumber = value;
            }
        }
        public int Profile //number of first element of the non-zero profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _vec = null;
                _profile = value;
            }
        }
        public LineStatus Status 
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public override double this[int index]
        {
            get
            {
                if (_vec == null)
                    return _default;
                // Only columns from the profile to the diagonal are stored; reads outside the band
                // return 0 and writes there are ignored.
                if (index >= _profile && index <= _lineNumber)
                    // index to vector starts at _profile: _vec has dim 0
                    return _vec[index - _profile];
                return _default;
            }
            set
            {
                if (_vec != null && index >= _profile && index <= _lineNumber)
                    _vec[index - _profile] = value;
            }
        }

        public void Init()
        {
            _vec = new Vector(_lineNumber - _profile + 1);
        }
        public void Init(int dim, int lineNumber, int profile)
        {
            if (dim > 0)
            {
                _values = new double[dim];
            }

            _lineNumber = lineNumber;  // lineNumber = actual diagonal element index
            _profile = profile;        //  profile = actual diagonal element index minus 1 for 2D, 2 for 3D
                                       //  LineNumber - _profile + 1 = 2 for 2D; 3 for 3D
            
            _status = LineStatus.none;
            // Band length runs from profile to the diagonal inclusive. Example: line 5 with
            // profile 3 stores columns 3 to 5 in 3 entries.
            _vec = new Vector(_lineNumber - _profile + 1); // dim= dimension of vector
        }
    }
}
