/*
 * Models a 2D oriented box as an origin corner plus two edge vectors, which start as the unit
 * square at zero. The indexer builds the four corners from the origin and edges, and Center,
 * BoundingBox and PointsAsList all derive from those same values, so they follow any change made
 * through Axis or Rotate. Rotate turns only the edge vectors about the origin corner. Alpha is a
 * separately stored angle that Rotate does not update.
 */
using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry2D
{
    using Math = System.Math;
    public class OBoundingBox
    {
        private double _alpha = 0.0;
        private Vector2[] _axis = new Vector2[2];
        /// <summary>
        /// Only the first two components of the origin are read or reset here.
        /// </summary>
        private Vector3 _origin = new Vector3();

        public OBoundingBox()
        {
            for (int i = 0; i < 2; i++)
            {
                _axis[i] = new Vector2();
            }
            
            Init();
        }

        public void CopyFrom(OBoundingBox obb)
        {
            for (int i = 0; i < 2; i++)
            {
                _axis[i].CopyFrom(obb.Axis(i));
            }
            _origin.CopyFrom(obb.OriginAsVector);
            Alpha = obb.Alpha;
        }

        public void Init()
        {
            for (int i = 0; i < 2; i++)
            {
                // Only X and Y are reset; the third origin component keeps its value.
                _origin[i] = 0.0;
            }
            _axis[0].CopyFrom(1.0, 0.0);
            _axis[1].CopyFrom(0.0, 1.0);
        }

        public Vector3 OriginAsVector
        {
            get { return _origin; }
        }

        public Point Center
        {
            get
            {
                // Midpoint of the diagonal: origin (1,1) with edges (2,0) and (0,1) gives (2,
                // 1.5).
                return new Point()
                {
                    X = _origin.X + 0.5 * (_axis[0].X + _axis[1].X),
                    Y = _origin.Y + 0.5 * (_axis[0].Y + _axis[1].Y)
                };
            }
        }

        public Vector2 Axis(Int32 i)
        {
            return _axis[i];
        }

        public void Axis(Int32 i, Vector2 v)
        {
            _axis[i].CopyFrom(v);
        }

        public void Axis(Int32 i, Double x, Double y)
        {
            _axis[i].X = x;
            _axis[i].Y = y;
        }

        public Double Alpha
        {
            set { _alpha = value; }
            get { return _alpha; }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                BoundingBox bb = new BoundingBox();
                bb.Init();

                // The axis-aligned box is grown to take in all four corners, so it encloses the
                // box even after rotation.
                for (int i = 0; i < 4; i++)
                {
                    Point p = this[i];
                    bb.Add(p.X, p.Y);
                }

                return bb;
            }
        }

        public Double Area
        {
            get
            {
                // Signed cross product of the edges: edges (2,0) and (0,1) give 2, and swapping
                // them gives -2.
                Double sum = _axis[0].X * _axis[1].Y;
                sum -= _axis[0].Y * _axis[1].X;

                return sum;
            }
        }

        public void Rotate(Double alpha)
        {
            Double sinAlpha = Math.Sin(alpha);
            Double cosAlpha = Math.Cos(alpha);
            

            for (int i = 0; i < 2; i++)
            {
                // Rotation by alpha about the origin corner; with alpha = pi/2, edge (1,0) becomes
                // (0,1).
                Double newXAxis = _axis[i].X * cosAlpha - _axis[i].Y * sinAlpha;
                Double newYAxis = _axis[i].X * sinAlpha + _axis[i].Y * cosAlpha;
                _axis[i].X = newXAxis;
                _axis[i].Y = newYAxis;
            }
        }

        public List<Point> PointsAsList()
        {
            List<Point> list = new List<Point>();
            for (int i = 0; i < 4; i++)
            {
                list.Add(this[i]);
            }

            return list;
        }

        /// <summary>
        /// Edge multipliers per corner index 0..3 give origin, origin+edge0, origin+edge0+edge1 and
        /// origin+edge1 in turn; any other index throws.
        /// </summary>
        private static readonly Double[] __factorA1 = { 0.0, 1.0, 1.0, 0.0 };
        private static readonly Double[] __factorA2 = { 0.0, 0.0, 1.0, 1.0 };

        public Point this[Int32 i]
        {
            get
            {
                Vector v = (Vector) _axis[0] * __factorA1[i] + (Vector) _axis[1] * __factorA2[i];

                for (Int32 j = 0; j < 2; j++)
                {
                    v[j] += _origin[j];
                }

                Point p = new Point(v[0], v[1]);

                return p;
            }
        }
    }
}
