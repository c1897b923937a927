/*
 * A mutable 2D point that can be copied or updated in place (Set, move), with + and - that give
 * new points and a tolerance check through Eps.Point; Equals and GetHashCode keep plain reference
 * identity.
 */
using System;

namespace CALBETO.Visual.Components.Util.Geometry2D
{
	using Math = System.Math;
	public class Point
	{
		private double _x;
		private double _y;

		public Point (double x, double y)
		{
			_x = x;
			_y = y;
		}

		public Point (Point p)
		{
			_x = p._x;
			_y = p._y;
		}

		public Point ()
		{
			_x = 0.0;
			_y = 0.0;
		}

		public Point Set (Point p)
		{
			// When p is this same object the copy is skipped; the instance is returned either way
			// so calls can be chained.
			if (this == p) return this;
			_x = p.X;
			_y = p.Y;
			return this;
		}

		public double X
		{
			get { return _x; }
			set { _x = value; }
		}

		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}

		public void move (double dx, double dy) { _x += dx; _y += dy; }

		public static Point operator+(Point sourcePoint, Point destinationPoint)
		{
			Point result = new Point(sourcePoint.X + destinationPoint.X, sourcePoint.Y + destinationPoint.Y);
			return result;
		}

		public static Point operator-(Point sourcePoint, Point destinationPoint)
		{
			Point result = new Point(sourcePoint.X - destinationPoint.X, sourcePoint.Y - destinationPoint.Y);
			return result;
		}

		public double Distance (Point p)
		{
			return Common.Distance (X, Y, p.X, p.Y);
		}

		// Funktio, joka palauttaa tiedon, ovatko 2 pointtia "tarpeeksi samoissa" koordinaateissa.
		public bool IsEqual (Point p)
		{
			double dx = X - p.X;
			// Each axis is checked first so points far apart are rejected without a square root;
			// the last test is strict, so a distance exactly equal to Eps.Point counts as not
			// equal.
			if (Math.Abs (dx) > Eps.Point) return false;
			double dy = Y - p.Y;
			if (Math.Abs (dy) > Eps.Point) return false;
			if (Math.Sqrt (dx * dx + dy * dy) < Eps.Point) return true;
			return false;
		}

		/// <summary>
		/// Both overrides use object's versions, so Equals compares references; use IsEqual to
		/// compare coordinates.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
