using ZENDARO.Common.Comparison;
using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Markers
{
    using Common.Extensions;
    using CMath;
    using Common.Utilities;
    using static Common.Terminator;

    /// <summary>
    /// Help to get mrkr position and indicator values
    /// </summary>
    internal static class MarkerHelper
    {
        /// <summary>
        /// Number of decimals used by the short position readout and by both value readouts.
        /// </summary>
        public const int MarkerDisplayResolution = 2;

        /// <summary>
        /// Assumes an index of zero or more; a negative fraction such as -0.5 has ceiling -0 and is
        /// not treated as an integer.
        /// </summary>
        internal static bool IsInteger(this float index)
        {
            return Math.Ceiling(index).EssentiallyEqual(index);
        }

        /// <summary>
        /// Get position of a marker using non-integer index
        /// </summary>
        /// <param name="index">relative index value with respect to actual data buffer</param>
        /// <param name="dataBuff">actual buffer for processing</param>
        /// <returns> appropriate value at index </returns>
        public static float GetInterpolatedValue(float index, List<float> dataBuff, object syncObject)
        {
            // Linear interpolation between the two samples around a fractional index, for example
            // index 2.25 over samples 10 and 14 at 2 and 3 gives 10 + 0.25 * 4 = 11.
            float resv = 0;
            lock (syncObject)
            {
                // Indexes past the end are clamped to the last sample; an empty buffer or a
                // negative index still throws.
                if (index >= dataBuff.Count)
                {
                    index = dataBuff.Count - 1;
                }

                // The ceiling is the upper neighbour and idx the lower one, so an exact integer
                // index gives its own sample with a zero weight on the upper term.
                int skipIdx = (int)Math.Ceiling(index);
                int idx = skipIdx - 1;
                resv = dataBuff[skipIdx];

                // At index zero there is no lower neighbour, so the first sample is returned as it
                // is.
                if (skipIdx != 0)
                {
                    float indexDelta = index;
                    float dataVal0 = dataBuff[idx];
                    float dataVal1 = dataBuff[skipIdx];
                    resv = dataVal0 +
                          ((indexDelta - idx) *
                           ((dataVal1 - dataVal0) / (skipIdx - idx)));
                }
            }
            
            return resv;
        }

        /// <summary>
        /// Get position of mrkr using integer index.
        /// </summary>
        /// <remarks>no interpolation is required</remarks>
        /// <param name="index">integer index</param>
        /// <param name="dataBuff">data buffer for processing</param>
        /// <param name="syncObject">if need lock, pass it in</param>
        /// <returns>appropriate value</returns>
        public static float GetMrkrValue(float index, List<float> dataBuff, object syncObject)
        {
            // Truncates the index instead of interpolating, so 3.9 reads sample 3.
            float retVal = 0;
            lock (syncObject)
            {
                if (index >= dataBuff.Count)
                {
                    index = dataBuff.Count - 1;
                }

                retVal = dataBuff[(int)index];
            }
            
            return retVal;
        }


        /// <summary>
        /// Same interpolation as GetInterpolatedValue, but over the position axis, with no lock and
        /// no clamping; the caller must keep the index inside the buffer.
        /// </summary>
        public static double GetInterpolatedPosition(float index, List<double> dataBuff)
        {
            int skipIdx = (int)Math.Ceiling(index);
            int idx = skipIdx - 1;
            double resv;

            if (skipIdx != 0)
            {
                double indexDelta = index;
                double positionVal0 = dataBuff[idx];
                double positionVal1 = dataBuff[skipIdx];
                resv = positionVal0 +
                      ((indexDelta - idx) *
                       ((positionVal1 - positionVal0) / (skipIdx - idx)));
            }
            else
            {
                resv = dataBuff[skipIdx];
            }
            return resv;
        }

        /// <summary>
        /// Maps a fractional marker index to an axis position and extrapolates linearly past both
        /// ends.
        /// </summary>
        public static double FindAppropriatePosition(float index, List<double> dataBuffer)
        {
            int maxCount = dataBuffer.Count - 1;

            // With fewer than two points there is no step to extrapolate with, so the result is 0.
            if (maxCount <= 0)
            {
                return 0;
            }

            if (index < 0)
            {
                // Below the start it steps back by the first interval, for example positions 100,
                // 110 and index -2 give 80.
                return dataBuffer[0] - (dataBuffer[1] - dataBuffer[0]) * (0 - index);
            }
            
            if (index > maxCount)
            {
                // Past the end it also uses the first interval as the step, which assumes evenly
                // spaced positions.
                return dataBuffer[maxCount] + (dataBuffer[1] - dataBuffer[0]) * (index - maxCount);
            }
            
            if (!index.IsInteger())
            {
                return GetInterpolatedPosition(index, dataBuffer);
            }
            return dataBuffer[(int)index];
        }


        /// <summary>
        /// Truncates a fractional index and does not range-check it.
        /// </summary>
        public static double GetMrkrPosition(float index, List<double> dataBuff)
        {
            return dataBuff[(int)index];
        }

        /// <summary>
        /// Overload that discards whether the value was an exact match.
        /// </summary>
        public static float FindAppropriateIndex(double targetValue, List<double> valueList)
        {
            var isContain = false;
            return FindAppropriateIndex(targetValue, valueList, out isContain);
        }

        /// <summary>
        /// find the index for given value on list
        /// </summary>
        /// <param name="targetValue">value to locate</param>
        /// <param name="valueList">list to search for the target value</param>
        /// <returns>index of the given value on the list</returns>
        public static float FindAppropriateIndex(double targetValue, List<double> valueList, out bool isContain)
        {
            // The list must be sorted in ascending order for BinarySearch; the result is a
            // fractional index that may fall outside 0..Count-1.
            float indexValue;
            var indexOfTarget = valueList.BinarySearch(targetValue);
            if (indexOfTarget >= 0)
            {
                
                indexValue = indexOfTarget;
                isContain = true;
            }
            else
            {
                // The complement of a negative BinarySearch result is the index of the first
                // larger element.
                indexOfTarget = ~indexOfTarget;
                int indexBefore = indexOfTarget - 1;

                // With a single point there is no step to extrapolate with, so the index is that
                // point's.
                if (valueList.Count == 1)
                {
                    indexValue = 0;
                }
                // Above the last value, the index is extrapolated using the first interval as the
                // step, mirroring FindAppropriatePosition.
                else if (indexOfTarget >= valueList.Count)
                {
                    int indexOfEndTrace = valueList.Count - 1;
                    indexValue = (float)(indexOfEndTrace + ((targetValue - valueList[indexOfEndTrace]) / (valueList[1] - valueList[0])));
                }
                else if (indexBefore < 0)
                {
                    // Below the first value the result is negative, for example 95 against 100,
                    // 110 gives -0.5.
                    indexValue = -(float)((valueList[0] - targetValue) / (valueList[1] - valueList[0]));
                }
                else
                {
                    // Between two neighbours, the fraction of the local interval is added to the
                    // lower index, for example 105 between 100 and 110 at 3 and 4 gives 3.5.
                    indexValue = (float)(((targetValue - valueList[indexBefore]) / (valueList[indexOfTarget] - valueList[indexBefore])) + indexBefore);
                }
                isContain = false;
            }

            return indexValue;
        }

        /// <summary>
        /// Do boundary checking on value given
        /// </summary>
        /// <param name="val">value to be checked</param>
        /// <param name="min">lower bound value</param>
        /// <param name="max">upper bound value</param>
        /// <param name="newVal">the value to be returned if out of boundary</param>
        public static void BoundaryCheck(int val, int min, int max, out int newVal)
        {
            // Clamps to [min, max]; min wins if min is greater than max.
            newVal = val < min ? min : (val > max ? max : val);
        }

        public static void BoundaryCheck(float val, float min, float max, out float newVal)
        {
            newVal = val < min ? min : (val > max ? max : val);
        }

        public static void BoundaryCheck(double val, double min, double max, out double newVal)
        {
            newVal = val < min ? min : (val > max ? max : val);
        }

        public static bool BoundaryCheck(int val, int min, int max)
        {
            // Both bounds are inclusive.
            if ((val < min)
            || (val > max))
                return false;

            return true;
        }

        public static bool UpperBoundaryCheck(int val, int max)
        {
            if (val <= max)
                return true;
 
            return false;
        }

        public static bool LowerBoundaryCheck(int val, int min)
        {
            if (val >= min)
                return true;

            return false;
        }

        public static bool BoundaryCheck(float val, float min, float max)
        {
            if ((val < min)
            || (val > max))
                return false;

            return true;
        }

        public static bool UpperBoundaryCheck(float val, float max)
        {
            if (val <= max)
                return true;

            return false;
        }

        public static bool LowerBoundaryCheck(float val, float min)
        {
            if (val >= min)
                return true;

            return false;
        }

        public static bool BoundaryCheck(double val, double min, double max)
        {
            if ((val < min)
            || (val > max))
                return false;

            return true;
        }

        public static bool UpperBoundaryCheck(double val, double max)
        {
            if (val <= max)
                return true;

            return false;
        }

        public static bool LowerBoundaryCheck(double val, double min)
        {
            if (val >= min)
                return true;

            return false;
        }

        /// <summary>
        /// Find min data[] element and return its index.
        /// </summary>
        /// <param name="data">data to be searched for minimum.</param>
        /// <param name="start">starting point of minimum search</param>
        /// <param name="stop">Ending point of minimum search</param>
        /// <param name="min">Index of the found mininmum value</param>
        public static void FindMinIndex(List<float> data, int start, int stop, out int min)
        {
            // The requested range is clamped to the data first, so out-of-range start and stop are
            // accepted, but an empty list still throws on data[start].
            int rtn;
            start = AdjustForBoundary(start, 0, data.Count - 1);
            stop = AdjustForBoundary(stop, 0, data.Count - 1);

            // A reversed range returns the clamped start without searching.
            if (start > stop)
            {
                rtn = start;
                min = rtn;
                return;
            }

            // Initial min value and min index
            float tmpMin = data[start];
            rtn = start;

            // Loop to find real min and index
            for (int i = start; i <= stop; i++)
            {
                // Strict comparison keeps the lowest index when values tie.
                if (data[i] < tmpMin)
                {
                    tmpMin = data[i];
                    rtn = i;
                }
            }

            min = rtn;
        }

        /// <summary>
        /// Find max data[] element and return its index.
        /// </summary>
        /// <param name="data">data to be searched for maximum.</param>
        /// <param name="start">starting point of maximum search</param>
        /// <param name="stop">Ending point of maximum search</param>
        /// <param name="max">Index of the found maximum value. When values are identical, the lower index is returned.</param>
        public static void FindMaxIndex(List<float> data, int start, int stop, out int max)
        {
            int rtn;
            start = AdjustForBoundary(start, 0, data.Count - 1);
            stop = AdjustForBoundary(stop, 0, data.Count - 1);

            if (start > stop)
            {
                rtn = start;
                max = rtn;
                return;
            }

            // Initial max value and max index
            float tmpMax = data[start];
            rtn = start;

            // Loop to find real max and index
            for (int i = start; i <= stop; i++)
            {
                if (data[i] > tmpMax)
                {
                    tmpMax = data[i];
                    rtn = i;
                }
            }

            max = rtn;
        }

        /// <summary>
        /// Adjusts the number within the boundary.
        /// </summary>
        /// <param name="val">value to be checked</param>
        /// <param name="min">minimum value</param>
        /// <param name="max">maximum value</param>
        /// <returns>If above minimum value and below maximum value, return val. otherwise return [min | max]</returns>
        private static int AdjustForBoundary(int val, int min, int max)
        {
            if (val < min)
            {
                val = min;
            }
            else if(val > max)
            {
                val = max;
            }

            return val;
        }

        /// <summary>
        /// Returns formatted mrkr position calllout
        /// </summary>
        public static string GetPositionReadout(double position, TerminatorType terminator)
        {
            // Unit scaling comes before formatting, and group separators are removed from the
            // text.
            double calcMrkrPosition = UnitConversion.GetAppropDisplayValue(position, terminator);
            var positionString = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimalPadZero(calcMrkrPosition, terminator);
            return positionString.Replace(",", "");
        }

        public static string GetPositionReadoutShort(double position, TerminatorType terminator)
        {
            double calcMrkrPosition = UnitConversion.GetAppropDisplayValue(position, terminator);

            var positionString = UnitConversion.GetDisplayValueAndUnitsWDecimal(calcMrkrPosition, terminator, MarkerDisplayResolution);
            return positionString.Replace(",", "");
        }

        /// <summary>
        /// imag is not used here; only the real part is formatted.
        /// </summary>
        public static string GetValueRealReadout(float val, float imag, TerminatorType terminator)
        {
            double calcMrkrReadout = UnitConversion.GetAppropDisplayValue(val, terminator);
            
            var result = UnitConversion.GetDisplayValueAndUnitsWDecimalPadZero(calcMrkrReadout, terminator, MarkerDisplayResolution);
            return result.Replace(",", "");
        }

        
       public static string GetValueRealAndImagReadout(float real, float imag, TerminatorType terminator)
        {
            // Real and imaginary parts are not scaled first, and separators are removed before
            // joining, so the single comma stays the only one in the result.
            var resReal = UnitConversion.GetDisplayValueAndUnitsWDecimalPadZero(real, terminator, MarkerDisplayResolution).Replace(",","");
            var resImag = UnitConversion.GetDisplayValueAndUnitsWDecimalPadZero(imag, terminator, MarkerDisplayResolution).Replace(",", "");
            return resReal + "," + resImag;
        }

    

        public static double GetPositionWithPredefinedDecimal(double position, TerminatorType terminator)
        {
            return UnitConversion.GetDisplayValueWPredefinedDecimal(position, terminator);
        }

        public static double GetValueWithPredefinedDecimal(double position, TerminatorType terminator)
        {
            return UnitConversion.GetDisplayValueWDecimal(position, terminator, MarkerDisplayResolution);
        }
    }
}
