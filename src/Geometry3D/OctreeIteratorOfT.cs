namespace CALBETO.Visual.Components.Util.Geometry3D
{
    /// <summary>
    /// Octree iterator of T class.
    /// </summary>
    public class OctreeIterator<T> where T : Point
    {
        /// <summary>
        /// Root.
        /// </summary>
        private Octree<T> _root;

        /// <summary>
        /// Current points list iterator.
        /// </summary>
        protected T _currentData;

        /// <summary>
        /// Current children index.
        /// </summary>
        protected int _indexCurrent;

        /// <summary>
        /// Children iterator.
        /// </summary>
        protected OctreeIterator<T> _currentIterator;

        /// <summary>
        /// Current node of T.
        /// </summary>
        public T CurrentData
        {
            get { return _currentData; }
        }

        /// <summary>
        /// Octree of T iterator method.
        /// </summary>
        /// <param name="octreeObject">Octree object.</param>
        public OctreeIterator(Octree<T> octreeObject)
        {
            _root = octreeObject;
            _currentData = null;
            // Same state machine as the non-generic iterator: -2 means not started, -1 means the
            // root node, and 0..7 are the child slots.
            _indexCurrent = -2;
            _currentIterator = null;
        }

        /// <summary>
        /// Iterator navigation method.
        /// </summary>
        /// <returns>Next T node.</returns>
        public T Next()
        {
            if (_root == null)
            {
                return null;
            }

            // The active child subtree is drained completely before the index advances.
            if (_currentIterator != null)
            {
                _currentData = _currentIterator.Next();
                if (_currentData != null)
                {
                    return _currentData;
                }
                else
                {
                    _currentData = null;
                    _currentIterator = null;
                }
            }

            _indexCurrent++;
            if (_indexCurrent == -1)
            {
                // The node's own data is returned first, which makes this a pre-order traversal.
                _currentData = _root.RootNode;
                return _currentData;
            }

            // Unused child slots are skipped. Past 8, Next() keeps returning null.
            while (_indexCurrent < 8)
            {
                if (_root.GetChild(_indexCurrent) != null)
                {
                    _currentIterator = new OctreeIterator<T>(_root.GetChild(_indexCurrent));
                    // Descends into the first non-null child and returns its root data.
                    _currentData = _currentIterator.Next();
                    return _currentData;
                }

                // current is empty, try next.
                ++_indexCurrent;
            }

            _currentData = null;
            return _currentData;
        }
    }
}
