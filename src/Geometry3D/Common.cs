using System;
using System.Linq;
using System.Collections.Generic;
using Vector = CALBETO.Visual.Components.Util.VMP.Vector;
using AMatrix = CALBETO.Visual.Components.Util.VMP.AMatrix;
using Vector3 = CALBETO.Visual.Components.Util.VMP.Vector3;
using System.Globalization;
using CALBETO.Visual.Components.Util.Geometry2D;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    /// <summary>
    /// Contains a set of commonly used operatations in 3d.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Print a point for debugging.
        /// </summary>
        /// <param name="p">Point to print.</param>
        public static void Print(Point p)
        {
            Console.WriteLine("({0,8:f5},{1,8:f5},{2,8:f5})", p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Print a 3d polygon on the screen
        /// </summary>
        /// <param name="p">Polygon to print.</param>
        public static void Print(Polygon p)
        {
            for (int i = 0; i < p.PointsCount; i++)
            {
                Point pt = p.GetPoint(i);
                Console.WriteLine("[{3}] ({0,8:f5},{1,8:f5},{2,8:f5})", pt.X, pt.Y, pt.Z, i);
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Print a bounding box for debugging.
        /// </summary>
        /// <param name="bbox">Bounding box to print.</param>
        public static void Print(BoundingBox bbox)
        {
            Console.WriteLine("min X/Y/Z ({0,8:f4},{1,8:f4},{2,8:f4})", bbox.minX, bbox.minY, bbox.minZ);
            Console.WriteLine("max X/Y/Z ({0,8:f4},{1,8:f4},{2,8:f4})", bbox.maxX, bbox.maxY, bbox.maxZ);
            Console.WriteLine("W/D/H = ({0,8:f4},{1,8:f4},{2,8:f3})", bbox.Width, bbox.Depth, bbox.Height);
            Console.WriteLine("V = {0,8:f3}", bbox.Volume);
        }

        /// <summary>
        /// Print an oriented bounding box for debugging.
        /// </summary>
        /// <param name="obb">OBB to print.</param>
        public static void Print(OBoundingBox obb)
        {
            Console.WriteLine("Origin ({0,8:f3},{1,8:f3},{2,8:f3})", obb.OriginAsVector.X, obb.OriginAsVector.Y, obb.OriginAsVector.Z);
            Console.WriteLine("Axis1  ({0,8:f3},{1,8:f3},{2,8:f3}) L = {3,8:f3}",
                obb.Axis(0).X, obb.Axis(0).Y, obb.Axis(0).Z, obb.Axis(0).Quantity);
            Console.WriteLine("Axis2  ({0,8:f3},{1,8:f3},{2,8:f3}) L = {3,8:f3}",
                obb.Axis(1).X, obb.Axis(1).Y, obb.Axis(1).Z, obb.Axis(1).Quantity);
            Console.WriteLine("Axis3  ({0,8:f3},{1,8:f3},{2,8:f3}) L = {3,8:f3}",
                obb.Axis(2).X, obb.Axis(2).Y, obb.Axis(2).Z, obb.Axis(2).Quantity);
            Console.WriteLine("V = {0,8:f3} ", obb.Volume);
        }

        /// <summary>
        /// Compare wether the origin and the geometry of two oriented bounding boxes are equal.
        /// </summary>
        /// <param name="box1">First oriented bounding box to compare.</param>
        /// <param name="box2">Second oriented bounding box to compare.</param>
        /// <param name="eps">Compare less than epsilon is equal.</param>
        /// <returns>true if the origin and geometry of the two oriented bounding boxes is equal.</returns>
        public static bool IsEqual(OBoundingBox box1, OBoundingBox box2, double eps)
        {
            // Axes are compared position by position, so the same box with its axes listed in
            // another order is not equal.
            if (!box1.OriginAsVector.IsEqual(box2.OriginAsVector, eps))
                return false;
            if (!box1.Axis(0).IsEqual(box2.Axis(0), eps))
                return false;
            if (!box1.Axis(1).IsEqual(box2.Axis(1), eps))
                return false;
            if (!box1.Axis(2).IsEqual(box2.Axis(2), eps))
                return false;
            return true;
        }

        /// <summary>
        /// Calculates the distance of a point to a line.
        /// </summary>
        /// <param name="line">3d line.</param>
        /// <param name="p0">Point to calculate distance to.</param>
        /// <returns>The calculated distance.</returns>
        public static double Distance(Line line, Point p0)
        {
            Point v = new Point();
            Point w = new Point();
            v.X = line.PointB.X - line.PointA.X;
            v.Y = line.PointB.Y - line.PointA.Y;
            v.Z = line.PointB.Z - line.PointA.Z;

            w.X = line.PointA.X - p0.X;
            w.Y = line.PointA.Y - p0.Y;
            w.Z = line.PointA.Z - p0.Z;

            // The distance is |v × w| / |v|. For A=(0,0,0), B=(2,0,0) and p0=(1,3,0), the cross
            // product is (0,0,-6), so the distance is 6/2 = 3. When A equals B the divisor is
            // zero.
            double dividend = Quantity(CrossProduct(v, w));
            double divisor = Quantity(v);
            return dividend / divisor;
        }

        /// <summary>
        /// Determines whether three points are collinear.
        /// </summary>
        /// <param name="p1">First point.</param>
        /// <param name="p2">Second point.</param>
        /// <param name="p3">Third point.</param>
        /// <returns>true if the points are collinear, otherwise false.</returns>
        public static bool IsCollinear(Point p1, Point p2, Point p3)
        {
            var v12 = new Vector3(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);
            var v13 = new Vector3(p3.X - p1.X, p3.Y - p1.Y, p3.Z - p1.Z);
            return v12.IsCollinear(v13, false);
        }

        /// <summary>
        /// Determines whether three points are collinear.
        /// </summary>
        /// <param name="p1">First point.</param>
        /// <param name="p2">Second point.</param>
        /// <param name="p3">Third point.</param>
        /// <returns>true if the points are collinear, otherwise false.</returns>
        public static bool IsCollinear(Vector p1, Vector p2, Vector p3)
        {
            // Vectors that are not three-dimensional give false instead of an exception.
            if (p1.Dim != 3 || p2.Dim != 3 || p3.Dim != 3)
                return false;
            Point pt1 = new Point(p1[0], p1[1], p1[2]);
            Point pt2 = new Point(p2[0], p2[1], p2[2]);
            Point pt3 = new Point(p3[0], p3[1], p3[2]);
            return IsCollinear(pt1, pt2, pt3);
        }

        /// <summary>
        /// Calculates the cross product of two points.
        /// </summary>
        /// <param name="p1">First point.</param>
        /// <param name="p2">Second point.</param>
        /// <returns>The cross product of p1 and p2.</returns>
        public static Point CrossProduct(Point p1, Point p2)
        {
            Point ret = new Point();
            ret.X = p1.Y * p2.Z - p1.Z * p2.Y;
            ret.Y = p1.Z * p2.X - p1.X * p2.Z;
            ret.Z = p1.X * p2.Y - p1.Y * p2.X;
            return ret;
        }

        /// <summary>
        /// Calculates the quantity of a vector.
        /// </summary>
        /// <param name="p">Vector to calculate quantity of.</param>
        /// <returns>The quantity of the point for the vector.</returns>
        public static double Quantity(Point p)
        {
            return Math.Sqrt(p.X * p.X + p.Y * p.Y + p.Z * p.Z);
        }

        /// <summary>
        /// Calculates the distance of two sets of coordinates in 3d space.
        /// </summary>
        /// <param name="x1">X-coordinate of point 1.</param>
        /// <param name="y1">Y-coordinate of point 1.</param>
        /// <param name="z1">Z-coordinate of point 1.</param>
        /// <param name="x2">X-coordinate of point 2.</param>
        /// <param name="y2">Y-coordinate of point 2.</param>
        /// <param name="z2">Z-coordinate of point 2.</param>
        /// <returns>The calculated distance.</returns>
        public static double Distance(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            return Math.Sqrt(Distance2(x1, y1, z1, x2, y2, z2));
        }

        /// <summary>
        /// Calculates the squared distance of two sets of coordinates in 3d space.
        /// </summary>
        /// <param name="x1">X-coordinate of point 1.</param>
        /// <param name="y1">Y-coordinate of point 1.</param>
        /// <param name="z1">Z-coordinate of point 1.</param>
        /// <param name="x2">X-coordinate of point 2.</param>
        /// <param name="y2">Y-coordinate of point 2.</param>
        /// <param name="z2">Z-coordinate of point 2.</param>
        /// <returns>The calculated distance.</returns>
        public static double Distance2(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            double dx = x1 - x2;
            double dy = y1 - y2;
            double dz = z1 - z2;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Calculates the distance of two sets of coordinates in 3d space.
        /// </summary>
        /// <param name="p1">Point 1.</param>
        /// <param name="p2">Point 2</param>
        /// <returns>The calculated distance.</returns>
        public static double Distance(Point p1, Point p2)
        {
            return Math.Sqrt(Distance2(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z));
        }

        /// <summary>
        /// Calculates the squared distance of two sets of coordinates in 3d space.
        /// </summary>
        /// <param name="p1">Point 1.</param>
        /// <param name="p2">Point 2.</param>
        /// <returns>The calculated distance.</returns>
        public static double Distance2(Point p1, Point p2)
        {
            return Distance2(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z);
        }

        /// <summary>
        /// Test wether a point is on a line segment.
        /// </summary>
        /// <param name="pA">First point of line.</param>
        /// <param name="pB">Second point of line.</param>
        /// <param name="p">Point to test.</param>
        /// <param name="eps">Epsilon.</param>
        /// <param name="onVertexIsOutside">Calculate if point can be inside the line.</param>
        /// <returns>true if the point is on the line segment.</returns>
        public static bool IsOnLineSegment(Point pA, Point pB, Vector p, double eps, bool onVertexIsOutside)
        {
            Vector p1 = pA.ToVector();
            Vector p2 = pB.ToVector();
            return IsOnLineSegment(p1, p2, p, eps, onVertexIsOutside);
        }

        /// <summary>
        /// Test wether a point is on a line segment.
        /// </summary>
        /// <param name="p1">First point of line.</param>
        /// <param name="p2">Second point of line.</param>
        /// <param name="p">Point to test.</param>
        /// <param name="eps">Epsilon.</param>
        /// <param name="onVertexIsOutside">Calculate if point can be inside the line.</param>
        /// <returns>true if the point is on the line segment.</returns>
        public static bool IsOnLineSegment(Vector p1, Vector p2, Vector p, double eps, bool onVertexIsOutside)
        {
            double absEps = Math.Abs(eps);
            if (onVertexIsOutside)
            {
                // With onVertexIsOutside set, a point within eps of either end counts as not on
                // the segment.
                if (p.IsEqual(p1, absEps) || p.IsEqual(p2, absEps))
                    return false;
            }
            Vector e = p2 - p1;
            double l = e.Quantity;
            // l must be read before Normalize, because e becomes a unit vector here.
            e.Normalize();
            Vector w = p - p1;
            double h = e.DotProduct(w);
            // The range check along the segment uses Eps.CosAngle as its tolerance, while the
            // distance from the line uses eps. For example, with p1=(0,0,0), p2=(4,0,0),
            // p=(2,0.001,0) and eps=0.01, h is 2 and r has length 0.001, so the result is true.
            if (h > -Eps.CosAngle && h - l < Eps.CosAngle)
            {
                // r is the component of w perpendicular to the segment direction.
                Vector r = w - e * h;
                if (r.Quantity < absEps)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Transform a point.
        /// </summary>
        /// <param name="originalPoint">Original point to be transformed.</param>
        /// <param name="aMatrix">Transformation matrix.</param>
        /// <returns>The transformed point.</returns>
        public static Point TransformPoint(Point originalPoint, AMatrix aMatrix)
        {
            var v = new Vector3(originalPoint.X, originalPoint.Y, originalPoint.Z);
            // The point is used as a row vector multiplied by the matrix, and only the first three
            // components of the result are kept.
            Vector vTransformed = (Vector)v * aMatrix;
            return new Point(vTransformed[0], vTransformed[1], vTransformed[2]);
        }

        /// <summary>
        /// Transform a point.
        /// </summary>
        /// <param name="originalPoint">Original point to be transformed.</param>
        /// <param name="vectorShift">Current shift vector.</param>
        /// <returns>The transformed point.</returns>
        public static Point ShiftPoint(Point originalPoint, Vector3 vectorShift)
        {
            double translatedX = originalPoint.X + vectorShift.X;
            double translatedY = originalPoint.Y + vectorShift.Y;
            double translatedZ = originalPoint.Z + vectorShift.Z;
            return new Point(translatedX, translatedY, translatedZ);
        }

        /// <summary>
        /// Calculates wether the triangles intersect at a common edge.
        /// </summary>
        /// <param name="triangleA">First triangle.</param>
        /// <param name="triangleB">Second triangle.</param>
        /// <param name="eps">Epsilon.</param>
        /// <param name="vcA">Vertex triangle classifications of the first triangle.</param>
        /// <param name="vcB">Vertex triangle classifications of the second triangle.</param>
        /// <returns>True if the triangles intersect at a common edge.</returns>
        public static bool AreOppositeOnCommonEdge(Triangle triangleA, Triangle triangleB, double eps,
            Triangle.VertexTriangleClassification vcA, Triangle.VertexTriangleClassification vcB)
        {
            // Without any vertex-on-vertex or vertex-on-edge contact there is no common edge to
            // test.
            if ((vcA.OnVertexCount == 0) && (vcA.OnEdgeCount == 0) && (vcB.OnVertexCount == 0) && (vcB.OnEdgeCount == 0))
                return false;
            Triangle triangle1 = triangleA, triangle2 = triangleB;
            int commonIndex1At1 = -1, commonIndex2At1 = -1, oppositeIndex1At1 = -1, oppositeIndex2At1 = -1, oppositeIndex1At2 = -1;
            // Case where a single vertex touches the other triangle's vertex and no edge contact
            // exists. Whichever of vcA or vcB holds that vertex becomes the reference. Its Idx
            // entry indexes the other triangle, which is triangle2. Cyclic neighbours of that
            // index give the rest of triangle2's edge and its third vertex. The two remaining
            // vertices of triangle1 are the candidates to test.
            if ((vcA.OnVertexCount == 1) && (vcA.OnEdgeCount == 0) && (vcB.OnVertexCount < 2) && (vcB.OnEdgeCount == 0)
                || ((vcB.OnVertexCount == 1) && (vcB.OnEdgeCount == 0) && (vcA.OnVertexCount < 2) && (vcA.OnEdgeCount == 0)))
            {
                if ((vcA.OnVertexCount == 1) && (vcA.OnEdgeCount == 0) && (vcB.OnEdgeCount == 0))
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        if (vcA.C[i] == EShapeClassification.onVertex)
                        {
                            commonIndex1At1 = vcA.Idx[i];
                            commonIndex2At1 = (commonIndex1At1 + 1) % 3;
                            oppositeIndex1At2 = (commonIndex1At1 + 2) % 3;
                            oppositeIndex1At1 = (i + 1) % 3;
                            oppositeIndex2At1 = (i + 2) % 3;
                            break;
                        }
                    }
                }
                else
                {
                    triangle1 = triangleB;
                    triangle2 = triangleA;
                    for (int i = 0; i < 3; ++i)
                    {
                        if (vcB.C[i] == EShapeClassification.onVertex)
                        {
                            commonIndex1At1 = vcB.Idx[i];
                            commonIndex2At1 = (commonIndex1At1 + 1) % 3;
                            oppositeIndex1At2 = (commonIndex1At1 + 2) % 3;
                            oppositeIndex1At1 = (i + 1) % 3;
                            oppositeIndex2At1 = (i + 2) % 3;
                            break;
                        }
                    }
                }
                if (oppositeIndex1At1 != -1 && oppositeIndex2At1 != -1)
                {
                    Vector3 common = triangle2.GetPoint(commonIndex1At1).ToVector3();
                    Vector3 common2 = triangle2.GetPoint(commonIndex2At1).ToVector3() - common;
                    common2.Normalize();
                    Vector3 opposite4Common = triangle2.GetPoint(oppositeIndex1At2).ToVector3() - common;
                    opposite4Common.Normalize();
                    Vector3 opposite = triangle1.GetPoint(oppositeIndex1At1).ToVector3() - common;
                    opposite.Normalize();
                    Vector3 opposite2 = triangle1.GetPoint(oppositeIndex2At1).ToVector3() - common;
                    opposite2.Normalize();
                    // The cross products are taken against the edge direction common2. A negative
                    // dot product between two of them means the two points lie on opposite sides
                    // of the edge line.
                    Vector temp1 = common2.CrossProduct(opposite);
                    Vector normal1 = common2.CrossProduct(opposite2);
                    Vector normal1x = common2.CrossProduct(opposite4Common);
                    // If the first candidate is across the edge from triangle2's third vertex, the
                    // second candidate must be across as well.
                    if (temp1.DotProduct(normal1x) < 0.0)
                    {
                        if (normal1.DotProduct(normal1x) < 0.0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Both points lie on the same side of the edge. The result is true if the
                        // candidate makes an angle with the edge at least as wide as triangle2's
                        // own third vertex does. Eps.CosAngle loosens the comparison on the
                        // cosines.
                        double dotTemp = common2.DotProduct(opposite4Common);
                        if (common2.DotProduct(opposite) < dotTemp + Eps.CosAngle)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else if (vcA.OnVertexCount == 2)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (vcA.C[i] != EShapeClassification.onVertex)
                    {
                        oppositeIndex1At1 = i;
                        commonIndex1At1 = vcA.Idx[(i + 1) % 3];
                        commonIndex2At1 = vcA.Idx[(i + 2) % 3];
                        oppositeIndex1At2 = ((commonIndex1At1 + 1) % 3) == commonIndex2At1 ? (commonIndex1At1 + 2) % 3 : (commonIndex1At1 + 1) % 3;
                        break;
                    }
                }
            }
            else if (vcB.OnVertexCount == 2)
            {
                triangle1 = triangleB;
                triangle2 = triangleA;
                for (int i = 0; i < 3; ++i)
                {
                    if (vcB.C[i] != EShapeClassification.onVertex)
                    {
                        oppositeIndex1At1 = i;
                        commonIndex1At1 = vcB.Idx[(i + 1) % 3];
                        commonIndex2At1 = vcB.Idx[(i + 2) % 3];
                        oppositeIndex1At2 = ((commonIndex1At1 + 1) % 3) == commonIndex2At1 ? (commonIndex1At1 + 2) % 3 : (commonIndex1At1 + 1) % 3;
                        break;
                    }
                }
            }
            else if (vcA.OnEdgeCount == 2)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (vcA.Idx[i] == vcA.Idx[(i + 1) % 3] && vcA.C[i] == EShapeClassification.onEdge)
                    {
                        oppositeIndex1At1 = (i + 2) % 3;
                        commonIndex1At1 = vcA.Idx[i];
                        commonIndex2At1 = ((vcA.Idx[i] + 1) % 3);
                        oppositeIndex1At2 = ((vcA.Idx[i] + 2) % 3);
                        break;
                    }
                    else if (vcA.Idx[i] == vcA.Idx[(i + 2) % 3] && vcA.C[i] == EShapeClassification.onEdge)
                    {
                        oppositeIndex1At1 = (i + 1) % 3;
                        commonIndex1At1 = vcA.Idx[i];
                        commonIndex2At1 = ((vcA.Idx[i] + 1) % 3);
                        oppositeIndex1At2 = ((vcA.Idx[i] + 2) % 3);
                        break;
                    }
                }
            }
            else if (vcB.OnEdgeCount == 2)
            {
                triangle1 = triangleB;
                triangle2 = triangleA;
                for (int i = 0; i < 3; ++i)
                {
                    if (vcB.Idx[i] == vcB.Idx[(i + 1) % 3] && vcB.C[i] == EShapeClassification.onEdge)
                    {
                        oppositeIndex1At1 = (i + 2) % 3;
                        commonIndex1At1 = vcB.Idx[i];
                        commonIndex2At1 = ((vcB.Idx[i] + 1) % 3);
                        oppositeIndex1At2 = ((vcB.Idx[i] + 2) % 3);
                        break;
                    }
                    else if (vcB.Idx[i] == vcB.Idx[(i + 2) % 3] && vcB.C[i] == EShapeClassification.onEdge)
                    {
                        oppositeIndex1At1 = (i + 1) % 3;
                        commonIndex1At1 = vcB.Idx[i];
                        commonIndex2At1 = ((vcB.Idx[i] + 1) % 3);
                        oppositeIndex1At2 = ((vcB.Idx[i] + 2) % 3);
                        break;
                    }
                }
            }
            else if (vcA.OnEdgeCount == 1 && vcB.OnEdgeCount == 1)
            {
                int commonIndex1At11 = -1;
                int i;
                for (i = 0; i < 3; ++i)
                {
                    if (vcA.C[i] == EShapeClassification.onEdge)
                    {
                        commonIndex1At11 = vcA.Idx[i];
                        break;
                    }
                }
                int commonIndex1At12 = -1;
                for (i = 0; i < 3; ++i)
                {
                    if (vcB.C[i] == EShapeClassification.onEdge)
                    {
                        commonIndex1At12 = vcB.Idx[i];
                        break;
                    }
                }
                if (commonIndex1At11 != -1 && commonIndex1At12 != -1)
                {
                    oppositeIndex1At1 = (commonIndex1At12 + 2) % 3;
                    commonIndex1At1 = commonIndex1At11;
                    commonIndex2At1 = ((commonIndex1At11 + 1) % 3);
                    oppositeIndex1At2 = ((commonIndex1At11 + 2) % 3);
                }
            }
            else if ((vcA.OnEdgeCount == 1) && (vcA.OnVertexCount < 2) && (vcB.OnEdgeCount == 0))
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (vcA.C[i] == EShapeClassification.onEdge)
                    {
                        commonIndex1At1 = vcA.Idx[i];
                        commonIndex2At1 = (commonIndex1At1 + 1) % 3;
                        oppositeIndex1At2 = (commonIndex1At1 + 2) % 3;
                        if (vcA.C[(i + 1) % 3] == EShapeClassification.onVertex)
                        {
                            oppositeIndex1At1 = (i + 2) % 3;
                            break;
                        }
                        else if (vcA.C[(i + 2) % 3] == EShapeClassification.onVertex)
                        {
                            oppositeIndex1At1 = (i + 1) % 3;
                            break;
                        }
                        if ((vcB.C[commonIndex1At1] != EShapeClassification.onVertex) || (vcB.Idx[commonIndex1At1] != ((i + 1) % 3)))
                            if ((vcB.C[commonIndex2At1] != EShapeClassification.onVertex) || (vcB.Idx[commonIndex2At1] != ((i + 1) % 3)))
                                oppositeIndex1At1 = (i + 1) % 3;
                        if ((vcB.C[commonIndex1At1] == EShapeClassification.onVertex) && (vcB.Idx[commonIndex1At1] == ((i + 2) % 3))
                            || ((vcB.C[commonIndex2At1] == EShapeClassification.onVertex) && (vcB.Idx[commonIndex2At1] == ((i + 2) % 3))))
                        {
                            break;
                        }
                        else
                        {
                            if (oppositeIndex1At1 == -1)
                            {
                                oppositeIndex1At1 = (i + 2) % 3;
                                break;
                            }
                            else
                            {
                                oppositeIndex2At1 = (i + 2) % 3;
                                break;
                            }
                        }
                    }
                }
            }
            else if ((vcB.OnEdgeCount == 1) && (vcB.OnVertexCount < 2) && (vcA.OnEdgeCount == 0))
            {
                triangle1 = triangleB;
                triangle2 = triangleA;
                for (int i = 0; i < 3; ++i)
                {
                    if (vcB.C[i] == EShapeClassification.onEdge)
                    {
                        commonIndex1At1 = vcB.Idx[i];
                        commonIndex2At1 = (commonIndex1At1 + 1) % 3;
                        oppositeIndex1At2 = (commonIndex1At1 + 2) % 3;
                        if (vcB.C[(i + 1) % 3] == EShapeClassification.onVertex)
                        {
                            oppositeIndex1At1 = (i + 2) % 3;
                            break;
                        }
                        else if (vcB.C[(i + 2) % 3] == EShapeClassification.onVertex)
                        {
                            oppositeIndex1At1 = (i + 1) % 3;
                            break;
                        }
                        if ((vcA.C[commonIndex1At1] != EShapeClassification.onVertex) || (vcA.Idx[commonIndex1At1] != ((i + 1) % 3)))
                            if ((vcA.C[commonIndex2At1] != EShapeClassification.onVertex) || (vcA.Idx[commonIndex2At1] != ((i + 1) % 3)))
                                oppositeIndex1At1 = (i + 1) % 3;
                        if ((vcA.C[commonIndex1At1] == EShapeClassification.onVertex) && (vcA.Idx[commonIndex1At1] == ((i + 2) % 3))
                            || ((vcA.C[commonIndex2At1] == EShapeClassification.onVertex) && (vcA.Idx[commonIndex2At1] == ((i + 2) % 3))))
                        {
                            break;
                        }
                        else
                        {
                            if (oppositeIndex1At1 == -1)
                            {
                                oppositeIndex1At1 = (i + 2) % 3;
                                break;
                            }
                            else
                            {
                                oppositeIndex2At1 = (i + 2) % 3;
                                break;
                            }
                        }
                    }
                }
            }
            // The side test only runs when oppositeIndex1At1 is set. The common-edge indices must
            // be valid whenever it is, because they are passed to GetPoint.
            if (oppositeIndex1At1 != -1 || oppositeIndex1At2 != -1)
            {
                Vector3 common = triangle2.GetPoint(commonIndex1At1).ToVector3();
                Vector3 common2 = triangle2.GetPoint(commonIndex2At1).ToVector3() - common;
                Vector3 opposite4Common = triangle2.GetPoint(oppositeIndex1At2).ToVector3() - common;
                if (oppositeIndex1At1 != -1)
                {
                    Vector3 opposite = triangle1.GetPoint(oppositeIndex1At1).ToVector3() - common;
                    Vector temp1 = common2.CrossProduct(opposite).Normalize();
                    Vector normal1 = common2.CrossProduct(opposite4Common).Normalize();
                    // The candidate must lie across the common edge from triangle2's third vertex.
                    // If a second candidate exists, it must lie across too.
                    if (temp1.DotProduct(normal1) < 0.0)
                    {
                        if (oppositeIndex2At1 != -1)
                        {
                            opposite = triangle1.GetPoint(oppositeIndex2At1).ToVector3() - common;
                            temp1 = common2.CrossProduct(opposite).Normalize();
                            if (temp1.DotProduct(normal1) < 0.0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Calculates wether the projections of the triangles are overlapping.
        /// </summary>
        /// <param name="tA">First triangle.</param>
        /// <param name="tB">Second triangle.</param>
        /// <param name="eps">Epsilon.</param>
        /// <returns>True if the projections of the triangles are overlapping.</returns>
        public static bool IsProjectionOverlapping(Triangle tA, Triangle tB, double eps)
        {
            Vector3 normal = tA.GetPlane().N;
            double normAbsX = Math.Abs(normal.X);
            double normAbsY = Math.Abs(normal.Y);
            double normAbsZ = Math.Abs(normal.Z);
            if (normAbsZ >= normAbsX && normAbsZ >= normAbsY)
            {
                // Starting at MaxValue/MinValue lets the first vertex set both bounds.
                double tAminX = double.MaxValue;
                double tAminY = double.MaxValue;
                double tAmaxX = double.MinValue;
                double tAmaxY = double.MinValue;
                GetBoundingRectangleInPlaneXY(tA, ref tAminX, ref tAmaxX, ref tAminY, ref tAmaxY);
                double tBminX = double.MaxValue;
                double tBminY = double.MaxValue;
                double tBmaxX = double.MinValue;
                double tBmaxY = double.MinValue;
                GetBoundingRectangleInPlaneXY(tB, ref tBminX, ref tBmaxX, ref tBminY, ref tBmaxY);
                return BoundingRectanglesIntersect(tAminX, tAmaxX, tAminY, tAmaxY, tBminX, tBmaxX, tBminY, tBmaxY, eps);
            }
            if (normAbsY >= normAbsX && normAbsY >= normAbsZ)
            {
                double tAminX = double.MaxValue;
                double tAminZ = double.MaxValue;
                double tAmaxX = double.MinValue;
                double tAmaxZ = double.MinValue;
                GetBoundingRectangleInPlaneXZ(tA, ref tAminX, ref tAmaxX, ref tAminZ, ref tAmaxZ);
                double tBminX = double.MaxValue;
                double tBminZ = double.MaxValue;
                double tBmaxX = double.MinValue;
                double tBmaxZ = double.MinValue;
                GetBoundingRectangleInPlaneXZ(tB, ref tBminX, ref tBmaxX, ref tBminZ, ref tBmaxZ);
                return BoundingRectanglesIntersect(tAminX, tAmaxX, tAminZ, tAmaxZ, tBminX, tBmaxX, tBminZ, tBmaxZ, eps);
            }
            if (normAbsX >= normAbsY && normAbsX >= normAbsZ)
            {
                double tAminY = double.MaxValue;
                double tAminZ = double.MaxValue;
                double tAmaxY = double.MinValue;
                double tAmaxZ = double.MinValue;
                GetBoundingRectangleInPlaneYZ(tA, ref tAminY, ref tAmaxY, ref tAminZ, ref tAmaxZ);
                double tBminY = double.MaxValue;
                double tBminZ = double.MaxValue;
                double tBmaxY = double.MinValue;
                double tBmaxZ = double.MinValue;
                GetBoundingRectangleInPlaneYZ(tB, ref tBminY, ref tBmaxY, ref tBminZ, ref tBmaxZ);
                return BoundingRectanglesIntersect(tAminY, tAmaxY, tAminZ, tAmaxZ, tBminY, tBmaxY, tBminZ, tBmaxZ, eps);
            }
            return false;
        }

        /// <summary>
        /// Gets the bounding rectangle of a triangle in the xy plane.
        /// </summary>
        /// <param name="tA">Triangle to get bounding rectangle of.</param>
        /// <param name="tAminX">Minimum x value of the triangle.</param>
        /// <param name="tAmaxX">Maximum x value of the triangle.</param>
        /// <param name="tAminY">Minimum y value of the triangle.</param>
        /// <param name="tAmaxY">Maximum y value of the triangle.</param>
        private static void GetBoundingRectangleInPlaneXY(Triangle tA, ref double tAminX, ref double tAmaxX, ref double tAminY, ref double tAmaxY)
        {
            for (int idx = 0; idx < 3; ++idx)
            {
                Point point = tA.GetPoint(idx);
                if (point.X < tAminX)
                    tAminX = point.X;
                if (point.X > tAmaxX)
                    tAmaxX = point.X;
                if (point.Y < tAminY)
                    tAminY = point.Y;
                if (point.Y > tAmaxY)
                    tAmaxY = point.Y;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of a triangle in the xz plane.
        /// </summary>
        /// <param name="tA">Triangle to get bounding rectangle of.</param>
        /// <param name="tAminX">Minimum x value of the triangle.</param>
        /// <param name="tAmaxX">Maximum x value of the triangle.</param>
        /// <param name="tAminZ">Minimum z value of the triangle.</param>
        /// <param name="tAmaxZ">Maximum z value of the triangle.</param>
        private static void GetBoundingRectangleInPlaneXZ(Triangle tA, ref double tAminX, ref double tAmaxX, ref double tAminZ, ref double tAmaxZ)
        {
            for (int idx = 0; idx < 3; ++idx)
            {
                Point point = tA.GetPoint(idx);
                if (point.X < tAminX)
                    tAminX = point.X;
                if (point.X > tAmaxX)
                    tAmaxX = point.X;
                if (point.Z < tAminZ)
                    tAminZ = point.Z;
                if (point.Z > tAmaxZ)
                    tAmaxZ = point.Z;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of a triangle in the yz plane.
        /// </summary>
        /// <param name="tA">Triangle to get bounding rectangle of.</param>
        /// <param name="tAminY">Minimum y value of the triangle.</param>
        /// <param name="tAmaxY">Maximum y value of the triangle.</param>
        /// <param name="tAminZ">Minimum z value of the triangle.</param>
        /// <param name="tAmaxZ">Maximum z value of the triangle.</param>
        private static void GetBoundingRectangleInPlaneYZ(Triangle tA, ref double tAminY, ref double tAmaxY, ref double tAminZ, ref double tAmaxZ)
        {
            for (int idx = 0; idx < 3; ++idx)
            {
                Point point = tA.GetPoint(idx);
                if (point.Y < tAminY)
                    tAminY = point.Y;
                if (point.Y > tAmaxY)
                    tAmaxY = point.Y;
                if (point.Z < tAminZ)
                    tAminZ = point.Z;
                if (point.Z > tAmaxZ)
                    tAmaxZ = point.Z;
            }
        }

        /// <summary>
        /// Calculates wether two rectangles intersect.
        /// </summary>
        /// <param name="tAminX">Minimum x value of the first rectangle.</param>
        /// <param name="tAmaxX">Maximum x value of the first rectangle.</param>
        /// <param name="tAminY">Minimum y value of the first rectangle.</param>
        /// <param name="tAmaxY">Maximum y value of the first rectangle.</param>
        /// <param name="tBminX">Minimum x value of the second rectangle.</param>
        /// <param name="tBmaxX">Maximum x value of the second rectangle.</param>
        /// <param name="tBminY">Minimum y value of the second rectangle.</param>
        /// <param name="tBmaxY">Maximum y value of the second rectangle.</param>
        /// <param name="eps">Epsilon.</param>
        /// <returns>True if the rectangles intersect.</returns>
        private static bool BoundingRectanglesIntersect(double tAminX, double tAmaxX, double tAminY, double tAmaxY,
            double tBminX, double tBmaxX, double tBminY, double tBmaxY, double eps)
        {
            // Rectangles that touch, or are apart by up to eps, still count as intersecting. For
            // example, with x ranges [0,1] and [1.05,2] and eps=0.1, they are not rejected.
            if (tAmaxX < tBminX - eps)
                return false;
            if (tAmaxY < tBminY - eps)
                return false;
            if (tAminX > tBmaxX + eps)
                return false;
            if (tAminY > tBmaxY + eps)
                return false;
            return true;
        }

        /// <summary>
        /// Two triangles are built, from box corners 0, 1, 3 and 1, 2, 3, all placed at the Z of the
        /// box origin. ps must hold at least four points.
        /// </summary>
        public static IEnumerable<TTriangle> Tessellate<TTriangle, TVertex>(Geometry2D.OBoundingBox o) 
            where TTriangle : Triangle, new() 
            where TVertex : Point, new()
        {
            List<TTriangle> triangles = new List<TTriangle>();
            List<Geometry2D.Point> ps = o.PointsAsList();

            var t1 = new TTriangle();
            triangles.Add(t1);

            var p1 = new TVertex();
            var p2 = new TVertex();
            var p3 = new TVertex();

            int p = 0;
            p1.X = ps[p].X;
            p1.Y = ps[p].Y;
            p1.Z = o.OriginAsVector.Z;

            p = 1;
            p2.X = ps[p].X;
            p2.Y = ps[p].Y;
            p2.Z = o.OriginAsVector.Z;

            p = 3;
            p3.X = ps[p].X;
            p3.Y = ps[p].Y;
            p3.Z = o.OriginAsVector.Z;

            t1.SetPoint(0, p1);
            t1.SetPoint(1, p2);
            t1.SetPoint(2, p3);

            var t2 = new TTriangle();
            triangles.Add(t2);
            int[] corners = { 1, 2, 3 };
            for (int i = 0; i < 3; i++)
            {
                var v = new TVertex();
                v.X = ps[corners[i]].X;
                v.Y = ps[corners[i]].Y;
                v.Z = o.OriginAsVector.Z;
                t2.SetPoint(i, v);
            }
            return triangles;
        }

        /// <summary>
        /// Gets the parameter value of a from point on a line.
        /// </summary>
        /// <param name="l">The line to get the parameter value from.</param>
        /// <param name="p">The point to test on the line.</param>
        /// <param name="epsDist">Epsilon distance.</param>
        /// <param name="t">The parameter value.</param>
        /// <returns>True on success.</returns>
        public static bool GetParameter(Line l, Point p, double epsDist, out double t)
        {
            t = 0.0;
            // no line defined properly?
            if (l.Length < epsDist)
                return false;

            bool isReverseOrderAvailable = false;
            double dA = p.Distance(l.PointA);
            // The result is a ratio of distances, not a projection, so a point off the line still
            // gets a non-negative magnitude. The sign turns negative only when p is farther than
            // the line length from one end and nearer to A. For example, with A=(0,0,0) and
            // B=(10,0,0), p=(-2,0,0) gives -0.2 and p=(12,0,0) gives 1.2.
            double dB = p.Distance(l.PointB);
            if (dA > l.Length || dB > l.Length)
            {
                if (dA < dB)
                    isReverseOrderAvailable = true;
            }
            
            t = p.Distance(l.PointA) / l.PointB.Distance(l.PointA);
            if (isReverseOrderAvailable)
                t = -t;
            return true;
        }

        /// <summary>
        /// Tells wether a triangle intersects a plane.
        /// </summary>
        /// <param name="cv">The <see cref="Triangle.VertexPlaneClassification"/> of a triangle.</param>
        /// <param name="eps">Epsilon.</param>
        /// <returns>True if the triangle intersects the plane.</returns>
        public static bool IntersectsPlane(Triangle.VertexPlaneClassification cv, double eps)
        {
            // 3 coinciding vertices do not intersect
            if (cv.C[0] == cv.C[1] && cv.C[1] == cv.C[2])
                return false;
            // The result is false when every back vertex is more than eps away, and that includes
            // the case of no back vertices at all. For example, with classifications front, back,
            // back and distances 2·eps and 0.5·eps, the counts are 2 and 1, so the triangle
            // intersects.
            int backVertexCount = 0;
            int moreThanEPSAwayCount = 0;
            for (int i = 0; i < 3; i++)
            {
                // if all vertices are "in front" we don't intersect
                if (cv.C[i] == EPlaneClassification.back)
                {
                    ++backVertexCount;
                    if (cv.D[i] > eps)
                        ++moreThanEPSAwayCount;
                }
            }
            if (backVertexCount == moreThanEPSAwayCount)
                return false;
            return true;
        }

        /// <summary>
        /// Creates a dictionary that maps a point to a polygon. This means the inverse index is created.
        /// </summary>
        /// <typeparam name="V">Type of point of polygon.</typeparam>
        /// <typeparam name="T">Type of polygon.</typeparam>
        /// <param name="polygons">List of polygons to map.</param>
        /// <returns>Dictionary containing the mapping from point to polygon.</returns>
        public static Dictionary<V, List<T>> GetVertexPolygonRelation<V, T>(IEnumerable<T> polygons)
            where V : Point
            where T : IPolygon
        {
            var M = new Dictionary<V, List<T>>();
            int n, j;
            V p;
            List<T> relatedPolygons;
            foreach (var polygon in polygons)
            {
                n = polygon.PointsCount;
                // A ring whose last point is the same instance as its first is shortened so that
                // point is not counted twice. Keys use V's own equality, and a polygon is added
                // once per occurrence of a point.
                if (ReferenceEquals(polygon.GetPoint<V>(0), polygon.GetPoint<V>(n - 1))) --n;
                for (j = 0; j < n; j++)
                {
                    p = polygon.GetPoint<V>(j);
                    relatedPolygons = null;
                    if (!M.TryGetValue(p, out relatedPolygons))
                    {
                        relatedPolygons = new List<T>();
                        M.Add(p, relatedPolygons);
                    }
                    relatedPolygons.Add(polygon);
                }
            }
            return M;
        }

        /// <summary>
        /// Creates a dictionary that maps an edge to a polygon.
        /// </summary>
        /// <typeparam name="V">Type of point of polygon.</typeparam>
        /// <typeparam name="T">Type of polygon.</typeparam>
        /// <param name="polygons">List of polygons to map.</param>
        /// <param name="directed">Whether the edges are treated as directed.</param>
        /// <returns>Dictionary containing the mapping from edge to polygon.</returns>
        public static DblKeyDictionary<V, V, List<T>> GetEdgePolygonRelation<V, T>(IEnumerable<T> polygons, bool directed)
            where V : Point
            where T : IPolygon
        {
            var M = new DblKeyDictionary<V, V, List<T>>();
            int n, j;
            V p, q;
            List<T> relatedPolygons;
            foreach (var polygon in polygons)
            {
                n = polygon.PointsCount;
                // Only the same instance counts as a closing point. A ring whose last point is a
                // separate but equal object keeps it, and then gets a zero-length last edge.
                if (ReferenceEquals(polygon.GetPoint<V>(0), polygon.GetPoint<V>(n - 1))) --n;
                for (j = 0; j < n; j++)
                {
                    p = polygon.GetPoint<V>(j);
                    // The modulo closes the ring with the edge from the last point back to the
                    // first.
                    q = polygon.GetPoint<V>((j + 1) % n);
                    // The indexer returns null for a missing key. Directed mode always keys by (p,
                    // q). Undirected mode reuses the reverse key (q, p) if present, so each edge
                    // is stored once under the orientation seen first.
                    relatedPolygons = M[p, q];
                    if (directed && relatedPolygons == null)
                    {
                        relatedPolygons = new List<T>();
                        M.Add(p, q, relatedPolygons);
                    }
                    if (relatedPolygons == null)
                    {
                        relatedPolygons = M[q, p];
                        if (relatedPolygons == null)
                        {
                            relatedPolygons = new List<T>();
                            M.Add(q, p, relatedPolygons);
                        }
                    }
                    relatedPolygons.Add(polygon);
                }
            }
            return M;
        }

        /// <summary>
        /// Gets the neighbour triangles of a triangle.
        /// </summary>
        /// <typeparam name="V">Type of the point of the triangle.</typeparam>
        /// <typeparam name="T">Type of the triangle.</typeparam>
        /// <param name="tr">The triangle to get neighbours from.</param>
        /// <param name="edgeTriangleMap">The edge triangle mapping.</param>
        /// <param name="p1">First point that is edge.</param>
        /// <param name="p2">Second point that is edge.</param>
        /// <param name="triangleList">List of triangles that neighbours has to be found on.</param>
        /// <returns>List of neighbour triangles.</returns>
        public static List<T> GetNeighboursOfTriangle<V, T>(T tr, DblKeyDictionary<V, V, List<T>> edgeTriangleMap, ref V p1, ref V p2, List<T> triangleList)
            where V : Point
            where T : Triangle
        {
            // This changes the lists stored in edgeTriangleMap. It removes tr and every triangle
            // not in triangleList from them, so later lookups on the same map see the reduced
            // lists.
            List<T> neighbours = null;
            // Tries up to three edges, moving p1/p2 one vertex forward around tr each time. On
            // return, p1 and p2 hold the edge whose neighbours were found. The result is null if
            // an edge is missing from the map, or an empty list if no edge yields neighbours.
            for (int i = 0; i < 3; ++i)
            {
                neighbours = edgeTriangleMap[p1, p2];
                if (neighbours == null)
                    neighbours = edgeTriangleMap[p2, p1];
                if (neighbours == null)
                    return null;
                neighbours.Remove(tr);
                foreach (var neighb in neighbours.ToList())
                    if (!triangleList.Contains(neighb))
                        neighbours.Remove(neighb);
                if (neighbours.Count != 0)
                    break;
                p1 = p2;
                p2 = tr.GetPoint<V>((tr.PointIndex(p1) + 1) % 3);
            }
            return neighbours;
        }

        /// <summary>
        /// Finds a triangle in defining points.
        /// </summary>
        /// <param name="triangleA">First triangle.</param>
        /// <param name="triangleB">Second triangle.</param>
        /// <param name="pntsA">Defining points of first triangle.</param>
        /// <param name="pntsB">Defining points of second triangle.</param>
        /// <returns>True if both sets of defining points were matched by the triangles.</returns>
        public static bool FindTriangleByVertices(Triangle triangleA, Triangle triangleB, Point[] pntsA, Point[] pntsB)
        {
            bool found = false;
            Triangle phaseTriangle1 = null;
            Triangle phaseTriangle2 = null;
            // Only cyclic rotations of the defining points match. Reversed vertex order never
            // matches. triangleA must match pntsA or pntsB first, and triangleB is then tried only
            // against the set that is still unmatched.
            for (int i = 0; i < 3; ++i)
            {
                if ((pntsA[i].IsEqual(triangleA.Points[0]))
                    && (pntsA[(i + 1) % 3].IsEqual(triangleA.Points[1]))
                    && (pntsA[(i + 2) % 3].IsEqual(triangleA.Points[2])))
                {
                    phaseTriangle1 = triangleA;
                    break;
                }
                else if ((pntsB[i].IsEqual(triangleA.Points[0]))
                    && (pntsB[(i + 1) % 3].IsEqual(triangleA.Points[1]))
                    && (pntsB[(i + 2) % 3].IsEqual(triangleA.Points[2])))
                {
                    phaseTriangle2 = triangleA;
                    break;
                }
            }
            if (phaseTriangle1 != null || phaseTriangle2 != null)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (phaseTriangle1 == null && (pntsA[i].IsEqual(triangleB.Points[0]))
                        && (pntsA[(i + 1) % 3].IsEqual(triangleB.Points[1]))
                        && (pntsA[(i + 2) % 3].IsEqual(triangleB.Points[2])))
                    {
                        phaseTriangle1 = triangleB;
                        break;
                    }
                    else if (phaseTriangle2 == null && (pntsB[i].IsEqual(triangleB.Points[0]))
                        && (pntsB[(i + 1) % 3].IsEqual(triangleB.Points[1]))
                        && (pntsB[(i + 2) % 3].IsEqual(triangleB.Points[2])))
                    {
                        phaseTriangle2 = triangleB;
                        break;
                    }
                }
                if (phaseTriangle1 != null && phaseTriangle2 != null)
                    found = true;
            }
            return found;
        }

        /// <summary>
        /// Performs the minus operation isolated on a source point and a destination point, creating the
        /// resulting vector
        /// </summary>
        /// <param name="sourcePoint">The source point.</param>
        /// <param name="destinationPoint">The destination point.</param>
        /// <returns>The difference vector of source point and destination point.</returns>
        public static Vector3 Minus(Point sourcePoint, Point destinationPoint)
        {
            // The result points from destinationPoint to sourcePoint.
            var result = new Vector3(
                sourcePoint.X - destinationPoint.X,
                sourcePoint.Y - destinationPoint.Y,
                sourcePoint.Z - destinationPoint.Z);
            return result;
        }

        /// <summary>
        /// Convert string to one Point3
        /// </summary>
        /// <param name="xyz">The XYZ.</param>
        public static Point ConvertStringToPoint3(string xyz, System.Globalization.CultureInfo cultureInfo)
        {
            Point point = null;
            // Splitting on single spaces means repeated spaces produce empty entries, which fail
            // to parse and yield null. Values after the third are ignored.
            string[] values = xyz.Split(new Char[] { ' ' });
            if (values.Length >= 3)
                point = ConvertStringsToPoint3(values[0], values[1], values[2], cultureInfo);
            return point;
        }

        /// <summary>
        /// Convert string to Point3
        /// </summary>
        /// <param name="x">The x ordinate</param>
        /// <param name="y">The y ordinate</param>
        /// <param name="z">The z ordinate</param>
        public static Point ConvertStringsToPoint3(string x, string y, string z, CultureInfo cultureInfo)
        {
            Point point = null;
            double tmpX, tmpY, tmpZ;
            // NumberStyles.Float allows no group separators, so the decimal separator of
            // cultureInfo decides the result. "1.5" fails under a culture that uses '.' for
            // grouping. Any failure returns null rather than throwing.
            if (Double.TryParse(x, NumberStyles.Float, cultureInfo.NumberFormat, out tmpX) &&
                Double.TryParse(y, NumberStyles.Float, cultureInfo.NumberFormat, out tmpY) &&
                Double.TryParse(z, NumberStyles.Float, cultureInfo.NumberFormat, out tmpZ))
            {
                point = new Point(tmpX, tmpY, tmpZ);
            }
            return point;
        }
    }
}
