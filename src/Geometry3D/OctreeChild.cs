/*
 * Stores 3D points in an octree with one point per node: each OctreeChild holds one point and up
 * to eight children, and each child created by Insert shares its parent's Octree root. The root
 * supplies Eps and Precision and keeps the Count that Insert raises. Insert and Find each descend
 * one path, choosing the child slot at every node by comparing the rounded query coordinates with
 * the stored point. The Max and Min properties recurse only into the four children on the side
 * that can extend the bound. A node is empty while _node is null, and Clear returns it to that
 * state.
 */
using System;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    /// <summary>
    /// Octree container class 
    /// It represents one node 
    /// </summary>
    [Serializable]
    public class OctreeChild
    {
        /// <summary>
        /// Point held by this node; null means empty, and children are only ever allocated under a
        /// non-null point.
        /// </summary>
        protected Point _node;
        /// <summary>
        /// Eight child slots indexed by CalculateIndex; the array is allocated on the first insert
        /// that reaches an occupied node, and each slot is filled on demand.
        /// </summary>
        protected OctreeChild[] _child;
        /// <summary>
        /// Owning tree, handed to every child Insert creates; read for Count, Eps and Precision.
        /// </summary>
        protected Octree _root;

        /// <summary>
        /// Leaves _root null while Insert, Find and CalculateIndex read it, so whoever uses this
        /// constructor must set _root before the node is used.
        /// </summary>
        protected OctreeChild()
        {

        }

        public OctreeChild(Octree root)
        {
            _root = root;
        }

        public Point Node
        {
            get { return _node; }
        }

        /// <summary>
        /// Insert this point into tree
        /// </summary>
        public virtual Point Insert(Point p)
        {
            // A null point is ignored and returned as null; Count does not change.
            if (p == null)
            {
                return null;
            }

            // Count grows only when an empty node takes the point, so it counts stored points.
            if (_node == null)
            {
                _node = p;
                _root.Count += 1;
                return p;
            }

            // An occupied node passes the point down and returns p once some node stores it. A
            // point equal to _node on all three axes compares greater on none and goes to slot 0,
            // so a duplicate is stored again further down rather than merged.
            int index = CalculateIndex(p);

            if (_child == null)
                _child = new OctreeChild[8];

            if (_child[index] == null)
                _child[index] = new OctreeChild(_root);
            OctreeChild vertex = _child[index];
            return vertex.Insert(p);
        }

        /// <summary>
        /// Clear this node and clear children structures
        /// </summary>
        public virtual void Clear()
        {
            // An empty node has nothing to clear, since Insert only allocates _child under a
            // stored point.
            if (_node == null)
            {
                return;
            }

            if (_child != null)
            {
                for (int i = 0; i < 8; ++i)
                {
                    OctreeChild vertex = _child[i];
                    if (vertex != null)
                    {
                        vertex.Clear();
                    }
                }
                // With the array dropped, GetChild returns null for every index.
                _child = null;
            }

            _node = null;
        }

        /// <summary>
        /// Node find
        /// </summary>
        public Point Find(double x, double y, double z)
        {
            if (_node == null)
            {
                return null;
            }

            Point retVal = null;

            // A match needs a distance strictly below root Eps, not exact equality.
            if (_node.Distance(x, y, z) < _root.Eps)
            {
                return _node;
            }

            // Only the one child on the query's side is searched; a miss there returns null
            // without checking siblings.
            int index= CalculateIndex(x, y, z);
            if (GetChild(index) != null)
                retVal = GetChild(index).Find(x, y, z);
            return retVal;
        }

        /// <summary>
        /// Helper method
        /// </summary>
        public Point Find(Point p)
        {
            // p must not be null, since its coordinates are read.
            return Find(p.X, p.Y, p.Z);
        }

        protected int CalculateIndex(Point p)
        {
            return CalculateIndex(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Requires _node to be non-null. Each coordinate, rounded to root Precision digits, sets
        /// one bit when strictly greater than the stored point: x gives 4, y 2, z 1. Example:
        /// stored (0,0,0) and query (2,-1,3) give 4+0+1 = 5; a coordinate equal after rounding sets
        /// no bit.
        /// </summary>
        protected int CalculateIndex(double x,double y,double z)
        {
            // Round values to avoid problems with floating point accuracy
            double x2 = Math.Round(x, _root.Precision);
            double y2 = Math.Round(y, _root.Precision);
            double z2 = Math.Round(z, _root.Precision);

            int index1 = (x2 > _node.X) ? 1 : 0;
            int index2 = (y2 > _node.Y) ? 1 : 0;
            int index3 = (z2 > _node.Z) ? 1 : 0;

            int index = index1 * 4;
            index += index2 * 2;
            index += index3;

            return index;
        }

        /// <summary>
        /// Get max X from all child nodes
        /// </summary>
        public double MaxX
        {
            get
            {
                // An empty node returns double.MinValue, the lowest double, so a parent's
                // comparison never picks it.
                if (_node == null)
                {
                    return double.MinValue;
                }

                double maxValueX = _node.X;

                double tmp;

                // Searches only the children named Vertex7, Vertex5, Vertex6 and Vertex4. The
                // pruning holds when these Octree.Vertex members cast to the slots with the x bit
                // (4) set; the other four hold points whose rounded x was not greater than
                // _node.X.
                int[] childVertex = new int[4];
                {
                    childVertex[0] = (int)Octree.Vertex.Vertex7;
                    childVertex[1] = (int)Octree.Vertex.Vertex5;
                    childVertex[2] = (int)Octree.Vertex.Vertex6;
                    childVertex[3] = (int)Octree.Vertex.Vertex4;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertex[i]) != null)
                    {
                        tmp = GetChild(childVertex[i]).MaxX;
                        if (tmp > maxValueX)
                        {
                            maxValueX = tmp;
                        }
                    }
                }
                return maxValueX;
            }
        }

        public double MinX
        {
            get
            {
                // An empty node returns double.MaxValue so it never wins a minimum.
                if (_node == null)
                {
                    return double.MaxValue;
                }

                double minValueX = _node.X;

                double tmp;

                // Mirror of MaxX: these slots are meant to have the x bit clear, holding points
                // that compared not greater than _node.X.
                int[] childVertexMin = new int[4];
                {
                    childVertexMin[0] = (int)Octree.Vertex.Vertex3;
                    childVertexMin[1] = (int)Octree.Vertex.Vertex1;
                    childVertexMin[2] = (int)Octree.Vertex.Vertex2;
                    childVertexMin[3] = (int)Octree.Vertex.Vertex0;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertexMin[i]) != null)
                    {
                        tmp = GetChild(childVertexMin[i]).MinX;
                        if (tmp < minValueX)
                        {
                            minValueX = tmp;
                        }
                    }
                }

                return minValueX;
            }
        }

        public double MaxY
        {
            get
            {
                if (_node == null)
                {
                    return double.MinValue;
                }

                double maxValueY = _node.Y;

                double tmp;

                // Children meant to have the y bit (2) set.
                int[] childVertexY = new int[4];
                {
                    childVertexY[0] = (int)Octree.Vertex.Vertex7;
                    childVertexY[1] = (int)Octree.Vertex.Vertex3;
                    childVertexY[2] = (int)Octree.Vertex.Vertex2;
                    childVertexY[3] = (int)Octree.Vertex.Vertex6;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertexY[i]) != null)
                    {
                        tmp = GetChild(childVertexY[i]).MaxY;
                        if (tmp > maxValueY)
                        {
                            maxValueY = tmp;
                        }
                    }
                }

                return maxValueY;
            }
        }

        public double MinY
        {
            get
            {
                if (_node == null)
                {
                    return double.MaxValue;
                }

                double minValueY = _node.Y;

                double tmp;

                // Children meant to have the y bit clear.
                int[] childVertexY = new int[4];
                {
                    childVertexY[0] = (int)Octree.Vertex.Vertex5;
                    childVertexY[1] = (int)Octree.Vertex.Vertex1;
                    childVertexY[2] = (int)Octree.Vertex.Vertex0;
                    childVertexY[3] = (int)Octree.Vertex.Vertex4;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertexY[i]) != null)
                    {
                        tmp = GetChild(childVertexY[i]).MinY;
                        if (tmp < minValueY)
                        {
                            minValueY = tmp;
                        }
                    }
                }
                return minValueY;
            }
        }

        public double MaxZ
        {
            get
            {
                if (_node == null)
                {
                    return double.MinValue;
                }

                double maxValueZ = _node.Z;

                double tmp;

                // Children meant to have the z bit (1) set.
                int[] childVertexZ = new int[4];
                {
                    childVertexZ[0] = (int)Octree.Vertex.Vertex7;
                    childVertexZ[1] = (int)Octree.Vertex.Vertex3;
                    childVertexZ[2] = (int)Octree.Vertex.Vertex1;
                    childVertexZ[3] = (int)Octree.Vertex.Vertex5;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertexZ[i]) != null)
                    {
                        tmp = GetChild(childVertexZ[i]).MaxZ;
                        if (tmp > maxValueZ)
                        {
                            maxValueZ = tmp;
                        }
                    }
                }
                return maxValueZ;
            }
        }

        public double MinZ
        {
            get
            {
                if (_node == null)
                {
                    return double.MaxValue;
                }

                double minValueZ = _node.Z;

                double tmp;

                // Children meant to have the z bit clear.
                int[] childVertexZ = new int[4];
                {
                    childVertexZ[0] = (int)Octree.Vertex.Vertex6;
                    childVertexZ[1] = (int)Octree.Vertex.Vertex2;
                    childVertexZ[2] = (int)Octree.Vertex.Vertex0;
                    childVertexZ[3] = (int)Octree.Vertex.Vertex4;
                }

                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(childVertexZ[i]) != null)
                    {
                        tmp = GetChild(childVertexZ[i]).MinZ;
                        if (tmp < minValueZ)
                        {
                            minValueZ = tmp;
                        }
                    }
                }
                return minValueZ;
            }
        }

        public OctreeChild GetChild(int index)
        {
            // Out-of-range indices and a node without children both give null rather than
            // throwing.
            if (_child == null || index > 7 || index < 0) { return null; }
            return _child[index];
        }
    }
}
