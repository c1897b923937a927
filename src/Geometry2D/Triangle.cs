/*
 * Holds three 2D points and derives measures from them: edge indices, the height from a vertex,
 * area and an aspect ratio. Edge i joins point i to point (i+1) mod 3, so LongestEdge and
 * ShortestEdge return the index of the edge's first vertex, and AspectRatio takes the height from
 * the opposite vertex, at (i+2) mod 3.
 */
namespace CALBETO.Visual.Components.Util.Geometry2D
{
    /// <summary>
    /// Class Triangle.
    /// Store three vertexes of Triangle.
    /// </summary>
    public class Triangle
    {
        //[0] -- [1] -- [2]
        private Point[] _point = new Point[3];

        public Triangle()
        {
            for (int i = 0; i < 3; i++)
            {
                _point[i] = new Point(0.0, 0.0);
            };
        }

        public Triangle(Point v1, Point v2, Point v3)
        {
            _point[0] = v1; _point[1] = v2; _point[2] = v3;
        }

        public Point GetPoint(int index)
        {
            return _point[index];
        }

        public void SetPoint(int index, Point p)
        {
            _point[index] = p;
        }

        /// <summary>
        /// Returns the first index whose point IsEqual to p, or -1 when none matches.
        /// </summary>
        public int GetIndex(Point p)
        {
            for (int i = 0; i < 3; i++)
                if (p.IsEqual(_point[i]))
                    return i;
            return -1;
        }

        public double GetHeight(int index)
        {
            // The line through the two other vertices serves as the base; for index 0 it runs from
            // point 1 to point 2, and Common.Distance measures from it to the vertex.
            Line l = new Line(); l.SetPoint(0, GetPoint((index + 1) % 3)); l.SetPoint(1, GetPoint((index + 2) % 3));
            return Common.Distance(l, GetPoint(index));
        }

        public double AspectRatio()
        {
            int ledge = LongestEdge();
            Point pedge1 = GetPoint(ledge);
            Point pedge2 = GetPoint((ledge + 1) % 3);
            // edge length
            double edge = Common.Distance(pedge1, pedge2);
            // For a longest edge 1 (point 1 to point 2) the height comes from point 0, giving
            // height divided by longest edge length.
            double alt = GetHeight((ledge + 2) % 3);
            return alt / edge;
        }

        /// <summary>
        /// longest edge
        /// </summary>
        /// <returns>(index, index+1)</returns>
        public int LongestEdge()
        {
            int Ret = 0;
            double Val = 0.0;

            for (int i = 0; i < 3; i++)
            {
                Point p1 = GetPoint(i); Point p2 = GetPoint((i + 1) % 3);
                double d = Common.Distance(p1, p2);
                // Strict comparison keeps the lowest index on ties; if every edge has zero length,
                // 0 is returned.
                if (d > Val)
                {
                    Val = d; Ret = i;
                }
            }

            return Ret;
        }

        public int ShortestEdge()
        {
            int Ret = 0;
            double Val = 1e15;

            for (int i = 0; i < 3; i++)
            {
                Point p1 = GetPoint(i); Point p2 = GetPoint((i + 1) % 3);
                double d = Common.Distance(p1, p2);
                if (d < Val)
                {
                    Val = d; Ret = i;
                }
            }

            return Ret;
        }

        public double Area()
        {
            return Common.Area(_point[0], _point[1], _point[2]);
        }

    }
}
