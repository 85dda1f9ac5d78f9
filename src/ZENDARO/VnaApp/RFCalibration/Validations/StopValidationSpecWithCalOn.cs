/*
 * Restricts the stop frequency to a list of calibrated frequencies and keeps Min and Max as
 * indexes into that list. Assigning CalibratedFreqs moves MaxIndex to the last entry. The Min and
 * Max setters look up the value with IndexOf and pull the other bound along, so MinIndex never
 * ends up above MaxIndex. IndexSpacing, StepSize and Clone throw NotSupportedException.
 */
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.VnaApp.IntMTConstants;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    /// <summary>
    /// Validation spec of the stop frequency while calibration is on,
    /// limited to the calibrated frequencies.
    /// </summary>
    internal class StopValidationSpecWithCalOn : IIValidationSpecWithCalOn, ZENDARO.Common.Validations.IValidationSpec<double>
    {
        public StopValidationSpecWithCalOn(List<ActionFlag> actionNeeded)
        {
            MinIndex = 0;
            ActionNeeded = actionNeeded;
        }

        public StopValidationSpecWithCalOn(List<double> calibratedFreqs, int minIndex, int maxIndex, List<ActionFlag> actionNeeded)
        {
            MinIndex = 0;
            // Assigning through the property also sets MaxIndex to the last calibrated index.
            CalibratedFreqs = calibratedFreqs;
            ActionNeeded = actionNeeded;
        }

        private List<double> _calibratedFreqs;

        public List<double> CalibratedFreqs
        {
            get { return _calibratedFreqs; }
            set
            {
                _calibratedFreqs = value;
                // Keeps Max pointing at the highest calibrated frequency whenever the list is
                // replaced.
                UpdateMaxIndex();
            }
        }

        public int IndexSpacing
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public int MinIndex { set; get; }

        public int MaxIndex { set; get; }

        private void UpdateMaxIndex()
        {
            MaxIndex = CalibratedFreqs.Count - 1;
        }

        #region implementing IIValidationSpecWithClaOn

        public List<ActionFlag> ActionNeeded { set; get; }

        public double DefaultVal { set; get; }

        public double Max
        {
            // Reads through the index, so the result is always an entry of the list.
            get { return CalibratedFreqs[MaxIndex]; }
            set
            {
                // For example, with frequencies {1, 2, 3, 4} and MinIndex 2, setting Max to 2
                // gives MaxIndex 1, and MinIndex then drops to 1.
                MaxIndex = CalibratedFreqs.IndexOf(value);

                if (MaxIndex < MinIndex)
                {
                    MinIndex = MaxIndex;
                }
            }
        }

        public double Min
        {
            get { return CalibratedFreqs[MinIndex]; }
            set
            {
                // This mirrors Max: with {1, 2, 3, 4} and MaxIndex 1, setting Min to 3 gives
                // MinIndex 2, which raises MaxIndex to 2.
                MinIndex = CalibratedFreqs.IndexOf(value);

                if (MinIndex > MaxIndex)
                {
                    MaxIndex = MinIndex;
                }
            }
        }

        public double StepSize
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public double Val { set; get; }

        public object Clone()
        {
            throw new System.NotSupportedException();
        }
        #endregion

    }
}
