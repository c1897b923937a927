/*
 * Finds a minimum-volume oriented bounding box for points held in an octree. CalcOptOBB first
 * classifies the geometry: flat sets go to CalcOptOBBFace, which maps the points into the XY
 * plane, solves there with the octree's 2D search and maps the result back, while collinear or
 * single-point sets go to CalcOptOBBLine, which grows a segment. Fully three-dimensional sets are
 * searched over three rotation angles: the angle cube from 0 to π/2 on each axis is cut into 27
 * cells, and each cell is shrunk by repeated GetOptimumGradient calls that compare octree.CalcOBB
 * volumes at a centre and six neighbours. The instance fields are scratch state shared by these
 * helpers and are overwritten on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CALBETO.Visual.Components.Util.Geometry2D;
using CALBETO.Visual.Components.Util.Numerics;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    using Math = System.Math;
    /// <summary>
    /// This class contains methods for calculation of OOBB's over octree.
    /// </summary>
    public class OOBBCalculator
    {
        /// <summary>
        /// Stop criterion overall.
        /// </summary>
        public static double OptOBBStopCriterion = 1E-8;        

        /// <summary>
        /// Temporary value for code optimization.
        /// </summary>
        private double _tmpPlus;

        /// <summary>
        /// Temporary value for code optimization.
        /// </summary>
        private double _tmpMinus;

        /// <summary>
        /// _dx through _optZ are scratch values of GetOptimumGradient: _dx is the search
        /// half-width, the _mid fields the box centre, _optV and _indexOpt the smallest volume
        /// found and the candidate (0 to 6) giving it, _v the latest volume, and the _opt fields
        /// the chosen candidate's angles.
        /// </summary>
        private double _dx;

        private double _midX;

        private double _midY;

        private double _midZ;

        private double _optV;

        private int _indexOpt;

        private double _v;

        private double _optX;

        private double _optY;

        private double _optZ;

        /// <summary>
        /// Alpha X value.
        /// </summary>
        private double[] _alphaX = new double[2];

        /// <summary>
        /// Alpha Y value.
        /// </summary>
        private double[] _alphaY = new double[2];

        /// <summary>
        /// Alpha Z value.
        /// </summary>
        private double[] _alphaZ = new double[2];

        /// <summary>
        /// Bounding box.
        /// </summary>        
        private BoundingBox _bbCurrent = new BoundingBox();

        /// <summary>
        /// Temporary coordinate.
        /// </summary>     
        private double[] _x = new double[7];

        /// <summary>
        /// Temporary coordinate.
        /// </summary>     
        private double[] _y = new double[7];

        /// <summary>
        /// Temporary coordinate.
        /// </summary>     
        private double[] _z = new double[7];

        /// <summary>
        /// Constructor of OOBBCalculator object.
        /// </summary>         
        public OOBBCalculator()
        {

        }

        /// <summary>
        /// Builds optimal oriented bounding box of octree.
        /// </summary>
        /// <param name="octree">Octree object.</param>         
        /// <param name="eps">Eps value of octree.</param>         
        /// <returns>Optimal OOBB (OBB).</returns>
        public OBoundingBox CalcOptOBB(Octree octree, double eps)
        { 
            // Volumes are compared with a tolerance of Eps cubed, so a box must be smaller by more
            // than this to replace the current best; with Eps = 0.01 that margin is 1E-6.
            double epsV = octree.Eps * octree.Eps * octree.Eps;

            // Проверка на геометрию, плоская, линейная или трехмерная.
            EOctreeType typeGeometry = octree.GetGeometryType(octree.Eps);
            // Flat and lower-dimensional sets leave here, so only sets classified as fully
            // three-dimensional reach the angle search below.
            if (typeGeometry == EOctreeType.face)
            {
                return CalcOptOBBFace(octree, eps);
            } 
            else if (typeGeometry == EOctreeType.line || typeGeometry == EOctreeType.point)
            {
                return CalcOptOBBLine(octree, eps);
            }

            OBoundingBox bbO = new OBoundingBox();
            int idimension = 3;
            // delta = π/6, so three steps per axis cover 0 to π/2 and the three nested loops visit
            // 27 start cells, each a cube in angle space.
            double delta = Math.PI / (2.0 * idimension);

            // _bbCurrent holds the current start cell; each loop resets its own axis to [0, delta]
            // and the end of each iteration shifts it by delta, so X runs [0, π/6], [π/6, π/3],
            // [π/3, π/2].
            _bbCurrent.minX = 0;
            _bbCurrent.maxX = delta;

            double minv = double.MaxValue;

            // A1
            for (int i1 = 0; i1 < idimension; ++i1)
            {
                _bbCurrent.minY = 0;
                _bbCurrent.maxY = delta;

                // A2
                for (int i2 = 0; i2 < idimension; ++i2)
                {
                    _bbCurrent.minZ = 0;
                    _bbCurrent.maxZ = delta;

                    // A3
                    for (int i3 = 0; i3 < idimension; ++i3)
                    {
                        BoundingBox bbNew = new BoundingBox();
                        // Working on a copy leaves _bbCurrent intact for the cell stepping at the
                        // end of the inner loop.
                        bbNew.CopyFrom(_bbCurrent);
                        // A4
                        int counter = 0;
                        // Shrinks the cell until its Height is at most eps; counter is tested
                        // after each step, so at most 152 steps run and the loop may end with a
                        // box wider than eps.
                        while (Math.Abs(bbNew.Height) > eps)
                        {
                            bbNew = this.GetOptimumGradient(octree, bbNew);
                            if (counter > 150)
                            {
                                break;
                            }

                            counter++;
                        }

                        // A8
                        double midX = 0.5 * (bbNew.minX + bbNew.maxX);
                        double midY = 0.5 * (bbNew.minY + bbNew.maxY);
                        double midZ = 0.5 * (bbNew.minZ + bbNew.maxZ);

                        // The final cell's centre angles give the candidate box, and storing them
                        // as AlphaX, AlphaY and AlphaZ records the rotation that produced it.
                        OBoundingBox currOBB = octree.CalcOBB(midX, midY, midZ);
                        currOBB.AlphaX = midX;
                        currOBB.AlphaY = midY;
                        currOBB.AlphaZ = midZ;

                        // minv starts at double.MaxValue, so the first ordinary finite volume is
                        // accepted; later ones must be smaller by more than epsV, so near-ties
                        // keep the earlier cell, and if none qualifies the freshly constructed bbO
                        // is returned unchanged.
                        if (minv > currOBB.Volume + epsV)
                        {
                            bbO.CopyFrom(currOBB);
                            minv = currOBB.Volume;
                        }

                        _bbCurrent.minZ = _bbCurrent.maxZ;
                        _bbCurrent.maxZ = _bbCurrent.maxZ + delta;
                    }

                    _bbCurrent.minY = _bbCurrent.maxY;
                    _bbCurrent.maxY = _bbCurrent.maxY + delta;
                }

                _bbCurrent.minX = _bbCurrent.maxX;
                _bbCurrent.maxX = _bbCurrent.maxX + delta;
            }

            return bbO;        
		}

        /// <summary>
        /// Builds optimal oriented bounding box of octree of Point's sequence.
        /// </summary>
        /// <param name="list">Points sequence.</param>         
        /// <param name="eps">Parameter for octree vew method.</param>         
        public OBoundingBox CalcOptOBB(IEnumerable<Point> list, double eps, double octEps, int octPrec)
        {
            // Формируем octree.
			Octree octree = new Octree(octEps, octPrec);

            // eps steers the angle search, while octEps and octPrec only configure the octree
            // built here.
            foreach (Point po in list)
			{
				octree.Insert(po);
            }

            return CalcOptOBB(octree, eps);
        }        

        /// <summary>
        /// Calculates x-integral value of octree over the OBB.
        /// </summary>
        /// <param name="bb">OBB.</param>
        /// <param name="octree">Cut octree.</param>
        /// <returns>Returns x-integral of octree.</returns>
        private double CalcIntegralX(BoundingBox bb, Octree octree)
        {
			// Uses a one-point rule: the OBB volume at the cell's centre angles times the cell's
			// own volume in angle space.
			_alphaX[0] = 0.5 * (bb.minX + bb.maxX);
			_alphaY[0] = 0.5 * (bb.minY + bb.maxY);
			_alphaZ[0] = 0.5 * (bb.minZ + bb.maxZ);

			OBoundingBox currOBB = octree.CalcOBB(_alphaX[0], _alphaY[0], _alphaZ[0]);

			double intervalVal = currOBB.Volume;			

			intervalVal *= bb.Volume;

			return intervalVal;
		}

        /// <summary>
        /// Calculates integral value of octree over the OBB.
        /// </summary>
        /// <param name="bb">OBB.</param>
        /// <param name="octree">Cut octree.</param>
        /// <returns>Integral of octree.</returns>
        private double CalcIntegral(BoundingBox bb, Octree octree)
        {
            double sum = 0;

            // A4
            for (int ii = 0; ii < 2; ++ii)
            {
                // Each value t from GP.P2c is mapped from [-1, 1] onto [min, max] by 0.5·(min·(1 −
                // t) + max·(1 + t)); t = −1 gives min, t = 1 gives max and t = 0 the midpoint.
                _tmpPlus = 1 + GP.P2c[ii];
                _tmpMinus = 1 - GP.P2c[ii];
                _alphaX[ii] = 0.5 * (bb.minX * _tmpMinus + bb.maxX * _tmpPlus);
                _alphaY[ii] = 0.5 * (bb.minY * _tmpMinus + bb.maxY * _tmpPlus);
                _alphaZ[ii] = 0.5 * (bb.minZ * _tmpMinus + bb.maxZ * _tmpPlus);
            }

            // A5
            for (int ii = 0; ii < 2; ++ii)
            {
                for (int jj = 0; jj < 2; ++jj)
                {
                    for (int kk = 0; kk < 2; ++kk)
                    {
                        OBoundingBox currOBB = octree.CalcOBB(_alphaX[ii], _alphaY[jj], _alphaZ[kk]);
                        sum += currOBB.Volume;
                    }
                }
            }

            // The eight samples of the 2×2×2 grid are weighted equally: their sum times the cell
            // volume, divided by 8, is their mean scaled by the cell volume.
            double intervalVal = bb.Volume;
            
            sum *= intervalVal;
            sum /= 8;

            return sum;
        }

        /// <summary>
        /// Special method for optimization.
        /// </summary>
        /// <param name="octree">Cut octree.</param>
        /// <param name="tmpBB">Temporary bounding box variable.</param>
        /// <returns>Optimized bounding box.</returns>       
        private BoundingBox GetOptimumGradient(Octree octree, BoundingBox tmpBB)
        {
            double epsV = octree.Eps * octree.Eps * octree.Eps;

            // The X half-width is used as the step along all three axes, so the box returned is
            // always a cube of side 2·_dx even when the input box is not.
            _dx = 0.5 * (tmpBB.maxX - tmpBB.minX);

            _midX = 0.5 * (tmpBB.minX + tmpBB.maxX);
            _midY = 0.5 * (tmpBB.minY + tmpBB.maxY);
            _midZ = 0.5 * (tmpBB.minZ + tmpBB.maxZ);

            _optV = double.MaxValue;

            // A5
            _x[0] = _midX;
            // Seven candidates: index 0 is the centre, 1 and 2 step ±_dx along X, 3 and 4 along Y,
            // 5 and 6 along Z.
            _x[1] = _midX + _dx;
            _x[2] = _midX - _dx;
            _x[3] = _midX;
            _x[4] = _midX;
            _x[5] = _midX;
            _x[6] = _midX;

            // A5
            _y[0] = _midY;
            _y[1] = _midY;
            _y[2] = _midY;
            _y[3] = _midY + _dx;
            _y[4] = _midY - _dx;
            _y[5] = _midY;
            _y[6] = _midY;

            // A5
            _z[0] = _midZ;
            _z[1] = _midZ;
            _z[2] = _midZ;
            _z[3] = _midZ;
            _z[4] = _midZ;
            _z[5] = _midZ + _dx;
            _z[6] = _midZ - _dx;

            // A6
            _indexOpt = 0;

            for (int i = 0; i < _x.Length; i++)
            {
                OBoundingBox currOBB = octree.CalcOBB(_x[i], _y[i], _z[i]);

                _v = currOBB.Volume;

                // A candidate wins only when smaller by more than epsV, so near-ties favour the
                // lower index, with the centre checked first.
                if (_v + epsV < _optV)
                {
                    _indexOpt = i;
                    _optV = _v;
                }
            }

            _optX = _x[_indexOpt];
            _optY = _y[_indexOpt];
            _optZ = _z[_indexOpt];

            // When no neighbour beats the centre the step shrinks to a third; otherwise the box
            // moves to the better neighbour with the same half-width and may leave its start cell.
            // Example: [0, π/6] on each axis gives _dx = π/12, and if the centre wins the next box
            // is π/12 ± π/36.
            if (_indexOpt == 0)
            {
                _dx /= 3.0;
            }
            
            // A7
            tmpBB.minX = _optX - _dx;
            tmpBB.maxX = _optX + _dx;
            tmpBB.minY = _optY - _dx;
            tmpBB.maxY = _optY + _dx;
            tmpBB.minZ = _optZ - _dx;
            tmpBB.maxZ = _optZ + _dx;

            // The updated tmpBB is returned and the caller reassigns it, so the loop in CalcOptOBB
            // continues from this box.
            return tmpBB;            
        }

        /// <summary>
        /// Handles point sets lying in one plane: they are shifted so the first point is at the
        /// origin, transformed with a matrix built from a triangle of the points, solved as a 2D
        /// problem, and the 2D box is mapped back; the result has a zero third axis.
        /// </summary>
        public OBoundingBox CalcOptOBBFace(Octree octree, double eps)
        {
            OBoundingBox bbOut = new OBoundingBox();

            if (octree == null)
            {
                return bbOut;
            }
            List<Point> sequence = octree.AsList();

            // Fewer than three points cannot span a plane, so the line solver takes them.
            if (sequence.Count < 3)
            {
                return CalcOptOBBLine(octree, eps);
            }

            Polygon poly = new Polygon();
            
            // Добавляем первые три точки для поиска плоскости.
            poly.Append(sequence[0]);            
            poly.Append(sequence[1]);
            poly.Append(sequence[2]);

            // Проверка на линейность.
            Vector3 startPoint = sequence[0].ToVector3();
            Vector3 endPoint = sequence[1].ToVector3();
            Vector3 tmp = new Vector3();

            Vector3 lineDir = new Vector3(endPoint - startPoint);

            bool isLine = true;
            Vector3 curDir;
            // Scans for the first point not collinear with points 0 and 1; SetPoint runs before
            // the test, so when the loop breaks the polygon's third vertex is that point.
            for (int i = 2; i < sequence.Count; i++)
            {
                poly.SetPoint(2, new Point(sequence[i].X, sequence[i].Y, sequence[i].Z));
                
                tmp.X = sequence[i].X;
                tmp.Y = sequence[i].Y;
                tmp.Z = sequence[i].Z;

                curDir = tmp - startPoint;

                if (!lineDir.IsCollinear(curDir, false))
                {
                    isLine = false;
                    break;
                }                
            }

            // Every point lies on the line through points 0 and 1, so the set is solved as a
            // segment.
            if (isLine)
            {
                return CalcOptOBBLine(octree, eps);
            }
            
            // Moves the triangle so its first vertex is at the origin; points0 keeps the offset so
            // it can be undone later.
            Point points0 = new Point(poly.GetPoint(0));
            poly.SetPoint(0, new Point(0, 0, 0));

            Point cur;
            for (int i = 1; i < poly.PointsCount; i++)
            {
                cur = poly.GetPoint(i);
                poly.SetPoint(i, new Point(cur.X - points0.X, cur.Y - points0.Y, cur.Z - points0.Z));
            }            

            // Находим матрицу преобразования.
            Point p = new Point();
            Octree octree2 = new Octree(octree.Eps, octree.Precision);

            // The matrix is built from polygon vertices 0 and 1 of the shifted triangle and
            // applied to every shifted point before it goes into octree2, which reuses the source
            // Eps and Precision.
            AMatrix transformMatrix = poly.CalculateMatrix(0, 1);            

            for (int i = 0; i < sequence.Count; i++)
            {
                // p is a separate point, so shifting it leaves sequence[i] unmodified.
                p.CopyFrom(sequence[i]);
                p.Xyz(p.X - points0.X, p.Y - points0.Y, p.Z - points0.Z);
                Point pnew = Common.TransformPoint(p, transformMatrix);                
                octree2.Insert(pnew);
            }

            // Only x and y of the 2D result are used; the box is lifted into the plane z = 0
            // before being mapped back.
            Geometry2D.OBoundingBox obb2 = octree2.CalcOptOBBxy(eps);

            // Аффинное преобразование ограничивающего прямоугольника в плоскости 0XY.
            Point vO = new Point(obb2.OriginAsVector.X, obb2.OriginAsVector.Y, 0);
            Point vX = new Point(obb2.Axis(0).X, obb2.Axis(0).Y, 0);
            Point vY = new Point(obb2.Axis(1).X, obb2.Axis(1).Y, 0);            

            // The transposed matrix maps back into the original frame; the origin is then shifted
            // by points0, while the two axes are directions and get no shift.
            AMatrix transformMatrixOBB2 = transformMatrix.T();

            p = Common.TransformPoint(vO, transformMatrixOBB2);
            bbOut.SetOrigin(p.X + points0.X, p.Y + points0.Y, p.Z + points0.Z);

            p = Common.TransformPoint(vX, transformMatrixOBB2);
            bbOut.Axis(0, p.X, p.Y, p.Z);

            p = Common.TransformPoint(vY, transformMatrixOBB2);
            bbOut.Axis(1, p.X, p.Y, p.Z);

            // A zero third axis gives a flat box.
            bbOut.Axis(2, 0, 0, 0);

            return bbOut;
        }

        /// <summary>
        /// Calculates exact OOBB for the line geometry of some octree.
        /// </summary>
        /// <param name="octree">Source octree.</param>
        /// <param name="eps">Some parameter.</param>                
        /// <returns>Exact OOBB for line geometry.</returns>
        public OBoundingBox CalcOptOBBLine(Octree octree, double eps)
        {
            OBoundingBox bbOut = new OBoundingBox();

            if (octree == null)
            {
                return bbOut;
            }
            List<Point> sequence = octree.AsList();

            // A single point gives a box of zero size at that point.
            if (sequence.Count == 1)
            {
                bbOut.SetOrigin(sequence[0].X, sequence[0].Y, sequence[0].Z);
                bbOut.Axis(0, 0, 0, 0);
                bbOut.Axis(1, 0, 0, 0);
                bbOut.Axis(2, 0, 0, 0);
                return bbOut;
            }
            
            Vector3 startPoint = new Vector3(sequence[0].X, sequence[0].Y, sequence[0].Z);
            Vector3 endPoint = new Vector3(sequence[1].X, sequence[1].Y, sequence[1].Z);
            Vector3 tmp = new Vector3();

            Vector3 lineDir = new Vector3(endPoint - startPoint);

            Vector3 curDir;
            // Grows the segment from point 0 to point 1: a point ahead of the start (positive
            // cosine) whose offset is longer than lineDir becomes the end, a point behind it
            // (negative cosine) becomes the new start, and a cosine of exactly zero changes
            // nothing. Example: (0,0,0), (1,0,0), (3,0,0), (−2,0,0) first moves the end to
            // (3,0,0), then the start to (−2,0,0), giving origin (−2,0,0) and axis (5,0,0).
            for (int i = 2; i < sequence.Count; i++)
            {
                tmp.X = sequence[i].X;
                tmp.Y = sequence[i].Y;
                tmp.Z = sequence[i].Z;
                curDir = tmp - startPoint;
                double cosAngl = lineDir.CosAngleBetween(curDir);

                // ГРАНИЦА СКООДИНИРОВАНА.
                if (cosAngl > 0)
                {
                    // Нужно увеличить линию.
                    if (curDir.Quantity > lineDir.Quantity)
                    {
                        endPoint.CopyFrom(tmp);
                        lineDir = endPoint - startPoint;
                    }
                }
                else if (cosAngl < 0)
                {
                    // Нужно увеличить линию.
                    startPoint.CopyFrom(tmp);
                    lineDir = endPoint - startPoint;
                }
            }

            // Axis 0 is the full segment vector, so its length is the extent of the set; the other
            // two axes are zero.
            bbOut.SetOrigin(startPoint.X, startPoint.Y, startPoint.Z);
            bbOut.Axis(0, lineDir.X, lineDir.Y, lineDir.Z);
            bbOut.Axis(1, 0, 0, 0);
            bbOut.Axis(2, 0, 0, 0);

            return bbOut;
        }
    }
}
