/*
 * Keeps an axis-aligned 2D rectangle as four public bounds that widen as points are added, and
 * answers size, containment and overlap queries on them. Call Init first so that the first Add
 * sets all four bounds.
 */
namespace CALBETO.Visual.Components.Util.Geometry2D
{
	public class BoundingBox
	{
		#region Properties

		public double Width
		{
			get
			{
				return MaxX - MinX;
			}
		}

		public double Height
		{
			get
			{
				return MaxY - MinY;
			}
		}

		public double Area
		{
			get
			{
				return this.Width * this.Height;
			}
		}

		#endregion

		#region Public Methods

		public void Add(Point p)
		{
			this.Add(p.X, p.Y);
		}

		/// <summary>
		/// Each bound moves only outward, so adding a point that is already inside leaves the box
		/// unchanged.
		/// </summary>
		public void Add(double x, double y)
		{
			if (x < MinX)
			{
				MinX = x;
			}

			if (x > MaxX)
			{
				MaxX = x;
			}

			if (y < MinY)
			{
				MinY = y;
			}

			if (y > MaxY)
			{
				MaxY = y;
			}
		}

		/// <summary>
		/// Points on an edge count as inside.
		/// </summary>
		public bool IsInside(double x, double y)
		{
			if (x < MinX)
				return false;
			if (x > MaxX)
				return false;
			if (y < MinY)
				return false;
			if (y > MaxY)
				return false;
			return true;
		}

		public void Init()
		{
			MinX = MinY = double.MaxValue;
			MaxX = MaxY = double.MinValue;
		}

		public void CopyFrom(BoundingBox bb)
		{
			MinX = bb.MinX;
			MaxX = bb.MaxX;
			MinY = bb.MinY;
			MaxY = bb.MaxY;
		}

		/// <summary>
		/// True only when the boxes overlap by more than epsilon on both axes, so touching edges
		/// count as apart. Example: MaxX 5, bbox.MinX 4.9 and epsilon 0.2 give 5 &lt;= 5.1, so the
		/// result is false.
		/// </summary>
		public bool CheckIntersection(BoundingBox bbox, double epsilon)
		{
			if (MaxX <= bbox.MinX + epsilon) return false;
			if (MaxY <= bbox.MinY + epsilon) return false;
			if (bbox.MaxX <= MinX + epsilon) return false;
			if (bbox.MaxY <= MinY + epsilon) return false;
			return true;
		}

		#endregion

		public double MinX;
		public double MaxX;
		public double MinY;
		public double MaxY;
	}
}
