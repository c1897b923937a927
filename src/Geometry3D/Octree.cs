/*
 * Stores 3D points in an octree whose root is this object, with a tolerance and precision fixed at
 * construction. Each insert first goes to a PointMerger built with that tolerance; when the merger
 * returns a point, that point is handed back in place of a new insert. Switching read-only on
 * drops the merger and blocks inserts, while switching it off rebuilds the tree through Insert.
 * Queries walk the points with an OctreeIterator to list them, copy extents, fit oriented boxes
 * for given angles or through optimizing helpers, and classify the set as empty, point, line, face
 * or volume.
 */
using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.Geometry2D;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    [Serializable]
    public class Octree : OctreeChild
    {
        /// <summary>
        /// Child index of an octree node, x*4 + y*2 + z as OctreeChild.CalculateIndex gives it.
        /// </summary>
        public enum Vertex
        {
            Vertex0 = 0,
            Vertex1 = 1,
            Vertex2 = 2,
            Vertex3 = 3,
            Vertex4 = 4,
            Vertex5 = 5,
            Vertex6 = 6,
            Vertex7 = 7
        }

        private bool _readOnly;																//!< ReadOnly property

        private double _eps;
        private int _precision;
        /// <summary>
        /// Created on the first insert and dropped on Clear and whenever read-only is switched on.
        /// </summary>
        private PointMerger _pointMerger = null;
        private int _count;

        //!
        //! \brief constructor
        //!
        public Octree(double eps,int precision) { _eps = eps; _precision = precision; _root = this; }

        public int Count { get { return _count; } internal set { _count = value; } }

        public double Eps { get { return _eps; } }

        public int Precision { get { return _precision; } }

        /// <summary>
        /// Defaults the prec.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns></returns>
        public static int DefaultPrec(EUnit unit)
        {
            //0,001 mm
            int prec = 6;
            // Precision 3 for millimetres, 6 for every other unit.
            if (Unit.ToString(unit) == "mm") prec = 3;
            return prec;
        }

        /// <summary>
        /// Defaults the eps.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns></returns>
        public static double DefaultEps(EUnit unit)
        {
            // Each factor is how many of the unit make one metre, so the tolerance keeps the same
            // physical length: Eps.Point in metres becomes 1000 × Eps.Point in millimetres. Units
            // not listed use the metre value.
            switch (unit)
            {
                case EUnit.m: return CALBETO.Visual.Components.Util.Eps.Point;
                case EUnit.dm: return CALBETO.Visual.Components.Util.Eps.Point * 10;
                case EUnit.cm: return CALBETO.Visual.Components.Util.Eps.Point * 100;
                case EUnit.mm: return CALBETO.Visual.Components.Util.Eps.Point * 1000;
                case EUnit.yard: return CALBETO.Visual.Components.Util.Eps.Point * 1.0936;
                case EUnit.foot: return CALBETO.Visual.Components.Util.Eps.Point * 3.2808;
                case EUnit.inch: return CALBETO.Visual.Components.Util.Eps.Point * 39.370;
            }

            return CALBETO.Visual.Components.Util.Eps.Point;
        }

        //!
        //! \brief Sets the ReadOnly property
        //!
        //! \param value     Flag
        //!
        public bool IsReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (value == _readOnly) return;
                _readOnly = value;
                // Turning read-only off rebuilds, so a new merger receives every stored point.
                // Turning it on drops the merger, and Insert refuses points while the flag is set.
                if (_readOnly == false) Rebuild();
                else
                {
                    if(_pointMerger!=null)
                    {
                        _pointMerger.Clear();
                        _pointMerger = null;
                    }
                }
            }
        }

        private void Rebuild()
        {
            if (_node == null) return;    //empty--no need to rebuild
            //create a list of all points, clear it and insert all points
            List<Point> points = new List<Point>();
            // Points are collected first because Clear drops the merger and the tree contents.
            // Reinserting through Insert then builds a new merger and refills it.
            OctreeIterator it = new OctreeIterator(this);
            while (it.Next() != null)
            {
                Point p = it.CurrentPoint;
                points.Add(p);
            }
            Clear();
            foreach (Point p in points) Insert(p);
        }

        //!
        //! \brief insert a point into the container
        //!
        //! \param p
        //!
        public override Point Insert(Point p)
        {
            // When read-only, or when given null, returns null without storing anything.
            if (_readOnly) return null;
            if (p == null) return null;

            if (_pointMerger == null) _pointMerger = new PointMerger(_eps);
            if (_pointMerger != null)
            {
                // When the merger returns a point, that point goes back to the caller and p is not
                // inserted, so callers must use the returned reference rather than p.
                Point pm = _pointMerger.TryMerge(p);
                if (pm != null) return pm;
            }

            return base.Insert(p);
        }

        //!
        //! \brief clear the container (Inherited from OctreeChild)
        //!
        public override void Clear() 
        { 
            // Clearing also ends read-only mode and drops the merger; the next Insert creates a
            // new one.
            _count = 0;
            if (_pointMerger != null)
            {
                _pointMerger.Clear();
                _pointMerger = null;       
            }
            base.Clear(); 
            _readOnly = false; 
        }

        //!
        //! \brief return container content as list
        //!
        //! \return list of points
        //!
        public List<Point> AsList()
        {
            List<Point> points = new List<Point>();
            OctreeIterator it = new OctreeIterator(this);
            while (it.Next() != null) points.Add(it.CurrentPoint);
            return points;
        }

        public void CalculateBoundingBox(BoundingBox bb)
        {
            // Leaves bb untouched when the tree is empty; otherwise overwrites it with the tree's
            // stored extents.
            if (_node == null) return;
            bb.maxX = MaxX;
            bb.maxY = MaxY;
            bb.maxZ = MaxZ;

            bb.minX = MinX;
            bb.minY = MinY;
            bb.minZ = MinZ;
        }

        public OBoundingBox CalcOBB(double a1, double a2, double a3)
        {

            //rotation matrices
            double cosA = Math.Cos(a1);
            double sinA = Math.Sin(a1);
            double cosB = Math.Cos(a2);
            double sinB = Math.Sin(a2);
            double cosC = Math.Cos(a3);
            double sinC = Math.Sin(a3);
            // These are rotations about x, y and z by a1, a2 and a3, and their product is the
            // whole rotation. Because rotation matrices are orthogonal, its transpose is the
            // inverse.
            double[,] da1 = { { 1, 0, 0 }, { 0, cosA, sinA }, { 0, -sinA, cosA } };
            VMP.AMatrix ma1 = new VMP.AMatrix(da1);
            double[,] da2 = { { cosB, 0, sinB }, { 0, 1, 0 }, { -sinB, 0, cosB } };
            VMP.AMatrix ma2 = new VMP.AMatrix(da2);
            double[,] da3 = { { cosC, sinC, 0 }, { -sinC, cosC, 0 }, { 0, 0, 1 } };
            VMP.AMatrix ma3 = new VMP.AMatrix(da3);

            //whole rotation
            VMP.AMatrix all = ma1 * ma2 * ma3;
            VMP.AMatrix rall = all.T();

            //1st: var rotation
            BoundingBox bb = new BoundingBox();
            OctreeIterator it = new OctreeIterator(this);
            while ((it.Next()) != null)
            {
                // Each point, as a row vector times the inverse rotation, is expressed in the
                // rotated frame, where an ordinary axis-aligned box is grown.
                VMP.Vector p = (it.CurrentPoint).ToVector() * rall;
                bb.Add(p[0], p[1], p[2]);
            }

            //2nd: compute points of rotated box
            VMP.Vector p0 = new VMP.Vector(3);
            p0[0] = bb.minX; p0[1] = bb.minY; p0[2] = bb.minZ;
            // The rotated box's minimum corner, turned back to world coordinates, is the box
            // origin; each axis below is one extent turned back the same way.
            VMP.Vector p0_ = p0 * all;

            OBoundingBox obb = new OBoundingBox();

            //origin
            obb.OriginAsVector.CopyFrom(p0_);

            //x-axis
            p0[0] = bb.maxX - bb.minX; p0[1] = 0; p0[2] = 0;
            VMP.Vector3 x0; x0 = new VMP.Vector3(); x0.CopyFrom((p0 * all));
            obb.Axis(0, x0);

            //y-axis
            p0[0] = 0; p0[1] = bb.maxY - bb.minY; p0[2] = 0;
            x0.CopyFrom((p0 * all));
            obb.Axis(1, x0);

            //z-axis
            p0[0] = 0; p0[1] = 0; p0[2] = bb.maxZ - bb.minZ;
            x0.CopyFrom((p0 * all));
            obb.Axis(2, x0);

            return obb;
        }

        public OBoundingBox CalcOptOBB(double prec)
        {
            OOBBCalculator obbc = new OOBBCalculator();
            // Hands the search for a best oriented box to OOBBCalculator with the given precision.
            OBoundingBox obb = obbc.CalcOptOBB(this, prec);
            return obb;
        }

        public CALBETO.Visual.Components.Util.Geometry2D.OBoundingBox CalcOptOBBxy(double prec)
        {
            // Drops Z from each point and fits the box in the XY plane.
            List<Point> p = AsList();
            List<CALBETO.Visual.Components.Util.Geometry2D.Point> p1 = new List<Geometry2D.Point>();
            for (int i = 0; i < p.Count; i++)
            {
                CALBETO.Visual.Components.Util.Geometry2D.Point p2 = new CALBETO.Visual.Components.Util.Geometry2D.Point(p[i].X, p[i].Y);
                p1.Add(p2);
            }

            Geometry2D.OBoundingBox obb = Geometry2D.Common.CalcOptOBBxy(p1, prec);

            return obb;
        }

        public EOctreeType GetGeometryType(double eps)
        {
            List<Point> p = AsList();
            // Up to two points are classified by count alone.
            if (p.Count == 0) return EOctreeType.empty;
            if (p.Count == 1) return EOctreeType.point;
            if (p.Count == 2) return EOctreeType.line;

            //all points on one line
            CALBETO.Visual.Components.Util.VMP.Vector3 p0 = new Util.VMP.Vector3(p[0].X, p[0].Y, p[0].Z);
            CALBETO.Visual.Components.Util.VMP.Vector3 p1 = new Util.VMP.Vector3(p[1].X, p[1].Y, p[1].Z);
            CALBETO.Visual.Components.Util.VMP.Vector3 p3 = new Util.VMP.Vector3();
            // With three or more points, the set is a line when every later point is collinear
            // with the direction from the first point to the second. The loop stops at the first
            // point that is not.
            CALBETO.Visual.Components.Util.VMP.Vector3 line = new Util.VMP.Vector3(p1 - p0);

            CALBETO.Visual.Components.Util.VMP.Vector3 x1 = new CALBETO.Visual.Components.Util.VMP.Vector3();
            bool noneCollinear = true;
            int i;
            for (i = 2; i < p.Count; i++)
            {
                p3.X = p[i].X;
                p3.Y = p[i].Y;
                p3.Z = p[i].Z;
                x1 = p3 - p0;
                if (!line.IsCollinear(x1, false))
                {
                    noneCollinear = false;
                    i++;
                    break;
                }
            }
            if (noneCollinear) return EOctreeType.line;

            //now it can be either a face or a volume
            bool noneFace = true;
            // Three points that passed the line test give a face. With more points, a plane
            // through the extreme points is tried, and any point farther than eps from it makes a
            // volume.
            if (p.Count > 3)
            {
                Plane plane = GetPlane3D(p);
                // No plane means the extreme points held no non-collinear triple, which is taken
                // as a volume.
                if (plane == null) return EOctreeType.volume;

                int j;

                for (j = 0; j < p.Count; j++)
                {
                    double d = plane.Distance(p[j]);
                    if (Math.Abs(d) > eps)
                    {
                        noneFace = false;
                        break;
                    }
                }
            }
            if (noneFace) return EOctreeType.face;
            else return EOctreeType.volume;
        }

        private List<Point> GetMinMaxPoints(List<Point> listPoints)
        {
            List<Point> minMax = new List<Point>();
            // An empty input gives an empty list.
            if (listPoints.Count == 0) return minMax;

            Point maxX = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point minX = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);

            Point maxY = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point minY = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);

            Point maxZ = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);
            Point minZ = new Point(listPoints[0].X, listPoints[0].Y, listPoints[0].Z);

            int i;

            for (i = 1; i < listPoints.Count; i++)
            {
                // Despite the names, maxX keeps the point with the smallest X and minX the one
                // with the largest. The first slot only falls and the second only rises, so the
                // else never skips a needed update. Y and Z work the same way.
                if (listPoints[i].X < maxX.X)
                    maxX.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].X > minX.X)
                        minX.CopyFrom(listPoints[i]);

                if (listPoints[i].Y < maxY.Y)
                    maxY.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].Y > minY.Y)
                        minY.CopyFrom(listPoints[i]);

                if (listPoints[i].Z < maxZ.Z)
                    maxZ.CopyFrom(listPoints[i]);
                else
                    if (listPoints[i].Z > minZ.Z)
                        minZ.CopyFrom(listPoints[i]);
            }

            // Result order is smallest X, largest X, smallest Y, largest Y, smallest Z, largest Z,
            // each a whole-point copy.
            minMax.Add(maxX);
            minMax.Add(minX);

            minMax.Add(maxY);
            minMax.Add(minY);

            minMax.Add(maxZ);
            minMax.Add(minZ);

            return minMax;
        }

        private Plane GetPlane3D(List<Point> listPoints)
        {
            List<Point> minMaxPoints = GetMinMaxPoints(listPoints);
            // A temporary octree with the same eps and precision merges extreme points that
            // coincide, such as one point that is extreme on both X and Y.
            Octree octree = new Octree(Eps, Precision);
            int i;
            Point p;

            for (i = 0; i < minMaxPoints.Count; i++)
            {
                p = new Point();
                p.CopyFrom(minMaxPoints[i]);
                octree.Insert(p);
            }

            List<Point> listPointsUniq = octree.AsList();
            Plane plane = null;

            // The plane passes through the first two unique points and the first later point not
            // collinear with them. It stays null when fewer than three unique points remain or all
            // are collinear.
            for (int y = 2; y < listPointsUniq.Count; y++)
            {
                if (!Common.IsCollinear(listPointsUniq[0], listPointsUniq[1], listPointsUniq[y]))
                {
                    plane = new Plane(listPointsUniq[0], listPointsUniq[1], listPointsUniq[y]);
                    break;
                }
            }

            return plane;
        }
    }
}
