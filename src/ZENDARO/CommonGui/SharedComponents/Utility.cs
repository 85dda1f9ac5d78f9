using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class Utility
    {
        /// <summary>
        /// Largest-Triangle-Three-Buckets downsampling to threshold points. The input is returned
        /// unchanged when threshold is 0 or not below the count; a threshold of 1 or 2 gives only
        /// the first and last points.
        /// </summary>
        public static IEnumerable<Tuple<double, double>> LargestTriangleThreeBuckets(List<Tuple<double, double>> data, int threshold)
        {
            int dataLength = data.Count;
            if (threshold >= dataLength || threshold == 0)
                return data; // Nothing to do

            var sampled = new List<Tuple<double, double>>(threshold);

            // Bucket size. Leave room for start and end data points
            double every = (double)(dataLength - 2) / (double)(threshold - 2);

            int a = 0;
            Tuple<double, double> maxAreaPoint = new Tuple<double, double>(0d, 0d);
            int maxAreaPointIndex = 0;

            sampled.Add(data[a]); // Always add the first point

            for (int i = 0; i < threshold - 2; i++)
            {
                // Calculate point average for next bucket (containing c)
                double avgX = 0;
                double avgY = 0;
                // With 102 points and threshold 12, every is 10: bucket i=0 spans indices 1-10 and
                // is scored against the average of 11-20, and the last bucket averages only the
                // final point.
                int avgRangeStart = (int)Math.Floor((i + 1d) * every) + 1;
                int avgRangeEnd = (int)(Math.Floor((i + 2d) * every) + 1d);
                avgRangeEnd = avgRangeEnd < dataLength ? avgRangeEnd : dataLength;

                int avgRangeLength = avgRangeEnd - avgRangeStart;

                while (avgRangeStart < avgRangeEnd)
                {
                    avgX += data[avgRangeStart].Item1;
                    avgY += data[avgRangeStart].Item2;
                    ++avgRangeStart;
                }

                avgX /= avgRangeLength;
                avgY /= avgRangeLength;

                // Get the range for this bucket
                int rangeOffs = (int)Math.Floor((i + 0d) * every) + 1d < 0 ? 0 : (int)Math.Floor((i + 0d) * every) + 1;
                int rangeTo = (int)(Math.Floor((i + 1d) * every) + 1d);

                // Point a
                double pointAX = data[a].Item1; ;
                double pointAY = data[a].Item2;

                // Starts below any real area, so the first candidate is always taken even when its
                // area is zero.
                double maxArea = -1;

                while (rangeOffs < rangeTo)
                {
                    // Calculate triangle area over three buckets
                    double area = Math.Abs((pointAX - avgX) * (data[rangeOffs].Item2 - pointAY) -
                                    (pointAX - data[rangeOffs].Item1) * (avgY - pointAY)) * 0.5;

                    if (area > maxArea)
                    {
                        maxArea = area;
                        maxAreaPoint = data[rangeOffs];
                        maxAreaPointIndex = rangeOffs;
                    }

                    ++rangeOffs;
                }

                sampled.Add(maxAreaPoint); // Pick this point from the bucket

                // The chosen point becomes the fixed vertex for the next bucket.
                a = maxAreaPointIndex; // This a is the next a (chosen b)

            }

            sampled.Add(data[dataLength - 1]); // Always add last

            return sampled;
        }
        #region MaxMinDownSampling

        /// <summary>
        /// Reduce points by defined timeslot, and each timeslot only shows by taking max min value
        /// </summary>
        public static List<float> MaxMinDownSampling(this IList<float> sourcePoints, int bucketSize, int slotDataPoints)
        {
            // Each slot of slotDataPoints values is downsampled on its own, so buckets never cross
            // slot boundaries. For example, 1050 points with slots of 100 give 10 slots plus a
            // final slot of 50.
            int totalPoints = sourcePoints.Count;
            int totalSlots = totalPoints / slotDataPoints;

            int start = 0;
            int stop = 0;
            List<float> returnPoints = new List<float>();
            for (int i = 0; i < totalSlots; i++)
            {
                start = i * slotDataPoints;
                stop = start + slotDataPoints - 1;
                List<float> slotPoints = sourcePoints.SelectRange(start, stop).ToList();
                returnPoints.AddRange(MaxMinDownSampling(slotPoints, bucketSize));
            }
            //add remaining points, if any
            if (stop < sourcePoints.Count - 1)          //index starts from 0
            {
                start = totalSlots * slotDataPoints;
                stop = sourcePoints.Count - 1;
                List<float> lastSlotPoints = sourcePoints.SelectRange(start, stop).ToList();
                returnPoints.AddRange(MaxMinDownSampling(lastSlotPoints, bucketSize));
            }

            return returnPoints;
        }

        /// <summary>
        /// Using max min down sampling to reduce points
        /// </summary>
        public static List<float> MaxMinDownSampling(this IList<float> sourcePoints, int bucketSize)
        {
            // The bucket count rounds up: 10 points in buckets of 4 give buckets 0-3, 4-7 and 8-9,
            // and 6 output values. A bucketSize of 0 throws DivideByZeroException, and an empty
            // list throws ArgumentException.
            int numberOfBucket = sourcePoints.Count / bucketSize;
            if (sourcePoints.Count % bucketSize != 0)
                numberOfBucket++;

            //Stating capacity is bucket x2, as for each bucket, max min will be used to represent its value
            List<float> returnPoints = new List<float>(numberOfBucket * 2);

            int start;
            int end = -1;
            int minIndex = 0;
            int maxIndex = 0;
            for (int bucketCount = 0; bucketCount < numberOfBucket - 1; bucketCount++)
            {
                start = end + 1;
                end = start + bucketSize - 1;

                if (sourcePoints.FindMaxMin(start, end, ref minIndex, ref maxIndex))
                {
                    returnPoints.Add(sourcePoints[minIndex]);
                    returnPoints.Add(sourcePoints[maxIndex]);
                }
                else
                {
                    throw new ArgumentException("Fail to find max min");
                }
            }
            // The final bucket takes whatever remains, which may be shorter than bucketSize.
            start = end + 1;
            end = sourcePoints.Count - 1;

            if (sourcePoints.FindMaxMin(start, end, ref minIndex, ref maxIndex))
            {
                returnPoints.Add(sourcePoints[minIndex]);
                returnPoints.Add(sourcePoints[maxIndex]);
            }
            else
            {
                throw new ArgumentException("Fail to find max min");
            }

            return returnPoints;
        }

        /// <summary>
        /// Finding out the indexes of the max min values of the source, in the order they occur
        /// </summary>
        public static bool FindMaxMin(this IList<float> sourcePoints, int start, int stop, ref int index1, ref int index2)
        {
            // Only start and the upper bound of stop are checked. A stop below start scans nothing
            // and returns start for both indices.
            if (start < 0 || start >= sourcePoints.Count || stop >= sourcePoints.Count)
            {
                return false;
            }

            float maxVal = sourcePoints[start];
            float minVal = sourcePoints[start];

            int maxIndex = start;
            int minIndex = start;

            // Strict comparisons keep the first occurrence on ties. A flat run returns start
            // twice, so its value is emitted twice.
            for (int i = start + 1; i <= stop; i++)
            {
                if (sourcePoints[i] > maxVal)
                {
                    maxVal = sourcePoints[i];
                    maxIndex = i;
                }
                else if (sourcePoints[i] < minVal)
                {
                    minVal = sourcePoints[i];
                    minIndex = i;
                }
            }

            // index1 is always the earlier index, so callers can add the two values in source
            // order.
            if (maxIndex > minIndex)
            {
                index1 = minIndex;
                index2 = maxIndex;
            }
            else
            {
                index1 = maxIndex;
                index2 = minIndex;
            }

            return true;
        }

        #endregion

        #region DouglasPeucker Reduction

        [ZENDARO.Core.CrossCutting.StackDepth(410)]
        public static bool TryDouglasPeuckerReduction(List<PointD> sourcePoints, List<PointD> returnPoints, double tolerance)
        {
            // Fewer than three points count as success but add nothing to returnPoints.
            if (sourcePoints == null || sourcePoints.Count < 3)
            {
                return true;
            }

            var firstPoint = 0;
            var lastPoint = sourcePoints.Count - 1;
            var pointIndexsToKeep = new List<int>();

            //Add the first and last index to the keepers
            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            //The first and the last point cannot be the same
            while (lastPoint > firstPoint && sourcePoints[firstPoint].Equals(sourcePoints[lastPoint]))
            {
                lastPoint--;
            }

            // Trailing points equal to the first are left out of the range passed on, but the
            // original last index stays in the keep list.
            bool successfulReduction = DouglasPeuckerReduction(
                    sourcePoints, firstPoint, lastPoint,
                    tolerance, ref pointIndexsToKeep);

            if (!successfulReduction)
            {
                return false;
            }
            else
            {
                // First and last were added before any other index, so sorting restores source
                // order before copying.
                pointIndexsToKeep.Sort();
                foreach (int index in pointIndexsToKeep)
                {
                    returnPoints.Add(sourcePoints[index]);
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps the point of the range farthest from the line through its end points when it
        /// lies beyond the tolerance, then reduces the two halves on each side of it the same way.
        /// Past the depth that TryDouglasPeuckerReduction allows, StackCheck returns false and the
        /// reduction fails.
        /// </summary>
        [ZENDARO.Core.CrossCutting.StackCheck]
        private static bool DouglasPeuckerReduction(List<PointD> points, int firstPoint, int lastPoint, double tolerance, ref List<int> pointIndexsToKeep)
        {
            double maxDistance = 0;
            int indexFarthest = 0;

            for (int index = firstPoint + 1; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            if (maxDistance > tolerance && indexFarthest != 0)
            {
                pointIndexsToKeep.Add(indexFarthest);

                return DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep)
                    && DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }

            return true;
        }

        /// <summary>
        /// Distance from pointDouble to the line through Point1 and Point2, computed as twice the
        /// triangle area over the base length. For (0,0), (4,0) and (1,3): area 6, base 4, height
        /// 3. If Point1 and Point2 coincide, the division is by zero.
        /// </summary>
        public static double PerpendicularDistance(PointD Point1, PointD Point2, PointD pointDouble)
        {
            //Area of triangle
            // |(p2.X i+ p2.Y j + 0k)  -  (p1.X i + p1.Y j + 0k)  |x    |(p3.X i+ p3.Y j + 0k)  -  (p1.X i + p1.Y j + 0k)  |
            //=|((p2.X-p1.X) i+  (p2.Y-p1.Y) j + 0k) | x |((p3.X-p1.X) i + (p3.Y-p1.Y) j + 0k)|
            // i     j     k
            // P2.X P2.Y 0
            // P3.X P3.Y 0

            double area = Math.Abs(.5 * (Point1.X * Point2.Y + Point2.X * pointDouble.Y + pointDouble.X * Point1.Y - Point2.X * Point1.Y - pointDouble.X * Point2.Y - Point1.X * pointDouble.Y));
            double bottom = Math.Sqrt(Math.Pow(Point1.X - Point2.X, 2) + Math.Pow(Point1.Y - Point2.Y, 2));
            return area / bottom * 2;
        }
        #endregion
    }
}
