/*
 * Stores 3D points in an octree where every node holds one point and up to eight child subtrees,
 * and answers queries over that set. Insert, Find and Remove all walk down the same path. At each
 * node, a point closer than Eps to the node's point counts as the same point; otherwise
 * CalculateIndex picks an octant by comparing the coordinates, rounded to Precision decimals, with
 * the node's point. Eps and Precision are fixed when a tree is built and handed to every child it
 * creates. The aggregate queries (Count, the Min/Max extents, AsList, the bounding boxes and
 * GetGeometryType) visit subtrees recursively or through OctreeIterator.
 */
using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    /// <summary>
    /// T must derive from Point, which supplies X, Y, Z and Distance; the root and every subtree
    /// are instances of this same class.
    /// </summary>
    public class Octree<T> where T : Point
    {
        /// <summary>
        /// The point held at this level. Null means the tree is empty, and children are only
        /// created after it is set, which is what CalculateIndex relies on.
        /// </summary>
        T _node = null;
        /// <summary>
        /// Eight slots indexed by CalculateIndex. They are allocated on the first insert that is
        /// not within Eps of _node, and each slot stays null until a point lands in that octant.
        /// </summary>
        Octree<T>[] _child = null;
        /// <summary>
        /// Distance below which Insert treats a point as a duplicate of a stored one, and Find and
        /// Remove treat it as a match.
        /// </summary>
        double _eps;
        /// <summary>
        /// Präzisionstiefe auf der Achse
        /// </summary>
        int _precision;

        /// <summary>
        /// Both values are passed unchanged to each child that Insert creates, so a whole tree
        /// shares one tolerance and one rounding depth.
        /// </summary>
        public Octree(double eps, int precision)
        {
            _eps = eps;
            _precision = precision;
        }

        public int Count
        {
            get
            {
                if (_node == null)
                    return 0;

                // Counts this node's point plus, recursively, the points of every non-null child;
                // an empty node yields 0.
                int count = 1;
                for (int i = 0; i < 8; ++i)
                {
                    if (this.GetChild(i) != null)
                        count += this.GetChild(i).Count;
                }
                return count;
            }
        }

        public double Eps
        {
            get
            {
                return _eps;
            }
        }

        public int Precision
        {
            get
            {
                return _precision;
            }
        }

        public T RootNode
        {
            get
            {
                return _node;
            }
        }

        #region static methods

        /// <summary>
        /// Decimal places used when rounding coordinates for octant selection. Any unit not listed
        /// falls through to 6.
        /// </summary>
        public static int DefaultPrec(EUnit unit)
        {
            switch (unit)
            {
                case EUnit.m:
                    return 5;
                case EUnit.dm:
                    return 4;
                case EUnit.cm:
                    return 3;
                case EUnit.mm:
                    return 2;
            }
            return 6;
        }

        /// <summary>
        /// For each listed unit the tolerance has one decimal fewer than DefaultPrec returns, e.g.
        /// 0.0001 against 5 for m. Any other unit falls back to 1e-12.
        /// </summary>
        public static double DefaultEps(EUnit unit)
        {
            switch (unit)
            {
                case EUnit.m:
                    return 0.0001;
                case EUnit.dm:
                    return 0.001;
                case EUnit.cm:
                    return 0.01;
                case EUnit.mm:
                    return 0.1;
            }
            return 0.000000000001;
        }

        #endregion

        #region public OBB methods

        /// <summary>
        /// Drops Z from every stored point and passes the XY list with prec to the 2D routine, so
        /// the result ignores height entirely.
        /// </summary>
        public Util.Geometry2D.OBoundingBox CalcOptOBBxy(double prec)
        {
            List<Point> listP3 = AsList();
            List<Geometry2D.Point> listPxy = new List<Geometry2D.Point>();
            for (int i = 0; i < listP3.Count; ++i)
            {
                Geometry2D.Point point2d = new Geometry2D.Point(listP3[i].X, listP3[i].Y);
                listPxy.Add(point2d);
            }
            return Geometry2D.Common.CalcOptOBBxy(listPxy, prec);
        }

        public OBoundingBox CalcOBB(double aPhi, double aTheta, double aPsi)
        {
            // Rotation about X by aPhi. The angles go straight into Math.Cos and Math.Sin, so they
            // are in radians; rB and rC rotate about Y by aTheta and about Z by aPsi.
            double[,] rA = { {     1,        0,            0},
                             {     0,  Math.Cos(aPhi), Math.Sin(aPhi)},
                             {     0, -Math.Sin(aPhi), Math.Cos(aPhi)}   };

            double[,] rB = { { Math.Cos(aTheta),     0,  Math.Sin(aTheta)},
                             {     0,                1,             0},
                             {-Math.Sin(aTheta),     0,  Math.Cos(aTheta)}  };

            double[,] rC = { { Math.Cos(aPsi)  , Math.Sin(aPsi),     0},
                             {-Math.Sin(aPsi)  , Math.Cos(aPsi),     0},
                             {     0         ,     0           ,  1}    };

            VMP.AMatrix mA = new VMP.AMatrix(rA);
            VMP.AMatrix mB = new VMP.AMatrix(rB);
            VMP.AMatrix mC = new VMP.AMatrix(rC);

            VMP.AMatrix mT = mA * mB * mC;              // new axis

            // For a pure rotation the transpose equals the inverse, so mT.T() undoes mT without a
            // general inversion.
            VMP.AMatrix mTi = mT.T();                   // transposed inverse new axis

            BoundingBox box = new BoundingBox();

            OctreeIterator<T> it = new OctreeIterator<T>(this);
            while (it.Next() != null)
            {
                T bb = it.CurrentData;

                // Points are row vectors multiplied on the left, so v * mTi yields the point's
                // coordinates in the rotated frame, and box collects axis-aligned extents there.
                VMP.Vector v = bb.ToVector();

                VMP.Vector vnew = v * mTi;                // transform in accordance with new axis
                box.Add(vnew[0], vnew[1], vnew[2]);     // build orthogonal BB
            }

            // The minimum corner of the rotated-frame box is mapped back with mT and becomes the
            // world-space origin of the oriented box.
            VMP.Vector boxpoint = new VMP.Vector(3);

            boxpoint[0] = box.minX;                     // Origine 
            boxpoint[1] = box.minY;
            boxpoint[2] = box.minZ;

            VMP.Vector originNew = boxpoint * mT;             // backtransform Origin

            OBoundingBox obox = new OBoundingBox();         // build oriented bounding box

            obox.OriginAsVector.CopyFrom(originNew);        // set oienetd box origin

            // set oriented box axis 
            boxpoint[0] = box.maxX - box.minX;
            boxpoint[1] = 0;
            boxpoint[2] = 0;
            // Each axis is the box extent along one rotated axis, mapped back to world space. Its
            // direction is that rotated axis and its length is the box size, because rotation
            // keeps lengths; extents 2, 1 and 0.5 give axes of lengths 2, 1 and 0.5.
            VMP.Vector3 axis = new VMP.Vector3();
            axis.CopyFrom(boxpoint * mT);
            obox.Axis(0, axis);

            boxpoint[0] = 0;
            boxpoint[1] = box.maxY - box.minY;
            boxpoint[2] = 0;
            axis.CopyFrom(boxpoint * mT);
            obox.Axis(1, axis);

            boxpoint[0] = 0;
            boxpoint[1] = 0;
            boxpoint[2] = box.maxZ - box.minZ;
            axis.CopyFrom(boxpoint * mT);
            obox.Axis(2, axis);

            return obox;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the point that now represents data: data itself when it was stored, or the
        /// existing point within Eps when data is a duplicate. Callers can therefore use the result
        /// as the canonical instance. A null input returns null and changes nothing.
        /// </summary>
        public T Insert(T data)
        {
            if (data == null)
                return null;

            // if root node point is empty --> insert
            if (_node == null)
            {
                _node = data;
                return data;
            }

            // duplicate points are not allowed, only use one
            // --> for the use-case of this app!
            // --> beware of use for other purposes
            if (_node.Distance(data) < _eps)
                return _node;

            // calculate child index (octant)
            int index = CalculateIndex(data);

            // The child array is created only when a second, distinct point reaches this node, so
            // leaves carry no array.
            if (_child == null)
                _child = new Octree<T>[8];

            // if child is null -> create it
            if (_child[index] == null)
                _child[index] = new Octree<T>(_eps, _precision);

            // insert data in child
            Octree<T> child = _child[index];
            // Recursion goes one level deeper per distinct point on the path. Points inserted in
            // steadily increasing X, Y and Z each land in octant 7 of the previous one, which
            // builds a branch as deep as the point count.
            return child.Insert(data);
        }

        /// <summary>
        /// Removes the point stored within Eps of data, if there is one. The other points below
        /// that node are inserted again in its place.
        /// </summary>
        public void Remove(T data)
        {
            if (data == null || _node == null)
                return;

            if (_node.Distance(data) < _eps)
            {
                // The removed node is filled by rebuilding. Every other point of this subtree is
                // collected, the subtree is cleared, and the points are inserted again, so the
                // first of them becomes the new _node. This re-inserts the whole subtree.
                List<T> rest = new List<T>();
                OctreeIterator<T> it = new OctreeIterator<T>(this);
                // The iterator's first item is discarded; only the items after it are kept for
                // re-insertion.
                it.Next();
                while (it.Next() != null)
                    rest.Add(it.CurrentData);
                Clear();
                foreach (T p in rest)
                    Insert(p);
                return;
            }

            // An emptied child is dropped, since the iterator stops at an empty node.
            int index = CalculateIndex(data);
            // GetChild returns null when no child array exists, so a point that reaches no stored
            // octant ends the search with nothing changed.
            Octree<T> child = GetChild(index);
            if (child != null)
            {
                child.Remove(data);
                if (child.RootNode == null)
                    _child[index] = null;
            }
        }

        public void Clear()
        {
            // Children exist only under a non-null _node, so an empty node has nothing to release.
            if (_node == null)
                return;

            if (_child != null)
            {
                for (int i = 0; i < 8; ++i)
                {
                    Octree<T> child = _child[i];
                    if (child != null)
                        child.Clear();
                }
                // Dropping the array after the recursive clears returns this node to the leaf
                // state that Insert expects.
                _child = null;
            }
            _node = null;
        }

        /// <summary>
        /// Follows the same octant path as Insert and returns the first stored point within Eps on
        /// that path, or null when the path ends. With root (0,0,0) and Eps 0.01, querying
        /// (0.005,0,0) returns the root because the distance 0.005 is below 0.01.
        /// </summary>
        public T Find(double x, double y, double z)
        {
            if (_node == null)
                return null;

            T data;
            data = null;

            // found it
            if (_node.Distance(x, y, z) < _eps)
                return _node;

            // calculate child index (octant)
            int index = CalculateIndex(x, y, z);
            if (GetChild(index) != null)
                data = GetChild(index).Find(x, y, z);
            return data;
        }

        /// <summary>
        /// Both overloads forward the coordinates. This one is chosen for arguments typed T and
        /// returns the match typed as Point.
        /// </summary>
        public Point Find(T data)
        {
            return Find(data.X, data.Y, data.Z);
        }

        public T Find(Point p)
        {
            return Find(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Points appear in the order OctreeIterator yields them; the list holds the stored
        /// instances themselves.
        /// </summary>
        public List<Point> AsList()
        {
            List<Point> list = new List<Point>();
            OctreeIterator<T> it = new OctreeIterator<T>(this);
            while (it.Next() != null)
            {
                list.Add(it.CurrentData);
            }
            return list;
        }

        /// <summary>
        /// Each of the six extents is a separate recursive walk. An empty tree returns the box
        /// exactly as constructed.
        /// </summary>
        public BoundingBox CalculateBoundingBox()
        {
            BoundingBox box = new BoundingBox();
            if (_node == null)
                return box;

            box.maxX = MaxX;
            box.maxY = MaxY;
            box.maxZ = MaxZ;

            box.minX = MinX;
            box.minY = MinY;
            box.minZ = MinZ;

            return box;
        }

        /// <summary>
        /// Insert has already merged points closer than Eps, so two stored points always classify
        /// as a line. The eps argument only bounds the plane distance below.
        /// </summary>
        public EOctreeType GetGeometryType(double eps)
        {
            List<Point> list = AsList();
            if (list.Count == 0)
                return EOctreeType.empty;

            if (list.Count == 1)
                return EOctreeType.point;

            if (list.Count == 2)
                return EOctreeType.line;

            // All further points are tested against the line through the first two. The first
            // point off that line means the set spans at least a plane.
            VMP.Vector3 v1 = new VMP.Vector3(list[0].X, list[0].Y, list[0].Z);
            VMP.Vector3 v2 = new VMP.Vector3(list[1].X, list[1].Y, list[1].Z);
            VMP.Vector3 v3 = new VMP.Vector3();
            VMP.Vector3 l12 = new VMP.Vector3(v2 - v1);
            VMP.Vector3 l13 = new VMP.Vector3();
            bool bLine = true;
            for (int i = 2; i < list.Count; ++i)
            {
                v3.X = list[i].X;
                v3.Y = list[i].Y;
                v3.Z = list[i].Z;
                l13 = v3 - v1;
                if (!l12.IsCollinear(l13, false))
                {
                    bLine = false;
                    ++i;
                    break;
                }
            }
            if (bLine)
                return EOctreeType.line;

            // Exactly three non-collinear points skip the plane test and count as a face. With
            // more, every point must lie within eps of a plane fitted through extreme points;
            // lifting one corner of a flat square off its plane gives volume for any eps below
            // that corner's distance.
            bool bFace = true;
            if (list.Count > 3)
            {
                Plane plane = GetPlane3D(list);
                // A null plane means the extreme points were collinear although the full set is
                // not; that case is classified as volume.
                if (plane == null)
                    return EOctreeType.volume;

                for (int i = 0; i < list.Count; ++i)
                {
                    double d = plane.Distance(list[i]);
                    if (Math.Abs(d) > eps)
                    {
                        bFace = false;
                        break;
                    }
                }
            }

            if (bFace)
                return EOctreeType.face;

            return EOctreeType.volume;
        }


        #endregion

        #region protected methods

        protected int CalculateIndex(Point p)
        {
            return CalculateIndex(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Requires a non-null _node. Coordinates are rounded to Precision decimals and compared
        /// strictly, so a coordinate equal to the node's after rounding goes to the low side. The X
        /// bit is worth 4, Y is worth 2 and Z is worth 1, so node (0,0,0) and point (1,-1,2) give
        /// 4+0+1 = 5.
        /// </summary>
        protected int CalculateIndex(double x, double y, double z)
        {
            double dx, dy, dz;
            dx = Math.Round(x, _precision);
            dy = Math.Round(y, _precision);
            dz = Math.Round(z, _precision);
            int idx = dx > _node.X ? 1 : 0;
            int idy = dy > _node.Y ? 1 : 0;
            int idz = dz > _node.Z ? 1 : 0;
            return idx * 4 + idy * 2 + idz;
        }

        /// <summary>
        /// maximum X
        /// </summary>
        public double MaxX
        {
            get
            {
                if (_node == null)
                    return double.MinValue;

                double val = _node.X;
                double ch;
                // Only octants with the X bit set (4 to 7) hold points whose rounded X exceeded
                // this node's, so only they are searched. Empty subtrees return double.MinValue,
                // which never wins the comparison.
                int[] idx = { 7, 5, 6, 4 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MaxX;
                        if (ch > val)
                            val = ch;
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// minimum X
        /// </summary>
        public double MinX
        {
            get
            {
                if (_node == null)
                    return double.MaxValue;

                double val = _node.X;
                double ch;
                // Octants 0 to 3 have the X bit clear and hold the points at or below this node's
                // X.
                int[] idx = { 3, 1, 2, 0 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MinX;
                        if (ch < val)
                            val = ch;
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// maximum Y
        /// </summary>
        public double MaxY
        {
            get
            {
                if (_node == null)
                    return double.MinValue;

                double val = _node.Y;
                double ch;
                // Octants 2, 3, 6 and 7 have the Y bit set.
                int[] idx = { 7, 3, 2, 6 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MaxY;
                        if (ch > val)
                            val = ch;
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// minimum Y
        /// </summary>
        public double MinY
        {
            get
            {
                if (_node == null)
                    return double.MaxValue;

                double val = _node.Y;
                double ch;
                // Octants 0, 1, 4 and 5 have the Y bit clear and hold the points at or below this
                // node's Y.
                int[] idx = { 5, 1, 0, 4 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MinY;
                        if (ch < val)
                            val = ch;
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// maximum Z
        /// </summary>
        public double MaxZ
        {
            get
            {
                if (_node == null)
                    return double.MinValue;

                double val = _node.Z;
                double ch;
                // Octants 1, 3, 5 and 7 have the Z bit set.
                int[] idx = { 7, 3, 1, 5 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MaxZ;
                        if (ch > val)
                            val = ch;
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// minimum Z
        /// </summary>
        public double MinZ
        {
            get
            {
                if (_node == null)
                    return double.MaxValue;

                double val = _node.Z;
                double ch;
                // Octants 0, 2, 4 and 6 have the Z bit clear and hold the points at or below this
                // node's Z.
                int[] idx = { 6, 2, 0, 4 };
                for (int i = 0; i < 4; ++i)
                {
                    if (GetChild(idx[i]) != null)
                    {
                        ch = GetChild(idx[i]).MinZ;
                        if (ch < val)
                            val = ch;
                    }
                }
                return val;
            }
        }
        
        /// <summary>
        /// Returns copies of the points with the smallest and largest X, Y and Z, in the order
        /// minX, maxX, minY, maxY, minZ, maxZ. Ties keep the earlier point. Six entries come back
        /// even when one point is extreme on several axes, and an empty input gives an empty list.
        /// </summary>
        private List<Point> GetMinMaxPoints(List<Point> listPoints)
        {
            List<Point> minmaxpoints = new List<Point>();
            if (listPoints.Count == 0)
                return minmaxpoints;
            Point minX = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point maxX = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point minY = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point maxY = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point minZ = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point maxZ = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            for (int i = 1; i < listPoints.Count; ++i)
            {
                // The else skips the maximum test only after a new minimum was found. That point
                // cannot also exceed the maximum, since both trackers start from the first point.
                if (listPoints[i].X < minX.X)
                    minX.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].X > maxX.X)
                    maxX.CopyFrom(listPoints[i]);

                if (listPoints[i].Y < minY.Y)
                    minY.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].Y > maxY.Y)
                    maxY.CopyFrom(listPoints[i]);

                if (listPoints[i].Z < minZ.Z)
                    minZ.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].Z > maxZ.Z)
                    maxZ.CopyFrom(listPoints[i]);
            }
            minmaxpoints.Add(minX);
            minmaxpoints.Add(maxX);
            minmaxpoints.Add(minY);
            minmaxpoints.Add(maxY);
            minmaxpoints.Add(minZ);
            minmaxpoints.Add(maxZ);
            return minmaxpoints;
        }

        /// <summary>
        /// Copies of the six extremes are inserted into an Octree built with this tree's Eps and
        /// Precision. The plane passes through the first two listed points and the first later
        /// point not collinear with them; fewer than three listed points, or all collinear, yields
        /// null.
        /// </summary>
        private Plane GetPlane3D(List<Point> listPoints)
        {
            List<Point> minmaxpoints = GetMinMaxPoints(listPoints);
            Octree octree = new Octree(Eps, Precision);
            for (int i = 0; i < minmaxpoints.Count; ++i)
            {
                Point pointclone = new Point();
                pointclone.CopyFrom(minmaxpoints[i]);
                octree.Insert(pointclone);
            }
            List<Point> list = octree.AsList();
            Plane plane=null;
            for (int i = 2; i < list.Count; ++i)
            {
                if (!Common.IsCollinear(list[0], list[1], list[i]))
                {
                    plane = new Plane(list[0], list[1], list[i]);
                    break;
                }                
            }
            
            return plane;
        }
        #endregion

        #region getter and setter

        /// <summary>
        /// get octree child nodes by index
        /// </summary>
        /// <param name="index">0-7</param>
        /// <returns></returns>
        public Octree<T> GetChild(int index)
        {
            // Returns null for a leaf or for an index outside 0 to 7, so callers can probe any
            // octant without their own bounds check.
            if (_child == null)
                return null;
            if (index > 7 || index < 0)
                return null;

            return _child[index];
        }

        #endregion
    }
}
