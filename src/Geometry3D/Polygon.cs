/*
 * Holds an ordered list of Point references forming a polygon in 3D. Many methods treat the list
 * as closed when the last entry is the same object as the first, and then drop that repeat from
 * edge loops; IsClosed instead compares positions. Most methods that change the points call
 * ResetGeometricInfo, which discards the cached bounding box until UpdateBoundingbox rebuilds it.
 * The normal comes from Newell's method and feeds CalculateMatrix. CalculateMatrix builds a frame
 * in the polygon's plane that CalcArea and IsInside use to work in 2D, and IsInside hands the
 * in-plane test to a Geometry2D.Polygon.
 */
using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    [Serializable]
    public class Polygon : GeometricElement, IPolygon
    {
        #region data

        /// <summary>
        /// Point order defines the edges, and identity matters: the closing convention and the edge
        /// lookups compare with ReferenceEquals.
        /// </summary>
        List<Point> _points = new List<Point>();

        #endregion

        #region constructors			

        public Polygon() : base() { }

        #endregion

        #region methods		

        /// <summary>
        /// Out-of-range indexes return null rather than throwing.
        /// </summary>
        public Point GetPoint(int index)
        {
            if (index < 0 || index >= PointsCount)
            {
                return null;
            }
            return _points[index];
        }

        /// <summary>
        /// Also returns null when the stored point is not a T.
        /// </summary>
        public T GetPoint<T>(int index) where T : Point
        {
            if (index < 0 || index >= _points.Count)
            {
                return null as T;
            }
            return _points[index] as T;
        }

        /// <summary>
        /// An out-of-range index is ignored, and nothing is stored or reset.
        /// </summary>
        public void SetPoint(int index, Point value)
        {
            if (index < 0 || index >= PointsCount)
            {
                return;
            }
            _points[index] = value;
            ResetGeometricInfo();
        }

        public int PointsCount
        {
            get { return _points.Count; }
        }

        [Obsolete("This method is obsolete; Use property PointsCount instead!!")]
        public int CountPoints()
        {
            return _points.Count;
        }

        /// <summary>
        /// Needs at least one point. Example: the square (0,0,0),(1,0,0),(1,1,0),(0,1,0) sums nz to
        /// 2 and nx, ny to 0, giving (0,0,1) after normalizing. When the list is closed, the loop
        /// stops one step early: the step it skips runs from the repeated point to the same object
        /// and would add zero.
        /// </summary>
        public Vector3 CalcNormal()
        {
            //Newell's method
            int closedPolygon = 1;
            if (!ReferenceEquals(_points[0], _points[_points.Count - 1]))
            {
                closedPolygon = 0;
            }
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < _points.Count - closedPolygon; i++)
            {
                Point currV = _points[i];
                Point nextV = _points[(i + 1) % _points.Count];
                nx += ((currV.Y - nextV.Y) * (currV.Z + nextV.Z));
                ny += ((currV.Z - nextV.Z) * (currV.X + nextV.X));
                nz += ((currV.X - nextV.X) * (currV.Y + nextV.Y));
            }
            Vector3 normal = new Vector3(nx, ny, nz);
            normal.Normalize();
            return normal;
        }

        public void Append(Point p)
        {
            _points.Add(p);
            ResetGeometricInfo();
        }

        public void AppendRange(IEnumerable<Point> points)
        {
            _points.AddRange(points);
            ResetGeometricInfo();
        }

        public int PointIndex(Point p)
        {
            return _points.IndexOf(p);
        }

        /// <summary>
        /// Counts the edges that the line meets within Eps.Point, wrapping from the last distinct
        /// point to the first. Each edge gets a fresh Line with its bounding box updated before the
        /// test.
        /// </summary>
        public int IntersectsContour(Line l)
        {
            int intersections = 0;
            int lastIndex = _points.Count;
            if (ReferenceEquals(_points[0], _points[lastIndex - 1]))
            {
                lastIndex--;
            }
            for (int i = 0; i < lastIndex; i++)
            {
                Line lp = new Line(_points[i], _points[(i + 1) % lastIndex]);
                lp.UpdateBoundingbox();
                int flag;
                if (lp.Intersects(l, Eps.Point, out flag) != null)
                {
                    ++intersections;
                }
            }
            return intersections;
        }

        /// <summary>
        /// Boundary hits are checked first with |eps|. A negative eps turns a vertex or edge hit
        /// into outside, which makes the test exclude the boundary.
        /// </summary>
        public EShapeClassification IsInside(Vector3 vp, double eps)
        {
            EShapeClassification type = IsOnEdge(vp, Math.Abs(eps));
            if (type != EShapeClassification.none)
            {
                if (eps < 0)
                {
                    type = EShapeClassification.outside;
                }
                return type;
            }

            Vector3 normal = CalcNormal();
            if (normal == null)
            {
                return EShapeClassification.none;
            }
            // Both the polygon and the query point go through the same frame, and only their first
            // two transformed coordinates are used, so the inside test is made in 2D.
            AMatrix mat = CalculateMatrix();
            Geometry2D.Polygon polA = new Geometry2D.Polygon();
            int numPointsA = _points.Count;
            if (ReferenceEquals(_points[0], _points[numPointsA - 1]))
            {
                numPointsA--;
            }
            for (int i = 0; i < numPointsA; i++)
            {
                Point curV = Common.TransformPoint(_points[i], mat);
                polA.AddPoint(curV.X, curV.Y);
            }
            Point vpt = new Point(vp.X, vp.Y, vp.Z);
            Point nv = Common.TransformPoint(vpt, mat);
            if (polA.IsInside(nv.X, nv.Y))
            {
                type = EShapeClassification.inside;
            }
            else
            {
                type = EShapeClassification.outside;
            }
            return type;
        }

        /// <summary>
        /// Vertex hits are checked first, whether or not the first point is repeated at the end,
        /// then the edges.
        /// </summary>
        public EShapeClassification IsOnEdge(Vector vp, double eps)
        {
            // Within eps of any stored point counts as a vertex hit, so a closing repeat only
            // checks the first point twice.
            for (int i = 0; i < PointsCount; i++)
            {
                Point pt = GetPoint(i);
                Vector curV = pt.ToVector();
                if (vp.IsEqual(curV, eps))
                {
                    return EShapeClassification.onVertex;
                }
            }

            // Edges wrap with modulo over every stored point. With a closing repeat, the last edge
            // has zero length and is skipped by the distance check.
            for (int i = 0; i < PointsCount; i++)
            {
                Point u = GetPoint(i);
                Point v = GetPoint((i + 1) % PointsCount);
                if (u.Distance(v) < eps)
                {
                    continue;
                }
                Vector p1 = u.ToVector();
                Vector p2 = v.ToVector();
                Vector edgeV = p1 - p2;
                edgeV.Normalize();
                Vector LP1 = vp - p1;
                LP1.Normalize();
                Vector LP2 = vp - p2;
                LP2.Normalize();
                // The unit vectors from each endpoint to vp point in opposite directions, so their
                // dot product is near −1, only when vp lies between the endpoints on the edge's
                // line.
                double dotProd = LP1.DotProduct(LP2);
                if (Math.Abs(dotProd + 1) < eps)
                {
                    Vector perpV = vp - p2;
                    dotProd = edgeV.DotProduct(perpV);
                    // Removes the part of p2→vp that runs along the edge; what remains is the
                    // perpendicular offset from the edge's line.
                    Vector dist = perpV - edgeV * dotProd;
                    double len = dist.Quantity;
                    if (len < eps)
                    {
                        Vector pTov = p2 - p1;
                        Vector3 edgeVector3 = new Vector3(pTov[0], pTov[1], pTov[2]);
                        Vector3 lpVector3 = new Vector3(LP1[0], LP1[1], LP1[2]);
                        double angle = edgeVector3.AngleBetween(lpVector3);
                        // AngleBetween can return NaN for parallel vectors; the angle is then set
                        // to zero if the cosine is within eps of 1.
                        if (double.IsNaN(angle))
                        {
                            if (edgeVector3.CosAngleBetween(lpVector3) < 1 + eps && edgeVector3.CosAngleBetween(lpVector3) > 1 - eps)
                            {
                                angle = 0.0;
                            }
                        }
                        double distP1VP = Math.Sqrt(Common.Distance2(u.X, u.Y, u.Z, vp[0], vp[1], vp[2]));
                        double distP1P2 = Math.Sqrt(Common.Distance2(u, v));
                        // The projection of p1→vp onto the edge, as a fraction of the edge length.
                        // Example: edge (0,0,0)–(2,0,0) and vp (1,0,0) give angle 0 and t = 1·1/2
                        // = 0.5, so the result is onEdge. The strict bounds leave out the
                        // endpoints, which the vertex loop already handled.
                        double t = distP1VP * Math.Cos(angle) / distP1P2;
                        if (t > 0 && t < 1)
                        {
                            return EShapeClassification.onEdge;
                        }
                    }
                }
            }
            return EShapeClassification.none;
        }

        public AMatrix CalculateMatrix()
        {
            return CalculateMatrix(0, 1);
        }

        /// <summary>
        /// Columns are U, the unit direction from point index0 to point index1; V, the normal
        /// crossed with U; and the normal itself. The default overload uses the first edge. The
        /// matrix is left as constructed when the normal is null.
        /// </summary>
        public AMatrix CalculateMatrix(int index0, int index1)
        {
            Vector3 p = new Vector3(_points[index0].X, _points[index0].Y, _points[index0].Z);
            Vector3 pf = new Vector3(_points[index1].X, _points[index1].Y, _points[index1].Z);
            AMatrix mat = new AMatrix(3);
            var normal = CalcNormal();
            if (normal != null)
            {
                Vector3 vecU = pf - p;
                vecU.Normalize();
                Vector3 vecV = normal.CrossProduct(vecU);
                vecV.Normalize();
                mat[0, 0] = vecU.X; mat[1, 0] = vecU.Y; mat[2, 0] = vecU.Z;
                mat[0, 1] = vecV.X; mat[1, 1] = vecV.Y; mat[2, 1] = vecV.Z;
                mat[0, 2] = normal.X; mat[1, 2] = normal.Y; mat[2, 2] = normal.Z;
            }

            return mat;
        }

        /// <summary>
        /// Shoelace formula on the in-plane coordinates, with the closing repeat dropped so each
        /// edge counts once. Example: a unit square gives a sum of 2, halved to 1. Taking the
        /// absolute value makes the result the same for either winding.
        /// </summary>
        public double CalcArea()
        {
            double area = 0;
            double x0, y0, x1, y1, ai;
            AMatrix mat = CalculateMatrix();
            int numPoints = _points.Count;
            if (ReferenceEquals(_points[0], _points[numPoints - 1]))
            {
                numPoints--;
            }
            
            Point p, tp;
            for (int i = 0; i < numPoints; i++)
            {
                p = _points[i];
                tp = Common.TransformPoint(p, mat);
                x0 = tp.X;
                y0 = tp.Y;
                p = _points[((i + 1) % numPoints)];
                tp = Common.TransformPoint(p, mat);
                x1 = tp.X;
                y1 = tp.Y;
                ai = x0 * y1 - x1 * y0;
                area += ai;
            }
            area /= 2.0;
            return Math.Abs(area);
        }

        /// <summary>
        /// The cache is not reset here: swapping or reversing keeps the same set of points, so the
        /// bounding box is unchanged.
        /// </summary>
        public void SwapPoints(int index1, int index2)
        {
            Point p = _points[index1];
            _points[index1] = _points[index2];
            _points[index2] = p;
        }

        public virtual void ReversePoints()
        {
            _points.Reverse();
        }

        /// <summary>
        /// Exposes the backing list itself, so any change made through a cast bypasses
        /// ResetGeometricInfo.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get { return _points; }
        }

        public int IndexOf(Point pt)
        {
            return _points.IndexOf(pt);
        }

        /// <summary>
        /// Compares by identity, unlike IndexOf and PointIndex, which use the list's own equality
        /// test.
        /// </summary>
        public bool HasPoint(Point v)
        {
            foreach (Point p in _points)
            {
                if (ReferenceEquals(p, v))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The cache is cleared only when a point was actually removed.
        /// </summary>
        public bool RemovePoint(Point point)
        {
            bool res = _points.Remove(point);
            if (res)
            {
                ResetGeometricInfo();
            }
            return res;
        }

        public void RemovePointAt(int index)
        {
            _points.RemoveAt(index);
            ResetGeometricInfo();
        }

        /// <summary>
        /// Only the bounding box is cached, so callers must call UpdateBoundingbox again before
        /// reading it after any change.
        /// </summary>
        public void ResetGeometricInfo()
        {
            _boundingbox = null;
        }

        /// <summary>
        /// Reuses the existing box object when there is one. A closing repeat adds the same
        /// coordinates twice, which does not change the result.
        /// </summary>
        public override void UpdateBoundingbox()
        {
            if (_boundingbox == null)
            {
                _boundingbox = new BoundingBox();
            }
            else
            {
                _boundingbox.Init();
            }
            for (int i = 0; i < _points.Count; i++)
            {
                _boundingbox.Add(_points[i]);
            }
        }

        public virtual void Clear()
        {
            _points.Clear();
            ResetGeometricInfo();
        }

        /// <summary>
        /// Matches the directed edge p1→p2 by identity, wrapping from the last distinct point to
        /// the first.
        /// </summary>
        public bool ContainsEdge(Point p1, Point p2)
        {
            int N = _points.Count;
            if (ReferenceEquals(_points[0], _points[N - 1]))
            {
                N--;
            }
            for (int i = 0; i < N; i++)
            {
                if (ReferenceEquals(_points[i], p1) && ReferenceEquals(_points[(i + 1) % N], p2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns i+1 when p2 follows p1 at index i, and −(j+1) when p2 comes before p1 at index
        /// j; the +1 keeps index 0 apart from the 0 that means not found. Example: for A,B,C, (A,B)
        /// gives 1 and (B,A) gives −1. The closing repeat is not dropped here.
        /// </summary>
        public int ContainsEdgeWithDirection(Point p1, Point p2)
        {
            {
                int N = _points.Count;
                for (int i = 0; i < N; i++)
                {
                    if (ReferenceEquals(_points[i], p1))
                    {
                        if (ReferenceEquals(_points[(i + 1) % N], p2))
                        {
                            return i + 1;
                        }
                        if (ReferenceEquals(_points[(i + N - 1) % N], p2))
                        {
                            return -((i + N - 1) % N + 1);
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Each edge is looked up in the same direction in the other polygon, so a shared edge
        /// stored in the opposite direction there is not found.
        /// </summary>
        public bool SharesEdgeWith(Polygon polygon)
        {
            int N = _points.Count;
            if (ReferenceEquals(_points[0], _points[N - 1]))
            {
                N--;
            }
            for (int i = 0; i < N; i++)
            {
                if (polygon.ContainsEdge(_points[i], _points[(i + 1) % N]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Positional test: the squared distance between the first and last points must be under
        /// Eps.Point. This can disagree with the identity test the other methods use. An empty list
        /// is not closed.
        /// </summary>
        public bool IsClosed()
        {
            if (_points.Count > 0)
            {
                double distParent = Common.Distance2(_points[0], _points[(_points.Count) - 1]);
                if (Math.Abs(distParent) < Eps.Point)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Three or fewer points are planar by definition. For more, each point must lie within
        /// Eps.Point of the plane through the first point along the normal.
        /// </summary>
        public bool IsPlanar(double eps)
        {
            if (_points.Count <= 3)
            {
                return true;
            }
            Vector3 normal = CalcNormal();
            if (normal == null)
            {
                return false;
            }
            Plane plane = new Plane(_points[0], normal);
            foreach (Point pt in _points)
            {
                if (Math.Abs(plane.Distance(pt)) > Eps.Point)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// check if this is a subset of from
        /// </summary>
        /// <param name="from"></param>
        /// <returns></returns>
        public bool IsSubset(Polygon from, double eps)
        {
            // Every point of this polygon must lie within eps of the other polygon's plane and be
            // inside it or on its boundary. An empty polygon passes.
            Plane plane = new Plane(from._points[0], from.CalcNormal());
            foreach (Point pt in _points)
            {
                double d = plane.Distance(pt);
                double ad = Math.Abs(d);
                if (ad > eps)
                {
                    return false;
                }
                var r = from.IsInside(pt.ToVector3(), eps);
                if (r == EShapeClassification.outside || r == EShapeClassification.none)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsParallel(Polygon polygon, double eps)
        {
            Vector3 vectAu = null;
            Vector3 vectAv = null;
            if (CalcNormal() != null)
            {
                vectAu = CalcNormal();
            }
            if (polygon.CalcNormal() != null)
            {
                vectAv = polygon.CalcNormal();
            }

            if (vectAu != null && vectAv != null)
            {
                Vector3 prodV = vectAu.CrossProduct(vectAv);
                // A near-zero cross product means the normals are aligned, so opposite-facing
                // polygons also count as parallel.
                if ((prodV.Quantity > 0.0 - eps) && (prodV.Quantity < 0.0 + eps))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Sums consecutive segments and does not add a segment from the last point back to the
        /// first, so a polygon is measured as closed only when its list repeats the first point at
        /// the end.
        /// </summary>
        public double CalcLength()
        {
            double sumLength = 0;
            Point ptDiff = new Point();
            for (int i = 0; i < _points.Count - 1; i++)
            {
                ptDiff.Xyz(_points[i].X, _points[i].Y, _points[i].Z);
                sumLength += ptDiff.Distance(_points[i + 1].X, _points[i + 1].Y, _points[i + 1].Z);
            }
            return sumLength;
        }

        /// <summary>
        /// Returns null when the normal is a null vector; otherwise the plane passes through the
        /// first point.
        /// </summary>
        public Plane CalcPlaneEquation()
        {
            Vector3 surfaceNormal = CalcNormal();
            if (surfaceNormal.IsNullVector())
            {
                return null;
            }
            Plane tempPlane = new Plane(GetPoint(0), surfaceNormal);
            return tempPlane;
        }

        #endregion
    }
}
