/*
 * Merges 3D points that lie within Eps of each other onto the first one stored. Points sit in
 * buckets sorted ascending by the key point.Distance(0, 0, 0), with one bucket per distinct key.
 * TryMerge binary-searches the buckets, collects those whose key lies within Eps of the new key
 * and tests their points against the new one. A match is returned; otherwise the point is stored
 * and null is returned.
 */
using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
    public class PointMerger
    {
        #region Properties

        /// <summary>
        /// Merge tolerance. It must be positive for any merge to occur, because each neighbour test
        /// uses a strict abs &lt; Eps.
        /// </summary>
        public double Eps { get; internal set; }

        /// <summary>
        /// Number of distance buckets after the last TryMerge, not the number of stored points.
        /// </summary>
        public int Count { get; internal set; }

        #endregion

        #region Variables

        /// <summary>
        /// Each key appears once, and the list stays in ascending key order.
        /// </summary>
        private List<KeyValuePair<double, List<Point>>> _sortedPoints = new List<KeyValuePair<double, List<Point>>>();

        #endregion

        #region Functions

        public PointMerger(double eps)
        {
            this.Eps = eps;
        }

        /// <summary>
        /// Binary search over the keys in [iLow, iHigh] that returns the index of the first key
        /// greater than dist, or -(i + 1) when the key at i equals dist exactly. With keys 1.0,
        /// 2.0, 3.0 and dist 2.5, the midpoint 1 holds 2.0 &lt; 2.5, so it recurses on [2, 2],
        /// where 3.0 &gt; 2.5 gives 2. With dist 2.0, index 1 matches and gives -2.
        /// </summary>
        private static int GetInsertionIndex(List<KeyValuePair<double, List<Point>>> sortedPoints, double dist, int iLow, int iHigh)
        {
            if (iHigh < iLow)
                return sortedPoints.Count;

            int iM = iLow + (iHigh - iLow) / 2;
            var pointsWithIndex = sortedPoints[iM];

            if (iHigh > iLow)
                if (pointsWithIndex.Key > dist)
                {
                    if (iLow < iM)
                        return GetInsertionIndex(sortedPoints, dist, iLow, iM - 1);
                }
                else if (pointsWithIndex.Key < dist)
                    if (iHigh > iM)
                        return GetInsertionIndex(sortedPoints, dist, iM + 1, iHigh);

            if (pointsWithIndex.Key > dist)
                return iM;
            else if (pointsWithIndex.Key < dist)
                return iM + 1;

            // A negative value keeps an exact match apart from every insertion index, including 0.
            return -(iM + 1);
        }

        /// <summary>
        /// The list must already be sorted ascending by key and is changed in place. Returns the
        /// matching stored point, or null after inserting.
        /// </summary>
        public Point InsertPointSortedByDistance(List<KeyValuePair<double, List<Point>>> sortedPoints, Point point)
        {
            // test if already another Point is as close in the eps interval

            var dist = point.Distance(0, 0, 0);

            if (sortedPoints.Count > 0)
            {
                int ins = GetInsertionIndex(sortedPoints, dist, 0, sortedPoints.Count - 1);

                // No exact key match: scan left and right from the insertion index while keys stay
                // within Eps of dist.
                if (ins >= 0)
                {
                    // check whether another Point lies in the eps interval
                    var testPoints = new List<Point>();
                    int i = ins - 1;
                    while (i >= 0)
                    {
                        var pointsWithIndex = sortedPoints[i--];
                        double abs = System.Math.Abs(pointsWithIndex.Key - dist);
                        if (!(abs < this.Eps))
                            break;
                        testPoints.AddRange(pointsWithIndex.Value);
                    }

                    i = ins;
                    while (i < sortedPoints.Count)
                    {
                        var pointsWithIndex = sortedPoints[i++];
                        double abs = System.Math.Abs(pointsWithIndex.Key - dist);
                        if (!(abs < this.Eps))
                            break;
                        testPoints.AddRange(pointsWithIndex.Value);
                    }

                    foreach (var p in testPoints)
                    {
                        // Reference equality catches the same instance even when Eps is not
                        // positive.
                        if (p == point || p.Distance(point) < this.Eps)
                        {
                            return p;
                        }
                    }

                    // if not, insert new set
                    var p2 = new List<Point>();
                    p2.Add(point);
                    // Inserting at ins keeps the order, since keys before ins are smaller than
                    // dist and keys from ins onward are larger.
                    sortedPoints.Insert(ins, new KeyValuePair<double, List<Point>>(dist, p2));
                }
                else
                {
                    // Decode the exact-match index, so -2 becomes 1. The forward scan below starts
                    // at that bucket itself.
                    ins = -ins - 1;
                    if (ins >= 0)
                    {
                        // check whether another Point lies in the eps interval
                        var testPoints = new List<Point>();
                        int i = ins - 1;
                        while (i >= 0)
                        {
                            var pointsWithIndex = sortedPoints[i--];
                            double abs = System.Math.Abs(pointsWithIndex.Key - dist);
                            if (!(abs < this.Eps))
                                break;
                            testPoints.AddRange(pointsWithIndex.Value);
                        }

                        i = ins;
                        while (i < sortedPoints.Count)
                        {
                            var pointsWithIndex = sortedPoints[i++];
                            double abs = System.Math.Abs(pointsWithIndex.Key - dist);
                            if (!(abs < this.Eps))
                                break;
                            testPoints.AddRange(pointsWithIndex.Value);
                        }

                        foreach (var p in testPoints)
                        {
                            if (p == point || p.Distance(point) < this.Eps)
                            {
                                return p;
                            }
                        }

                        // if not, add to the existing set
                        var listPointsWithIndex = sortedPoints[ins];
                        var l = listPointsWithIndex.Value;
                        // Same key and no point within Eps: the point joins the existing bucket,
                        // so Count does not grow.
                        l.Add(point);
                    }
                }
            }
            else
            {
                var p2 = new List<Point>();
                p2.Add(point);
                sortedPoints.Add(new KeyValuePair<double, List<Point>>(dist, p2));
            }

            return null;
        }

        public void Clear()
        {
            _sortedPoints.Clear();
            this.Count = 0;
        }

        public Point TryMerge(Point p)
        {
            var ret = InsertPointSortedByDistance(_sortedPoints, p);
            this.Count = _sortedPoints.Count;

            return ret;
        }

        #endregion
    }
}
