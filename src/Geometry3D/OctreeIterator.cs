/*
 * Walks an octree depth first in pre-order, returning one point per Next call and null once the
 * walk ends. Each iterator first yields its own node's Node, then goes through child slots 0 to 7
 * in order. Each non-null child is handed to a nested iterator built with the private constructor,
 * and that child's points are passed on until it returns null.
 */
namespace CALBETO.Visual.Components.Util.Geometry3D
{
    /// <summary>
    /// Octree iterator.
    /// </summary>
    public class OctreeIterator
    {
        /// <summary>
        /// Root.
        /// </summary>
        private OctreeChild _root;

        /// <summary>
        /// Points list iterator.
        /// </summary>
        protected Point _currentPoint;

        /// <summary>
        /// Current children index.
        /// </summary>
        protected int _indexCurrent;

        /// <summary>
        /// Children iterator.
        /// </summary>
        protected OctreeIterator _currentIterator;

        /// <summary>
        /// Return current point.
        /// </summary>
        public Point CurrentPoint
        {
            get { return _currentPoint; }
        }

        /// <summary>
        /// Maden constructor.
        /// </summary>
        /// <param name="octreeRoot">Root.</param>
        public OctreeIterator(Octree octreeRoot)
        {
            _root = octreeRoot;
            _currentPoint = null;
            // _indexCurrent starts at −2 so the first increment in Next reaches −1, the step that
            // yields the root's own point; values 0 to 7 are child slots.
            _indexCurrent = -2;
            _currentIterator = null;
        }

        /// <summary>
        /// Creation method.
        /// </summary>
        /// <param name="octreeChild">Root.</param>
        private OctreeIterator(OctreeChild octreeChild)
        {
            _root = octreeChild;
            _currentPoint = null;
            _indexCurrent = -2;
            _currentIterator = null;
        }

        /// <summary>
        /// Iterator navigation method.
        /// </summary>
        /// <returns>Next point.</returns>
        public Point Next()
        {
            if (_root == null)
            {
                return null;
            }

            // While a child iterator is active its points are passed through; its first null means
            // that subtree is done, so the iterator is dropped and the search resumes at the next
            // slot.
            if (_currentIterator != null)
            {
                _currentPoint = _currentIterator.Next();
                if (_currentPoint != null)
                {
                    return _currentPoint;
                }
                else
                {
                    _currentPoint = null;
                    _currentIterator = null;
                }
            }

            _indexCurrent++;
            if (_indexCurrent == -1)
            {
                _currentPoint = _root.Node;
                return _currentPoint;
            }

            // Empty slots are skipped inside this loop, and only the first non-null child found is
            // entered on each call.
            while (_indexCurrent < 8)
            {
                if (_root.GetChild(_indexCurrent) != null)
                {
                    _currentIterator = new OctreeIterator(_root.GetChild(_indexCurrent));
                    _currentPoint = _currentIterator.Next();
                    return _currentPoint;
                }

                // current is empty, try next. 
                ++_indexCurrent;
            }

            // Past slot 7 every call returns null, because _indexCurrent keeps growing and the
            // loop no longer runs.
            _currentPoint = null;
            return _currentPoint;
        }
    }
}
