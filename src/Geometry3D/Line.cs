using System;
using System.Linq;
using CALBETO.Visual.Components.Util.VMP;
namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    public class Line : GeometricElement
    {
        Point _pointA;
        Point _pointB;
        /// <summary>
        /// Default line has both ends at the origin and leaves the bounding box as the base class
        /// leaves it; only the other constructors and the point setters build it.
        /// </summary>
        public Line()
        {
            _pointA = new Point(0, 0, 0);
            _pointB = new Point(0, 0, 0);
        }
        public Line(Point pA, Point pB)
        {
            _pointA = pA;
            _pointB = pB;
            UpdateBoundingbox();
        }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1)

        {
            _pointA = new Point(x0, y0, z0);
            _pointB = new Point(x1, y1, z1);
            UpdateBoundingbox();
        }
        public Point PointA
        {
            get { return _pointA; }
            set { _pointA = value; UpdateBoundingbox(); }
        }
        public Point PointB
        {
            get { return _pointB; }
            set { _pointB = value; UpdateBoundingbox(); }
        }
        public double Length
        {
            get { return _pointA.Distance(_pointB); }
        }
        /// <summary>
        /// Keeps the box as the axis-aligned hull of the two end points. The box is reset or
        /// created first so stale extents from earlier points never survive.
        /// </summary>
        public override void UpdateBoundingbox()
        {
            if (_boundingbox == null) _boundingbox = new BoundingBox();
            else _boundingbox.Init();

            // On a tie (equal coordinates) the else branch runs, giving min == max, which is still
            // correct.
            if (PointA.X < PointB.X)
            {
                _boundingbox.minX = PointA.X;
                _boundingbox.maxX = PointB.X;
            }
            else
            {
                _boundingbox.minX = PointB.X;
                _boundingbox.maxX = PointA.X;
            }
            if (PointA.Y < PointB.Y)
            {
                _boundingbox.minY = PointA.Y;
                _boundingbox.maxY = PointB.Y;
            }
            else
            {
                _boundingbox.minY = PointB.Y;
                _boundingbox.maxY = PointA.Y;
            }
            if (PointA.Z < PointB.Z)
            {
                _boundingbox.minZ = PointA.Z;
                _boundingbox.maxZ = PointB.Z;
            }
            else
            {
                _boundingbox.minZ = PointB.Z;
                _boundingbox.maxZ = PointA.Z;
            }
        }
        /// <summary>
        /// Copies the point references, not new points, so later changes to a shared Point reach
        /// both lines.
        /// </summary>
        public void CopyFrom(Line l)
        {
            _pointA = l.PointA;
            _pointB = l.PointB;
            UpdateBoundingbox();
        }
        //check if BBs intersect of this and another line
        public bool BoundingBoxesIntersect(Line lB, double eps)
        {
            // A negative eps is turned positive here so the box test never shrinks the boxes.
            eps = Math.Abs(eps);
            return (this.BoundingBox).CheckIntersection(lB.BoundingBox, eps);
        }
        //intersects this line with another line.
        //also detects if two lines are collinear and return the intersection status.
        public Point Intersects(Line rhs, double eps, out int ic)
        {
            //status code
            ic = 0;

            //reduce this value to raise robustness
            double intersectEPS = 0.01;

            //line: this
            //vector from this->pointB to this->pointA. direction of this line.
            //i.e. lines direction vector plus/minus a origin vector form the base vector.
            Point thisDir = this.PointA - this.PointB;
            //vector from rhs->pointB to rhs->pointA. direction of other line.
            Point rhsDir = rhs.PointA - rhs.PointB;
            //vector from this->pointB to other->point. direction which defines plane.
            //i.e. a vector inside the plane seeded by the two lines.
            Point plDiff = null;

            // Normalized copies are used only for the parallel and collinear tests; the raw
            // direction vectors keep their lengths so t and s stay in end-point units.
            Vector3 thisDir_n = thisDir.ToVector3();
            //normalize this dir vector
            thisDir_n.Normalize();

            Vector3 rhsDir_n = rhsDir.ToVector3();
            //normalize other dir vector
            rhsDir_n.Normalize();

            //check if this dir vector and other dir vector are parallel, considering opposite direction.
            if ((thisDir_n.IsParallel(rhsDir_n, true/*include opposite direction*/)))
            {
                //if so, select rhs->pointA as the diff point.
                plDiff = rhs.PointA - this.PointB;
            }
            else
            {
                //if not, select rhs->pointB.
                plDiff = rhs.PointB - this.PointB;
            }

            //inner product of plDiff and cross product of thisDir and rhsDir. namely determinant matrix (plDiff, thisDir ,rhsDir)
            // REF: http://www.sci.haikyo-u.ac.jp/sci02/jyoho/python/o1/i11.htm
            // REF: http://ja.wikipedia.org/wiki/%E5%A4%96%E7%A9%8D#.E5.A4.96.E7.A9.8D.E3.81.A8.E9.9D.A2.E7.A9.8D
            double innerProductOfDiffAndCross = ((plDiff.X * thisDir.Y * rhsDir.Z) + (plDiff.Y * thisDir.Z * rhsDir.X) + (plDiff.Z * thisDir.X * rhsDir.Y)) - ((plDiff.Z * thisDir.Y * rhsDir.X) + (plDiff.X * thisDir.Z * rhsDir.Y) + (plDiff.Y * thisDir.X * rhsDir.Z));

            //if this and other do not on same plane, return.
            if (Math.Abs(innerProductOfDiffAndCross) > intersectEPS)
                return null;


            // t is the parameter along this line measured from PointB (0 at PointB, 1 at PointA);
            // s is the matching parameter on rhs.
            double t = 0.0;
            double s = 0.0;
            //if this and other are collinear, we still can calculate their intersection.
            if (thisDir_n.IsCollinear(rhsDir_n, true))
            {
                //check if plDiff and this diff(either rhs->pointA - this->pointB or rhs->pointB - this->pointB, as has been chosen) are collinear.
                Vector3 plDiff_n = plDiff.ToVector3();
                // If plDiff is zero-length, this is the point where the result depends on how
                // Normalize treats a zero vector.
                plDiff_n.Normalize();
                //if not, point intersects not exists.
                if (plDiff_n.IsCollinear(thisDir_n, true))
                {
                    // The largest-enough axis is chosen to avoid dividing by a near-zero
                    // component. For example, with thisDir (0, 4, 0) and plDiff (0, 2, 0), t =
                    // 0.5. t2 is the parameter of rhs.PointB.
                    Point plDiffB = rhs.PointB - this.PointB;
                    double t2;
                    if (Math.Abs(thisDir.X) > intersectEPS)
                    {
                        t = plDiff.X / thisDir.X;
                        t2 = plDiffB.X / thisDir.X;
                    }
                    else if (Math.Abs(thisDir.Y) > intersectEPS)
                    {
                        t = plDiff.Y / thisDir.Y;
                        t2 = plDiffB.Y / thisDir.Y;
                    }
                    else if (Math.Abs(thisDir.Z) > intersectEPS)
                    {
                        t = plDiff.Z / thisDir.Z;
                        t2 = plDiffB.Z / thisDir.Z;
                    }
                    else
                        return null;

                    //if the two segments share a part (eps ensures inside-ness)
                    if (-eps < Math.Max(t, t2) && Math.Min(t, t2) < 1 + eps)
                    {
                        // ic = -1 means collinear and overlapping; -2 means collinear but apart.
                        // Neither gives a single point, so null is returned in both cases.
                        ic = -1;
                        return null;
                    }
                    else
                    {
                        ic = -2;
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // From here on the lines are coplanar and not collinear, so at most one crossing
                // point exists.
                double absEps = Math.Abs(eps);

                //with no problem of collinear, check if end points (beginning and end) of this line are end points of rhs.
                if (this.PointA.IsEqual(rhs.PointA, absEps) || this.PointA.IsEqual(rhs.PointB, absEps))
                {
                    // Shared end points are returned directly, before solving, so that touching
                    // segments report their exact vertex.
                    ic = 1;
                    return this.PointA;
                }

                if (this.PointB.IsEqual(rhs.PointA, absEps) || this.PointB.IsEqual(rhs.PointB, absEps))
                {
                    ic = 1;
                    return this.PointB;
                }

                // These are the 2x2 determinants of the system for the XY, XZ and YZ projections.
                // The projection with the largest one is solved, for the best numeric
                // conditioning.
                double matrixValue0 = -thisDir.X * rhsDir.Y + thisDir.Y * rhsDir.X;
                double matrixValue1 = -thisDir.X * rhsDir.Z + thisDir.Z * rhsDir.X;
                double matrixValue2 = -thisDir.Y * rhsDir.Z + thisDir.Z * rhsDir.Y;

                double FabsValue0 = Math.Abs(matrixValue0);
                double FabsValue1 = Math.Abs(matrixValue1);
                double FabsValue2 = Math.Abs(matrixValue2);

                // If none of the three passes Eps.Point, t and s stay 0 and the segment test below
                // decides the result.
                if (FabsValue0 >= FabsValue1 && FabsValue0 >= FabsValue2 && FabsValue0 > Eps.Point)
                {
                    t = (-plDiff.X * rhsDir.Y + plDiff.Y * rhsDir.X) / matrixValue0;
                    s = (thisDir.X * plDiff.Y - thisDir.Y * plDiff.X) / matrixValue0;
                }
                else if (FabsValue1 >= FabsValue0 && FabsValue1 >= FabsValue2 && FabsValue1 > Eps.Point)
                {
                    t = (-plDiff.X * rhsDir.Z + plDiff.Z * rhsDir.X) / matrixValue1;
                    s = (thisDir.X * plDiff.Z - thisDir.Z * plDiff.X) / matrixValue1;
                }
                else if (FabsValue2 >= FabsValue0 && FabsValue2 >= FabsValue1 && FabsValue2 > Eps.Point)
                {
                    t = (-plDiff.Y * rhsDir.Z + plDiff.Z * rhsDir.Y) / matrixValue2;
                    s = (thisDir.Y * plDiff.Z - thisDir.Z * plDiff.Y) / matrixValue2;
                }

                //not in rhs segment.
                if (s > 1 + eps || s < -eps || t > 1 + eps || t < -eps)
                    return null;

                //point of intersect
                Point pIntersect = this.PointB + t * thisDir;

                //check whether intersect point on rhs line segment.
                if (Common.IsOnLineSegment(rhs._pointA, rhs._pointB, pIntersect.ToVector(), eps, eps < 0))
                {
                    // ic = 1 always comes with a non-null point.
                    ic = 1;
                    return pIntersect;
                }

                return null;
            }
        }

        //check if two lines overlap
        public bool Overlaps(Line rhs, double eps)
        {
            // Both ends of rhs must lie on this line's carrier (or on PointA) before the lengths
            // are compared.
            Vector3 vPointAPointB = new Vector3(PointB.X - PointA.X, PointB.Y - PointA.Y, PointB.Z - PointA.Z);
            Vector3 vTestPoint = new Vector3(rhs.PointA.X - PointA.X, rhs.PointA.Y - PointA.Y, rhs.PointA.Z - PointA.Z);

            if ((Math.Abs(vTestPoint.X) < eps
                    && Math.Abs(vTestPoint.Y) < eps
                    && Math.Abs(vTestPoint.Z) < eps
                    || vPointAPointB.IsCollinear(vTestPoint, false))
                )
            {
                vTestPoint.CopyFrom(rhs.PointB.X - PointA.X, rhs.PointB.Y - PointA.Y, rhs.PointB.Z - PointA.Z);

                if ((Math.Abs(vTestPoint.X) < eps
                        && Math.Abs(vTestPoint.Y) < eps
                        && Math.Abs(vTestPoint.Z) < eps
                        || vPointAPointB.IsCollinear(vTestPoint, false))
                    )
                {
                    //be sure that the lines do not cross each other.
                    double diaglen_00 = PointA.Distance(rhs.PointA);
                    double diaglen_01 = PointB.Distance(rhs.PointA);

                    double diaglen_10 = PointA.Distance(rhs.PointB);
                    double diaglen_11 = PointB.Distance(rhs.PointB);

                    // For overlapping collinear segments, the longest end-to-end span is shorter
                    // than the two lengths added together. If it reaches that sum, minus eps, they
                    // only touch or lie apart.
                    double maxlen = Math.Max(Math.Max(diaglen_00, diaglen_01), Math.Max(diaglen_10, diaglen_11));

                    if (maxlen > (rhs.Length + this.Length - eps))
                        return false;

                    return true;
                }
            }
            return false;
        }
        //check if vt is on this line segment(End Points Inclusive)
        public bool Contains(Vector vt, double eps)
        {
            return Common.IsOnLineSegment(_pointA, _pointB, vt, eps, eps < 0);
        }
        public class VertexClassificationInfo
        {
            /// <summary>
            /// Index 0 holds PointA and index 1 holds PointB.
            /// </summary>
            public EPlaneClassification[] C = new EPlaneClassification[2]; //classification
            public double[] D = new double[2]; //distance from plane; value can be used for polygon subdivision            
        }
        //classify vertices of this line w.r.t. plane p
        public VertexClassificationInfo GetVertexClassification(Plane plane, double eps)
        {
            VertexClassificationInfo ret = new VertexClassificationInfo();
            ret.C[0] = plane.Classify(PointA.ToVector(), eps, out ret.D[0]);
            ret.C[1] = plane.Classify(PointB.ToVector(), eps, out ret.D[1]);
            return ret;
        }
        //return normalized vector of the line structure
        public Vector3 GetDirection()
        {
            // Points from A to B, the opposite sense to the thisDir used in Intersects.
            Vector3 dir = new Vector3(this.PointB.X - this.PointA.X, this.PointB.Y - this.PointA.Y, this.PointB.Z - this.PointA.Z);
            dir.Normalize();
            return dir;
        }
    }
}
