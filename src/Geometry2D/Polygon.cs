/*
 * Holds a polygon as an ordered vertex list and computes its perimeter, a length-weighted vertex
 * centre, bounding box and point containment, plus area and area moments on demand. Vertices live
 * both in the inherited list and in a private list, and Append keeps the two in step. The indexer
 * and IsClosed read the private list, but the indexer bounds it by the inherited Count. Area,
 * centre of gravity and the moment properties change only when Update succeeds.
 */
using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.Geometry2D
{
	using Math = System.Math;
	public class Polygon : List<Point>
	{
		double _area = 0;
		double _axx = 0;
		double _ayy = 0;
		double _axy = 0;
		double _axx_cog = 0;
		double _ayy_cog = 0;
		double _axy_cog = 0;
		Point _cog = null;
		/// <summary>
		/// Second copy of the vertices, filled together with the inherited list by Append and the
		/// copy constructor.
		/// </summary>
		List<Point> _points = new List<Point>();

		public Polygon()
		{
		}

		/// <summary>
		/// Copies the vertex references rather than the vertices, along with the computed values;
		/// only the centre of gravity gets a new Point.
		/// </summary>
		public Polygon(Polygon p)
		{
			Clear();
			_points.Clear();
			foreach (Point pt in p)
			{
				Add(pt);
				_points.Add(pt);
			}

			_area = p._area;
			_axx = p._axx;
			_ayy = p._ayy;
			_axy = p._axy;
			_axx_cog = p._axx_cog;
			_ayy_cog = p._ayy_cog;
			_axy_cog = p._axy_cog;
			if (p._cog != null)
				_cog = new Point(p._cog);
		}

		/// <summary>
		/// Gets the <see cref="Point"/> at the specified index.
		/// </summary>
		/// <value></value>
		public Point this[int index]
		{
			get
			{
				// Out-of-range indices give null instead of throwing.
				if (0 <= index && index < Count) return _points[index];
				else return null;
			}
		}

		/// <summary>
		/// Gets the polyline length.
		/// </summary>
		/// <value>The polyline length.</value>
		public double PolylineLength
		{
			get
			{
				if (Count < 2) return 0;

				double retValue = 0;

				Point p0 = this[0];
				Point p1 = null;

				for (int i = 1; i < this.Count; ++i)
				{
					p1 = this[i];
					retValue += p0.Distance(p1);
					p0 = p1;
				}

				return retValue;
			}
		}

		public double PolygonLength
		{
			get
			{
				if (Count < 1) return 0;

				double retValue = this.PolylineLength;
				retValue += this[0].Distance(this[Count - 1]);

				return retValue;
			}
		}

		public Point Center
		{
			get
			{
				// Each vertex gets weight (1 − its two adjacent edge lengths / (2 × perimeter)) /
				// (n − 1). The adjacent lengths over all vertices add up to twice the perimeter,
				// so the weights sum to one. For a unit square each ratio is 2/8 and each weight
				// is 0.75/3 = 0.25, giving the plain vertex average. Needs at least two vertices.
				int NoPoints = this.Count;
				Point retValue = new Point(0, 0);
				double[] pofs = new double[NoPoints];
				double polylen = 2 * this.PolygonLength;
				double ofs = (this[NoPoints - 1].Distance(this[0]) +
							  this[0].Distance(this[1])) / polylen;
				pofs[0] = (1.0 - ofs) / (double)(NoPoints - 1);
				for (int i = 1; i < NoPoints; ++i)
				{
					ofs = (this[i - 1].Distance(this[i]) +
					   this[i].Distance(this[(i + 1) % NoPoints])) / polylen;
					pofs[i] = (1.0 - ofs) / (double)(NoPoints - 1);
				}
				for (int i = 0; i < NoPoints; ++i)
				{
					retValue.X += this[i].X * pofs[i];
					retValue.Y += this[i].Y * pofs[i];
				}
				return retValue;
			}
		}

		public double Area { get { return _area; } }

		public Point CenterOfGravity { get { return _cog; } }

		public BoundingBox BoundingBox
		{
			get
			{
				BoundingBox bb = new BoundingBox();
				// An empty polygon gives an all-zero box; otherwise the box starts at the first
				// vertex, so Add only widens it.
				bb.MinX = bb.MaxX = bb.MinY = bb.MaxY = 0;
				if (Count < 1) return bb;
				Point p = this[0];
				bb.MinX = bb.MaxX = p.X;
				bb.MinY = bb.MaxY = p.Y;
				for (int i = 0; i < Count; i++)
				{
					Point pi = this[i];
					bb.Add(pi.X, pi.Y);
				}

				return bb;
			}
		}

		public double Axx { get { return _axx; } }

		public double Ayy { get { return _ayy; } }

		public double Axy { get { return _axy; } }

		public double AxxCog { get { return _axx_cog; } }

		public double AyyCog { get { return _ayy_cog; } }

		public double AxyCog { get { return _axy_cog; } }

		public void Update()
		{
			double fx = 0;
			double x = 0;
			double y = 0;
			double nx = 0;
			double ny = 0;

			Point cog = new Point(0, 0);
			double axx = 0;
			double ayy = 0;
			double axx1 = 0;
			double ayy1 = 0;
			double axy = 0;
			double A = 0;
			double ax = 0;
			double ay = 0;
			double axx2 = 0;
			double ayy2 = 0;
			double axy2 = 0;
			double sinalpha = 0;
			double cosalpha = 0;

			int n, i;
			Point p;
			// Shoelace sums over each edge to the next vertex, wrapping to the first. fx is twice
			// the signed triangle area with the origin; after division by 2, 6 and 12 the sums
			// give area, first moments and second moments about the origin. For the unit square
			// (0,0),(1,0),(1,1),(0,1), only the two edges touching (1,1) give fx = 1, so A = 1, ax
			// = ay = 0.5 and axx2 = 4/12.
			for (n = Count, i = 0; i < n; i++)
			{
				p = this[i];
				x = p.X;
				y = p.Y;
				p = this[(i + 1) % n];
				nx = p.X;
				ny = p.Y;
				fx = x * ny - nx * y;
				A += fx;
				ax += fx * (x + nx);
				ay += fx * (y + ny);
				axx2 += fx * (x * x + nx * nx + x * nx);
				ayy2 += fx * (y * y + ny * ny + y * ny);
				axy2 += fx * (x * y + nx * ny + (x * ny + nx * y) / 2.0);
			}
			A /= 2;
			ax /= 6;
			ay /= 6;
			axx2 /= 12;
			ayy2 /= 12;
			axy2 /= 12;

			// Below 0.001 of area the shape counts as degenerate, and every stored value keeps its
			// previous content.
			if (Math.Abs(A) < 0.001)
				// a line
				return;
			cog.X = ax / A;
			cog.Y = ay / A;
			// Moments moved to the centre of gravity; for the unit square, axx = 1/3 − 0.25 =
			// 1/12.
			axx = axx2 - cog.X * cog.X * A;
			ayy = ayy2 - cog.Y * cog.Y * A;
			axy = axy2 - cog.X * cog.Y * A;
			// alpha is the principal axis angle, and axx1 and ayy1 are the moments about the axes
			// turned by it.
			double alpha = 0.5 * Math.Atan2(2 * axy, axx - ayy);
			sinalpha = Math.Sin(alpha);
			cosalpha = Math.Cos(alpha);
			axx1 = axx * cosalpha * cosalpha +
				   2 * axy * cosalpha * sinalpha +
				   ayy * sinalpha * sinalpha;
			ayy1 = axx * sinalpha * sinalpha -
				   2 * axy * cosalpha * sinalpha +
				   ayy * cosalpha * cosalpha;

			// Clockwise order gives a negative area and moments of turned sign. The signs are
			// flipped so the stored values are those of the counter-clockwise order.
			if (A < 0)
			{
				A = -A;
				axx1 = -axx1;
				ayy1 = -ayy1;
				axx = -axx;
				ayy = -ayy;
				axy = -axy;
				axx2 = -axx2;
				ayy2 = -ayy2;
				axy2 = -axy2;
			}
			double dx = axx1 / A;
			if (dx <= 0) dx = 0;
			else dx = Math.Sqrt(dx);
			double dy = ayy1 / A;
			if (dy <= 0) dy = 0;
			else dy = Math.Sqrt(dy);

			_area = A;
			_cog = cog;
			_axx = axx2;
			_ayy = ayy2;
			_axy = axy2;
			_axx_cog = axx;
			_ayy_cog = ayy;
			_axy_cog = axy;
		}

		public bool IsInside(Point p)
		{
			return this.IsInside(p.X, p.Y);
		}

		public bool IsInside(double x, double y)
		{
			BoundingBox bb = BoundingBox;
			if (!bb.IsInside(x, y)) return false;
			int crossings = 0;
			int nGon = Count;
			// The ray runs from (x, y) to one unit past MaxX at the same height.
			Point ihp = new Point(bb.MaxX + 1, y);
			bool again;
			Line line = new Line();
			Point pt = new Point(x, y);
			// A point on any edge counts as inside. While the ray touches a vertex, its far end is
			// raised by 1 and all edges are checked again, so the ray meets edges only away from
			// their vertices.
			do
			{
				again = false;
				for (int i = 0; i < nGon; i++)
				{
					Point p0 = this[i];
					Point p1 = this[(i + 1) % nGon];
					Line poly_line = new Line(p0, p1);
					if (Common.IsPointOnLine(poly_line, pt)) return true;
					line.PointA.X = x; line.PointA.Y = y; line.PointB = ihp;
					if (Common.IsPointOnLine(line, p0) || Common.IsPointOnLine(line, p1))
					{
						ihp.Y = ihp.Y + 1; again = true;
						break;
					}
				}
			} while (again);

			line.PointB = ihp;
			for (int i = 0; i < nGon; i++)
			{
				Point p0 = this[i];
				Point p1 = this[(i + 1) % nGon];
				Line poly_line = new Line(p0.X, p0.Y, p1.X, p1.Y);
				if (Common.Intersection(line, poly_line)) crossings++;
			}

			// An odd count of crossings means inside; a point inside a convex polygon gives one.
			return (crossings % 2 != 0);
		}

		/// <summary>
		/// Adds the point.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		public void AddPoint(double x, double y)
		{
			Point p = new Point(x, y);
			Append(p);
		}

		/// <summary>
		/// Determines whether this poly is closed.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this poly is closed; otherwise, <c>false</c>.
		/// </returns>
		public bool IsClosed()
		{
			// Closed when the first and last vertices lie within Eps.Point of each other; needs at
			// least one vertex.
			double d = Common.Distance(_points[0], _points[Count - 1]);
			if (Math.Abs(d) < Eps.Point) return true;

			return false;
		}

		/// <summary>
		/// Appends the specified point.
		/// </summary>
		/// <param name="p">The point.</param>
		public void Append(Point p)
		{
			_points.Add(p);
			Add(p);
		}

		/// <summary>
		/// Gets or sets the points.
		/// </summary>
		/// <value>The points.</value>
		public List<Point> Points
		{
			get { return _points; }
			set { _points = value; }
		}
	}
}
