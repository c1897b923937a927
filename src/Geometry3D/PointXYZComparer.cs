/*
 * Orders points by Z first, then Y, then X, so sorting groups points by Z layer; it returns 0 when
 * none of the three comparisons finds either point greater.
 */
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    class PointXYZComparer : IComparer<Point>
    {
        public int Compare(Point p1, Point p2)
        {
            // Compare Z
            if (p1.Z > p2.Z) return 1;
            if (p1.Z < p2.Z) return -1;

            // Compare Y
            if (p1.Y > p2.Y) return 1;
            if (p1.Y < p2.Y) return -1;

            // Compare X
            if (p1.X > p2.X) return 1;
            if (p1.X < p2.X) return -1;

            // Points are equal
            return 0;
        }
    }

}
