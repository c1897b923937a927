/*
 * Models a box of any orientation as one corner point, the origin, plus three edge vectors held in
 * _axis, where each corner is the origin plus a 0-or-1 mix of the edges. Corners, center,
 * axis-aligned bounds, volume and the twelve triangles from Tessellate are all computed on demand
 * from those four vectors, so nothing is cached and any change shows up at once. Growing, rotating
 * and aligning rewrite the origin and edges in place. Axis and OriginAsVector hand out those same
 * live vectors, so callers can move the box through them. The alpha values are carried by Clone
 * and CopyFrom, but no geometric method here reads them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.VMP;

#endregion

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    public class OBoundingBox
    {
        #region Properties

        /// <summary>
        /// The field initializer leaves three null slots in _axis, so each one is filled before
        /// Init runs, because Init calls CopyFrom on every slot and would throw on a null. The
        /// result is a unit cube with its corner at (0,0,0).
        /// </summary>
        public OBoundingBox()
        {
            for (int i = 0; i < 3; i++)
            {
                _axis[i] = new Vector3();
            }
            Init();
        }

        /// <summary>
        /// The new box starts as a unit cube from the constructor, then gets new Vector3 objects
        /// built from this box's origin and edges, plus the three alpha values.
        /// </summary>
        public OBoundingBox Clone()
        {
            OBoundingBox newOBB = new OBoundingBox();
            newOBB._origin = new Vector3(_origin);
            for (int i = 0; i < 3; i++)
            {
                newOBB._axis[i] = new Vector3(_axis[i]);
            }
            newOBB._alphaX = _alphaX;
            newOBB._alphaY = _alphaY;
            newOBB._alphaZ = _alphaZ;
            return newOBB;
        }

        /// <summary>
        /// Writes into the vectors this box already owns instead of replacing them, so references
        /// obtained earlier through Axis(i) or OriginAsVector stay tied to this box and see the new
        /// values.
        /// </summary>
        public void CopyFrom(OBoundingBox obb)
        {
            for (int i = 0; i < 3; i++)
            {
                _axis[i].CopyFrom(obb.Axis(i));
            }
            _origin.CopyFrom(obb.OriginAsVector);
            AlphaX = obb.AlphaX;
            AlphaY = obb.AlphaY;
            AlphaZ = obb.AlphaZ;
        }

        /// <summary>
        /// Resets the box to the unit cube at the world origin; the alpha values are left as they
        /// were.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < 3; i++)
            {
                _origin[i] = 0;
            }

            _axis[0].CopyFrom(1, 0, 0);
            _axis[1].CopyFrom(0, 1, 0);
            _axis[2].CopyFrom(0, 0, 1);
        }

        /// <summary>
        /// Builds two triangles for each of the six faces, 12 in all, from the corner numbering of
        /// the indexer. For example, the front face uses corners 0, 1, 4 and 5, which are the
        /// corners with no contribution from Axis(1). Every triangle gets three new TVertex objects
        /// copied from the corners, so no two triangles share a vertex object. Both type parameters
        /// need parameterless constructors for that reason.
        /// </summary>
        public IEnumerable<TTriangle> Tessellate<TTriangle, TVertex>()
            where TTriangle : Triangle, new()
            where TVertex : Point, new()
        {
            List<TTriangle> triangleList = new List<TTriangle>();
            // The eight corners are computed once here, and every triangle below reads from this
            // list by index.
            List<Point> pointList = PointsAsList();
            TTriangle vtri;
            int pind;

            //Tessellate: Front face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            TVertex point0 = new TVertex();
            TVertex point1 = new TVertex();
            TVertex point2 = new TVertex();
            pind = 0;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 1;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 4;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 1;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 5;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 4;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            //Back face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 3;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 7;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 6;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();

            pind = 3;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 6;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 2;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            //Right Face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 1;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 2;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 6;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();

            pind = 6;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 5;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 1;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            //Left Face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 0;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 7;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 3;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();

            pind = 7;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 0;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 4;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            //Top Face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 4;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 5;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 7;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();

            pind = 7;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 5;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 6;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            //Bottom Face
            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();
            pind = 3;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 2;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 0;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            vtri = new TTriangle();
            triangleList.Add(vtri);
            point0 = new TVertex();
            point1 = new TVertex();
            point2 = new TVertex();

            pind = 0;
            point0.X = pointList[pind].X;
            point0.Y = pointList[pind].Y;
            point0.Z = pointList[pind].Z;

            pind = 2;
            point1.X = pointList[pind].X;
            point1.Y = pointList[pind].Y;
            point1.Z = pointList[pind].Z;

            pind = 1;
            point2.X = pointList[pind].X;
            point2.Y = pointList[pind].Y;
            point2.Z = pointList[pind].Z;

            vtri.SetPoint(0, point0);
            vtri.SetPoint(1, point1);
            vtri.SetPoint(2, point2);

            return triangleList;
        }

        /// <summary>
        /// Grows the box by delta on all six sides and keeps its center fixed. The origin steps
        /// back delta along each unit axis, and each axis then gains 2*delta of length. For
        /// example, an X edge of length 4 with delta 1 moves origin.X by -1 and becomes 6 long. A
        /// negative delta shrinks the box, and a delta below minus half an edge length makes that
        /// edge point the other way.
        /// </summary>
        public void Increase(double delta)
        {
            Vector3 fromMiddleToPosX = new Vector3(Axis(0));
            fromMiddleToPosX.Normalize();
            fromMiddleToPosX.Scale(delta);
            Vector3 fromMiddleToPosY = new Vector3(Axis(1));
            fromMiddleToPosY.Normalize();
            fromMiddleToPosY.Scale(delta);
            Vector3 fromMiddleToPosZ = new Vector3(Axis(2));
            fromMiddleToPosZ.Normalize();
            fromMiddleToPosZ.Scale(delta);

            _origin.MoveBy(-fromMiddleToPosX.X, -fromMiddleToPosX.Y, -fromMiddleToPosX.Z);
            _origin.MoveBy(-fromMiddleToPosY.X, -fromMiddleToPosY.Y, -fromMiddleToPosY.Z);
            _origin.MoveBy(-fromMiddleToPosZ.X, -fromMiddleToPosZ.Y, -fromMiddleToPosZ.Z);
            fromMiddleToPosX = fromMiddleToPosX.Scale(2);
            fromMiddleToPosY = fromMiddleToPosY.Scale(2);
            fromMiddleToPosZ = fromMiddleToPosZ.Scale(2);
            _axis[0].CopyFrom(_axis[0] + fromMiddleToPosX);
            _axis[1].CopyFrom(_axis[1] + fromMiddleToPosY);
            _axis[2].CopyFrom(_axis[2] + fromMiddleToPosZ);
        }

        /// <summary>
        /// Each side grows by its own amount. The origin steps back along each unit axis by the
        /// negative-side amount, and each edge grows by neg + pos, so the far face moves out by
        /// pos. For example, an X edge of length 10 with negX 1 and posX 2 gives origin.X - 1 and
        /// an edge of 13.
        /// </summary>
        public void IncreaseAsym(double posX, double negX, double posY, double negY, double posZ, double negZ)
        {
            Vector3 unitAxisX = new Vector3(Axis(0));
            unitAxisX.Normalize();
            Vector3 unitAxisY = new Vector3(Axis(1));
            unitAxisY.Normalize();
            Vector3 unitAxisZ = new Vector3(Axis(2));
            unitAxisZ.Normalize();

            _origin.MoveBy(-unitAxisX.X * negX, -unitAxisX.Y * negX, -unitAxisX.Z * negX);
            _origin.MoveBy(-unitAxisY.X * negY, -unitAxisY.Y * negY, -unitAxisY.Z * negY);
            _origin.MoveBy(-unitAxisZ.X * negZ, -unitAxisZ.Y * negZ, -unitAxisZ.Z * negZ);

            _axis[0].MoveBy(unitAxisX.X * (negX + posX), unitAxisX.Y * (negX + posX), unitAxisX.Z * (negX + posX));
            _axis[1].MoveBy(unitAxisY.X * (negY + posY), unitAxisY.Y * (negY + posY), unitAxisY.Z * (negY + posY));
            _axis[2].MoveBy(unitAxisZ.X * (negZ + posZ), unitAxisZ.Y * (negZ + posZ), unitAxisZ.Z * (negZ + posZ));
        }

        /// <summary>
        /// Reorders the three edges so that edge i points mostly along world axis i, then flips any
        /// edge that points against its world axis. Each swap or flip negates the sign of Volume.
        /// </summary>
        public void AlignToGlobalAxes()
        {
            // These are normalized, absolute-valued snapshots taken before any swap, so every test
            // below compares the original directions even after the live edges have been
            // exchanged. Comparisons are strict, so a tie such as an edge at 45° between X and Z
            // triggers no swap.
            Vector3 _axis0 = new Vector3(Axis(0));
            _axis0.Normalize();
            _axis0.X = Math.Abs(_axis0.X);
            _axis0.Y = Math.Abs(_axis0.Y);
            _axis0.Z = Math.Abs(_axis0.Z);

            Vector3 _axis1 = new Vector3(Axis(1));
            _axis1.Normalize();
            _axis1.X = Math.Abs(_axis1.X);
            _axis1.Y = Math.Abs(_axis1.Y);
            _axis1.Z = Math.Abs(_axis1.Z);

            Vector3 _axis2 = new Vector3(Axis(2));
            _axis2.Normalize();
            _axis2.X = Math.Abs(_axis2.X);
            _axis2.Y = Math.Abs(_axis2.Y);
            _axis2.Z = Math.Abs(_axis2.Z);

            Vector3[] axes = {new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1)};
            Vector3 swap = new Vector3();

            // When edge 2 lies mostly along X, it trades places with edge 0. The old edge 0 now
            // sits in slot 2, and if it lay mostly along Y it moves on into slot 1.
            if (_axis2.X > _axis2.Z && _axis2.X > _axis2.Y)
            {
                swap.CopyFrom(Axis(0));
                Axis(0).CopyFrom(Axis(2));
                Axis(2).CopyFrom(swap);

                if (_axis0.Y > _axis0.Z && _axis0.Y > _axis0.X)
                {
                    swap.CopyFrom(Axis(2));
                    Axis(2).CopyFrom(Axis(1));
                    Axis(1).CopyFrom(swap);
                }
            }
            else if (_axis2.Y > _axis2.Z && _axis2.Y > _axis2.X)
            {
                swap.CopyFrom(Axis(1));
                Axis(1).CopyFrom(Axis(2));
                Axis(2).CopyFrom(swap);

                if (_axis1.X > _axis1.Z && _axis1.X > _axis1.Z)
                {
                    swap.CopyFrom(Axis(0));
                    Axis(0).CopyFrom(Axis(2));
                    Axis(2).CopyFrom(swap);
                }
            }
            else if ((_axis0.Y > _axis0.X && _axis0.Y > _axis0.Z) || (_axis1.X > _axis1.Y && _axis1.X > _axis1.Z))
            {
                swap.CopyFrom(Axis(1));
                Axis(1).CopyFrom(Axis(0));
                Axis(0).CopyFrom(swap);
            }


            // For each edge whose dot product with its world axis is negative, the origin first
            // moves to the far end of that edge and the edge is then negated, so the box covers
            // the same space. For example, edge (-2,0,0) with origin.X 5 becomes edge (2,0,0) with
            // origin.X 3, still spanning 3 to 5.
            for (int i = 0; i < 3; i++)
            {
                if (axes[i].DotProduct(Axis(i)) < 0)
                {
                    _origin.MoveBy(Axis(i));
                    Axis(i).CopyFrom(-Axis(i).X, -Axis(i).Y, -Axis(i).Z);
                        // Negate axes, so that they don't point in the opposite direction
                }
            }
        }

        /// <summary>
        /// Returns new Point objects for corners 0 to 7 in indexer order; editing them does not
        /// move the box.
        /// </summary>
        public List<Point> PointsAsList()
        {
            List<Point> list = new List<Point>();
            for (int i = 0; i < 8; ++i)
            {
                list.Add(this[i]);
            }
            return list;
        }

        public Point[] PointsAsArray()
        {
            Point[] points = new Point[8];
            for (int i = 0; i < 8; ++i)
            {
                points[i] = this[i];
            }
            return points;
        }

        /// <summary>
        /// This is corner 0, not the center, and it is the live vector, so changing it moves the
        /// box.
        /// </summary>
        public Vector3 OriginAsVector
        {
            get { return _origin; }
        }

        /// <summary>
        /// Moves corner 0 and leaves the edges unchanged, which shifts the whole box without
        /// resizing it.
        /// </summary>
        public void SetOrigin(double x, double y, double z)
        {
            _origin.X = x;
            _origin.Y = y;
            _origin.Z = z;
        }

        /// <summary>
        /// The center is the midpoint of corner 0 and corner 6, which is the origin plus half of
        /// each edge. For example, origin (0,0,0) with edges (2,0,0), (0,4,0) and (0,0,6) gives
        /// (1,2,3).
        /// </summary>
        public Point Center
        {
            get
            {
                Point result = new Point
                               {
                                   X = _origin.X + 0.5*(_axis[0].X + _axis[1].X + _axis[2].X),
                                   Y = _origin.Y + 0.5*(_axis[0].Y + _axis[1].Y + _axis[2].Y),
                                   Z = _origin.Z + 0.5*(_axis[0].Z + _axis[1].Z + _axis[2].Z)
                               };
                return result;
            }
        }

        private EOctant GetOctant(Point p)
        {
            return (EOctant) GetOctantIndex(p);
        }

        /// <summary>
        /// One bit per axis, with X weighted 4, Y weighted 2 and Z weighted 1, each set when the
        /// point lies strictly beyond the origin along the world axis, not along the box edges. For
        /// example, relX 3, relY 0 and relZ 1 gives 4 + 0 + 1 = 5.
        /// </summary>
        private int GetOctantIndex(Point p)
        {
            double relX = p.X - OriginAsVector.X;
            double relY = p.Y - OriginAsVector.Y;
            double relZ = p.Z - OriginAsVector.Z;

            int octX = relX > 0 ? 1 : 0;
            int octY = relY > 0 ? 1 : 0;
            int octZ = relZ > 0 ? 1 : 0;

            return octX*4 + octY*2 + octZ;
        }

        /// <summary>
        /// Returns the stored edge itself, so writes through it change the box. Valid indices are 0
        /// to 2; any other index throws.
        /// </summary>
        public Vector3 Axis(int i)
        {
            return _axis[i];
        }

        /// <summary>
        /// Writes into the existing edge object, so the slot keeps the same object and earlier
        /// references from Axis(i) remain attached.
        /// </summary>
        public void Axis(int i, Vector3 v)
        {
            _axis[i].CopyFrom(v);
        }

        public void Axis(int i, double x, double y, double z)
        {
            _axis[i].X = x;
            _axis[i].Y = y;
            _axis[i].Z = z;
        }

        /// <summary>
        /// Kept only as stored values. The Rotate methods and Init do not change the alpha values.
        /// </summary>
        public double AlphaX
        {
            get { return _alphaX; }
            set { _alphaX = value; }
        }

        public double AlphaY
        {
            get { return _alphaY; }
            set { _alphaY = value; }
        }

        public double AlphaZ
        {
            get { return _alphaZ; }
            set { _alphaZ = value; }
        }

        /// <summary>
        /// Row i gives how much of edges 0, 1 and 2 make up corner i. For example, corner 2 is
        /// origin + a0 + a1, corner 4 is origin + a2, and corner 6 is origin + a0 + a1 + a2, the
        /// opposite of corner 0.
        /// </summary>
        private static readonly double[] __factorA1 = {0, 1, 1, 0, 0, 1, 1, 0};
        private static readonly double[] __factorA2 = {0, 0, 1, 1, 0, 0, 1, 1};
        private static readonly double[] __factorA3 = {0, 0, 0, 0, 1, 1, 1, 1};

        /// <summary>
        /// All eight corners are fed to Add because, once the box is rotated, the origin and corner
        /// 6 alone do not give the world-axis extents.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                BoundingBox result = new BoundingBox();
                for (int i = 0; i < 8; ++i)
                {
                    Point p = this[i];
                    result.Add(p.X, p.Y, p.Z);
                }
                return result;
            }
        }

        /// <summary>
        /// The determinant of the matrix whose rows are the three edges, which is their scalar
        /// triple product. It is the true volume only up to sign. For example, edges (2,0,0),
        /// (0,3,0) and (0,0,4) give 24, and swapping the first two gives -24.
        /// </summary>
        public double Volume
        {
            get
            {
                double result = _axis[0].X*_axis[1].Y*_axis[2].Z;
                result += _axis[1].X*_axis[2].Y*_axis[0].Z;
                result += _axis[2].X*_axis[0].Y*_axis[1].Z;
                result -= _axis[0].Z*_axis[1].Y*_axis[2].X;
                result -= _axis[1].Z*_axis[2].Y*_axis[0].X;
                result -= _axis[2].Z*_axis[0].Y*_axis[1].X;

                return result;
            }
        }

        #endregion

        #region Rotational methods

        /// <summary>
        /// Both the edges and the origin go through the matrix. A linear map fixes (0,0,0), so the
        /// box turns about the world origin rather than about its own center.
        /// </summary>
        public void Rotate(AMatrix c)
        {
            for (int i = 0; i < 3; i++)
            {
                _axis[i].CopyFrom(_axis[i]*c);
            }
            _origin.CopyFrom(_origin*c);
        }


        /// <summary>
        /// Degrees become radians first, so 90 gives π/2. Only these five entries are set; the rest
        /// are left as AMatrix(3) creates them.
        /// </summary>
        public void RotateX(double angleDeg)
        {
            double angleRad = angleDeg*Math.PI/180;
            AMatrix cs = new AMatrix(3);

            double ca = Math.Cos(angleRad);
            double sa = Math.Sin(angleRad);

            cs[0, 0] = 1;
            cs[1, 1] = ca;
            cs[1, 2] = sa;
            cs[2, 1] = -sa;
            cs[2, 2] = ca;

            Rotate(cs);
        }

        /// <summary>
        /// Here the negative sine sits above the diagonal, at [0,2]. This follows the cyclic pair Z
        /// then X for a turn about Y, so it keeps the same sign pattern as RotateX and RotateZ.
        /// </summary>
        public void RotateY(double angleDeg)
        {
            double angleRad = angleDeg*Math.PI/180;
            AMatrix cs = new AMatrix(3);

            double ca = Math.Cos(angleRad);
            double sa = Math.Sin(angleRad);

            cs[0, 0] = ca;
            cs[0, 2] = -sa;
            cs[1, 1] = 1;
            cs[2, 0] = sa;
            cs[2, 2] = ca;

            Rotate(cs);
        }

        public void RotateZ(double angleDeg)
        {
            double angleRad = angleDeg*Math.PI/180;
            AMatrix cs = new AMatrix(3);

            double ca = Math.Cos(angleRad);
            double sa = Math.Sin(angleRad);

            cs[0, 0] = ca;
            cs[0, 1] = sa;
            cs[1, 0] = -sa;
            cs[1, 1] = ca;
            cs[2, 2] = 1;

            Rotate(cs);
        }

        #endregion

        #region Single point methods

        /// <summary>
        /// Computes corner i fresh on each call as the origin plus the factor-weighted edges. Valid
        /// indices are 0 to 7; any other index throws on the factor tables.
        /// </summary>
        public Point this[int i]
        {
            get
            {
                Vector result = _axis[0]*__factorA1[i] + _axis[1]*__factorA2[i] + _axis[2]*__factorA3[i];
                for (int a = 0; a < 3; ++a)
                {
                    result[a] += _origin[a];
                }
                Point point = new Point(result[0], result[1], result[2]);
                return point;
            }
        }

        #endregion

        #region Other methods

        /// <summary>
        /// The squared axis lengths are summed and then the square root is taken. This equals the
        /// length of the space diagonal only when the axes are mutually orthogonal.
        /// </summary>
        public double DiagonalLength()
        {
            // For example, edges of length 3, 4 and 12 give sqrt(9 + 16 + 144) = 13.
            double result = 0;
            result += _axis[0].Quantity * _axis[0].Quantity;
            result += _axis[1].Quantity * _axis[1].Quantity;
            result += _axis[2].Quantity * _axis[2].Quantity;

            return Math.Sqrt(result);
        }

        #endregion

        #region Fields

        private double _alphaX;
        private double _alphaY;
        private double _alphaZ;

        // rotation angles

        private Vector3[] _axis = new Vector3[3]; // bounding volume axis
        /// <summary>
        /// The corner with index 0, which every other corner is measured from.
        /// </summary>
        private Vector3 _origin = new Vector3(); // .. position of origin

        #endregion
    }
}
