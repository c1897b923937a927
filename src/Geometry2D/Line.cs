/*
 * Keeps a segment as a two-slot array of Point references, reachable by property or index. Its
 * length is the endpoint distance, and an endpoint check accepts either direction.
 */
namespace CALBETO.Visual.Components.Util.Geometry2D
{
    public class Line
    {
        private Point[] _points = new Point[2];

        public Line() { _points[0] = new Point(); _points[1] = new Point(); }

        /// <summary>
        /// Stores the given points themselves, so later changes to p1 or p2 move this line too.
        /// </summary>
        public Line(Point p1, Point p2) { _points[0] = p1; _points[1] = p2; }

        public Line(double x0, double y0, double x1, double y1) { _points[0] = new Point(); _points[1] = new Point(); _points[0].X = x0; _points[0].Y = y0; _points[1].X = x1; _points[1].Y = y1; }

        public double Length() { return _points[0].Distance(_points[1]); }

        public Point PointA { get { return _points[0]; } set { _points[0] = value; } }

        public Point PointB { get { return _points[1]; } set { _points[1] = value; } }

        public Point Point(int index) { return _points[index]; }

        public void SetPoint(int index, Point p) { _points[index] = p; }

        /// <summary>
        /// True for the same two endpoints in either order, so segment A–B matches B–A.
        /// </summary>
        public bool CheckPoints(Point p1, Point p2)
        { 
            if (_points[0].IsEqual(p1) && _points[1].IsEqual(p2)) return true;
            if (_points[1].IsEqual(p1) && _points[0].IsEqual(p2)) return true;
            return false;
        }
    }
}
