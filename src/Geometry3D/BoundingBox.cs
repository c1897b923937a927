/*
 * Keeps an axis-aligned 3D box as six public min/max bounds. Init puts every min at
 * double.MaxValue and every max at double.MinValue, which marks the box as empty, and the Add
 * overloads then grow the box around points or other boxes. Query methods compare the stored
 * bounds directly: point containment, box overlap, equality within a tolerance, and which side of
 * a plane the corners lie on. GetResizedBoundingBox and Tessellate build new objects and leave
 * this box unchanged. Tessellate returns up to twelve triangles from the same eight-corner
 * numbering that the plane test uses.
 */
using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    public class BoundingBox
    {
        #region member variables

        /// <summary>
        /// Public bounds that callers may write directly, so nothing keeps each min at or below its
        /// max; IsValid is the only check for that.
        /// </summary>
        public double minX;
        public double maxX;
        public double minY;
        public double maxY;
        public double minZ;
        public double maxZ;

        #endregion

        /// <summary>
        /// Starts empty, not at the origin, so the first Add sets the bounds exactly to that point.
        /// </summary>
        public BoundingBox()
        {
            Init();
        }

        #region public properties

        /// <summary>
        /// The extent along X; on a box fresh from Init it is double.MinValue minus
        /// double.MaxValue, which overflows to negative infinity, so check IsValid before using any
        /// extent.
        /// </summary>
        public double Width
        {
            get { return maxX - minX; }
        }
        /// <summary>
        /// Height is the Z extent, not the Y extent; Depth below is the Y extent.
        /// </summary>
        public double Height
        {
            get { return maxZ - minZ; }
        }
        public double Depth
        {
            get { return maxY - minY; }
        }
        /// <summary>
        /// Product of the three extents; it is zero for a box flat along any axis.
        /// </summary>
        public double Volume
        {
            get { return Width * Height * Depth; }
        }
        /// <summary>
        /// The midpoint of each axis, built as a new Point on every read, so changing it does not
        /// move the box.
        /// </summary>
        public Point Center 
        { 
            get 
            {
                Point p = new Point()
                {
                    X = 0.5 * (minX + maxX),
                    Y = 0.5 * (minY + maxY),
                    Z = 0.5 * (minZ + maxZ)
                };
                return p;
            }
        }

        #endregion

        #region public methods

        public void Add(Point p)
        {
            Add(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Each coordinate is tested against min and max separately, not with else-if, so one point
        /// can set both bounds. Example: after Init, adding (1,2,3) makes min and max both (1,2,3);
        /// then adding (-1,5,0) gives minX=-1, maxY=5 and minZ=0, and the other three bounds stay.
        /// </summary>
        public void Add(double x, double y, double z)
        {
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
            if (z < minZ) minZ = z;
            if (z > maxZ) maxZ = z;
        }

        /// <summary>
        /// Grows this box to the union of both boxes, and a null argument leaves it unchanged. An
        /// empty box from Init also changes nothing here, because its mins are MaxValue and its
        /// maxes are MinValue.
        /// </summary>
        public void Add(BoundingBox bbox)
        {
            if (bbox == null)
            {
                return;
            }
            if (bbox.maxX > maxX)
            {
                maxX = bbox.maxX;
            }
            if (bbox.minX < minX)
            {
                minX = bbox.minX;
            }
            if (bbox.maxY > maxY)
            {
                maxY = bbox.maxY;
            }
            if (bbox.minY < minY)
            {
                minY = bbox.minY;
            }
            if (bbox.maxZ > maxZ)
            {
                maxZ = bbox.maxZ;
            }
            if (bbox.minZ < minZ)
            {
                minZ = bbox.minZ;
            }
        }

        public bool IsInside(Point p)
        {
            return IsInside(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Closed test: a point exactly on a face or edge counts as inside. An empty box from Init
        /// contains no point.
        /// </summary>
        public bool IsInside(double x, double y, double z)
        {
            if (x < minX)
            {
                return false;
            }
            if (x > maxX)
            {
                return false;
            }
            if (y < minY)
            {
                return false;
            }
            if (y > maxY)
            {
                return false;
            }
            if (z < minZ)
            {
                return false;
            }
            if (z > maxZ)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the six bounds pair by pair and returns false at the first pair that differs by
        /// more than eps; a difference of exactly eps still counts as equal.
        /// </summary>
        public bool IsEqual(BoundingBox bb, double eps)
        {
            if (Math.Abs(minX - bb.minX) > eps)
            {
                return false;
            }
            if (Math.Abs(minY - bb.minY) > eps)
            {
                return false;
            }
            if (Math.Abs(minZ - bb.minZ) > eps)
            {
                return false;
            }
            if (Math.Abs(maxX - bb.maxX) > eps)
            {
                return false;
            }
            if (Math.Abs(maxY - bb.maxY) > eps)
            {
                return false;
            }
            if (Math.Abs(maxZ - bb.maxZ) > eps)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets the box to the empty state that Add relies on; IsValid returns false until
        /// something is added.
        /// </summary>
        public void Init()
        {
            minX = minY = minZ = double.MaxValue;
            maxX = maxY = maxZ = double.MinValue;
        }

        /// <summary>
        /// Overwrites the min corner without comparing it to the max corner, so a caller setting
        /// both corners decides whether the box stays valid.
        /// </summary>
        public void MinPoint(double x, double y, double z)
        {
            minX = x;
            minY = y;
            minZ = z;
        }

        public void MaxPoint(double x, double y, double z)
        {
            maxX = x;
            maxY = y;
            maxZ = z;
        }

        public Point GetMinPoint()
        {
            return new Point(minX, minY, minZ);
        }

        public Point GetMaxPoint()
        {
            return new Point(maxX, maxY, maxZ);
        }

        /// <summary>
        /// Overlap test with one check per axis: the boxes are apart only if some axis separates
        /// them by more than epsilon. Example: this maxX=1, other minX=1.05, epsilon=0.1; 1 &lt;
        /// 0.95 is false, so X does not separate them. Touching boxes count as intersecting.
        /// </summary>
        public bool CheckIntersection(BoundingBox bbox, double epsilon)
        {
            if (maxX < (bbox.minX - epsilon))
            {
                return false;
            }
            if (maxY < (bbox.minY - epsilon))
            {
                return false;
            }
            if (maxZ < (bbox.minZ - epsilon))
            {
                return false;
            }
            if (minX > (bbox.maxX + epsilon))
            {
                return false;
            }
            if (minY > (bbox.maxY + epsilon))
            {
                return false;
            }
            if (minZ > (bbox.maxZ + epsilon))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Corners 0–3 lie on z=minZ, starting at (minX,minY) and going round through maxX and
        /// maxY; corners 4–7 repeat that order on z=maxZ. Tessellate uses the same numbering.
        /// </summary>
        public bool CheckIntersection(Plane plane, double epsilon)
        {
            Vector3[] vc = new Vector3[8];
            vc[0] = new Vector3(minX, minY, minZ);
            vc[1] = new Vector3(maxX, minY, minZ);
            vc[2] = new Vector3(maxX, maxY, minZ);
            vc[3] = new Vector3(minX, maxY, minZ);
            vc[4] = new Vector3(minX, minY, maxZ);
            vc[5] = new Vector3(maxX, minY, maxZ);
            vc[6] = new Vector3(maxX, maxY, maxZ);
            vc[7] = new Vector3(minX, maxY, maxZ);

            // Only back and front results are recorded. Corners classified any other way, such as
            // on the plane, do not count.
            EPlaneClassification position = EPlaneClassification.none;
            bool chBack = false;
            bool chFront = false;
            for (int i = 0; i <= 7; i++)
            {
                position = plane.Classify((Vector)vc[i], epsilon);
                if (position == EPlaneClassification.back)
                {
                    chBack = true;
                }
                if (position == EPlaneClassification.front)
                {
                    chFront = true;
                }
            }
            // True only when the corners lie on both sides. If one face lies on the plane and
            // every other corner is on one side, the result is false.
            if (chFront)
            {
                return chBack;
            }
            return false;
        }

        /// <summary>
        /// Like IsInside(x,y,z), but the box is widened by epsilon on every side. Example: maxX=1
        /// with epsilon 0.01 still accepts vp.X=1.005.
        /// </summary>
        public bool IsInside(Vector3 vp, double epsilon)
        {
            if (maxX < (vp.X - epsilon))
            {
                return false;
            }
            if (maxY < (vp.Y - epsilon))
            {
                return false;
            }
            if (maxZ < (vp.Z - epsilon))
            {
                return false;
            }
            if (minX > (vp.X + epsilon))
            {
                return false;
            }
            if (minY > (vp.Y + epsilon))
            {
                return false;
            }
            if (minZ > (vp.Z + epsilon))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zero thickness counts as valid, because only min greater than max fails; a box fresh
        /// from Init fails on every axis.
        /// </summary>
        public bool IsValid()
        {
            if (minX > maxX)
            {
                return false;
            }
            if (minY > maxY)
            {
                return false;
            }
            if (minZ > maxZ)
            {
                return false;
            }
            return true;
        }

        public void CopyFrom(BoundingBox b)
        {
            maxX = b.maxX;
            minX = b.minX;
            maxY = b.maxY;
            minY = b.minY;
            maxZ = b.maxZ;
            minZ = b.minZ;
        }

        #endregion

        /// <summary>
        /// Returns a new box grown by delta on all six sides and leaves this box unchanged.
        /// Example: X range [0,2] with delta 0.5 becomes [-0.5,2.5]. A negative delta shrinks the
        /// box and can make it invalid.
        /// </summary>
        public BoundingBox GetResizedBoundingBox(double delta)
        {
            BoundingBox res = new BoundingBox();
            res.CopyFrom(this);
            res.minX -= delta;
            res.minY -= delta;
            res.minZ -= delta;
            res.maxX += delta;
            res.maxY += delta;
            res.maxZ += delta;
            return res;
        }

        /// <summary>
        /// Builds two triangles per face from the same corner numbering as the plane test. The list
        /// is complete before it returns, so nothing is deferred.
        /// </summary>
        public IEnumerable<TTriangle> Tessellate<TTriangle, TVertex>()
            where TTriangle : Triangle, new() 
            where TVertex : Point, new()
        {
            List<TTriangle> tessList = new List<TTriangle>();
            Point[] bboxVert = new Point[8];
            bboxVert[0] = new Point(this.minX, this.minY, this.minZ);
            bboxVert[1] = new Point(this.maxX, this.minY, this.minZ);
            bboxVert[2] = new Point(this.maxX, this.maxY, this.minZ);
            bboxVert[3] = new Point(this.minX, this.maxY, this.minZ);
            bboxVert[4] = new Point(this.minX, this.minY, this.maxZ);
            bboxVert[5] = new Point(this.maxX, this.minY, this.maxZ);
            bboxVert[6] = new Point(this.maxX, this.maxY, this.maxZ);
            bboxVert[7] = new Point(this.minX, this.maxY, this.maxZ);

            TTriangle triTemp;
            int index = 0;
            // Triangle-1
            triTemp = new TTriangle();

            // Every triangle gets new TVertex objects that copy corner coordinates, so no two
            // triangles share a vertex instance.
            TVertex v0 = new TVertex();
            TVertex v1 = new TVertex();
            TVertex v2 = new TVertex();
            // Triangles 1 and 2 cover the z=minZ face. The vertex order makes the right-hand cross
            // product of (v1−v0) and (v2−v0) point out of the box: on a unit box, (0,3,2) gives
            // (0,0,−1).
            index = 0; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 3; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 2; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            // A triangle whose normal is a null vector is left out, so the result can hold fewer
            // than twelve triangles.
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }

            // Triangle-2
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            index = 0; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 2; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 1; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-3
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            // Triangles 3 and 4 cover the y=minY face. On a unit box, (0,1,5) gives a cross
            // product of (0,−1,0), again pointing outward.
            index = 0; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 1; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 5; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-4
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            index = 0; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 5; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 4; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-5
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            // Triangles 5 and 6 cover the x=maxX face.
            index = 1; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 2; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 6; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-6
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            index = 1; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 6; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 5; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-7
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            // Triangles 7 and 8 cover the y=maxY face.
            index = 2; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 3; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 7; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-8
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();
            index = 2; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 7; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 6; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-9
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();

            // Triangles 9 and 10 cover the x=minX face.
            index = 3; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 0; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 4; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-10
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();

            index = 3; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 4; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 7; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-11
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();

            // Triangles 11 and 12 cover the z=maxZ face. On a unit box, (4,5,6) gives (0,0,1).
            index = 4; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 5; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 6; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            // Triangle-12
            triTemp = new TTriangle();
            v0 = new TVertex();
            v1 = new TVertex();
            v2 = new TVertex();

            index = 4; v0.X = bboxVert[index].X; v0.Y = bboxVert[index].Y; v0.Z = bboxVert[index].Z;
            index = 6; v1.X = bboxVert[index].X; v1.Y = bboxVert[index].Y; v1.Z = bboxVert[index].Z;
            index = 7; v2.X = bboxVert[index].X; v2.Y = bboxVert[index].Y; v2.Z = bboxVert[index].Z;
            triTemp.SetPoint(0, v0);
            triTemp.SetPoint(1, v1);
            triTemp.SetPoint(2, v2);
            if (!triTemp.CalcNormal().IsNullVector())
            {
                tessList.Add(triTemp);
            }
            return tessList;
        }

    }
}
