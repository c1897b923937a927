/*
 * Tests the 3D geometry: plane classification and line crossing, segment intersection codes, and
 * triangle and polygon point classification. It also covers triangle-triangle intersection and
 * contact, vertex and edge adjacency maps, boxes and their tessellation, best-fit oriented boxes,
 * both octrees and point merging. Most checks share the tolerance E, and a negative tolerance
 * shows boundary points no longer counting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALBETO.Visual.Components.Util.Geometry3D;
using CALBETO.Visual.Components.Util.VMP;
using Xunit;
using G3 = CALBETO.Visual.Components.Util.Geometry3D.Common;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class Geometry3DTests
    {
        private const double E = 1e-6;

        private static Triangle T(double x0, double y0, double z0, double x1, double y1, double z1, double x2, double y2, double z2)
        {
            return new Triangle(new Point(x0, y0, z0), new Point(x1, y1, z1), new Point(x2, y2, z2));
        }

        /// <summary>A: (0,0,0), (4,0,0), (0,4,0).</summary>
        private static Triangle A()
        {
            return T(0, 0, 0, 4, 0, 0, 0, 4, 0);
        }

        [Fact]
        public void PlanesClassifyMeasureAndCrossLines()
        {
            var plane = new Plane(new Point(0, 0, 2), new Vector3(0, 0, 1));
            // The plane z = 2 has normal +z, so points above are front, points below are back and
            // points on it are planar. Distance is signed: (3, 3, 0) lies 2 below.
            Assert.Equal(EPlaneClassification.front, plane.Classify(new Point(1, 1, 3).ToVector(), E));
            Assert.Equal(EPlaneClassification.back, plane.Classify(new Point(1, 1, 1).ToVector(), E));
            Assert.Equal(EPlaneClassification.planar, plane.Classify(new Point(5, 5, 2).ToVector(), E));
            Assert.Equal(-2.0, plane.Distance(new Point(3, 3, 0)), 9);

            Vector3 hit = plane.Intersection(new Line(1, 1, 0, 1, 1, 3), E);
            Assert.Equal(new[] { 1.0, 1.0, 2.0 }, new[] { hit.X, hit.Y, hit.Z });
            // A line parallel to the plane at z = 1 never meets it, so the result is null.
            Assert.Null(plane.Intersection(new Line(0, 0, 1, 5, 0, 1), E));
            Assert.Equal(90.0, Geometry.Common.RadToDeg(System.Math.PI / 2), 9);
            Assert.Equal(System.Math.PI, Geometry.Common.DegToRad(180), 9);
        }

        [Fact]
        public void SegmentsCrossOverlapAndContain()
        {
            int ic;
            // The crossing diagonals meet at (1, 1, 0), and ic receives a code.
            Point p = new Line(0, 0, 0, 2, 2, 0).Intersects(new Line(0, 2, 0, 2, 0, 0), E, out ic);
            Assert.Equal(1.0, p.X, 9);
            Assert.Equal(1.0, p.Y, 9);

            var line = new Line(0, 0, 0, 10, 0, 0);
            // For collinear segments no point comes back. ic is -1 when they overlap, partly or
            // with one covering the other, and -2 when they lie apart.
            Assert.Null(line.Intersects(new Line(-5, 0, 0, 5, 0, 0), E, out ic));
            Assert.Equal(-1, ic);
            line.Intersects(new Line(-5, 0, 0, 15, 0, 0), E, out ic);
            Assert.Equal(-1, ic);
            line.Intersects(new Line(12, 0, 0, 15, 0, 0), E, out ic);
            Assert.Equal(-2, ic);

            Assert.True(line.Overlaps(new Line(5, 0, 0, 15, 0, 0), E));
            // Segments that only touch at an end point do not overlap.
            Assert.False(line.Overlaps(new Line(10, 0, 0, 15, 0, 0), E));
            Assert.True(line.Contains(new Point(10, 0, 0).ToVector(), E));
            // With a negative tolerance, Contains excludes the end point.
            Assert.False(line.Contains(new Point(10, 0, 0).ToVector(), -E));
            // The distance from (4, 3, 0) to the segment along the x axis is the perpendicular 3.
            Assert.Equal(3.0, G3.Distance(line, new Point(4, 3, 0)), 9);
            Assert.True(G3.IsCollinear(new Point(0, 0, 0), new Point(1, 1, 1), new Point(3, 3, 3)));
        }

        [Fact]
        public void TriangleMeasuresAndPointClassification()
        {
            Triangle a = A();
            // The right triangle with legs of 4 has area 8, and for this vertex order its normal
            // is +z.
            Assert.Equal(8.0, a.Area(), 9);
            Vector3 n = a.CalcNormal();
            Assert.Equal(1.0, n.Z, 9);
            Assert.Equal(EShapeClassification.inside, a.IsInside(new Vector3(1, 1, 0), E));
            Assert.Equal(EShapeClassification.outside, a.IsInside(new Vector3(3, 3, 0), E));
            // IsInside tells edge points and vertex points apart from interior points.
            Assert.Equal(EShapeClassification.onEdge, a.IsInside(new Vector3(2, 0, 0), E));
            Assert.Equal(EShapeClassification.onVertex, a.IsInside(new Vector3(4, 0, 0), E));

            Vector3 hit;
            // A segment crossing z = 0 at (1, 1) hits inside, and the hit point is returned in
            // hit.
            Assert.Equal(EShapeClassification.inside, a.Intersects(new Line(1, 1, -1, 1, 1, 1), E, out hit));
            Assert.Equal(1.0, hit.X, 9);
            Assert.Equal(0.0, hit.Z, 9);
            Assert.Equal(EShapeClassification.outside, a.Intersects(new Line(5, 5, -1, 5, 5, 1), E, out hit));
        }

        [Fact]
        public void TrianglesIntersectOrContact()
        {
            Triangle a = A();
            // The vertical triangle crosses a's plane along (1, 1)-(3, 0.5), which lies inside a
            // because 3 + 0.5 < 4, so the result is an intersection.
            Assert.Equal(EIntersectionResult.Intersection,
                a.IntersectsOrContacts(T(1, 1, -1, 1, 1, 1, 3, 0.5, 0), E, E, false, false));
            // A coplanar triangle lying within a counts only as contact.
            Assert.Equal(EIntersectionResult.Contact,
                a.IntersectsOrContacts(T(1, 1, 0, 2, 1, 0, 1, 2, 0), E, E, false, false));
            Triangle sharingEdge = T(0, 0, 0, 4, 0, 0, 2, -3, 0);
            Assert.Equal(EIntersectionResult.Contact, a.IntersectsOrContacts(sharingEdge, E, E, false, false));
            // With the last flag set, the same shared edge gives None instead of Contact.
            Assert.Equal(EIntersectionResult.None, a.IntersectsOrContacts(sharingEdge, E, E, false, true));
            Assert.Equal(EIntersectionResult.None, a.IntersectsOrContacts(T(10, 10, 10, 11, 10, 10, 10, 11, 10), E, E, false, false));
        }

        [Fact]
        public void CoplanarTrianglesOverlap()
        {
            Triangle b = T(1, 1, 0, 7, -1, 0, -1, 7, 0);
            // The large coplanar triangle b partly covers a, and the overlap is found from either
            // side.
            Assert.True(A().Intersects(b, E));
            Assert.True(b.Intersects(A(), E));
            Assert.False(A().Intersects(T(5, 5, 0, 6, 5, 0, 5, 6, 0), E));

            Assert.True(A().BoundingBoxesIntersect(b, E));
            // Both triangles are flat in different planes, z = 0 and z = 5, so their boxes are
            // apart in z.
            Assert.False(A().BoundingBoxesIntersect(T(5, 5, 5, 6, 5, 5, 5, 6, 5), E));
            Assert.Equal(EShapeClassification.inside, A().OverlapsOrIntersects(T(1, 1, 0, 2, 1, 0, 1, 2, 0), E));
            Assert.True(A().Encloses(T(1, 1, 0, 2, 1, 0, 1, 2, 0), E));
            // Sharing the edge (0, 0)-(4, 0) counts as contact.
            Assert.True(A().ContactsTriangle(T(0, 0, 0, 4, 0, 0, 2, -3, 0), E));

            // Only the presence of crossing points is checked here.
            Vector[] points = A().IntersectionPoints(T(1, 1, -1, 1, 1, 1, 3, 0.5, 0), E);
            Assert.NotNull(points);

            Triangle tied = T(0, 0, 0, 1, -1, 0, 0, 0, 1);
            // One triangle tilted out of every axis plane is passed twice and must overlap itself
            // in projection.
            Assert.True(G3.IsProjectionOverlapping(tied, tied, E));
        }

        /// <summary>
        /// Builds a polygon in the z = 0 plane from x, y pairs, without calling anything after the
        /// appends.
        /// </summary>
        private static Polygon Poly(params double[] xy)
        {
            var polygon = new Polygon();
            for (int i = 0; i < xy.Length; i += 2)
                polygon.Append(new Point(xy[i], xy[i + 1], 0));
            return polygon;
        }

        [Fact]
        public void PolygonsMeasureAndClassify()
        {
            Polygon square = Poly(0, 0, 2, 0, 2, 2, 0, 2);
            Assert.Equal(4.0, square.CalcArea(), 9);
            Assert.Equal(1.0, System.Math.Abs(square.CalcNormal().Z), 9);
            Assert.True(square.IsPlanar(E));
            Assert.Equal(EShapeClassification.inside, square.IsInside(new Vector3(1, 1, 0), 1e-4));
            Assert.Equal(EShapeClassification.outside, square.IsInside(new Vector3(3, 1, 0), 1e-4));
            Assert.Equal(EShapeClassification.onEdge, square.IsInside(new Vector3(1, 0, 0), 1e-4));
            Assert.Equal(EShapeClassification.onVertex, square.IsInside(new Vector3(0, 0, 0), 1e-4));
            // A tolerance of 1e-4 lets boundary points count, while -1e-4 turns the corner (0, 0)
            // into outside.
            Assert.Equal(EShapeClassification.outside, square.IsInside(new Vector3(0, 0, 0), -1e-4));

            // The L shape is the 2 x 2 square without its upper right unit square, giving area 3.
            // (1.5, 1.5) falls in the notch.
            Polygon l = Poly(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2);
            Assert.Equal(3.0, l.CalcArea(), 9);
            Assert.Equal(EShapeClassification.outside, l.IsInside(new Vector3(1.5, 1.5, 0), 1e-4));
            Assert.Equal(EShapeClassification.inside, l.IsInside(new Vector3(0.5, 1.5, 0), 1e-4));
        }

        [Fact]
        public void MeshTopologyOfTwoTriangles()
        {
            Point p0 = new Point(0, 0, 0), p1 = new Point(1, 0, 0), p2 = new Point(1, 1, 0), p3 = new Point(0, 1, 0);
            var t1 = new Triangle(p0, p1, p2);
            var t2 = new Triangle(p0, p2, p3);
            var triangles = new List<Triangle> { t1, t2 };

            // Maps each vertex to the triangles using it: p0 and p2 are shared by both triangles,
            // while p1 and p3 belong to one.
            Dictionary<Point, List<Triangle>> vertices = G3.GetVertexPolygonRelation<Point, Triangle>(triangles);
            Assert.Equal(2, vertices[p0].Count);
            Assert.Single(vertices[p1]);

            // Maps each vertex pair to the triangles on that edge. The two triangles have six
            // edges, and the shared diagonal counted once leaves 5. The stored key order of a pair
            // is not fixed, so both orders are tried.
            DblKeyDictionary<Point, Point, List<Triangle>> edges = G3.GetEdgePolygonRelation<Point, Triangle>(triangles, false);
            Assert.Equal(5, edges.Count());
            Assert.Equal(2, (edges[p2, p0] ?? edges[p0, p2]).Count);

            Point a = p0, b = p1;
            // Given t1 and its edge p0-p1, the call finds t2 across the shared diagonal and
            // rewrites a and b to that edge, p2 then p0.
            List<Triangle> neighbours = G3.GetNeighboursOfTriangle(t1, edges, ref a, ref b, triangles);
            Assert.Same(t2, Assert.Single(neighbours));
            Assert.Same(p2, a);
            Assert.Same(p0, b);

            // Vertex lists that are rotations of each triangle's order are found. p0, p3, p2 is
            // t2's order reversed and is not.
            Assert.True(G3.FindTriangleByVertices(t1, t2, new[] { p2, p3, p0 }, new[] { p1, p2, p0 }));
            Assert.False(G3.FindTriangleByVertices(t1, t2, new[] { p0, p3, p2 }, new[] { p1, p2, p0 }));
        }

        [Fact]
        public void BoxesMeasureAndTessellate()
        {
            var box = new BoundingBox();
            box.Add(new Point(0, 0, 0));
            box.Add(new Point(2, 3, 4));
            // The box from (0, 0, 0) to (2, 3, 4) has volume 24. The plane x = 1 cuts it and x = 5
            // misses it.
            Assert.Equal(24.0, box.Volume, 9);
            Assert.True(box.CheckIntersection(new Plane(new Point(1, 1, 1), new Vector3(1, 0, 0)), E));
            Assert.False(box.CheckIntersection(new Plane(new Point(5, 0, 0), new Vector3(1, 0, 0)), E));

            var obb = new OBoundingBox();
            obb.Axis(0, 3, 0, 0);
            obb.Axis(1, 0, 4, 0);
            obb.Axis(2, 0, 0, 12);
            // Axes 3, 4 and 12 give a diagonal of sqrt(9 + 16 + 144) = 13 and a volume of 144.
            Assert.Equal(13.0, obb.DiagonalLength(), 9);
            Assert.Equal(144.0, obb.Volume, 9);
            // Increase(1) widens each axis by 1 on both ends, so 3, 4 and 12 become 5, 6 and 14.
            obb.Increase(1);
            Assert.Equal(5.0 * 6 * 14, obb.Volume, 6);

            var flat = new Geometry2D.OBoundingBox();
            flat.Axis(0, 2, 0);
            flat.Axis(1, 0, 3);
            // The flat 2 x 3 box tessellates into triangles whose areas add up to 6.
            Assert.Equal(6.0, G3.Tessellate<Triangle, Point>(flat).Sum(t => t.Area()), 9);

            var unit = new OBoundingBox();
            // The default box is treated as the unit cube: 12 triangles, two per face, each with
            // its normal pointing away from the centre (0.5, 0.5, 0.5).
            List<Triangle> faces = unit.Tessellate<Triangle, Point>().ToList();
            Assert.Equal(12, faces.Count);
            foreach (Triangle face in faces)
            {
                Point c = face.GetInnerPoint();
                Vector3 outward = new Vector3(c.X - 0.5, c.Y - 0.5, c.Z - 0.5);
                Assert.True(face.CalcNormal().DotProduct(outward) > 0);
            }
        }

        [Fact]
        public void BestFitBoxOfRotatedPointCloud()
        {
            // The 4 x 2 x 1 box is turned 30 degrees about z. The best fit must recover volume 8,
            // compared by magnitude to two decimals.
            double angle = 30 * System.Math.PI / 180;
            double cos = System.Math.Cos(angle), sin = System.Math.Sin(angle);
            var points = new List<Point>();
            foreach (double x in new[] { 0.0, 4.0 })
                foreach (double y in new[] { 0.0, 2.0 })
                    foreach (double z in new[] { 0.0, 1.0 })
                        points.Add(new Point(x * cos - y * sin, x * sin + y * cos, z));

            OBoundingBox obb = new OOBBCalculator().CalcOptOBB(points, 1e-4, 1e-6, 6);
            Assert.Equal(8.0, System.Math.Abs(obb.Volume), 2);

            var octree = new Octree(1e-6, 6);
            foreach (Point p in points)
                octree.Insert(p);
            Assert.Equal(8.0, System.Math.Abs(octree.CalcOptOBB(1e-4).Volume), 2);
            var aligned = new BoundingBox();
            octree.CalculateBoundingBox(aligned);
            // With all three arguments zero, CalcOBB gives the same volume as the axis-aligned
            // box.
            Assert.Equal(aligned.Volume, System.Math.Abs(octree.CalcOBB(0, 0, 0).Volume), 9);
        }

        [Fact]
        public void OctreeMergesFindsCountsAndIterates()
        {
            var octree = new Octree(1e-3, 6);
            Point first = octree.Insert(new Point(1, 1, 1));
            // Within 1e-3, (1, 1, 1.0001) returns the point already stored instead of adding one,
            // so Count ends at 4 after three more inserts.
            Assert.Same(first, octree.Insert(new Point(1, 1, 1.0001)));
            octree.Insert(new Point(3, 0, 0));
            octree.Insert(new Point(0, 5, 0));
            octree.Insert(new Point(-1, 0, 2));
            Assert.Equal(4, octree.Count);
            Assert.NotNull(octree.Find(3, 0, 0));
            Assert.Null(octree.Find(3, 3, 3));
            Assert.Equal(4, octree.AsList().Count);

            var box = new BoundingBox();
            octree.CalculateBoundingBox(box);
            // These are the axis-aligned bounds over the four stored points.
            Assert.Equal(new[] { -1.0, 0, 0, 3, 5, 2 }, new[] { box.minX, box.minY, box.minZ, box.maxX, box.maxY, box.maxZ });
            // Points spread in all three axes give volume, while the four points in z = 0 give
            // face.
            Assert.Equal(EOctreeType.volume, octree.GetGeometryType(E));

            var flat = new Octree(1e-3, 6);
            foreach (Point p in new[] { new Point(0, 0, 0), new Point(1, 0, 0), new Point(0, 1, 0), new Point(1, 1, 0) })
                flat.Insert(p);
            Assert.Equal(EOctreeType.face, flat.GetGeometryType(E));
        }

        [Fact]
        public void GenericOctreeInsertsRemovesAndFinds()
        {
            var octree = new Octree<Point>(1e-3, 6);
            var points = new List<Point>();
            for (int i = 0; i < 20; i++)
                points.Add(octree.Insert(new Point(i % 5, (i * 7) % 11, (i * 3) % 4)));
            Assert.Equal(20, octree.Count);

            octree.Remove(points[0]);
            octree.Remove(points[13]);
            // Removing a point that was never inserted leaves the count unchanged.
            octree.Remove(new Point(99, 99, 99));
            Assert.Equal(18, octree.Count);
            Assert.Null(octree.Find(points[0]));
            Assert.Null(octree.Find(points[13]));
            // Every remaining point is found as the very instance that was inserted.
            foreach (Point p in points.Where((p, i) => i != 0 && i != 13))
                Assert.Same(p, octree.Find(p));
            Assert.Equal(18, octree.AsList().Count);
            Assert.Equal(EOctreeType.volume, octree.GetGeometryType(E));
        }

        [Fact]
        public void PointMergerMergesNearPoints()
        {
            var merger = new PointMerger(1e-3);
            var p = new Point(1, 2, 3);
            Assert.Null(merger.TryMerge(p));
            // A point 0.0005 away lies within 1e-3, so the first point is returned for it. After
            // all three calls the test expects Count to be 1.
            Assert.Same(p, merger.TryMerge(new Point(1, 2, 3.0005)));
            Assert.Null(merger.TryMerge(new Point(3, 2, 1)));
            Assert.Equal(1, merger.Count);
        }
    }
}
