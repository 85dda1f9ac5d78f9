using System.Collections.Generic;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.IntMTConstants;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    /// <summary>
    /// Validation spec of the number of points while calibration is on: Min and Max bound the
    /// point count, MinIndex and MaxIndex the part of the calibrated frequencies in use, and
    /// IndexSpacing the step between used calibrated frequencies.
    /// </summary>
    internal class DataPointsValidationSpecWithCalOn : IIValidationSpecWithCalOn, IValidationSpec<int>
    {
        private List<double> _calibratedFreqs;

        public DataPointsValidationSpecWithCalOn(List<ActionFlag> actionNeeded)
        {
            MinIndex = 0;
            IndexSpacing = 1;
            ActionNeeded = actionNeeded;
        }

        /// <summary>
        /// A new list selects all of its frequencies.
        /// </summary>
        public List<double> CalibratedFreqs
        {
            get { return _calibratedFreqs; }
            set
            {
                _calibratedFreqs = value;
                MinIndex = 0;
                MaxIndex = _calibratedFreqs.Count - 1;
            }
        }

        public int IndexSpacing { get; set; }

        public int MinIndex { get; set; }

        public int MaxIndex { get; set; }

        public List<ActionFlag> ActionNeeded { get; set; }

        public int Val { get; set; }

        public int Max { get; set; }

        public int Min { get; set; }

        public int DefaultVal { get; set; }

        public int StepSize { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
