using System;
using System.Collections.Generic;
using System.Linq;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
	using Math = System.Math;
	/// <summary>
	/// Represents a triangle in three-dimensional space
	/// </summary>
	[Serializable]
	public class Triangle : GeometricElement, IPolygon
	{
		private Plane _plane = null;

		private Point[] _points = new Point[3];
		private bool? _isDegenerated = null;

		public Triangle() { }

		public Triangle(Point p1, Point p2, Point p3)
		{
			_points[0] = p1;
			_points[1] = p2;
			_points[2] = p3;
		}

		public Triangle(Vector3 v1, Vector3 v2, Vector3 v3)
		{
			_points[0] = new Point(v1.X, v1.Y, v1.Z);
			_points[1] = new Point(v2.X, v2.Y, v2.Z);
			_points[2] = new Point(v3.X, v3.Y, v3.Z);
		}

		public Vector3 Center
		{
			get
			{
				Vector3 x = _points[0].ToVector3();
				x += _points[1].ToVector3();
				x +=_points[2].ToVector3();

				x.X /= 3;
				x.Y /= 3;
				x.Z /= 3;
				return x;
			}
		}

		/// <summary>
		/// Gets the inner point of the triangle
		/// Point lies on Apollonius circle in the triangle
		/// </summary>
		/// <returns></returns>
		public Point GetInnerPoint()
		{
			Vector3 test1 = _points[0].ToVector3();
			Vector3 test2 = _points[1].ToVector3();
			Vector3 test3 = _points[2].ToVector3();
			// The point lies halfway from vertex 0 to the midpoint of the opposite side. For
			// (0,0,0), (2,0,0), (0,2,0) that gives (0.5,0.5,0), which is inside every
			// non-degenerate triangle.
			Vector3 testCenter = test2 + test3;
			testCenter = testCenter.Multiply_(0.5);
			Vector3 testResult = testCenter - test1;
			double len = testResult.Quantity;
			testResult.Normalize();
			test1 = testResult.Multiply_(len * 0.5) + test1;
			return new Point(test1.X, test1.Y, test1.Z);
		}

		public Point[] Points
		{
			get { return _points; }
		}

		public bool IsEqual(Triangle tr)
		{
			if (this == tr)
			{
				return true;
			}
			// idx marks which vertices of tr were matched. Their product is 1 only when every
			// vertex of tr was matched, so duplicate points cannot pass.
			int[] idx = { 0, 0, 0 };
			for (int i = 0; i < 3; i++)
			{
				Point curr = Points[i];
				bool match = false;
				for (int j = 0; j < 3; j++)
				{
					if (tr.Points[j].IsEqual(curr))
					{
						idx[j] = 1;
						match = true;
						break;
					}
				}
				if (!match)
				{
					return false;
				}
			}
			int val = idx[0] * idx[1] * idx[2];
			if (val != 0)
			{
				return true;
			}
			return false;
		}

		public bool IsIdentical(Triangle tr)
		{
			if (this == tr)
			{
				return true;
			}
			int[] idx = { 0, 0, 0 };
			for (int i = 0; i < 3; i++)
			{
				Point curr = Points[i];
				bool match = false;
				for (int j = 0; j < 3; j++)
				{
					// This compares references, unlike IsEqual, which compares coordinates through
					// Point.IsEqual.
					if (tr.Points[j] == curr)
					{
						idx[j] = 1;
						match = true;
						break;
					}
				}
				if (!match)
				{
					return false;
				}
			}
			int val = idx[0] * idx[1] * idx[2];
			if (val != 0)
			{
				return true;
			}
			return false;

		}

		public Point GetPoint(int index)
		{
			if (index >= 0 && index < 3)
			{
				return _points[index];
			}
			return null;
		}

		public T GetPoint<T>(int index) where T : Point
		{
			if (index >= 0 && index < 3)
			{
				return _points[index] as T;
			}
			return null;
		}

		public void SetPoint(int index, Point value)
		{
			if (index >= 0 && index < 3)
			{
				_points[index] = value;
				ResetGeometricInfo();
			}
		}

		public int PointsCount
		{
			get { return _points.Length; }
		}

		[Obsolete("This method is obsolete; Use property PointsCount instead!!")]
		public int CountPoints()
		{
			return _points.Length;
		}

		public Vector3 CalcNormal()
		{
			Vector3 v0 = new Vector3();
			Vector3 v1 = new Vector3();
			v0[0] = _points[1].X - _points[0].X;
			v0[1] = _points[1].Y - _points[0].Y;
			v0[2] = _points[1].Z - _points[0].Z;
			v1[0] = _points[2].X - _points[0].X;
			v1[1] = _points[2].Y - _points[0].Y;
			v1[2] = _points[2].Z - _points[0].Z;

			Vector3 system01 = v0.CrossProduct(v1);
			system01.Normalize();
			return system01;
		}

		/// <summary>
		/// Contains specified edge of triangle
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns>0=element does not contain points specified as input,
		/// i index of first terminal point of triangle's edge, leftmost in sign if second edge's point defines edge's direction</returns>
		public int ContainsEdgeWithDirection(Point p1, Point p2)
		{
			for (int i = 0; i < 3; i++)
			{
				if (_points[i] == p1)
				{
					if (_points[(i + 1) % 3] == p2)
					{
						// A positive return i+1 means p1 to p2 runs in vertex order from index i.
						// A negative return means the edge runs the other way, and encodes -(index
						// of p2) - 1.
						return i + 1;
					}
					else if (_points[(i + 2) % 3] == p2)
					{
						return -((i + 2) % 3) - 1;
					}
				}
			}
			return 0;
		}


		public void SwapPoints(int i, int j)
		{
			Point temp = _points[i];
			_points[i] = _points[j];
			_points[j] = temp;
			ResetGeometricInfo();
		}


		/// <summary>
		/// Returns the index of triangle's point if match found.
		/// </summary>
		/// <param name="p"></param>
		/// <returns>Index of the match found. Returns -1 if match not found with triangle's point index.</returns>
		public int PointIndex(Point p)
		{
			for (int i = 0; i < 3; i++)
			{
				if (_points[i] == p)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets triangles surface.
		/// <para>Based on sythesis of cross product of the triangle's vertices. </para>
		/// <para>Computed as: S = 1/2 * ||AB x AC||, where x denotes cross product and ||..|| triangles norm</para>
		/// </summary>
		public double Area()
		{
			return Area2() / 2D;
		}

		/// <summary>
		/// Gets triangles surface.
		/// <para>Based on sythesis of cross product of the triangle's vertices. </para>
		/// <para>Computed as: S = ||AB x AC||, where x denotes cross product and ||..|| triangles norm</para>
		/// </summary>
		/// <returns></returns>
		public double Area2()
		{
			Vector3 v0 = new Vector3();
			Vector3 v1 = new Vector3();
			v0[0] = _points[1].X - _points[0].X;
			v0[1] = _points[1].Y - _points[0].Y;
			v0[2] = _points[1].Z - _points[0].Z;
			v1[0] = _points[2].X - _points[0].X;
			v1[1] = _points[2].Y - _points[0].Y;
			v1[2] = _points[2].Z - _points[0].Z;

			Vector result = v0.CrossProduct(v1);
			return result.Quantity;
		}

		/// <summary>
		/// Says whether triangle is adjoined with another one
		/// </summary>
		/// <param name="triangleB">Triangle to compare against</param>
		/// <returns>Returns True if at least one of vertexes of triangle A is a vertex of triangle B.</returns>
		public bool IsAdjoined(Triangle triangleB)
		{
			if (triangleB == this)
			{
				return true;
			}
			for (int i = 0; i < 3; i++)
			{
				Point pa = GetPoint(i);
				for (int j = 0; j < 3; j++)
				{
					Point pb = triangleB.GetPoint(j);
					if (pb == pa)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Says whether triangles vertices all belong to a commone plane.
		/// Function returns True if all of triangle A's vertices lie on triangle B's plane.
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool IsCoplanar(Triangle triangleB, double eps)
		{
			if (triangleB == this)
			{
				return true;
			}
			Plane pl = GetPlane();
			for (int i = 0; i < 3; i++)
			{
				if (pl.Classify(triangleB.GetPoint(i).ToVector(), eps) != EPlaneClassification.planar)
				{
					return false;
				}
			}
			return true;
		}

		private static bool IsCoplanar(Triangle.VertexPlaneClassification vcA, Triangle.VertexPlaneClassification vcB)
		{
			if (vcA.C[0] == EPlaneClassification.planar && vcA.C[0] == vcA.C[1] && vcA.C[0] == vcA.C[2]
				&& vcB.C[0] == EPlaneClassification.planar && vcB.C[0] == vcB.C[1] && vcB.C[0] == vcB.C[2])
			{
				return true;
			}
			return false;
		}

		/// <summary>
		///  Classifies vertex points of triangle with respect to a plane
		/// </summary>
		/// <param name="plane"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public VertexPlaneClassification GetVertexClassification(Plane plane, double eps)
		{
			Triangle.VertexPlaneClassification vertexClassification = new VertexPlaneClassification();
			for (int i = 0; i < 3; i++)
			{
				vertexClassification.C[i] = plane.Classify(GetPoint(i).ToVector(), eps, out vertexClassification.D[i]);
			}
			return vertexClassification;
		}


		/// <summary>
		/// Identifies the triangle's points location relative to a commont plane
		/// </summary>
		/// <param name="tr"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public VertexTriangleClassification GetVertexClassification(Triangle tr, double eps)
		{
			VertexTriangleClassification vertexClassification = new VertexTriangleClassification();
			for (int i = 0; i < 3; i++)
			{
				vertexClassification.C[i] = tr.Classify(GetPoint(i).ToVector3(), eps, out vertexClassification.Idx[i]);
			}
			return vertexClassification;
		}

		/// <summary>
		/// Says where point is located with respect to triangle. Point cannot lay in the triangle plane
		/// </summary>
		/// <param name="vp"></param>
		/// <param name="eps"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		private EShapeClassification Classify(Vector3 vp, double eps, out int idx)
		{
			// Classify assumes vp is in the triangle's plane and never returns inside. Idx holds a
			// vertex index for onVertex, or the start vertex of the edge for onEdge.
			idx = -1;
			int ret_idx = IsOnVertex(vp, eps);
			if (ret_idx >= 0)
			{
				idx = ret_idx;
				return EShapeClassification.onVertex;
			}
			for (int i = 0; i < 3; i++)
			{
				Point p1 = GetPoint(i);
				Point p2 = GetPoint((i + 1) % 3);
				if (Common.IsOnLineSegment(p1, p2, vp, eps, false))
				{
					// A point found on two edges is at their shared vertex. Edges 0 and 2 share
					// vertex 0, so idx stays 0 there; otherwise the later edge index i is the
					// shared vertex.
					if (idx >= 0)
					{
						if (idx != 0 || i != 2)
						{
							idx = i;
						}
						return EShapeClassification.onVertex;
					}
					else
					{
						idx = i;
					}
				}
			}
			if (idx >= 0)
			{
				return EShapeClassification.onEdge;
			}
			return EShapeClassification.none;
		}

		/// <summary>
		/// Says whether triangle contacts with another one
		/// Triangle contacts triangle if at least one of its pooints A1, A2, A3 is located on the plane of a triangle B 
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool ContactsTriangle(Triangle triangleB, double eps)
		{
			Triangle triangleA = this;
			Plane planeA = triangleA.GetPlane();
			Plane planeB = triangleB.GetPlane();

			Triangle.VertexPlaneClassification vcA = triangleA.GetVertexClassification(planeB, eps);
			Triangle.VertexPlaneClassification vcB = triangleB.GetVertexClassification(planeA, eps);
			if (triangleB.ContactsPlane(vcB) || triangleA.ContactsPlane(vcA))
			{
				if (triangleA.Overlaps(triangleB, eps))
				{
					return true;
				}
			}
			return false;
		}


		public bool ContactsPlane(VertexPlaneClassification cv)
		{
			// Contact means all three vertices lie on the plane, two do, or exactly one does while
			// the other two lie on the same side.
			if (cv.C[0] == cv.C[1] && cv.C[0] == cv.C[2])
			{
				if (cv.C[0] == EPlaneClassification.planar)
				{
					return true;
				}
			}
			else
			{
				for (int i = 0; i < 3; i++)
				{
					if (cv.C[i] == cv.C[(i + 1) % 3] && cv.C[i] == EPlaneClassification.planar)
					{
						return true;
					}
					else if (cv.C[i] == cv.C[(i + 1) % 3] && cv.C[(i + 2) % 3] == EPlaneClassification.planar)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Says whether tested point is exactly on a vertex.
		/// </summary>
		/// <param name="vp"></param>
		/// <param name="eps"></param>
		/// <returns>0 based index of vertex point. If there is no match -1 is returned</returns>
		public int IsOnVertex(Point vp, double eps)
		{
			for (int i = 0; i < 3; i++)
			{
				Point p = GetPoint(i);
				if (vp.IsEqual(p, eps))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Says whether tested point is exactly on a vertex.
		/// </summary>
		/// <param name="vp"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public int IsOnVertex(Vector vp, double eps)
		{
			for (int i = 0; i < 3; i++)
			{
				Vector p = GetPoint(i).ToVector();
				if (vp.IsEqual(p, eps))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Says whether tested point lies on a vertex or an edge of triangle.
		/// If by some reason vp does not belong to trian's plane then this is an agnostic algorithm.
		/// </summary>
		/// <param name="vp"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public EShapeClassification IsOnEdge(Vector vp, double eps)
		{
			if (IsOnVertex(vp, eps) >= 0)
			{
				return EShapeClassification.onVertex;
			}
			for (int i = 0; i < 3; i++)
			{
				Point p1 = GetPoint(i);
				Point p2 = GetPoint((i + 1) % 3);
				if (Common.IsOnLineSegment(p1, p2, vp, eps, false))
				{
					return EShapeClassification.onEdge;
				}
			}
			return EShapeClassification.none;
		}


		/// <summary>
		/// Says whether point is located inside of a triangle and returns appropriate value
		/// </summary>
		/// <param name="vp"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public EShapeClassification IsInside(Vector3 vp, double eps)
		{
			// Negative eps uses its absolute value as the tolerance, but then treats points on the
			// boundary as outside.
			double e = Math.Abs(eps);
			Plane plane = GetPlane();
			EPlaneClassification pc = plane.Classify(vp, e);
			if (pc != EPlaneClassification.planar)
			{
				return EShapeClassification.outside;
			}
			// The bounding box is only used as a prefilter when it has already been built; it is
			// not built here.
			if (this.BoundingBox != null)
			{
				if ((this.BoundingBox.IsInside(vp, e) == false))
				{
					return EShapeClassification.outside;
				}
			}
			EShapeClassification onEdge = IsOnEdge(vp, e);
			if (onEdge != EShapeClassification.none)
			{
				if (eps < 0.0)
				{
					onEdge = EShapeClassification.outside;
				}
				return onEdge;
			}
			Vector3 N = plane.N;
			// t is the signed distance from vp to the plane. It was already checked as planar
			// above, so this mainly projects vp onto the plane.
			double t = plane.D - plane.N.DotProduct(vp);
			if (Math.Abs(t) < e)
			{
				Vector3 test = new Vector3();
				test.CopyFrom(vp + plane.N * t);
				Vector3 test_0 = new Vector3();
				Vector3 test_1 = new Vector3();
				for (int i = 0; i < 3; i++)
				{
					test_0.CopyFrom(GetPoint((i + 0) % 3).ToVector());
					test_1.CopyFrom(GetPoint((i + 1) % 3).ToVector());
					Vector3 v10 = test - test_0;
					Vector3 v11 = test_1 - test_0;
					Vector3 system0 = v11.CrossProduct(v10);
					system0.Normalize();
					// For a point inside, each edge-to-point cross product points the same way as
					// the triangle normal. Any component differing by more than Eps.Point means
					// the point lies beyond that edge.
					if (Math.Abs(system0[0] - N[0]) > Eps.Point ||
						Math.Abs(system0[1] - N[1]) > Eps.Point ||
						Math.Abs(system0[2] - N[2]) > Eps.Point)
					{
						return EShapeClassification.outside;
					}
				}
				return EShapeClassification.inside;
			}
			return EShapeClassification.outside;
		}

		/// <summary>
		/// Says whether this contains another one
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool Encloses(Triangle triangleB, double eps)
		{
			EShapeClassification relation = EShapeClassification.outside; ;
			Vector3 p;
			for (int i = 0; i < 3; i++)
			{
				p = triangleB.GetPoint(i).ToVector3();
				relation = IsInside(p, eps);
				if (relation == EShapeClassification.outside || relation == EShapeClassification.none)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Says whether points of triangleB are outside or inside of triangle this
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool Overlaps(Triangle triangleB, double eps)
		{
			Vector3 p;
			EShapeClassification relation = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = GetPoint(i).ToVector3();
				relation = triangleB.IsInside(p, eps);
				if (relation != EShapeClassification.outside)
				{
					return true;
				}
			}
			// The vertices alone miss a triangle that covers the other's interior without a vertex
			// inside it, so an inner point is also tested.
			relation = triangleB.IsInside(GetInnerPoint().ToVector3(), eps);
			if (relation != EShapeClassification.outside)
			{
				return true;
			}
			EShapeClassification relation2 = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = triangleB.GetPoint(i).ToVector3();
				relation2 = IsInside(p, eps);
				if (relation2 != EShapeClassification.outside)
				{
					return true;
				}
			}
			relation2 = IsInside(triangleB.GetInnerPoint().ToVector3(), eps);
			if (relation2 != EShapeClassification.outside)
			{
				return true;
			}

			// The last case is edges crossing at interior points while no vertex or inner point
			// lies inside the other triangle.
			for (int i = 0; i < 3; i++)
			{
				Line e1 = new Line(GetPoint(i), GetPoint((i + 1) % 3));
				for (int j = 0; j < 3; j++)
				{
					Line e2 = new Line(triangleB.GetPoint(j), triangleB.GetPoint((j + 1) % 3));
					int relation3;
					Point p3D = e1.Intersects(e2, eps, out relation3);
					if (p3D != null && !p3D.IsEqual(e1.PointA, eps) && !p3D.IsEqual(e1.PointB, eps)
						&& !p3D.IsEqual(e2.PointA, eps) && !p3D.IsEqual(e2.PointB, eps))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// This method checks two events: 
		/// a) whather there is intersection between edge of triangleA with edge of triangleB and
		/// b) whether point of triangleA (respectively triangleB) 
		/// locaes inside of another one [Point Against Triangle Test]
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool Intersects(Triangle triangleB, double eps)
		{
			double e = Math.Abs(eps);

			Triangle.VertexTriangleClassification evA = GetVertexClassification(triangleB, e);
			Triangle.VertexTriangleClassification evB = triangleB.GetVertexClassification(this, e);

			if (evA.OnVertexCount == 3)
			{
				return true;
			}
			else if (evA.OnEdgeCount == 3)
			{
				// All three vertices on edges of B but not all on one edge means A spans B's
				// boundary. That counts as an intersection.
				if (evA.Idx[0] != evA.Idx[1] || evA.Idx[0] != evA.Idx[2] || evA.Idx[1] != evA.Idx[2])
				{
					return true;
				}
			}

			if (evB.OnVertexCount == 3)
			{
				return true;
			}
			else if (evB.OnEdgeCount == 3)
			{
				if (evB.Idx[0] != evB.Idx[1] || evB.Idx[0] != evB.Idx[2] || evB.Idx[1] != evB.Idx[2])
				{
					return true;
				}
			}

			Vector3 p;
			EShapeClassification relation = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = GetPoint(i).ToVector3();
				relation = triangleB.IsInside(p, eps);
				if (relation == EShapeClassification.inside)
				{
					return true;
				}
			}
			relation = triangleB.IsInside(GetInnerPoint().ToVector3(), eps);
			if (relation == EShapeClassification.inside)
			{
				return true;
			}

			EShapeClassification relation2 = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = triangleB.GetPoint(i).ToVector3();
				relation2 = IsInside(p, eps);
				if (relation2 == EShapeClassification.inside)
				{
					return true;
				}
			}
			relation2 = IsInside(triangleB.GetInnerPoint().ToVector3(), eps);
			if (relation2 == EShapeClassification.inside)
			{
				return true;
			}

			EShapeClassification res = OverlapsByIntersectingEdges(triangleB, eps, evA, evB);
			if (res == EShapeClassification.inside)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks whether there is overlap between two triangles.
		/// Triangles overlap if some of the edges intersect inside of another one.
		/// 
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public EShapeClassification OverlapsOrIntersects(Triangle triangleB, double eps)
		{
			double e = Math.Abs(eps);

			VertexTriangleClassification evA = GetVertexClassification(triangleB, e);
			VertexTriangleClassification evB = triangleB.GetVertexClassification(this, e);
			// Two vertices of A on the same vertex of B means the classification collapsed two
			// points onto one, which shows degenerate input. The result is none.
			if (evA.OnVertexCount > 1)
			{
				for (int i = 0; i < 3; i++)
				{
					if (evA.C[i] == EShapeClassification.onVertex
						&& evA.C[i] == evA.C[(i + 1) % 3] && evA.Idx[i] == evA.Idx[(i + 1) % 3])
					{
						return EShapeClassification.none;
					}
				}
			}

			if (evB.OnVertexCount > 1)
			{
				for (int i = 0; i < 3; i++)
				{
					if (evB.C[i] == EShapeClassification.onVertex
						&& evB.C[i] == evB.C[(i + 1) % 3] && evB.Idx[i] == evB.Idx[(i + 1) % 3])
					{
						return EShapeClassification.none;
					}
				}
			}

			// All three of A's vertices on B's vertices means the triangles coincide, so the
			// result is inside. When all three lie on edges, they count as inside only if they are
			// not all on the same edge.
			if (evA.OnVertexCount == 3)
			{
				return EShapeClassification.inside;
			}
			else if (evA.OnEdgeCount == 3)
			{
				if (evA.Idx[0] != evA.Idx[1] || evA.Idx[0] != evA.Idx[2] || evA.Idx[1] != evA.Idx[2])
				{
					return EShapeClassification.inside;
				}
			}

			if (evB.OnVertexCount == 3)
			{
				return EShapeClassification.inside;
			}
			else if (evB.OnEdgeCount == 3)
			{
				if (evB.Idx[0] != evB.Idx[1] || evB.Idx[0] != evB.Idx[2] || evB.Idx[1] != evB.Idx[2])
				{
					return EShapeClassification.inside;
				}
			}

			// temp keeps the last boundary classification (onVertex or onEdge) in case no stronger
			// inside result is found later.
			EShapeClassification temp = EShapeClassification.outside;
			Vector3 p;
			EShapeClassification relation = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = GetPoint(i).ToVector3();
				relation = triangleB.IsInside(p, eps);
				if (relation == EShapeClassification.inside)
				{
					return relation;
				}
				else if (relation != EShapeClassification.outside)
				{
					temp = relation;
				}
			}
			relation = triangleB.IsInside(GetInnerPoint().ToVector3(), eps);
			if (relation == EShapeClassification.inside)
			{
				return relation;
			}
			else if (relation != EShapeClassification.outside)
			{
				temp = relation;
			}

			EShapeClassification relation2 = EShapeClassification.outside;
			for (int i = 0; i < 3; i++)
			{
				p = triangleB.GetPoint(i).ToVector3();
				relation2 = IsInside(p, eps);
				if (relation2 == EShapeClassification.inside)
				{
					return relation2;
				}
				else if (relation2 != EShapeClassification.outside)
				{
					temp = relation2;
				}
			}
			relation2 = IsInside(triangleB.GetInnerPoint().ToVector3(), eps);
			if (relation2 == EShapeClassification.inside)
			{
				return relation2;
			}
			else if (relation2 != EShapeClassification.outside)
			{
				temp = relation2;
			}

			// The box test comes after the point tests, because those tests can already decide the
			// result.
			if (!BoundingBoxesIntersect(triangleB, eps))
			{
				return EShapeClassification.outside;
			}

			relation2 = OverlapsByIntersectingEdges(triangleB, eps, evA, evB);
			if (relation2 == EShapeClassification.inside || relation2 == EShapeClassification.onEdge)
			{
				return relation2;
			}
			return temp;
		}


		/// <summary>
		/// Checks whether any of triangles edges is intersected by edges of triangle B.
		/// However, triangles are not intersected only if one (either onVertex or onEdge) vertex is the intersection point.
		/// If any of edges of A is intersected on onVertex or onEdge by edge of B method returns onEdge. If all intersections are 
		/// onVertex method returns onVertex.
		/// If all edges are intersected each on its in plane point only method returns inside.
		/// In some cases triangles may not have any common interior point
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="eps"></param>
		/// <param name="vcA"></param>
		/// <param name="vcB"></param>
		private EShapeClassification OverlapsByIntersectingEdges(Triangle triangleB, double eps, Triangle.VertexTriangleClassification vcA, Triangle.VertexTriangleClassification vcB)
		{
			// First check whether triangles have one or two common edges and opposite normals
			if (eps < 0)
			{
				if (Common.AreOppositeOnCommonEdge(this, triangleB, eps, vcA, vcB))
				{
					return EShapeClassification.none;
				}
				else if ((vcA.OnVertexCount == 2) && (vcB.OnVertexCount == 2))
				{
					return EShapeClassification.inside;
				}
			}

			// Negative eps selects the strict mode, but the bounding-box prefilter still needs a
			// positive tolerance, so it uses Eps.Point.
			double e = eps < 0 ? Eps.Point : eps;
			int edgeIntersectionCount = 0;
			int properIntersectionCount = 0;
			List<int> nonAppliedIntersections = new List<int>();
			for (int i = 0; i < 3; i++)
			{
				Line e1 = new Line(GetPoint(i), GetPoint((i + 1) % 3));
				for (int j = 0; j < 3; j++)
				{
					Line e2 = new Line(triangleB.GetPoint(j), triangleB.GetPoint((j + 1) % 3));
					if (e1.BoundingBoxesIntersect(e2, e))
					{
						int edgeConfiguration;
						Point p3D = e1.Intersects(e2, eps, out edgeConfiguration);
						if (p3D == null)
						{
							// A null point with configuration -1 is counted once per edge j of B.
							// Two such counts make the result inside.
							if (edgeConfiguration == -1 && !nonAppliedIntersections.Contains(j))
							{
								nonAppliedIntersections.Add(j);
								edgeIntersectionCount++;
								break;
							}
							continue;
						}
						else
						{
							// A crossing is proper only if it lies away from all four segment
							// ends. Crossings at end points are handled through vertex
							// classification instead.
							bool properIntersection = !p3D.IsEqual(e1.PointA, eps) && !p3D.IsEqual(e1.PointB, eps)
								   && !p3D.IsEqual(e2.PointA, eps) && !p3D.IsEqual(e2.PointB, eps);
							if (properIntersection)
							{
								properIntersectionCount++;
								// In strict mode one proper crossing is enough for inside;
								// otherwise two are needed, because one crossing can come from
								// mere edge contact.
								if ((properIntersectionCount >= 1 && eps < 0.0)
									|| (properIntersectionCount > 1 && eps >= 0))
								{
									return EShapeClassification.inside;
								}
							}
						}
					}
				}
				if (edgeIntersectionCount >= 2)
				{
					return EShapeClassification.inside;
				}
			}
			// Edge contacts without proper crossings give onEdge only in non-negative mode; in
			// strict mode they give none.
			if (edgeIntersectionCount > 0 && eps >= 0)
			{
				return EShapeClassification.onEdge;
			}
			return EShapeClassification.none;
		}

		/// <summary>
		/// Gets the intersection point between line and a triangle element.
		/// eps &lt; 0	all intersection points except from those that are on the edge of triangle are taken into account
		/// eps = 0	all intersection points are taken into account (from those that are on the edge of triangle as well)
		/// eps &gt; 0	all intersection points within eps extended boundary box are taken into account (from those that lie on the edge of triangle as well)
		/// </summary>
		/// <param name="line"></param>
		/// <param name="eps"></param>
		/// <param name="intersectionPoint"></param>
		/// <returns></returns>
		public EShapeClassification Intersects(Line line, double eps, out Vector3 intersectionPoint)
		{
			intersectionPoint = null;
			Plane triPlane = GetPlane();
			Vector3 ip = triPlane.Intersection(line, eps);
			if (ip == null)
			{
				return EShapeClassification.none;
			}
			EShapeClassification res = IsInside(ip, eps);
			switch (res)
			{
				case EShapeClassification.none:
				case EShapeClassification.outside:
					break;
				default:
					{
						intersectionPoint = ip;
					}
					break;
			}
			return res;
		}


		public EIntersectionResult IntersectsOrContacts(Triangle triangleB, double epsContact, double epsIntersection, bool contactsOnly, bool ignoreContactOnEdges)
		{
			EDirectionClassification? dc = null;
			// epsIntersection is not passed on; only epsContact is used.
			return IntersectsOrContacts(triangleB, epsContact, contactsOnly, ignoreContactOnEdges, ref dc);
		}

		public EIntersectionResult IntersectsOrContacts(Triangle triangleB, double epsContact, bool contactsOnly, bool ignoreContactOnEdges, ref EDirectionClassification? dc)
		{
			EIntersectionResult res = EIntersectionResult.None;
			if (this.BoundingBox == null)
			{
				UpdateBoundingbox();
			}
			if (triangleB.BoundingBox == null)
			{
				triangleB.UpdateBoundingbox();
			}
			if (!BoundingBoxesIntersect(triangleB, epsContact))
			{
				return res;
			}

			// A negated epsContact is passed to Common.IntersectsPlane below; negative eps
			// throughout this class means boundary hits are excluded.
			double eps = -epsContact;

			Triangle triangleA = this;
			Plane planeA = triangleA.GetPlane();
			// A degenerate triangle has a null normal and so no plane; such pairs report None.
			if (planeA.N.IsNullVector())
			{
				return res;
			}
			Plane planeB = triangleB.GetPlane();
			if (planeB.N.IsNullVector())
			{
				return res;
			}

			Triangle.VertexPlaneClassification vcA = triangleA.GetVertexClassification(planeB, epsContact);
			Triangle.VertexPlaneClassification vcB = triangleB.GetVertexClassification(planeA, epsContact);
			// Check whether there contact between triangles or intersection
			if (triangleB.ContactsPlane(vcB) || triangleA.ContactsPlane(vcA))
			{
				return Contacts(triangleB, epsContact, vcA, vcB, ignoreContactOnEdges, !contactsOnly, ref dc);
			}
			else if (contactsOnly)
			{
				return res;
			}

			// Check for intersection
			if (Common.IntersectsPlane(vcB, eps) && Common.IntersectsPlane(vcA, eps))
			{
				// Intersection
				Vector3 dirL = planeA.N.CrossProduct(planeB.N);
				dirL.Normalize();

				double minA;
				double maxA;
				Vector pointA;
				triangleA.IntersectionInterval(dirL, vcA, out minA, out maxA, out pointA);
				double minB;
				double maxB;
				Vector pointB;
				triangleB.IntersectionInterval(dirL, vcB, out minB, out maxB, out pointB);

				// If the intervals on the line of intersection overlap by no more than epsContact,
				// the planes cross but the triangles do not.
				if (maxB - minA <= epsContact || maxA - minB <= epsContact)
				{
					res |= EIntersectionResult.None;
				}
				else
				{
					bool reject = false;
					// The loop discards crossings whose line runs along an edge that contains
					// pointA, since then the triangles only graze along that edge. The same i0 and
					// i1 are used for both triangles, and pointA, not pointB, is tested against
					// triangleB's edge.
					for (int i = 0; i < 3; i++)
					{
						int i0 = i;
						int i1 = (i + 1) % 3;
						Vector3 direction = (triangleA.GetPoint(i1) - triangleA.GetPoint(i0)).ToVector3();
						direction.Normalize();
						if (direction.IsCollinear(dirL, true))
						{
							reject = Common.IsOnLineSegment(triangleA.GetPoint(i1), triangleA.GetPoint(i0), pointA, epsContact, false);
							if (reject) break;
						}
						direction = (triangleB.GetPoint(i1) - triangleB.GetPoint(i0)).ToVector3();
						direction.Normalize();
						if (direction.IsCollinear(dirL, true))
						{
							reject = Common.IsOnLineSegment(triangleB.GetPoint(i1), triangleB.GetPoint(i0), pointA, epsContact, false);
							if (reject) break;
						}
					}
					if (reject)
					{
						res |= EIntersectionResult.None;
					}
					else
					{
						res |= EIntersectionResult.Intersection;
					}
				}
			}
			return res;
		}

		public void CheckForContactWithParallelNormals(Triangle triangleB, double epsContact, ref EDirectionClassification? dc)
		{
			Triangle triangleA = this;
			Plane planeA = triangleA.GetPlane();
			Plane planeB = triangleB.GetPlane();

			Triangle.VertexPlaneClassification vcA = triangleA.GetVertexClassification(planeB, epsContact);
			Triangle.VertexPlaneClassification vcB = triangleB.GetVertexClassification(planeA, epsContact);
			// Check whether there contact between triangles or intersection
			if (triangleB.ContactsPlane(vcB) || triangleA.ContactsPlane(vcA))
			{
				Contacts(triangleB, epsContact, vcA, vcB, true, true, ref dc);
			}
		}

		/// <summary>
		/// Checks whether two triangles generate a contact
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="epsContact"></param>
		/// <param name="vcA"></param>
		/// <param name="vcB"></param>
		/// <param name="ignoreContactOnEdges"></param>
		/// <param name="doClassification"></param>
		/// <returns></returns>
		private EIntersectionResult Contacts(Triangle triangleB, double epsContact, Triangle.VertexPlaneClassification vcA, Triangle.VertexPlaneClassification vcB, bool ignoreContactOnEdges, bool doClassification, ref EDirectionClassification? dc)
		{

			// With ignoreContactOnEdges, a positive eps is turned negative so that touching on
			// edges does not count. Its size is capped at this value, so eps = 1e-3 becomes -15e-5
			// and eps = 1e-5 becomes -1e-5.
			double ignoreCorrection = 15e-5;
			EIntersectionResult res = EIntersectionResult.None;
			Triangle triangleA = this;
			double eps = epsContact;

			// The planes count as parallel when one triangle lies wholly in the other's plane.
			// Otherwise they count as parallel when a vertex lies on the other plane and the two
			// normals are collinear.
			bool parallelNormals = vcA.IsInPlane() || vcB.IsInPlane();
			if (!parallelNormals)
			{
				parallelNormals = (vcA.HasVertexInPlane() || vcB.HasVertexInPlane()) && GetPlane().N.IsCollinear(triangleB.GetPlane().N, true);
			}
			if (ignoreContactOnEdges)
			{
				if (eps > 0.0)
				{
					if (eps > ignoreCorrection)
					{
						eps = -ignoreCorrection;
					}
					else
					{
						eps = -eps;
					}
				}
				// When edge contacts are ignored, only parallel-plane pairs can produce a contact.
				if (!parallelNormals)
				{
					return res;
				}
			}

			// Once dc reports opposed, or when it was passed in as null, classification is
			// switched off and the simpler Overlaps test runs instead.
			if (dc != null && dc != EDirectionClassification.opposed)
			{
				doClassification = doClassification && parallelNormals;
			}
			else
			{
				doClassification = false;
			}

			if (doClassification)
			{
				EShapeClassification overlap = triangleA.OverlapsOrIntersects(triangleB, eps);
				if (overlap == EShapeClassification.inside ||
					overlap != EShapeClassification.outside && overlap != EShapeClassification.none)
				{
					// In the classified path, Contact is reported only when the normals face each
					// other (negative dot product).
					if (triangleA.GetPlane().N.DotProduct(triangleB.GetPlane().N) < 0)
					{
						res = EIntersectionResult.Contact;
					}
					if (overlap == EShapeClassification.inside)
					{
						EDirectionClassification? ddc = triangleA.GetPlane().ClassifyDirection(triangleB.GetPlane());
						if (ddc == EDirectionClassification.parallel)
						{
							// An opposed result already stored in dc is never replaced by
							// parallel.
							if (dc != EDirectionClassification.opposed || dc == null)
							{
								dc = ddc;
							}
						}
						else if (ddc == EDirectionClassification.opposed)
						{
							dc = ddc;
						}
					}
				}
			}
			else
			{
				if (triangleA.Overlaps(triangleB, eps))
				{
					res = EIntersectionResult.Contact;
				}
			}
			return res;
		}

		public Vector[] IntersectionPoints(Triangle triangleB, double eps, bool ignorePointsOnEdge)
		{
			double e = Math.Abs(eps);
			List<Vector> intersectionPoints = new List<Vector>();

			if (!ignorePointsOnEdge)
			{
				EShapeClassification relation = EShapeClassification.outside;
				Vector3 p;
				for (int i = 0; i < 3; i++)
				{
					p = GetPoint(i).ToVector3();
					relation = triangleB.IsInside(p, eps);
					if (relation == EShapeClassification.onVertex ||
						relation == EShapeClassification.onEdge)
					{
						intersectionPoints.Add(p);
					}
				}
				EShapeClassification relation2 = EShapeClassification.outside;
				for (int i = 0; i < 3; i++)
				{
					p = triangleB.GetPoint(i).ToVector3();
					relation2 = IsInside(p, eps);
					if (relation2 == EShapeClassification.onEdge)
					{
						intersectionPoints.Add(p);
					}
				}
			}

			// Edge crossings are searched only while fewer than three points were found.
			if (intersectionPoints.Count < 3)
			{
				for (int i = 0; i < 3; i++)
				{
					Line e1 = new Line(GetPoint(i), GetPoint((i + 1) % 3));
					for (int j = 0; j < 3; j++)
					{
						Line e2 = new Line(triangleB.GetPoint(j), triangleB.GetPoint((j + 1) % 3));
						int relation2;
						Point p3D = e1.Intersects(e2, eps, out relation2);
						if (p3D != null && !p3D.IsEqual(e1.PointA, e) && !p3D.IsEqual(e1.PointB, e)
							&& !p3D.IsEqual(e2.PointA, e) && !p3D.IsEqual(e2.PointB, e))
						{
							Vector p = p3D.ToVector3();
							// Duplicates within e are dropped; the loop keeps going after a match,
							// but p stays null.
							foreach (Vector v in intersectionPoints)
							{
								if (v.IsEqual(p, e))
								{
									p = null;
								}
							}
							if (p != null)
							{
								intersectionPoints.Add(p);
							}
						}
					}
				}
			}
			// Returns null, not an empty array, when no points are found.
			if (intersectionPoints.Count > 0)
			{
				return intersectionPoints.ToArray();
			}
			return null;
		}


		/// <summary>
		/// Returns the points on the intersection line. From those two points the first one is local minima.
		/// </summary>
		/// <param name="triangleB"></param>
		/// <param name="epsIntersection"></param>
		/// <returns></returns>
		public Vector[] IntersectionPoints(Triangle triangleB, double epsIntersection)
		{
			double e = Math.Abs(epsIntersection);
			Triangle triangleA = this;
			Plane planeA = triangleA.GetPlane();
			Plane planeB = triangleB.GetPlane();

			if (!triangleA.BoundingBoxesIntersect(triangleB, epsIntersection))
			{
				return null;
			}

			Triangle.VertexPlaneClassification vcA = triangleA.GetVertexClassification(planeB, e);
			Triangle.VertexPlaneClassification vcB = triangleB.GetVertexClassification(planeA, e);
			// Check whether there contact between triangles or intersection
			if (triangleB.ContactsPlane(vcB) || triangleA.ContactsPlane(vcA))
			{
				return null;
			}
			// Check for intersection
			if (Common.IntersectsPlane(vcB, epsIntersection) && Common.IntersectsPlane(vcA, epsIntersection))
			{
				// Intersection
				Vector3 dirL = planeA.N.CrossProduct(planeB.N);
				dirL.Normalize();

				double minA;
				double maxA;
				Vector pointA;
				triangleA.IntersectionInterval(dirL, vcA, out minA, out maxA, out pointA);
				double minB;
				double maxB;
				Vector pointB;
				triangleB.IntersectionInterval(dirL, vcB, out minB, out maxB, out pointB);

				// The two intersection intervals on the common line must overlap with positive
				// length; meeting at a single point does not count.
				if (maxA <= minB || minA >= maxB)
				{
					return null;
				}
				else if (pointA == null)
				{
					return null;
				}

				double min = minA > minB ? minA : minB;
				double max = maxA < maxB ? maxA : maxB;
				// dp is the projection of pointA onto dirL. Shifting pointA by (min - dp) and (max
				// - dp) along dirL moves it to the ends of the shared interval.
				double dp = dirL.DotProduct(pointA);
				// The first point always has the smaller projection on dirL.
				return new Vector[2] { pointA + dirL * (min - dp), pointA + dirL * (max - dp) };
			}
			return null;
		}



		/// <summary>
		/// Removes a 3d plane from the memory. Creates new one on first demand.
		/// </summary>
		public void ClearPlane()
		{
			_plane = null;
		}

		/// <summary>
		/// Updates the drawing plane not chnaging its shape. Calculates new normal and plane coefficients. 
		/// </summary>
		public void UpdatePlane()
		{
			if (_plane == null)
			{
				// The null check happens outside the lock, so two threads can both build the
				// plane. They build equal values, and the last write wins.
				lock (this)
				{
					_plane = new Plane(_points[0], CalcNormal());
				}
			}
		}

		/// <summary>
		/// Gets a plane of a triangle
		/// </summary>
		/// <returns></returns>
		public Plane GetPlane()
		{
			UpdatePlane();
			return _plane;
		}

		public override void UpdateBoundingbox()
		{
			int i;
			if (_boundingbox == null)
			{
				lock (this)
				{
					_boundingbox = new BoundingBox();
					for (i = 0; i < 3; i++)
					{
						_boundingbox.Add(_points[i]);
					}
				}
			}
		}

		/// <summary>
		/// Whether bounding boxes of triangles intersect
		/// </summary>
		/// <param name="tB"></param>
		/// <param name="eps"></param>
		/// <returns></returns>
		public bool BoundingBoxesIntersect(Triangle tB, double eps)
		{
			if (this.BoundingBox == null)
			{
				UpdateBoundingbox();
			}
			if (tB.BoundingBox == null)
			{
				tB.UpdateBoundingbox();
			}
			// For non-negative eps the library box test is used. For negative eps, any axis the
			// normal is collinear with is skipped, because a flat triangle's box has zero extent
			// along that axis.
			if (eps >= 0)
			{
				return this.BoundingBox.CheckIntersection(tB.BoundingBox, eps);
			}
			else
			{
				BoundingBox boxB = tB.BoundingBox;
				BoundingBox boxA = this.BoundingBox;

				Plane plane = GetPlane();
				bool isCollinearTox = plane.N.IsCollinearToX(true);
				bool isCollinearToy = plane.N.IsCollinearToY(true);
				bool isCollinearToz = plane.N.IsCollinearToZ(true);

				// With negative eps, minB - eps lies above minB, so boxes that only touch still
				// count as intersecting, within |eps|.
				if (!isCollinearTox && boxA.maxX < boxB.minX - eps) return false;
				if (!isCollinearToy && boxA.maxY < boxB.minY - eps) return false;
				if (!isCollinearToz && boxA.maxZ < boxB.minZ - eps) return false;

				if (!isCollinearTox && boxA.minX > boxB.maxX + eps) return false;
				if (!isCollinearToy && boxA.minY > boxB.maxY + eps) return false;
				if (!isCollinearToz && boxA.minZ > boxB.maxZ + eps) return false;

				return true;
			}
		}

		public void ResetGeometricInfo()
		{
			// Every cached quantity that depends on the vertices must be cleared together here;
			// otherwise the plane, box or degenerate flag would describe the old points.
			_boundingbox = null; _plane = null; _isDegenerated = null;
		}

		public void ClearBoundingBox()
		{
			_boundingbox = null;
		}

		public double CalcAngleBetween(Triangle tri)
		{
			Vector3 normal = CalcNormal();
			Vector3 triNormal = tri.CalcNormal();
			return normal.AngleBetween(triNormal);
		}

		public bool SharesEdgeWith(Triangle tri)
		{
			for (int i = 0; i < 3; ++i)
			{
				if (ContainsEdge(tri._points[i], tri._points[(i + 1) % 3])) return true;
			}

			return false;
		}

		public bool ContainsEdge(Point p1, Point p2)
		{
			for (int i = 0; i < 3; ++i)
			{
				if (_points[i] == p1 && _points[(i + 1) % 3] == p2) return true;
			}

			return false;
		}

		public bool HasDegeneratedEdges()
		{
			int idx = -1;
			for (int i = 0; i < 3; i++)
			{
				if (_points[i] == _points[(i + 1) % 3])
				{
					idx = i;
					break;
				}
			}
			if (idx >= 0)
			{
				return true;
			}
			return false;

		}

		/// <summary>
		/// Determines whether triangle is degenerated
		/// </summary>
		/// <returns></returns>
		public bool IsDegenerated()
		{
			// The result is cached in _isDegenerated. SetPoint, SwapPoints and ResetGeometricInfo
			// clear it, but writing into the array returned by Points leaves it stale.
			if (_isDegenerated == null)
			{
				_isDegenerated = false;
				Point a = _points[0];
				Point b = _points[1];
				Point c = _points[2];
				Vector3 ab = new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
				Vector3 ac = new Vector3(c.X - a.X, c.Y - a.Y, c.Z - a.Z);
				ab.Normalize();
				ac.Normalize();
				double cosPhi = ab.DotProduct(ac);
				Vector3 zero = ab.CrossProduct(ac);
				bool parallel = zero.IsNullVector();
				// Collinear points give a null cross product, or a cosine near +1 or -1. A null
				// cross product is degenerate straight away; a near-collinear cosine is degenerate
				// only if one vertex lies on the segment between the other two.
				if (parallel || Math.Abs(Math.Abs(cosPhi) - 1) < Eps.CosAngle)
				{
					if (parallel)
					{
						_isDegenerated = true;
					}
					else
					{
						for (int i = 0; i < 3; i++)
						{
							// A is on segment BC only when the angle at A is obtuse (cosPhi < 0),
							// so that test runs only then; the loop rotates a, b and c so each
							// vertex in turn takes the apex role.
							if (cosPhi < 0 && Common.IsOnLineSegment(b, c, a.ToVector(), Eps.Point, false))
							{
								_isDegenerated = true;
								break;
							}
							Point temp = a;
							a = b;
							b = c;
							c = temp;
							ab = new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
							ac = new Vector3(c.X - a.X, c.Y - a.Y, c.Z - a.Z);
							ab.Normalize();
							ac.Normalize();
							cosPhi = ab.DotProduct(ac);
						}
					}
				}
			}
			return _isDegenerated.Value;
		}

		private void IntersectionInterval(Vector dirL, VertexPlaneClassification cv, out double min, out double max, out Vector pointL)
		{
			// If no vertex pattern matches, min stays at MaxValue, max stays at MinValue and
			// pointL stays null. Callers must treat that as an empty interval.
			min = Double.MaxValue;
			max = Double.MinValue;
			pointL = null;
			List<double> distances = new List<double>();
			int i;
			double d;
			for (i = 0; i < 3; i++)
			{
				d = dirL.DotProduct(GetPoint(i).ToVector());
				distances.Add(d);
			}
			double d0 = 0;
			double d1 = 0;
			for (i = 0; i < 3; i++)
			{
				int i0 = i;
				int i1 = (i + 1) % 3;
				int i2 = (i + 2) % 3;
				// This picks the vertex i2 that is alone on its side of the plane. Either i0 and
				// i1 share a side, or i0 lies on the plane and i1 and i2 lie on opposite sides.
				// The two edges that leave i2 are the ones that cross the plane.
				if (cv.D[i0] * cv.D[i1] > 0 ||
					(cv.D[i0] == 0 && cv.D[i1] * cv.D[i2] < 0 && cv.D[i2] != 0))
				{
					// Skips the pair when a signed distance difference is about zero, because the
					// interpolation below would divide by nearly zero.
					if (Math.Abs(cv.D[i0] - cv.D[i2]) >= Eps.Min && Math.Abs(cv.D[i1] - cv.D[i2]) >= Eps.Min)
					{
						// Each crossing is found by linear interpolation of the projection along
						// dirL. Example: projections 0 at i0 and 10 at i2, with plane distances 1
						// and -3, give 0 + 10 * 1 / 4 = 2.5.
						d0 = distances[i0] + (distances[i2] - distances[i0]) * cv.D[i0] / (cv.D[i0] - cv.D[i2]);
						d1 = distances[i1] - (distances[i1] - distances[i2]) * cv.D[i1] / (cv.D[i1] - cv.D[i2]);

						min = d0 < d1 ? d0 : d1;
						max = d0 > d1 ? d0 : d1;
						Vector v = GetPoint(i2).ToVector() - GetPoint(i0).ToVector();
						v.Normalize();
						double abs = GetPoint(i0).Distance(GetPoint(i2));
						if (Math.Abs(cv.D[i0]) < Eps.Min || cv.C[i0] == EPlaneClassification.planar)
						{
							pointL = GetPoint(i0).ToVector();
							break;
						}
						// This is the point where edge i0 to i2 meets the plane. With the edge
						// length 8 and distances 1 and -3 it lies 8 * 1 / 4 = 2 units from i0.
						pointL = GetPoint(i0).ToVector() + v * (abs * cv.D[i0] / (cv.D[i0] - cv.D[i2]));
						break;
					}
				}
			}
		}


		public class VertexPlaneClassification
		{
			public bool IsInPlane()
			{
				if (C[0] == EPlaneClassification.planar && C[0] == C[1] && C[0] == C[2])
				{
					return true;
				}
				return false;
			}

			public bool HasVertexInPlane()
			{
				if (C[0] == EPlaneClassification.planar || C[1] == EPlaneClassification.planar || C[2] == EPlaneClassification.planar)
				{
					return true;
				}
				return false;
			}

			public EPlaneClassification[] C = new EPlaneClassification[3];
			public double[] D = new double[3];
		}

		public class VertexTriangleClassification
		{
			/// <summary>
			/// Number of triangles vertices located on OnVertex
			/// </summary>
			public int OnVertexCount
			{
				get
				{
					if (_onVertexCount == -1)
					{
						CountClassifications();
					}
					return _onVertexCount;
				}
			}

			/// <summary>
			/// Number of triangles vertices located on onEdge
			/// </summary>
			public int OnEdgeCount
			{
				get
				{
					if (_onEdgeCount == -1)
					{
						CountClassifications();
					}
					return _onEdgeCount;
				}
			}

			public void ResetOnVertexCount()
			{
				_onVertexCount = -1;
			}

			public void ResetOnEdgeCount()
			{
				_onEdgeCount = -1;
			}

			private void CountClassifications()
			{
				_onEdgeCount = 0;
				_onVertexCount = 0;
				for (int i = 0; i < 3; i++)
				{
					// Only entries with a valid index are counted. The counts are cached; after
					// changing C or Idx, call the Reset methods.
					if (Idx[i] >= 0)
					{
						if (C[i] == EShapeClassification.onVertex)
						{
							_onVertexCount++;
						}
						else if (C[i] == EShapeClassification.onEdge)
						{
							_onEdgeCount++;
						}
					}
				}
			}
			public EShapeClassification[] C = { EShapeClassification.none, EShapeClassification.none, EShapeClassification.none };
			public int[] Idx = { -1, -1, -1 };
			private int _onVertexCount = -1;
			private int _onEdgeCount = -1;
		}
	}
}
