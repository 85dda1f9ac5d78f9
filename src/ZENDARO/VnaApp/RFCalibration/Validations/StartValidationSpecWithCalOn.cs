/*
 * Holds validation limits for a sweep start value that must be one of a list of calibrated
 * frequencies. Min and Max are kept as indices into that list and read back as the frequencies at
 * those indices. Assigning CalibratedFreqs moves MaxIndex to the last entry, and the Min and Max
 * setters keep MinIndex no greater than MaxIndex. The step members and Clone throw
 * NotSupportedException.
 */
using System.Collections.Generic;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.IntMTConstants;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    internal class StartValidationSpecWithCalOn : IIValidationSpecWithCalOn, IValidationSpec<double>
    {
        private List<double> _calibratedFreqs;

        /// <summary>
        /// Leaves CalibratedFreqs null, so reading or setting Min or Max throws until a list is
        /// assigned.
        /// </summary>
        public StartValidationSpecWithCalOn(List<ActionFlag> actionNeeded)
        {
            MinIndex = 0;
            ActionNeeded = actionNeeded;
        }

        /// <summary>
        /// MinIndex starts at 0, and MaxIndex is set from the list length when CalibratedFreqs is
        /// assigned, whatever indices are passed in.
        /// </summary>
        public StartValidationSpecWithCalOn(List<double> calibratedFreqs, int minIndex, int maxIndex, List<ActionFlag> actionNeeded)
        {
            MinIndex = 0;
            CalibratedFreqs = calibratedFreqs;
            ActionNeeded = actionNeeded;
        }

        public List<double> CalibratedFreqs
        {
            get { return _calibratedFreqs; }
            set
            {
                _calibratedFreqs = value;
                UpdateMaxIndex();
            }
        }

        public int IndexSpacing
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public int MinIndex { get; set; }

        public int MaxIndex { get; set; }

        private void UpdateMaxIndex()
        {
            // An empty list gives MaxIndex -1.
            MaxIndex = CalibratedFreqs.Count - 1;
        }

        public List<ActionFlag> ActionNeeded { get; set; }

        public double DefaultVal { get; set; }

        public double Max
        {
            get { return CalibratedFreqs[MaxIndex]; }
            set
            {
                // IndexOf needs an exact match. A value not in the list gives -1, which also pulls
                // MinIndex down to -1.
                MaxIndex = CalibratedFreqs.IndexOf(value);
                if (MaxIndex < MinIndex) MinIndex = MaxIndex;
            }
        }

        public double Min
        {
            get { return CalibratedFreqs[MinIndex]; }
            set
            {
                // A value not in the list gives MinIndex -1. If the value lies past MaxIndex,
                // MaxIndex is raised to match. For example, with 5 frequencies and MaxIndex 2,
                // setting Min to the fourth frequency sets both indices to 3.
                MinIndex = CalibratedFreqs.IndexOf(value);
                if (MinIndex > MaxIndex)
                {
                    MaxIndex = MinIndex;
                }
            }
        }

        public double StepSize
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public double Val { get; set; }

        public object Clone()
        {
            throw new System.NotSupportedException();
        }
    }
}
