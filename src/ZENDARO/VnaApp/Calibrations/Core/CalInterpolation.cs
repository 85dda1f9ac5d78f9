/*
 * Resamples calibration error terms from the calibrated frequency list onto a new frequency list,
 * band by band. PerformInterpCal splits both lists into bands bounded by BandswitchFreqList and
 * picks an interpolation type for each band from its number of calibrated points. It then turns
 * every target frequency into a fractional index into the calibrated list and fills each error
 * term of the target collection from those indices. Values are interpolated in polar form, with
 * magnitude and phase handled separately, or along a circle fitted through three calibrated
 * samples for ED1 and EX21 in bands with three or more points. The bands persist across calls
 * until ResetFreqBands, and the last fitted circle is kept in _origin and _radius.
 */
using System;
using System.Linq;
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Statistics;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    public class CalInterpolation
    {
        /// <summary>
        /// Phase-unwrap threshold for circle fits: in CircularInterpolation, a rise of more than
        /// 162 degrees from the first point's angle about the centre to the second's triggers a
        /// shift by Unit.pi_2.
        /// </summary>
        private const double CircularPhaseTolerance = 162 * Unit.degToRAD;
        private const double MaxPhaseChange = 144 * Unit.degToRAD;
        private const double MaxPhaseReverse = 18 * Unit.degToRAD;
        private const double MaxExfPhaseReverse = 117 * Unit.degToRAD;
        /// <summary>
        /// Phase-unwrap threshold for the polar interpolations run by InterpolateValues and
        /// ProcessCircularData, including the fallback used when no circle can be fitted.
        /// </summary>
        private const double PolarPhaseTolerance = 117 * Unit.degToRAD;
        private const double P75RAD180 = 135 * Unit.degToRAD;

        /// <summary>
        /// Records the first and last calibrated frequency and the calibrated point count; after a
        /// band update, StartFreq and StopFreq hold the ends of the last band that received points.
        /// </summary>
        private CalSetting _calibratedSetting = new CalSetting();
        private CalSetting _interpolatedSetting = new CalSetting();
        //calibration origin
        private DoubleComplex _origin;
        /// <summary>
        /// Centre and radius of the most recently fitted circle, written by FindCircle through
        /// ProcessCircularData and reused while consecutive targets lie between the same three
        /// samples.
        /// </summary>
        private double _radius;

        /// <summary>
        /// Each entry starts a new band, and the band before it stops one below that value, so n
        /// entries give n + 1 bands; this must be set before PerformInterpCal.
        /// </summary>
        public System.Collections.Generic.List<double> BandswitchFreqList { get; set; }
        /// <summary>
        /// Built once by CreateFreqBands and afterwards only refilled, so its band boundaries stay
        /// fixed until ResetFreqBands sets it back to null.
        /// </summary>
        private System.Collections.Generic.List<FreqBand> _freqBands;

        /// <summary>
        /// Call this when BandswitchFreqList changes, because CreateFreqBands only builds bands
        /// while _freqBands is null.
        /// </summary>
        public void ResetFreqBands()
        {
            _freqBands = null;
            _calibratedSetting = new CalSetting();
            _interpolatedSetting = new CalSetting();
        } 

        //top level method to execute predictive interpolation
        public void PerformInterpCal(IRFCalCoefficientCollection origCoeffs, IRFCalCoefficientCollection interpolatedCoeffs)
        {
            // Order matters: the calibrated scan sets each band's FreqList and FreqIndexList,
            // which the type choice below and InterpolateFreq read, and the target scan sets
            // InterpFreqList.
            CreateFreqBands(origCoeffs.FrequencyList);
            UpdateFreqBands(interpolatedCoeffs.FrequencyList);
            //interpolate the freq
            foreach (var freqBand in _freqBands)
            {
                // A band with no target frequencies adds nothing to the output, whatever
                // calibrated points it has.
                if (freqBand.InterpFreqList.Count == 0)
                {
                    freqBand.InterpType = CalEnum.InterpType.SkipBand;
                    continue;
                }
                var numPoints = freqBand.FreqList.Count;
                switch (numPoints)
                {
                    // The band has targets but no calibrated points, so each target later receives
                    // the term's default value.
                    case 0:
                        freqBand.InterpType = CalEnum.InterpType.UseRawValue;
                        break;
                    // With one calibrated point, every target maps to that point's index in the
                    // full list, so its value is copied unchanged.
                    case 1:
                        freqBand.InterpType = CalEnum.InterpType.None;
                        var numInterpFreqs = freqBand.InterpFreqList.Count;
                        freqBand.InterpFreqIndexList = new System.Collections.Generic.List<double>(numInterpFreqs);
                        for (var i = 0; i < numInterpFreqs; i++)
                            freqBand.InterpFreqIndexList.Add(freqBand.FreqIndexList[0]);
                        break;
                    // Two points allow only a straight-line fit; InterpolateFreq returns global
                    // fractional indices because FreqIndexList[0] is passed as the offset.
                    case 2:
                        freqBand.InterpType = CalEnum.InterpType.Linear;
                        freqBand.InterpFreqIndexList = InterpolateFreq(freqBand.FreqList, freqBand.InterpFreqList,
                                                                       freqBand.FreqIndexList[0]);
                        break;
                    // Three or more points allow a circle fit, though InterpolateErrorTerms
                    // applies it only to ED1 and EX21.
                    default:
                        freqBand.InterpType = CalEnum.InterpType.Circular;
                        freqBand.InterpFreqIndexList = InterpolateFreq(freqBand.FreqList, freqBand.InterpFreqList,
                                                                       freqBand.FreqIndexList[0]);
                        break;
                }
            }
            // Runs only after every band has its type and indices, since each error term is
            // rebuilt from all bands in order.
            InterpolateErrorTerms(origCoeffs, interpolatedCoeffs);
        }

        /// <summary>
        /// Initialize the _freqBands private attribute
        /// </summary>
        /// <param name="freqs"></param>
        private void CreateFreqBands(System.Collections.Generic.IList<double> freqs)
        {
            // There is one band more than there are switch frequencies; for example, switch points
            // 100 and 200 give bands from MinSystemFreq to 99, from 100 to 199, and from 200 to
            // MaxSystemFreq.
            int size = BandswitchFreqList.Count + 1;

            //after calling this function once, the band arrays will contain size
            //elements; further calls will be ok as long as the size is the same

            // Create empty bands
            if (_freqBands == null)
            {
                _freqBands = new System.Collections.Generic.List<FreqBand>(size);

                // Create a result for each band
                double start = SystemConfigurable.MinSystemFreq;
                foreach (double newStart in BandswitchFreqList)
                {
                    _freqBands.Add(new FreqBand()
                    {
                        Start = start,
                        Stop = newStart - 1,
                        FreqList = new System.Collections.Generic.List<double>(),
                        FreqIndexList = new System.Collections.Generic.List<int>(),
                        InterpFreqList = new System.Collections.Generic.List<double>()
                    });
                    start = newStart;
                }

                _freqBands.Add(new FreqBand()
                {
                    Start = start,
                    Stop = SystemConfigurable.MaxSystemFreq,
                    FreqList = new System.Collections.Generic.List<double>(),
                    FreqIndexList = new System.Collections.Generic.List<int>(),
                    InterpFreqList = new System.Collections.Generic.List<double>()
                });
            }

            // Runs on every call, so each new calibrated list is sorted into the existing bands.
            UpdateFreqBandsWithCalibratedFreq(freqs);
        }

        /// <summary>
        /// Assumes freqs is ascending, because each band resumes scanning at freqIndex, the first
        /// frequency that overshot the previous band. With bands ending at 99, 199 and
        /// MaxSystemFreq, freqs 50, 150, 160, 250 give the first band 50 at index 0, the second 150
        /// and 160 at indices 1 and 2, and the third 250 at index 3.
        /// </summary>
        private void UpdateFreqBandsWithCalibratedFreq(System.Collections.Generic.IList<double> freqs)
        {
            int itemNum = BandswitchFreqList.Count + 1;
            int freqIndex = 0;
            int totalNum = 0;

            for(int j=0; j<itemNum; ++j)
            {
                FreqBand fBand = _freqBands[j];
                fBand.FreqList = new System.Collections.Generic.List<double>();
                fBand.FreqIndexList = new System.Collections.Generic.List<int>();

                for(int i=freqIndex; i<freqs.Count; ++i)
                {
                    double freq = freqs[i];

                    // A frequency above this band's stop belongs to a later band; remembering its
                    // position lets the next band start there instead of at zero.
                    if (freqs[i] > fBand.Stop)
                    {
                        freqIndex = i;
                        break;
                    }

                    // A frequency below the band start lies in an earlier band, so this band ends
                    // empty and the later bands are still cleared and counted.
                    if(freq < fBand.Start)
                        break;
                    else
                    {
                        
                         fBand.FreqList.Add(freqs[i]);
                         // FreqIndexList keeps the position in the full calibrated list, which
                         // InterpolateFreq and InterpolateValues use to index the whole
                         // coefficient arrays.
                         fBand.FreqIndexList.Add(i);
                    }
                }

                totalNum += fBand.FreqList.Count;
            }

            
            // Only bands with points are visited, and each one overwrites the setting, so the last
            // such band determines StartFreq and StopFreq.
            var _freqList = _freqBands.Where(freqBand => freqBand.FreqList.Count > 0);
            foreach (FreqBand freqBand in _freqList)
            {
                _calibratedSetting.StartFreq = freqBand.FreqList[0];
                _calibratedSetting.StopFreq = freqBand.FreqList[freqBand.FreqList.Count - 1];
            }

            // Update the total number of points in calibration data struct
            _calibratedSetting.NumPoints = totalNum;
        }

        /// <summary>
        /// Sorts the target frequencies into the existing bands with the same ascending scan,
        /// keeping only the frequencies because their positions in the target list are not needed;
        /// the total count goes to _interpolatedSetting.
        /// </summary>
        private void UpdateFreqBands(System.Collections.Generic.IList<double> interpFreqs)
        {
            int size = BandswitchFreqList.Count + 1;
            int itemNum = size;
            int freqIndex = 0;
            int totalNum = 0;

            for (int j = 0; j < itemNum; ++j)
            {
                FreqBand fBand = _freqBands[j];
                fBand.InterpFreqList = new System.Collections.Generic.List<double>();

                for (int i = freqIndex; i < interpFreqs.Count; ++i)
                {
                    double freq = interpFreqs[i];

                    if (freq > fBand.Stop)
                    {
                        freqIndex = i;
                        break;
                    }

                    // This only breaks out of the current band, as in the calibrated scan, so the
                    // later bands still get their target frequencies.
                    if (freq < fBand.Start)
                        break;
                    else
                    {
                        
                        fBand.InterpFreqList.Add(freq);
                    }
                }

                totalNum += fBand.InterpFreqList.Count;
            }

            _interpolatedSetting.NumPoints = totalNum;
        }

        /// <summary>
        /// For each error term, rebuilds the target coefficient list by concatenating every band's
        /// values in band order, so the output lines up with the target frequencies when both lists
        /// are ascending.
        /// </summary>
        private void InterpolateErrorTerms(IRFCalCoefficientCollection origCoeffs, IRFCalCoefficientCollection interpolatedCoeffs)
        {
            foreach (var coefficient in origCoeffs.Coefficients)
            {
                var key = coefficient.Value.TermId;
                var origValue = origCoeffs[key].DataValue;
                var defaultCoeff = origCoeffs[key].DefaultValue;

                // Terms with no calibrated data leave their target values untouched.
                if (origValue == null) continue;

                System.Collections.Generic.List<FloatComplex> interpolatedValue = interpolatedCoeffs[key].DataValue;
                // The target list is cleared and refilled in place, then assigned back at the end.
                interpolatedValue.Clear();

                foreach (var freqBand in _freqBands)
                {
                    if (freqBand.InterpType == CalEnum.InterpType.SkipBand) continue;
                    switch (freqBand.InterpType)
                    {
                        case CalEnum.InterpType.UseRawValue:
                            // Every target in this band gets the term's default coefficient.
                            interpolatedValue.AddRange(freqBand.InterpFreqList.Select(f => defaultCoeff));
                            break;
                        case CalEnum.InterpType.None: //use the closest cal value 
                            // Every target copies the band's single calibrated sample, found
                            // through its global index.
                            interpolatedValue.AddRange(freqBand.InterpFreqList.Select(f => origValue[freqBand.FreqIndexList[0]]));
                            break;
                        default:
                            // Only ED1 and EX21 may use the circular type chosen for the band; all
                            // other terms are interpolated linearly, even in bands with three or
                            // more points.
                            var localInterplationType = (key == VnaEnum.ErrorTerms.ED1 ||
                                                         key == VnaEnum.ErrorTerms.EX21)
                                                            ? freqBand.InterpType
                                                            : CalEnum.InterpType.Linear;
                            // The band's first and last global calibrated indices bound the
                            // samples used, so targets outside the band's calibrated range are
                            // extrapolated only from samples of this band.
                            var interpolatedValues = InterpolateValues(freqBand.InterpFreqIndexList, origValue,
                                                                         freqBand.FreqIndexList[0],
                                                                         freqBand.FreqIndexList[
                                                                             freqBand.FreqIndexList.Count - 1],
                                                                         localInterplationType);
                            interpolatedValue.AddRange(interpolatedValues);
                            break;
                    }
                }
                interpolatedCoeffs[key].DataValue = interpolatedValue;
            }
        }

        /// <summary>
        /// Converts each target frequency into a fractional position in fromFreq plus
        /// fromIndexOffset, assuming both lists are ascending and fromFreq holds at least two
        /// entries. With fromFreq 100, 200, 300 and offset 5, target 200 gives 6, target 250 gives
        /// 1.5 + 5 = 6.5, target 350 gives 7.5, and target 50 gives 4.5.
        /// </summary>
        public static System.Collections.Generic.List<double> InterpolateFreq(System.Collections.Generic.List<double> fromFreq, System.Collections.Generic.List<double> toFreq, int fromIndexOffset)
        {
            var interpIndexes = new System.Collections.Generic.List<double>(toFreq.Count);

            //--The following algorithm assumes that toFreq points are within the interpolation range--//
            try
            {
                var lastIndex = fromFreq.Count - 1;
                var lastIndex1 = 0;
                var fromFreqLast = fromFreq[lastIndex];
                var fromFreqFirst = fromFreq[lastIndex1];
                foreach (var tFreq in toFreq)
                {
                    double freq = (double)tFreq;
                    // The search starts at the previous result, so the scan moves forward only; an
                    // exact match yields a whole index.
                    double locationIndex = fromFreq.IndexOf(freq, lastIndex1);
                    int locationInt = (int)locationIndex;
                    if (locationInt == -1)
                    {
                        //The target frequency is not in the From Collection, so Interpolate a new index
                        if (freq == fromFreqLast) //Target freq is at the end of From collection, so second to last
                            locationIndex = locationInt = lastIndex - 1;
                        else if (freq == fromFreqFirst) //Target freq is at the beginning of From collection, so set to 0
                            locationIndex = locationInt = 0;
                        else if (freq > fromFreqLast) //Target freq is higher than the last freq in From collection
                        {
                            locationInt = lastIndex - 1;
                            locationIndex = InterpolateIndex(freq, fromFreq, locationInt, lastIndex);
                        }
                        else if (freq < fromFreqFirst)
                        {
                            locationInt = 0;
                            locationIndex = InterpolateIndex(freq, fromFreq, locationInt, locationInt + 1);
                        }
                        else if (lastIndex1 < lastIndex)
                        {
                            //The target frequency is in range of the From Collection so find the interpolation range
                            locationInt = FindIndexBelow(freq, fromFreq, lastIndex1, lastIndex);
                            locationIndex = InterpolateIndex(freq, fromFreq, locationInt, locationInt + 1);
                        }
                        else //At end of collection, so use last two indexes
                            locationIndex = locationInt = lastIndex - 1;
                    }
                    interpIndexes.Add(locationIndex + fromIndexOffset);
                    // Carries the lower bracket index forward as the start of the next target's
                    // search.
                    lastIndex1 = locationInt;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised during the conversion is rethrown as a CalException that
                // carries the original exception's text.
                throw new CalException("InstaCal Characterization Interpolation Failed. " + ex);
            }
            return interpIndexes;
        }

        /// <summary>
        /// Places targetFreq linearly between the two samples and adds index1; for example, 250
        /// between 200 at index 1 and 300 at index 2 gives 0.5 + 1 = 1.5, and values outside the
        /// pair give positions below index1 or above index2.
        /// </summary>
        public static double InterpolateIndex(double targetFreq, System.Collections.Generic.List<double> fromFreq, int index1, int index2)
        {
            return (targetFreq - fromFreq[index1]) / (fromFreq[index2] - fromFreq[index1]) + index1;
        }

        /// <summary>
        /// Produces one complex value per fractional global index, using only samples between
        /// minIndex and maxIndex, the band's calibrated range.
        /// </summary>
        public System.Collections.Generic.List<FloatComplex> InterpolateValues(System.Collections.Generic.List<double> indexes, System.Collections.Generic.List<FloatComplex> fromValues, int minIndex, int maxIndex, CalEnum.InterpType type)
        {
            int numPoints = indexes.Count;
            var toValues = new System.Collections.Generic.List<FloatComplex>(numPoints);

            switch (type)
            {
                // Any type other than Circular, including None and UseRawValue, takes the linear
                // path.
                case CalEnum.InterpType.Linear:
                default:
                    FloatComplex interpolatedValue;
                    for (int i = 0; i < numPoints; i++)
                    {
                        double index = indexes[i];
                        var intIndex = (int)Math.Floor(index);
                        // A whole-number index within the band means an exact calibrated sample,
                        // which is copied unchanged.
                        if (intIndex == index && index >= minIndex && index <= maxIndex)
                        {
                            //Equal to a calibrated point
                            interpolatedValue = fromValues[intIndex];
                        }
                        else if (index < minIndex)
                        {
                            // Below the band the base is the first sample, so the ratio is
                            // negative and the first two samples are extrapolated.
                            var index1 = minIndex;
                            var index2 = index1 + 1;
                            var ratio = CalculateRatio(index, index1, index2);
                            interpolatedValue = PolarLinearInterpolation(ratio, fromValues[index1], fromValues[index2],
                                                                         PolarPhaseTolerance);
                        }
                        else if (index > maxIndex)
                        {
                            // Above the band the pair is reversed, so the ratio is negative:
                            // maxIndex 7 and index 7.5 give ratio (7.5 − 7) / (6 − 7) = −0.5,
                            // which extrapolates half a step past sample 7.
                            var index1 = maxIndex;
                            var index2 = index1 - 1;
                            var ratio = CalculateRatio(index, index1, index2);
                            interpolatedValue = PolarLinearInterpolation(ratio, fromValues[index1], fromValues[index2],
                                                                         PolarPhaseTolerance);
                        }
                        else
                        {
                            // Between two samples the ratio is the fractional part; for example,
                            // index 6.25 blends samples 6 and 7 with ratio 0.25.
                            var index1 = intIndex;
                            var index2 = index1 + 1;
                            var ratio = CalculateRatio(index, index1, index2);
                            interpolatedValue = PolarLinearInterpolation(ratio, fromValues[index1], fromValues[index2],
                                                                         PolarPhaseTolerance);
                        }
                        toValues.Add(interpolatedValue);
                    }
                    break;

                // Bands given the Circular type in PerformInterpCal have at least three points, so
                // three distinct samples exist for the fit.
                case CalEnum.InterpType.Circular:
                    // Indices of the triple behind the cached circle; starting at −1 means the
                    // first target always fits a new circle, and this record lasts only for the
                    // current call.
                    var lastIndex1 = -1;
                    var lastIndex2 = -1;
                    var lastIndex3 = -1;
                    for (var i = 0; i < numPoints; i++)
                    {
                        double index = indexes[i];
                        var intIndex = (int)Math.Floor(index);
                        if (intIndex == index && index >= minIndex && index <= maxIndex)
                        {
                            //Equal to a calibrated point
                            interpolatedValue = fromValues[intIndex];
                        }
                        else if (index < minIndex)
                        {
                            var index1 = minIndex;
                            var index2 = index1 + 1;
                            var index3 = index2 + 1;
                            interpolatedValue = ProcessCircularData(index, index1, index2, index3, ref lastIndex1,
                                                                    ref lastIndex2, ref lastIndex3, fromValues);
                        }
                        else if (index > maxIndex)
                        {
                            var index1 = maxIndex;
                            var index2 = index1 - 1;
                            var index3 = index2 - 1;
                            interpolatedValue = ProcessCircularData(index, index1, index2, index3, ref lastIndex1,
                                                                    ref lastIndex2, ref lastIndex3, fromValues);
                        }
                        else
                        {
                            var index1 = intIndex;
                            var index2 = intIndex + 1;
                            // The third sample is the one after index2, or the one before index1
                            // when index2 is the band end; in a band spanning 5 to 7, index 5.5
                            // uses 5, 6, 7 and index 6.5 uses 6, 7, 5.
                            var index3 = index2 == maxIndex ? index1 - 1 : index2 + 1;
                            interpolatedValue = ProcessCircularData(index, index1, index2, index3, ref lastIndex1,
                                                                    ref lastIndex2, ref lastIndex3, fromValues);
                        }
                        toValues.Add(interpolatedValue);
                    }
                    break;
            }

            return toValues;
        }

        /// <summary>
        /// Position of index relative to index1, in steps toward index2; index2 may lie below
        /// index1, which makes the ratio negative for targets beyond maxIndex.
        /// </summary>
        private double CalculateRatio(double index, int index1, int index2)
        {
            return (index - index1) / (index2 - index1);
        }

        /// <summary>
        /// Reuses the cached circle when the same three indices were fitted last; otherwise it fits
        /// a new one and records its indices, and if no circle exists it interpolates in polar form
        /// between the first two samples instead. The arc always runs between circularIndex1 and
        /// circularIndex2, with circularIndex3 only shaping the circle.
        /// </summary>
        private FloatComplex ProcessCircularData(double index,
                                                 int circularIndex1,
                                                 int circularIndex2,
                                                 int circularIndex3,
                                                 ref int lastCircularIndex1,
                                                 ref int lastCircularIndex2,
                                                 ref int lastCircularIndex3,
                                                 System.Collections.Generic.IList<FloatComplex> fromValues)
        {
            var ratio = CalculateRatio(index, circularIndex1, circularIndex2);
            //If the circle was computed exactly
            //Else pass the circular phase tolerance to find a circle
            //If we can find a circle use it, else linear interpolate
            if (lastCircularIndex1 == circularIndex1 && lastCircularIndex2 == circularIndex2 &&
                lastCircularIndex3 == circularIndex3)
                return CircularInterpolation(ratio, fromValues[circularIndex1], fromValues[circularIndex2], _origin, _radius, CircularPhaseTolerance);
            // On failure the recorded indices stay as they were, so the next target retries the
            // fit.
            if (FindCircle(fromValues[circularIndex1], fromValues[circularIndex2], fromValues[circularIndex3], ref _origin, ref _radius))
            {
                lastCircularIndex1 = circularIndex1;
                lastCircularIndex2 = circularIndex2;
                lastCircularIndex3 = circularIndex3;
                return CircularInterpolation(ratio, fromValues[circularIndex1], fromValues[circularIndex2], _origin, _radius, CircularPhaseTolerance);
            }
            return PolarLinearInterpolation(ratio, fromValues[circularIndex1], fromValues[circularIndex2], 
                PolarPhaseTolerance);

        }
        /// <summary>
        /// Appends one value per fractional index to toDCV without clearing it. Floor and ceiling
        /// pick the bracketing samples and the fractional part is the weight; for example, 2.25
        /// blends samples 2 and 3 with ratio 0.25. A whole index gives ratio 0, which the double
        /// overload returns as the first sample.
        /// </summary>
        internal void Interp(System.Collections.Generic.List<double> freqIndexes, 
                                System.Collections.Generic.List<DoubleComplex> fromDCV,
                                ref System.Collections.Generic.List<DoubleComplex> toDCV, 
                                double phaseTolerance)
		{
			try
			{
				foreach (double freqIdx in freqIndexes)
				{
                    // Get the interpolation range using the target index
				    double index = (double)freqIdx;
                    double index1 = Math.Floor(index);
                    double index2 = Math.Ceiling(index);
                    double ratio = index - index1;

                    //interpolate the values and add it to the new collection
					toDCV.Add(PolarLinearInterpolation(ratio, fromDCV[(int)index1], fromDCV[(int)index2], phaseTolerance));
				}
            }
            catch (Exception ex)
            {
                throw new CalException("Autocal Characterization Interpolation Failed. " + ex);
            }
        }

        /// <summary>
        /// Fits the circle through three points as the crossing of the perpendicular bisectors of
        /// chords pt1–pt2 and pt2–pt3, writing the centre and radius only on success. For 1, i and
        /// −1, the bisector slopes are 1 and −1 and both intercepts are 0, so the centre is 0 and
        /// the radius is 1.
        /// </summary>
        internal static bool FindCircle(FloatComplex pt1, FloatComplex pt2, FloatComplex pt3, ref DoubleComplex origin, ref double radius)
        {
            var vec12 = (DoubleComplex)(pt2 - pt1);
            var vec23 = (DoubleComplex)(pt3 - pt2);

            var ptmid12 = 0.5 * new DoubleComplex(pt1 + pt2);
            var ptmid23 = 0.5 * new DoubleComplex(pt2 + pt3);

            var a1IsZero = CheckZero(vec12.Real);
            var b1IsZero = CheckZero(vec12.Imag);
            var a2IsZero = CheckZero(vec23.Real);
            var b2IsZero = CheckZero(vec23.Imag);

            // The bisector slope is −a/b for a chord with components a and b, so a vertical chord
            // (a zero) gives slope 0, a horizontal bisector.
            var slope1 = !b1IsZero ? -(vec12.Real / vec12.Imag) : 1;
            var slope2 = !b2IsZero ? -(vec23.Real / vec23.Imag) : 1;
            
            //Invalid- This is where we check to see if two of the points coincide
            if ((a1IsZero && b1IsZero) || (a2IsZero && b2IsZero))
                return false;
            // Both chords vertical or both horizontal means the three points lie on one line, so
            // no circle exists.
            if ((a1IsZero && a2IsZero) || (b1IsZero && b2IsZero))
                return false;
            //Invalid- This is where we check to see if the lines between the points are parallel
            if (CheckZero(slope1 - slope2))
                return false;

            //Find the origin of the circle by finding the intersection of the 
            //perpendicular bisectors from 2 lines between 3 arbitrary points
            if (b2IsZero && a1IsZero)
            {
                // With one chord vertical and the other horizontal, each bisector fixes one
                // coordinate of the centre directly.
                origin = new DoubleComplex(ptmid23.Real, ptmid12.Imag);
            }
            else if (b1IsZero && a2IsZero)
            {
                origin = new DoubleComplex(ptmid12.Real, ptmid23.Imag);
            }
            else if (a1IsZero && b2IsZero == false)
            {
                origin = new DoubleComplex((ptmid12.Imag - ptmid23.Imag) / slope2 + ptmid23.Real, ptmid12.Imag);
            }
            else if (b1IsZero && a2IsZero == false)
            {
                origin = new DoubleComplex(ptmid12.Real, slope2 * (ptmid12.Real - ptmid23.Real) + ptmid23.Imag);
            }
            else if (a2IsZero && b1IsZero == false)
            {
                origin = new DoubleComplex((ptmid23.Imag - ptmid12.Imag) / slope1 + ptmid12.Real, ptmid23.Imag);
            }
            else if (b2IsZero && a1IsZero == false)
            {
                origin = new DoubleComplex(ptmid23.Real, slope1 * (ptmid23.Real - ptmid12.Real) + ptmid12.Imag);
            }
            else
            {
                //Use LHS and RHS to create perp line equations with 2 variables
                var intercept12 = ptmid12.Imag - slope1 * ptmid12.Real;
                var intercept23 = ptmid23.Imag - slope2 * ptmid23.Real;

                //Plug in one variable to the equation (calculate x and substitute it into the y tests)
                var newXTest = (intercept23 - intercept12) / (slope1 - slope2);
                origin = new DoubleComplex(newXTest, intercept12 + slope1 * newXTest);
            }
            radius = DoubleComplex.Norm((DoubleComplex)pt1 - origin);
            return true;
        }

        // Interpolate between two circular points and return the results, [ratio: from pt1 to pt2] (the ratio to be calculated outside)
        internal static FloatComplex CircularInterpolation(double ratio, FloatComplex pt1, FloatComplex pt2, DoubleComplex origin, double radius, double phaseTolerance)
        {
            // Interpolates along the arc: it takes both points' angles about the centre, blends
            // the phase by ratio and places the result on the circle at the given radius, so
            // ratios outside 0 to 1 extrapolate along the circle.
            var dFromRad1 = DoubleComplex.Arg((DoubleComplex)pt1 - origin);
            var dFromRad2 = DoubleComplex.Arg((DoubleComplex)pt2 - origin);
            
            // A rise of more than phaseTolerance from pt1 to pt2, or a fall of more than Unit.pi_2
            // minus phaseTolerance, is treated as crossing the boundary of the Arg range, and the
            // larger angle is shifted down by Unit.pi_2. With 162 degrees, angles −170 and 170
            // differ by 340 and trigger the shift.
            if (dFromRad2 - dFromRad1 > phaseTolerance)
                dFromRad2 -= Unit.pi_2;
            else if (dFromRad1 - dFromRad2 > Unit.pi_2 - phaseTolerance)
                dFromRad1 -= Unit.pi_2;

            var newPhase = dFromRad1 + ratio * (dFromRad2 - dFromRad1);
            
            var x = origin.Real + radius * Math.Cos(newPhase);
            var y = origin.Imag + radius * Math.Sin(newPhase);

            return new FloatComplex(x, y);
        }

        // Interpolate between two polar points and return the results, [ratio: from y1 to y2]
        public static FloatComplex PolarLinearInterpolation(double ratio, FloatComplex y1, FloatComplex y2, double phaseTolerance)
        {
            // Blends magnitude and phase separately rather than real and imaginary parts, with the
            // same phase unwrap as CircularInterpolation; magnitude 1 at 0 degrees and magnitude 3
            // at 90 degrees with ratio 0.5 give magnitude 2 at 45 degrees.
            var radians1 = DoubleComplex.Arg((DoubleComplex)y1);
            var radians2 = DoubleComplex.Arg((DoubleComplex)y2);

            var norm1 = DoubleComplex.Norm((DoubleComplex)y1);
            var norm2 = DoubleComplex.Norm((DoubleComplex)y2);

            if (radians2 - radians1 > phaseTolerance)
                radians2 -= Unit.pi_2;
            else if (radians1 - radians2 > Unit.pi_2 - phaseTolerance)
                radians1 -= Unit.pi_2;

            var newNorm = norm1 + ratio * (norm2 - norm1);
            var newRadian = radians1 + ratio * (radians2 - radians1);

            return FloatComplex.FromPolar((float)newNorm, (float)newRadian);
        }

        /// <summary>
        /// Double-precision form used by Interp; its weights (1 − r) and r give the same blend as
        /// the float form.
        /// </summary>
        internal DoubleComplex PolarLinearInterpolation(double fRatio, DoubleComplex y1, DoubleComplex y2, double fCompare)
        {
            // Any ratio below 1e-8, negative ones included, returns y1 unchanged, so this overload
            // never extrapolates below y1 and whole indices in Interp copy the sample exactly.
            if (fRatio < 1e-8f) return y1;

            var dFromRad1 = DoubleComplex.Arg(y1);
            var dFromRad2 = DoubleComplex.Arg(y2);

            var dFromNorm1 = DoubleComplex.Norm(y1);
            var dFromNorm2 = DoubleComplex.Norm(y2);

            if (dFromRad2 - dFromRad1 > fCompare)
                dFromRad2 -= Unit.pi_2;
            else if (dFromRad1 - dFromRad2 > Unit.pi_2 - fCompare)
                dFromRad1 -= Unit.pi_2;

            var dToNorm = (1 - fRatio) * dFromNorm1 + fRatio * dFromNorm2;
            var dToRad = (1 - fRatio) * dFromRad1 + fRatio * dFromRad2;

            return DoubleComplex.FromPolar((float)dToNorm, (float)dToRad);
        }

        /// <summary>
        /// Near-zero test with a fixed 1e-8 threshold, applied to chord components and slope
        /// differences in FindCircle.
        /// </summary>
        internal static bool CheckZero(double val)
        {
            return Math.Abs(val) < 1e-8f;
        }

        /// <summary>
        /// Scans forward from startIndex to the first entry not below targetFreq, stopping at
        /// stopIndex, and returns the index before it, or 0. In 100, 200, 300 searched from 0 to 2,
        /// target 250 stops at 2 and returns 1.
        /// </summary>
        internal static int FindIndexBelow(double targetFreq, System.Collections.Generic.List<double> searchList, int startIndex, int stopIndex)
        {

            int i;
            //Iterate through the searchList to find the first index that is greater than the target value
            for (i = startIndex; searchList[i] < targetFreq && i < stopIndex; i++) ;

            //Return the index below that value
            if (i > 0)
                return i - 1;
            return 0;
        }
    }

    /// <summary>
    /// Start, stop and point count of a frequency list, as filled in by the band updates.
    /// </summary>
    internal class CalSetting
    {
        internal double StartFreq { get; set; }
        internal double StopFreq { get; set; }
        internal int NumPoints { get; set; }
 
    }

    /// <summary>
    /// One band between switch frequencies, with Start and Stop inclusive. FreqIndexList holds each
    /// FreqList entry's position in the full calibrated list, and InterpFreqIndexList holds one
    /// fractional position per InterpFreqList entry.
    /// </summary>
    internal class FreqBand
    {
        internal double Start { get; set; }
        internal double Stop { get; set; }
        internal System.Collections.Generic.List<double> FreqList { get; set; }
        internal System.Collections.Generic.List<int> FreqIndexList { get; set; }
        internal System.Collections.Generic.List<double> InterpFreqList { get; set; }
        internal System.Collections.Generic.List<double> InterpFreqIndexList { get; set; }
        internal CalEnum.InterpType InterpType { get; set; }
    }

    /// <summary>
    /// Interpolation types assigned to each band in PerformInterpCal from the band's calibrated and
    /// target counts.
    /// </summary>
    public class CalEnum
    {
        public enum InterpType
        {
            UseRawValue,
            None,
            Linear,
            Circular,
            SkipBand
        }
    }
}
