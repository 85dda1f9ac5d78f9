using System.Collections.Generic;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Validations;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    /// <summary>
    /// Custom StartStopValidator. In this class, the values entered
    /// by a user may get adjusted to the most closest values that
    /// are allowed
    /// </summary>
    internal class AdjustableFreqSweepValidatorWithCalOn : ISweepValidator<double>
    {
        /// <summary>
        /// Constructor of AdjustableFreqSweepValidator
        /// </summary>
        public AdjustableFreqSweepValidatorWithCalOn(IValidationSpec<double> startValSpec, IValidationSpec<double> stopValSpec, IValidationSpec<int> datapointValSpec)
        {
            StartValidationSpec = startValSpec;
            StopValidationSpec = stopValSpec;
            DataPointValidationSpec = datapointValSpec;
        }

        /// <summary>
        /// Start validation sepcification that 
        /// adds Min and Max in the sweep setting.
        /// </summary>
        public IValidationSpec<double> StartValidationSpec { get; set; }

        /// <summary>
        /// Stop validation sepcification that 
        /// adds Min and Max in the sweep setting.
        /// </summary>
        public IValidationSpec<double> StopValidationSpec { get; set; }

        /// <summary>
        /// Validation sepcification that adds Points (DataPoints)
        /// in the sweep setting
        /// </summary>
        internal IValidationSpec<int> DataPointValidationSpec { get; set; }

        private List<double> CalibratedFreqs
        {
            // The start spec must also implement IIValidationSpecWithCalOn, or this cast throws
            // InvalidCastException. The same list serves both start and stop.
            get { return ((IIValidationSpecWithCalOn)StartValidationSpec).CalibratedFreqs; }
        }

        /// <summary>
        /// Validate the Start value entered by the user
        /// </summary>
        public ValidationResult ValidateStart(double newValue, ref double stopValue, out double result)
        {
            int index;
            var valResult = ValidationResult.Success;
            // Index is the position of the snapped value in CalibratedFreqs. It becomes the data
            // point MinIndex before any further range checks.
            var closestVal = Helper.GetClosestCalValue(newValue, CalibratedFreqs, out index);

            // Compares against the calibration point itself. Any entry that is not essentially
            // equal to it is reported as Adjusted, even if the range check later passes.
            if (CalibratedFreqs[index].EssentiallyEqual(newValue) == false)
            {
                valResult = ValidationResult.Adjusted;
            }

            ((IIValidationSpecWithCalOn)DataPointValidationSpec).MinIndex = index;           
            
            var newStart = AdjustStartIfNeeded(closestVal);
            AdjustStartAndStopSpecAccordingly(stopValue, ref newStart);

            var val = new RangeValidator<double>(StartValidationSpec);
            // Once the entry has been snapped, the Adjusted status is kept and the range check
            // result is ignored. The check still runs so that result is filled in.
            if (valResult == ValidationResult.Success)
                valResult = val.Validate(closestVal, out result);
            else
                val.Validate(closestVal, out result);

            //limit the range of frequency of stop validation specificaiton. 
            StopValidationSpec.Min = CalibratedFreqs[CalibratedFreqs.IndexOf(result)];
            
            return valResult;
        }

        /// <summary>
        /// Validate the stop value entered by the user
        /// </summary>
        public ValidationResult ValidateStop(double newValue, ref double startValue, out double result)
        {
            int index;
            var valResult = ValidationResult.Success;
            var closestVal = Helper.GetClosestCalValue(newValue, CalibratedFreqs, out index);

            if (CalibratedFreqs[index].EssentiallyEqual(newValue) == false)
            {
                valResult = ValidationResult.Adjusted;
            }

            ((IIValidationSpecWithCalOn)DataPointValidationSpec).MaxIndex = index;
                       
            
            // Index becomes the data point MaxIndex, so the usable points run from MinIndex to
            // MaxIndex of the calibration list.
            var newStop = AdjustStopIfNeeded(closestVal);
            AdjustStopAndStartSpecAccordingly(startValue, ref newStop);

            var val = new RangeValidator<double>(StopValidationSpec);
            if (valResult == ValidationResult.Success)
                valResult = val.Validate(closestVal, out result);
            else
                val.Validate(closestVal, out result);

            //limit the range of frequency of start validation specificaiton. 
            StartValidationSpec.Max = CalibratedFreqs[CalibratedFreqs.IndexOf(result)];
                        
            return valResult;
        }

        private double AdjustStartIfNeeded(double newStart)
        {
            // Uses the last element of the list. A start beyond it is clamped to that element.
            var lowestCalFreq = CalibratedFreqs[CalibratedFreqs.Count - 1];
            if (newStart > lowestCalFreq)
                return lowestCalFreq;

            return newStart;
        }

        private void AdjustStartAndStopSpecAccordingly(double stop, ref double start)
        {
            // Nothing changes while stop is strictly above start. When they are equal or crossed,
            // start takes stop's calibrated value and the stop spec's Min follows it.
            if (stop > start)
                return;
            
            // Stop must be exactly one of the calibrated values. Otherwise IndexOf returns -1 and
            // the indexer throws ArgumentOutOfRangeException.
            start = CalibratedFreqs[CalibratedFreqs.IndexOf(stop)];
            StopValidationSpec.Min = start;
        }

        private double AdjustStopIfNeeded(double newStop)
        {
            // Uses the first element of the list. A stop below it is raised to that element.
            var highestCalFreq = CalibratedFreqs[0];
            if (newStop < highestCalFreq)
                return highestCalFreq;

            return newStop;
        }

        private void AdjustStopAndStartSpecAccordingly(double start, ref double stop)
        {
            // The mirror of the start rule. When start is equal to or above stop, stop takes
            // start's value and the start spec's Max is set to match.
            if (start < stop)
                return;

            stop = CalibratedFreqs[CalibratedFreqs.IndexOf(start)];
            StartValidationSpec.Max = stop;
        }

      
    }
}
