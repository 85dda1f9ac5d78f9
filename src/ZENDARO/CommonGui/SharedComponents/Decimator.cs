/*
 * Thins a float series for display by max/min decimation: each group of _reduction samples becomes
 * two values, its minimum and its maximum, emitted in the order they occurred. PeformDecimation
 * handles one chunk of _roundedPointsToCollect samples per call and carries its position in _start
 * and its output count in _gaphicStart across calls. When less than a chunk remains, it decimates
 * the whole groups that are left, copies the last samples unchanged and resets both counters.
 * PeformDecimationOnAll repeats the calls until that reset. The counters advance only as the
 * results are enumerated.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class Decimator
    {
        protected int _start;
        protected int _gaphicStart = 0;
        protected readonly int _reduction;
        protected readonly int _numPoint;
        /// <summary>
        /// The constructor overwrites this default of 21.
        /// </summary>
        protected readonly int _pointToCollect = 21;
        protected readonly int _roundedPointsToCollect;
        protected readonly int _roundedNumPoint;

        public int GraphCursorStartIndex { get { return _gaphicStart; } }
        /// <summary>
        /// Each group in a chunk yields two outputs; with 21 points to collect and a reduction of
        /// 4, the chunk rounds to 20 samples, giving 5 groups and a stop index of start + 10.
        /// </summary>
        public int GraphCursorStopIndex { get { return _gaphicStart + (_roundedPointsToCollect / _reduction) * 2; } }

        public int DecimatedBuffersize { get { return CalculateDecimatedBufferSize(); } }

        public Decimator(int numPoint, int pointsToCollect, int reduction)
        {
            if (reduction < 2)
            {
                throw new InvalidOperationException("reduction value must be larger than 1");
            }

            _reduction = reduction;
            _numPoint = numPoint;
            _pointToCollect = pointsToCollect;
            // Rounds down to a whole number of groups, so 21 and 4 give 20. When pointsToCollect
            // is below reduction the result is 0, and the next line throws DivideByZeroException.
            _roundedPointsToCollect = (_pointToCollect / _reduction) * _reduction;
            // Rounds down to whole chunks, so numPoint 1003 with 20-sample chunks gives 1000.
            _roundedNumPoint = (numPoint / _roundedPointsToCollect) * _roundedPointsToCollect;
        }

        private int CalculateDecimatedBufferSize()
        {
            int intergerPart = _numPoint / _reduction;
            int fractionalPart = _numPoint % _reduction; // fractional part

            // Two outputs per full group plus the leftover samples copied raw; 1003 points with a
            // reduction of 4 give 250*2+3 = 503.
            return intergerPart * 2 + fractionalPart;
        }

        public static int CalculateApproximateReduction(int numPoint, int numberOfHorizontalScreenPoints)
        {
            // Integer division; a result below 2 makes the constructor throw when it is passed in.
            return numPoint / numberOfHorizontalScreenPoints;
        }

        public static int CalculateApproximateReductionForCircularChart(int numPoint, int numberOfHorizontalScreenPoints)
        {
            // Aims for three source points per horizontal pixel.
            return numPoint / (numberOfHorizontalScreenPoints * 3);
        }

        /// <summary>
        /// Strict comparisons keep the first index when values tie. The pair is emitted in time
        /// order: for the group [3,9,1,5], the max 9 at index 1 comes before the min 1 at index 2,
        /// so the method yields 9 then 1. A partial group at the end of the list is scanned only as
        /// far as the list goes.
        /// </summary>
        protected virtual IEnumerable<float> MaxMinDecimation(List<float> values, int startOffset, int count)
        {
            int numOfPoints = count / _reduction;
            int numberOfPoints = values.Count;
            for (int i = 0; i < numOfPoints; i++)
            {
                if (i * _reduction + startOffset >= numberOfPoints)
                {
                    yield break;
                }
                float maxValue = float.MinValue;
                float minValue = float.MaxValue;
                int maxIndex = 0, minIndex = 0;
                for (int j = 0; j < _reduction; j++)
                {
                    if (i * _reduction + j + startOffset >= numberOfPoints) break;

                    if (values[i * _reduction + j + startOffset] > maxValue)
                    {
                        maxValue = values[(i * _reduction) + j + startOffset];
                        maxIndex = j;
                    }

                    if (values[(i * _reduction) + j + startOffset] < minValue)
                    {
                        minValue = values[i * _reduction + j + startOffset];
                        minIndex = j;
                    }
                }

                if (maxIndex > minIndex)
                {
                    yield return minValue;
                    yield return maxValue;
                }
                else
                {
                    yield return maxValue;
                    yield return minValue;
                }
            }
        }

        public IEnumerable<float> PeformDecimation(List<float> source)
        {
            if (_start + _roundedPointsToCollect <= _roundedNumPoint)
            {
                foreach (float v in MaxMinDecimation(source, _start, _roundedPointsToCollect))
                {
                    ++_gaphicStart;
                    yield return v;
                }
                // Advances only after the caller has enumerated the whole chunk; stopping the
                // enumeration early leaves _start where it was.
                _start += _roundedPointsToCollect;
            }
            else
            {
                // Tail path. For example, 1003 samples with _start at 1000 and a reduction of 4
                // give tempLen 3 and roundedlen 0, so no group is decimated and the 3 samples are
                // copied raw.
                var tempLen = source.Count - _start;
                var roundedlen = tempLen / _reduction * _reduction;
                var numOfPoints = roundedlen / _reduction;
                if (numOfPoints > 0)
                {
                    foreach (float v in MaxMinDecimation(source, _start, roundedlen))
                    {
                        ++_gaphicStart;
                        yield return v;
                    }
                    _start += roundedlen;
                }
                    

                int numberOfPoints = source.Count;
                int dataOffset = _start;
                for (; dataOffset < numberOfPoints; dataOffset++)
                {
                    ++_gaphicStart;
                    yield return source[dataOffset];
                }

                // Resetting both counters marks the pass as finished and lets
                // PeformDecimationOnAll stop.
                _start = 0;
                _gaphicStart = 0;
            }
        }

        public IEnumerable<float> PeformDecimationOnAll(List<float> source)
        {
            // After a full chunk _start is positive, and the tail path returns it to 0, so the
            // loop runs until the tail path has been taken once.
            do
            {
                foreach (float val in PeformDecimation(source))
                {
                    yield return val;
                }
            } while (_start > 0);
        }
    }
}
