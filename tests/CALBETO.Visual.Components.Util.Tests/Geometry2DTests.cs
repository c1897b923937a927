/*
 * Tests the 2D helpers: segment crossing and infinite-line intersection, point-on-segment and
 * distances, point parsing with a culture, and triangle measures with point-in-triangle. It also
 * covers polygon area and second moments for both windings, and oriented boxes built from axes or
 * fitted to rotated points. Expected values are worked by hand and compared to a fixed number of
 * decimals.
 */
using System.Collections.Generic;
using System.Globalization;
using CALBETO.Visual.Components.Util.Geometry2D;
using Xunit;
using G2 = CALBETO.Visual.Components.Util.Geometry2D.Common;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class Geometry2DTests
    {
        [Fact]
        public void PointsLinesAndCrossings()
        {
            var diagonal = new Line(0, 0, 2, 2);
            var other = new Line(0, 2, 2, 0);
            Assert.True(G2.Intersection(diagonal, other));
            Point p = G2.IntersectionPoint(diagonal, other);
            Assert.Equal(1.0, p.X, 9);
            Assert.Equal(1.0, p.Y, 9);
            // IntersectionPoint treats both lines as segments and gives null when the crossing
            // lies outside them. IntersectionLinesPoint extends them instead, so y = x and y = 3 -
            // x meet at (1.5, 1.5).
            Assert.Null(G2.IntersectionPoint(diagonal, new Line(3, 0, 4, -1)));
            Point q = G2.IntersectionLinesPoint(diagonal, new Line(3, 0, 4, -1));
            Assert.Equal(1.5, q.X, 9);
            // A vertical segment has no finite slope, so this pair checks that case in both
            // argument orders. The crossing is (300, 400).
            var vertical = new Line(300, 100, 300, 500);
            var horizontal = new Line(100, 400, 600, 400);
            Point cross = G2.IntersectionPoint(vertical, horizontal);
            Assert.Equal(300.0, cross.X, 9);
            Assert.Equal(400.0, cross.Y, 9);
            Assert.Equal(300.0, G2.IntersectionLinesPoint(horizontal, vertical).X, 9);

            var l1 = new Line(0, 0, 2, 0);
            // Collinear segments count as crossing when they overlap partly or one covers the
            // other. They do not count when they lie apart on the same line or on parallel lines.
            Assert.True(G2.Intersection(l1, new Line(1, 0, 3, 0)));
            Assert.True(G2.Intersection(l1, new Line(-1, 0, 3, 0)));
            Assert.False(G2.Intersection(l1, new Line(3, 0, 4, 0)));
            Assert.False(G2.Intersection(l1, new Line(0, 1, 2, 1)));

            Assert.True(G2.IsPointOnLine(diagonal, new Point(0.5, 0.5)));
            Assert.False(G2.IsPointOnLine(diagonal, new Point(3, 3)));
            Assert.Equal(5.0, G2.Distance(new Point(0, 0), new Point(3, 4)), 12);
            // The distance from (1, 1) to the segment on y = 0 is the perpendicular 1.
            Assert.Equal(1.0, G2.Distance(l1, new Point(1, 1)), 12);

            // The de-DE culture reads "1,5" as 1.5, and the space separates the coordinates. A
            // single number gives null.
            Point parsed = G2.ConvertStringToPoint2("1,5 2", new CultureInfo("de-DE"));
            Assert.Equal(1.5, parsed.X);
            Assert.Null(G2.ConvertStringToPoint2("1", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TrianglesAndPointInTriangle()
        {
            var t = new Triangle(new Point(0, 0), new Point(3, 0), new Point(0, 4));
            Assert.Equal(0.48, t.AspectRatio(), 12);
            // The area sign is removed with Abs, so only the magnitude 3 * 4 / 2 = 6 is checked.
            Assert.Equal(6.0, System.Math.Abs(G2.Area(t)), 12);

            var unit = new Triangle(new Point(0, 0), new Point(1, 0), new Point(0, 1));
            Assert.True(G2.PointInTriangle(new Point(0.2, 0.2), unit));
            // Points on an edge and on a vertex count as inside. (0.8, 0.8) lies past the
            // hypotenuse x + y = 1.
            Assert.True(G2.PointInTriangle(new Point(0.5, 0), unit));
            Assert.True(G2.PointInTriangle(new Point(0, 0), unit));
            Assert.False(G2.PointInTriangle(new Point(0.8, 0.8), unit));
            Assert.False(G2.PointInTriangle(new Point(5, 0), unit));
            Assert.False(G2.PointInTriangle(new Point(0, -3), unit));

            // A vertical edge at x = 0.5 crosses the unit triangle's edges, while a far triangle
            // crosses none.
            Assert.True(G2.EdgesIntersection(unit, new Triangle(new Point(0.5, -1), new Point(0.5, 2), new Point(2, 2))));
            Assert.False(G2.EdgesIntersection(unit, new Triangle(new Point(5, 5), new Point(6, 5), new Point(5, 6))));
        }

        /// <summary>
        /// Builds a 2 x 1 rectangle, reversed when clockwise. The properties the tests read are
        /// taken after Update.
        /// </summary>
        private static Polygon Rectangle(bool clockwise)
        {
            var polygon = new Polygon();
            var points = new List<Point> { new Point(0, 0), new Point(2, 0), new Point(2, 1), new Point(0, 1) };
            if (clockwise)
                points.Reverse();
            foreach (Point p in points)
                polygon.Append(p);
            polygon.Update();
            return polygon;
        }

        [Fact]
        public void PolygonAreaCentreAndMoments()
        {
            foreach (bool clockwise in new[] { false, true })
            {
                Polygon r = Rectangle(clockwise);
                // For the 2 x 1 rectangle, Axx = 2^3 * 1 / 3 = 8/3, Ayy = 2 * 1^3 / 3 = 2/3 and
                // Axy = 2^2 * 1^2 / 4 = 1. About the centre (1, 0.5), these become 8/3 - 2 * 1^2 =
                // 2/3, 2/3 - 2 * 0.5^2 = 1/6 and 1 - 2 * 1 * 0.5 = 0. Both windings must give
                // these values.
                Assert.Equal(2.0, r.Area, 12);
                Assert.Equal(1.0, r.CenterOfGravity.X, 12);
                Assert.Equal(0.5, r.CenterOfGravity.Y, 12);
                Assert.Equal(8.0 / 3, r.Axx, 9);
                Assert.Equal(2.0 / 3, r.Ayy, 9);
                Assert.Equal(1.0, r.Axy, 9);
                Assert.Equal(2.0 / 3, r.AxxCog, 9);
                Assert.Equal(1.0 / 6, r.AyyCog, 9);
                Assert.Equal(0.0, r.AxyCog, 9);
                // PolygonLength closes the ring, 2 + 1 + 2 + 1 = 6. PolylineLength stops at the
                // last point, giving 5.
                Assert.Equal(6.0, r.PolygonLength, 12);
                Assert.Equal(5.0, r.PolylineLength, 12);
                Assert.Equal(2.0, r.BoundingBox.MaxX);
            }
            Polygon rect = Rectangle(false);
            Assert.True(rect.IsInside(1, 0.5));
            // A point on the edge x = 2 counts as inside.
            Assert.True(rect.IsInside(2, 0.5));
            Assert.False(rect.IsInside(3, 0.5));
        }

        [Fact]
        public void OrientedBoxes()
        {
            var obb = new OBoundingBox();
            obb.OriginAsVector[0] = 10;
            obb.OriginAsVector[1] = 10;
            // Axes of lengths 2 and 1 from origin (10, 10) give area 2 and the axis-aligned box
            // 10..12 by 10..11.
            obb.Axis(0, 2, 0);
            obb.Axis(1, 0, 1);
            Assert.Equal(2.0, obb.Area, 12);
            BoundingBox bb = obb.BoundingBox;
            Assert.Equal(new[] { 10.0, 12, 10, 11 }, new[] { bb.MinX, bb.MaxX, bb.MinY, bb.MaxY });

            // A 4 x 1 rectangle turned by 30 degrees.
            double a = System.Math.PI / 6, cos = System.Math.Cos(a), sin = System.Math.Sin(a);
            var points = new List<Point>();
            foreach (double[] c in new[] { new[] { 0.0, 0 }, new[] { 4.0, 0 }, new[] { 4.0, 1 }, new[] { 0.0, 1 } })
                points.Add(new Point(c[0] * cos - c[1] * sin, c[0] * sin + c[1] * cos));
            // Fitting at the rectangle's own angle gives its area of 4, while at angle 0 the
            // axis-aligned box is larger. CalcOptOBBxy is not given the angle and still reaches 4,
            // checked to four decimals.
            Assert.Equal(4.0, G2.CalcOBB(points, a).Area, 9);
            Assert.True(G2.CalcOBB(points, 0).Area > 4.5);
            Assert.Equal(4.0, G2.CalcOptOBBxy(points, 1e-6).Area, 4);
        }
    }
}
