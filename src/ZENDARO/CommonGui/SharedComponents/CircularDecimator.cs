/*
 * Thins a stream of complex samples, held as real and imaginary lists, for drawing on a circular
 * chart. From each group of _reduction consecutive samples it keeps the sample nearest to and the
 * sample farthest from a fixed reference point, measured in screen pixels. PeformDecimation
 * handles one chunk per call and carries its position between calls in the base-class fields
 * _start and _gaphicStart. PeformDecimationOnAll repeats it until that position wraps back to 0.
 * All three methods are iterators, so state changes happen only as the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.VnaGui;
using ZENDARO.VnaApp;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Interfaces;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.CommonGui.SharedComponents
{
    internal class CircularDecimator : Decimator
    {
        public CircularDecimator(int numPoint,
                                 int pointsToCollect,
                                 int reduction)
            : base(numPoint, pointsToCollect, reduction)
        {
        }

        readonly PointF _center = new PointF(0.0000001F, 0.00001F);
        PointF _maxVal;
        PointF _minVal;

        /// <summary>
        /// Returns the squared pixel distance, which is enough to compare distances without a
        /// square root; for example (3,4) measured from (0,0) gives 25.
        /// </summary>
        int distanceSquareFromCenter(Point centerPoint, Point p2)
        {
            int d1 = p2.X - centerPoint.X;
            int d2 = p2.Y - centerPoint.Y;
            return (d1 * d1) + (d2 * d2);
        }

        /// <summary>
        /// Emits two points per group of _reduction samples, starting at startOffset, in the order
        /// they occur within the group. Example with _reduction 4 and squared distances 5, 9, 2, 7:
        /// sample 0 seeds both extremes, sample 1 becomes the max (counter 1), sample 2 becomes the
        /// min (counter 2), and sample 3 changes nothing. Since 1 is not greater than 2, the max is
        /// yielded before the min.
        /// </summary>
        protected IEnumerable<PointF> MaxMinDecimation2(
          List<float> realValues,
          List<float> imagValues,
          int startOffset,
          int count,
          Func<float, float, Point> toScreenPoint)
        {
            int reduce = count / _reduction;
            int size = realValues.Count;

            // Screen point that every distance in this call is measured from.
            Point centerPoint = toScreenPoint(_center.X, _center.Y);

            for (int i = 0; i < reduce; i++)
            {
                if (i + startOffset >= size)
                    break;

                int maxCounter = 0;
                int minCounter = 0;

                for (int j = 0; j < _reduction; j++)
                {

                    if (i * _reduction + j + startOffset >= size)
                        break;

                    int index = i * _reduction + j + startOffset;

                    PointF p = new PointF(realValues[index], imagValues[index]);


                    // The first sample of a group seeds both extremes, so a group of one sample
                    // yields that sample twice.
                    if (j == 0)
                    {
                        _maxVal = new PointF(p.X, p.Y);
                        _minVal = new PointF(p.X, p.Y);
                    }
                    else
                    {
                        int currentDistance = distanceSquareFromCenter(centerPoint, toScreenPoint(p.X, p.Y));
                        int maxDistance = distanceSquareFromCenter(centerPoint, toScreenPoint(_maxVal.X, _maxVal.Y));
                        int minDistance = distanceSquareFromCenter(centerPoint, toScreenPoint(_minVal.X, _minVal.Y));

                        if (currentDistance > maxDistance)
                        {
                            _maxVal = new PointF(p.X, p.Y);
                            maxCounter = j;
                        }
                        if (currentDistance < minDistance)
                        {
                            _minVal = new PointF(p.X, p.Y);
                            minCounter = j;
                        }
                    }
                }

                if (maxCounter > minCounter)
                {
                    yield return _minVal;
                    yield return _maxVal;
                }
                else
                {
                    yield return _maxVal;
                    yield return _minVal;
                }
            }
        }

        public IEnumerable<PointF> PeformDecimation( List<float> realValues,
                                                     List<float> imagValues,
                                                     Func<float, float, Point> toScreenPoint)
        {
            // Full chunk: all _roundedPointsToCollect samples from _start are reduced. _start
            // moves past them only after the caller has enumerated every yielded point.
            if (_start + _roundedPointsToCollect <= _roundedNumPoint) //start+pointsToCollect<=NumPoint
            {
                IEnumerable<PointF> reduceT = MaxMinDecimation2(realValues, imagValues, _start, _roundedPointsToCollect, toScreenPoint);
                foreach (PointF p in reduceT)
                {
                    _gaphicStart++;
                    yield return p;
                }

                _start += _roundedPointsToCollect;
            }
            else
            {
                // Final chunk: what remains is cut to a whole number of groups. For example, 10
                // remaining samples with _reduction 4 give count 8, which is two groups and four
                // points; the last two samples are then yielded raw.
                int size = realValues.Count - _start;
                int count = (size / _reduction) * _reduction;
                int reduce = count / _reduction;
                if (reduce > 0)
                {
                    IEnumerable<PointF> reduceT = MaxMinDecimation2(realValues, imagValues, _start, count, toScreenPoint);
                    foreach (PointF p in reduceT)
                    {
                        _gaphicStart++;
                        yield return p;
                    }

                    _start += count;
                }

                int total = realValues.Count;
                for (int i = _start; i < total; i++)
                {
                    _gaphicStart++;
                    yield return new PointF(realValues[i], imagValues[i]);
                }

                // Resetting to 0 marks the sweep as complete and ends the loop in
                // PeformDecimationOnAll.
                _start = 0;
                _gaphicStart = 0;
            }
        }

        public IEnumerable<PointF> PeformDecimationOnAll(List<float> realValues,
                                                     List<float> imagValues,
                                                    Func<float, float, Point> toScreenPoint)
        {
            _start = 0;
            // Each pass yields one chunk, and the loop stops once _start is 0 again, as it is
            // after the final-chunk branch.
            do
            {
                foreach (PointF p in PeformDecimation(realValues, imagValues, toScreenPoint))
                {
                    yield return p;
                }
            }
            while (_start > 0);
        }

    }
}
