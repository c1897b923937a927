/*
 * Static 2D geometry helpers over Point, Line, Triangle, BoundingBox and OBoundingBox: signed
 * areas, distances, line angles, segment and line intersection, point-in-triangle tests,
 * string-to-point parsing and a search for a small oriented bounding box. The lowercase members
 * are marked obsolete and forward to their capitalized versions. Several tests build on one
 * another: IntersectionPoint uses IsPointOnLine, PointInTriangle uses PositionFromPointToLine, and
 * EdgesIntersection uses Intersection. The bounding-box search runs GetOptimum, which recursively
 * narrows an angle interval by comparing CalcIntegral values built from CalcOBB areas.
 */
using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.Geometry2D
{
    using Math = System.Math;
    public static class Common
    {
        /// <summary>
        /// Has an empty body; calling it has no effect.
        /// </summary>
        public static void PrintDebug(BoundingBox bb)
        {
        }

        [Obsolete("This method is obsolete; Use method Area(Point p1, Point p2, Point p3) instead!!")]
        public static double area(Point p1, Point p2, Point p3)
        {
            return Area(p1, p2, p3);
        }
        public static double Area(Point p1, Point p2, Point p3)
        {
            return Area(p1.X, p1.Y, p2.X,
                p2.Y, p3.X, p3.Y);
        }

        [Obsolete("This method is obsolete; Use method Area(double x1, double y1, double x2, double y2, double x3, double y3) instead!!")]
        public static double area(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            return Area(x1, y1, x2, y2, x3, y3);
        }
        /// <summary>
        /// Shoelace formula giving a signed area: positive when the points run counterclockwise,
        /// negative when they run clockwise, and zero when they are collinear. For (0,0), (1,0),
        /// (0,1): 0.5 * ((1*1 - 0*0) + (0*0 - 0*1) + (0*0 - 1*0)) = 0.5; swapping the last two
        /// points gives -0.5.
        /// </summary>
        public static double Area(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double area = 0.5 * ((x2 * y3 - x3 * y2)
                             + (x3 * y1 - x1 * y3)
                             + (x1 * y2 - x2 * y1));
            return area;
        }

        [Obsolete("This method is obsolete; Use method Distance(double x1, double y1, double x2, double y2) instead!!")]
        public static double distance(double x1, double y1, double x2, double y2)
        {
            return Distance(x1, y1, x2, y2);
        }
        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// Calculate the distance between two points
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        [Obsolete("This method is obsolete; Use method Distance(Point p1, Point p2) instead!!")]
        public static double distance(Point p1, Point p2)
        {
            return Distance(p1, p2);
        }
        public static double Distance(Point p1, Point p2)
        {
            return Distance(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Takes the end points from Point(0) and Point(1) and accepts a point on the segment
        /// within 1e-08. For a slanted line, the point's parameters along X and along Y must agree
        /// and lie in [0, 1], widened by eps. For A(0,0), B(2,4): p(1,2) gives 0.5 and 0.5, so
        /// true; p(1,1) gives 0.5 and 0.25, so false. Axis-parallel lines use a range test instead,
        /// since one of the two divisions would be by almost zero.
        /// </summary>
        public static bool IsPointOnLine(Line l1, Point p0)
        {
            const double eps = 1e-08;
            double p0XfromPointA;
            double p0YfromPointA;
            bool result = false;

            var pointA = l1.Point(0);
            var pointB = l1.Point(1);

            double maxX, minX;
            if (pointB.X > pointA.X)
            {
                maxX = pointB.X;
                minX = pointA.X;
            }
            else
            {
                maxX = pointA.X;
                minX = pointB.X;
            }

            double maxY, minY;
            if (pointB.Y > pointA.Y)
            {
                maxY = pointB.Y;
                minY = pointA.Y;
            }
            else
            {
                maxY = pointA.Y;
                minY = pointB.Y;
            }

            if (Math.Abs(pointB.X - pointA.X) > eps && Math.Abs(pointB.Y - pointA.Y) > eps)
            {
                p0XfromPointA = (p0.X - pointA.X) / (pointB.X - pointA.X);
                p0YfromPointA = (p0.Y - pointA.Y) / (pointB.Y - pointA.Y);
                if (Math.Abs(p0XfromPointA - p0YfromPointA) < eps
                    && p0XfromPointA >= -eps && p0XfromPointA <= 1.0 + eps)
                {
                    result = true;
                }
            }
            else if (Math.Abs(pointB.X - pointA.X) < eps)  // parallel to Y-axis
            {
                // Y must lie inside the exact end-point range, while X may differ by up to eps; a
                // line shorter than eps in both directions also lands in this branch.
                if (p0.Y >= minY && p0.Y <= maxY && Math.Abs(p0.X - pointA.X) < eps)
                {
                    result = true;
                }
            }
            else if (Math.Abs(pointB.Y - pointA.Y) < eps) // parallel to X-axis
            {
                if (p0.X >= minX && p0.X <= maxX && Math.Abs(p0.Y - pointA.Y) < eps)
                {
                    result = true;
                }
            }
            return result;
        }

        [Obsolete("This method is obsolete; Use method Distance(Line l, Point p) instead!!")]
        public static double distance(Line l, Point p)
        {
            return Distance(l, p);
        }

        /// <summary>
        /// Calculate the distance between point p and line l
        /// </summary>
        /// <param name="l"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static double Distance(Line l, Point p)
        {
            double bx_ax = l.PointB.X - l.PointA.X;
            double by_ay = l.PointB.Y - l.PointA.Y;
            double px_ax = p.X - l.PointA.X;
            double py_ay = p.Y - l.PointA.Y;
            // Cross product of (B - A) and (P - A), which equals the segment length times the
            // perpendicular distance; dividing by the length leaves the distance to the infinite
            // line through A and B, not to the segment. Example: A(0,0), B(4,0), P(1,3) gives a =
            // 4*3 - 0*1 = 12, and 12 / 4 = 3.
            double a = bx_ax * py_ay - by_ay * px_ax;

            return Math.Abs(a / Distance(l.PointA, l.PointB));
        }

        [Obsolete("This method is obsolete; Use method AlphaRad(Line l) instead!!")]
        public static double alphaRad(Line l)
        {
            return AlphaRad(l);
        }

        /// <summary>
        /// Calculate the angle between the line l and the x-axis
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public static double AlphaRad(Line l)
        {
            // Returns an angle in [0, 2π) for the direction from PointA to PointB, choosing the
            // offset added to Atan by quadrant. Example: dx = -1, dy = 1 gives π - π/4 = 3π/4; dx
            // = 1, dy = -1 gives 2π - π/4 = 7π/4.
            double alpha = 0;
            double dx = l.PointB.X - l.PointA.X;
            double dy = l.PointB.Y - l.PointA.Y;
            if (Math.Abs(dx) < 1e-08)
            {
                // With dx within 1e-08, only the sign of dy is used, so a zero-length line returns
                // 3π/2.
                if (dy > 0) alpha = Math.PI / 2;
                else alpha = 3 * Math.PI / 2;
            }
            else
            if (dx > 0 && dy >= 0)
            {
                alpha = Math.Atan(dy / dx);
            }
            else
            if (dx < 0 && dy >= 0)
            {
                alpha = Math.PI + Math.Atan(dy / dx);
            }
            else
            if (dx < 0 && dy < 0)
            {
                alpha = Math.PI + Math.Atan(dy / dx);
            }
            else alpha = 2.0 * Math.PI + Math.Atan(dy / dx);

            return alpha;
        }

        [Obsolete("This method is obsolete; Use method AlphaDeg(Line l) instead!!")]
        public static double alphaDeg(Line l)
        {
            return AlphaDeg(l);
        }

        public static double AlphaDeg(Line l)
        {
            // Converts AlphaRad to degrees, so the result lies in [0, 360).
            return AlphaRad(l) * 180.0 / Math.PI;
        }

        //==========================
        // Triangle:

        [Obsolete("This method is obsolete; Use method Area instead!!")]
        public static double area(Triangle t)
        {
            return Area(t);
        }

        /* Calculates the area of triangle
         */
        public static double Area(Triangle t)
        {
            // Signed like Area(Point, Point, Point), so it is negative for clockwise vertex order.
            return Area(t.GetPoint(0), t.GetPoint(1), t.GetPoint(2));
        }

        /* Intersection to the two lines T and R
         * 
         * P = P1 + (P2-P1)*t1
         * P = P3 + (P4-P3)*t2
         */

        [Obsolete("This method is obsolete; Use method Intersection instead!!")]
        public static bool intersection(Line l1, Line l2)
        {
            return Intersection(l1, l2);
        }
        /// <summary>
        /// Tests whether two segments share a point, end points included, within 1e-08; segments
        /// shorter than eps never intersect. A quick check first rejects l2 when it lies wholly on
        /// one side of l1's X or Y extent. After that, t1 is the parameter of the crossing along l1
        /// and t2 the parameter along l2, both from cross products divided by tf1, and both must
        /// lie in [0, 1]. Example: l1 (0,0)-(2,0) and l2 (1,-1)-(1,1) give tf1 = -4, tf2 = -2, tf3
        /// = -2, so t1 = t2 = 0.5 and the result is true.
        /// </summary>
        public static bool Intersection(Line l1, Line l2)
        {
            const double eps = 1e-08;
            if (Distance(l1.PointA, l1.PointB) < eps) return false;
            if (Distance(l2.PointA, l2.PointB) < eps) return false;

            double min1x;
            double max1x;
            if (l1.PointB.X > l1.PointA.X)
            {
                min1x = l1.PointA.X;
                max1x = l1.PointB.X;
            }
            else
            {
                min1x = l1.PointB.X;
                max1x = l1.PointA.X;
            }
            double min1y;
            double max1y;
            if (l1.PointB.Y > l1.PointA.Y)
            {
                min1y = l1.PointA.Y;
                max1y = l1.PointB.Y;
            }
            else
            {
                min1y = l1.PointB.Y;
                max1y = l1.PointA.Y;
            }
            if (l2.PointA.X > max1x && l2.PointB.X > max1x)
            {
                return false;
            }
            if (l2.PointA.X < min1x && l2.PointB.X < min1x)
            {
                return false;
            }
            if (l2.PointA.Y > max1y && l2.PointB.Y > max1y)
            {
                return false;
            }
            if (l2.PointA.Y < min1y && l2.PointB.Y < min1y)
            {
                return false;
            }

            double dx1 = l1.PointB.X - l1.PointA.X;
            double dx2 = l2.PointA.X - l1.PointA.X;
            double dx3 = l2.PointB.X - l1.PointA.X;
            double dx4 = l2.PointB.X - l2.PointA.X;
            double dy1 = l1.PointB.Y - l1.PointA.Y;
            double dy2 = l2.PointA.Y - l1.PointA.Y;
            double dy3 = l2.PointB.Y - l1.PointA.Y;
            double dy4 = l2.PointB.Y - l2.PointA.Y;

            double tf1 = dx4 * dy1 - dx1 * dy4;
            double tf2 = dx4 * dy2 - dx2 * dy4;
            double tf3 = dx1 * dy2 - dx2 * dy1;

            // tf1 near zero means the directions are parallel; a nonzero tf2 then puts l2 off l1's
            // line, so parallel but separate segments return false here.
            if (Math.Abs(tf1) < eps && Math.Abs(tf2) > eps) return false;

            double t1;
            double t2;

            // Collinear case: t1 and t2 become projections of l2's endpoints onto l1, measured in
            // units of l1's length. The segments intersect when [t1, t2] and [0, 1] overlap.
            if (Math.Abs(tf1) < eps && Math.Abs(tf2) < eps)
            {
                tf1 = dx1 * dx1 + dy1 * dy1;
                tf2 = dx1 * dx2 + dy1 * dy2;
                tf3 = dx1 * dx3 + dy1 * dy3;
                t1 = tf2 / tf1;
                t2 = tf3 / tf1;
                return Math.Max(t1, t2) >= -eps && Math.Min(t1, t2) <= 1.0 + eps;
            }
            else
            {
                t1 = tf2 / tf1;
                t2 = tf3 / tf1;
            }


            if (t1 < -eps || t1 > 1.0 + eps) return false;
            if (t2 < -eps || t2 > 1.0 + eps) return false;

            return true;
        }

        /* Intersect to the two lines T and R
         * 
         * P = P1 + (P2-P1)*t1
         * P = P3 + (P4-P3)*t2
         * 
         * Return NULL, if no intersection point is provided
         */
        public static Point IntersectionPoint(Line l1, Line l2)
        {
            // Solves y = ay + t1(x - ax) = by + t2(x - bx) for x and y, then keeps the point only
            // if IsPointOnLine accepts it for both segments. Example: l1 (0,0)-(2,2) has t1 = 1
            // and l2 (0,2)-(2,0) has t2 = -1, so h = 2, x = (0 - 0 + 2 - 0) / 2 = 1 and y = (2 + 0
            // + 0 - 0) / 2 = 1, giving (1,1).
            const double eps = 1e-08;
            double t1, t2, h;

            // convert to straights equation:
            double ax = l1.PointA.X;
            double ay = l1.PointA.Y;
            double bx = l2.PointA.X;
            double by = l2.PointA.Y;

            double dx = l1.PointB.X - l1.PointA.X;
            double dy = l1.PointB.Y - l1.PointA.Y;
            double ex = l2.PointB.X - l2.PointA.X;
            double ey = l2.PointB.Y - l2.PointA.Y;

            // Vertical lines get a slope of 1e10 instead of infinity, so the formula below stays
            // finite; a vertical line's crossing is then taken from its X directly.
            if (Math.Abs(dx) < eps) t1 = 1e10;           // parallel to the Y-Axis
            else t1 = dy / dx;

            if (Math.Abs(ex) < eps) t2 = 1e10;           // parallel to the Y-Axis
            else t2 = ey / ex;

            h = t1 - t2;
            // Slopes within 1e-08 of each other give null. This includes two vertical lines, which
            // both get slope 1e10, and collinear overlapping segments.
            if (Math.Abs(h) < eps) return null; // parallel to each other

            Point p = new Point((t1 * ax - t2 * bx + by - ay) / h, (t1 * by - t2 * ay + ax * t1 * t2 - bx * t1 * t2) / h);
            if (Math.Abs(dx) < eps) p = new Point(ax, by + t2 * (ax - bx));
            else if (Math.Abs(ex) < eps) p = new Point(bx, ay + t1 * (bx - ax));

            if (IsPointOnLine(l1, p) && IsPointOnLine(l2, p))
                return p;
            else return null;
        }

        /* Intersect to the two straights T and R (extended lines)
         * 
         * P = P1 + (P2-P1)*t1
         * P = P3 + (P4-P3)*t2
         * 
         * Return NULL, if no intersection point is provided
         */
        public static Point IntersectionLinesPoint(Line l1, Line l2)
        {
            // Uses the same slope-based solution as IntersectionPoint, but with tolerance
            // Eps.Point, a vertical slope of 100 / Eps.Point, and no segment check, so the
            // crossing may lie beyond either line's end points.
            double t1, t2, h;

            // convert to straights equation:
            double ax = l1.PointA.X;
            double ay = l1.PointA.Y;
            double bx = l2.PointA.X;
            double by = l2.PointA.Y;

            double dx = l1.PointB.X - l1.PointA.X;
            double dy = l1.PointB.Y - l1.PointA.Y;
            double ex = l2.PointB.X - l2.PointA.X;
            double ey = l2.PointB.Y - l2.PointA.Y;

            double eps = Eps.Point;

            if (Math.Abs(dx) < eps) t1 = 100.0/eps;           // parallel to the Y-Axis
            else t1 = dy / dx;

            if (Math.Abs(ex) < eps) t2 = 100.0/eps;           // parallel to the Y-Axis
            else t2 = ey / ex;

            h = t1 - t2;

            // Only parallel lines give null here.
            if (Math.Abs(h) < eps) return null; // parallel to each other

            Point p = new Point((t1 * ax - t2 * bx + by - ay) / h, (t1 * by - t2 * ay + ax * t1 * t2 - bx * t1 * t2) / h);
            // A vertical line fixes X; its stand-in slope would shift the crossing.
            if (Math.Abs(dx) < eps) p = new Point(ax, by + t2 * (ax - bx));
            else if (Math.Abs(ex) < eps) p = new Point(bx, ay + t1 * (bx - ax));
            return p;
        }

        /// <summary>
        /// Averages the three points, giving the centroid of the triangle they span.
        /// </summary>
        private static Point Midpoint(Point p1, Point p2, Point p3)
        {
            Point p = new Point((p1.X + p2.X + p3.X) / 3.0, (p1.Y + p2.Y + p3.Y) / 3.0);
            return p;
        }
        /// <summary>
        /// Tests all nine edge pairs with Intersection, so touching at a vertex counts; one
        /// triangle lying wholly inside the other without any edge contact gives false.
        /// </summary>
        public static bool EdgesIntersection(Triangle triangleA, Triangle triangleB)
        {
            Line lAC1 = new Line(triangleA.GetPoint(0).X, triangleA.GetPoint(0).Y, triangleA.GetPoint(1).X, triangleA.GetPoint(1).Y);
            Line lAC2 = new Line(triangleA.GetPoint(1).X, triangleA.GetPoint(1).Y, triangleA.GetPoint(2).X, triangleA.GetPoint(2).Y);
            Line lAC3 = new Line(triangleA.GetPoint(2).X, triangleA.GetPoint(2).Y, triangleA.GetPoint(0).X, triangleA.GetPoint(0).Y);
            Line lBC1 = new Line(triangleB.GetPoint(0).X, triangleB.GetPoint(0).Y, triangleB.GetPoint(1).X, triangleB.GetPoint(1).Y);
            Line lBC2 = new Line(triangleB.GetPoint(1).X, triangleB.GetPoint(1).Y, triangleB.GetPoint(2).X, triangleB.GetPoint(2).Y);
            Line lBC3 = new Line(triangleB.GetPoint(2).X, triangleB.GetPoint(2).Y, triangleB.GetPoint(0).X, triangleB.GetPoint(0).Y);
            if (Intersection(lAC1, lBC1) || Intersection(lAC1, lBC2) || Intersection(lAC1, lBC3) ||
                Intersection(lAC2, lBC1) || Intersection(lAC2, lBC2) || Intersection(lAC2, lBC3) ||
                Intersection(lAC3, lBC1) || Intersection(lAC3, lBC2) || Intersection(lAC3, lBC3))
            {
                return true;
            }
            return false;
        }
        // tests whether the point lies in the triangle or touches a boundary
        public static bool PointInTriangle(Point point, Triangle triangle)
        {
            Line pe = new Line();
            pe.PointA = triangle.GetPoint(0);
            pe.PointB = triangle.GetPoint(1);
            Line ew = new Line();
            ew.PointA = triangle.GetPoint(1);
            ew.PointB = triangle.GetPoint(2);
            Line wp = new Line();
            wp.PointA = triangle.GetPoint(2);
            wp.PointB = triangle.GetPoint(0);
            // A point within 1e-5 of an edge's line (position 0) is on that edge when it lies on
            // the inner side of, or on, the other two edges' lines.
            int posPe = PositionFromPointToLine(point, pe);
            int posEw = PositionFromPointToLine(point, ew);
            int posWp = PositionFromPointToLine(point, wp);
            // Comparing with the side of the opposite vertex, instead of a fixed sign, makes the
            // test work for both clockwise and counterclockwise vertex order.
            if ((posPe == 0 || posPe == PositionFromPointToLine(triangle.GetPoint(2), pe)) &&
                (posEw == 0 || posEw == PositionFromPointToLine(triangle.GetPoint(0), ew)) &&
                (posWp == 0 || posWp == PositionFromPointToLine(triangle.GetPoint(1), wp)))
            {  // ok point lying in the triangle or on its boundary
                return true;
            }
            return false; // point not lying in triangle or on triangle
        }

        /// <summary>
        /// Returns 1 when p lies left of the direction from A to B (with Y pointing up), -1 when it
        /// lies right, and 0 within 1e-5 of the infinite line; r is the signed perpendicular
        /// distance. Example: A(0,0), B(1,0), p(0,1) gives a = 1*1 - 0*0 = 1 and r = 1, so the
        /// result is 1.
        /// </summary>
        public static int PositionFromPointToLine(Point p, Line l)
        {
            double bx_ax = l.PointB.X - l.PointA.X;
            double by_ay = l.PointB.Y - l.PointA.Y;
            double px_ax = p.X - l.PointA.X;
            double py_ay = p.Y - l.PointA.Y;
            double a = bx_ax * py_ay - by_ay * px_ax;

            double r = a / Distance(l.PointA, l.PointB);

            if (r > 1e-5) return 1;
            if (r < -1e-5) return -1;

            return 0;
        }

        //--------------------

        // calculation of ortho bounding box
        public static OBoundingBox CalcOptOBBxy(System.Collections.Generic.List<Point> list, double prec)
        {
            // Searches the full turn with 8 first-level intervals; prec is the width of angle
            // interval at which the search stops.
            return GetOptimum(list, 0.0, 2.0 * Math.PI, prec, 8);
        }

        // calculation of length, width, alpha of ortho bounding box at x+y-plane
        public static OBoundingBox CalcOBB(List<Point> list, double alpha)
        {
            // Rotates every point by -alpha so the box's length axis lies along X, takes the
            // axis-aligned min and max there, and then rotates the min corner back to get the
            // origin. Axis 0 has direction alpha scaled by the length; axis 1 is perpendicular to
            // it, scaled by the width. Example: points (0,0), (2,0), (2,1) at alpha 0 give origin
            // (0,0), axis 0 (2,0) and axis 1 (0,1).
            var obb = new OBoundingBox();
            
            if (list.Count == 0)
            {
                // An empty list yields zero axes; the origin and Alpha are left as the new box
                // holds them.
                obb.Axis(0).X = 0.0;
                obb.Axis(0).Y = 0.0;
                obb.Axis(1).X = 0.0;
                obb.Axis(1).Y = 0.0;
                return obb;
            }

            double x, y;
            var xyMinMax = new BoundingBox();
            xyMinMax.Init();

            double sa = Math.Sin(alpha);
            double ca = Math.Cos(alpha);

            for (int count = 0; count < list.Count; count++)
            {
                Point p = list[count];
                // rotation x side
                x = p.X * ca + p.Y * sa;
                y = -p.X * sa + p.Y * ca;
                xyMinMax.Add(x, y);
            }

            obb.OriginAsVector[0] = xyMinMax.MinX * ca - xyMinMax.MinY * sa;
            obb.OriginAsVector[1] = xyMinMax.MinX * sa + xyMinMax.MinY * ca;

            var width = xyMinMax.MaxY - xyMinMax.MinY;
            var length = xyMinMax.MaxX - xyMinMax.MinX;

            obb.Axis(0)[0] = ca * length;
            obb.Axis(0)[1] = sa * length;
            obb.Axis(1)[0] = -sa * width;
            obb.Axis(1)[1] = ca * width;
        
            return obb;
        }

        private static double CalcIntegral(double alphaMin, double alphaMax, List<Point> list)
        {
            double integral = 0.0;
            double[] alpha = new double[2];
            for (int count = 0; count < 2; count++)
            {
                // Maps each coefficient c of Numerics.GP.P2c to 0.5 * (alphaMin * (1 - c) +
                // alphaMax * (1 + c)), so c = -1 would give alphaMin and c = 1 would give
                // alphaMax.
                alpha[count] = 0.5 * (alphaMin * (1.0 - Numerics.GP.P2c[count])
                                  + alphaMax * (1.0 + Numerics.GP.P2c[count]));
            }
            OBoundingBox obb = null;
            for (int count = 0; count < 2; count++)
            {
                obb = CalcOBB(list, alpha[count]);
                integral += obb.Area; 
            }
            // The areas summed at the two angles are scaled by the interval width; intervals in
            // one GetOptimum pass share one width, so this factor does not change which interval
            // is smallest.
            integral *= alphaMax - alphaMin;
            return integral;
        }

        /// <summary>
        /// Splits [alphaMin, alphaMax] into nrIntervals equal parts, keeps the part with the
        /// smallest CalcIntegral value (the first one on a tie), and recurses into it with 5 parts
        /// until the width falls below eps. The box for the middle angle of the last interval is
        /// returned with Alpha set. Example: starting from [0, 2π] with 8 parts, each part is π/4
        /// wide, then π/20, π/100 and so on.
        /// </summary>
        public static OBoundingBox GetOptimum(List<Point> list,
                                  double alphaMin, double alphaMax,
                                  double eps, int nrIntervals) // e.g. begin = 0, end = 2PI, eps = prec
        {
            double wa; OBoundingBox wobb;
              
            if (alphaMax - alphaMin < eps)
            {
                wa = 0.5 * (alphaMin + alphaMax);
                wobb = CalcOBB(list, wa);
                wobb.Alpha = wa;
                return wobb;
            }

            double minIntegral = Double.MaxValue;
            double alphaStart = alphaMin, alphaEnd = alphaMax;

            // initialise parameters
            double alphaWidth = (alphaMax - alphaMin) / nrIntervals;
            double alphaBegin = alphaMin;
            double alphaEnd2 = alphaBegin + alphaWidth;

            for (int count = 0; count < nrIntervals; count++)
            {
                var integral = CalcIntegral(alphaBegin, alphaEnd2, list);
                if (minIntegral > integral)
                {
                    alphaStart = alphaBegin;
                    alphaEnd = alphaEnd2;
                    minIntegral = integral;
                }
                alphaBegin = alphaEnd2;
                alphaEnd2 = alphaBegin + alphaWidth;
            }
            return GetOptimum(list, alphaStart, alphaEnd, eps, 5);
        }

        //==========================
        // converters
        
        public static Point ConvertStringToPoint2(string xy, System.Globalization.CultureInfo cultureInfo)
        {
            Point p = null;
            // Splits on each single space, so "1.5 2.5" gives two values but "1.5  2.5" gives an
            // empty second value and therefore null. Tokens after the second are ignored.
            string[] values = xy.Split(' ');
            if (values.Length >= 2)
            {
                p = ConvertStringsToPoint2(values[0], values[1], cultureInfo);
            }
            return p;
        }

        public static Point ConvertStringsToPoint2(string x, string y, System.Globalization.CultureInfo cultureInfo)
        {
            Point p = null;
            double x1, y1;
            // NumberStyles.Float accepts surrounding white space, a leading sign, a decimal point
            // and an exponent, but no thousands separator. The decimal point comes from
            // cultureInfo, so "1,5" is 1.5 under a culture that uses a comma. The result is null
            // when either value fails to parse.
            if (Double.TryParse(x, System.Globalization.NumberStyles.Float, cultureInfo.NumberFormat, out x1)
                && Double.TryParse(y, System.Globalization.NumberStyles.Float, cultureInfo.NumberFormat, out y1))
            {
                p = new Point(x1, y1);
            }
            return p;
        }
    }
}
