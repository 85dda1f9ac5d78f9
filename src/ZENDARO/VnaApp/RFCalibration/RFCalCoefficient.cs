/*
 * Holds one per-point calibration error term as a list of complex values. Setting NumPoints grows
 * or shrinks that list to match, padding with DefaultValue.
 */
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration {
    internal class RFCalCoefficient : IRFCalCoefficient {
        private int _numPoints;

        public RFCalCoefficient() {
        }

        public RFCalCoefficient(int points, FloatComplex defaultVal, ErrorTerms id) {
            TermId = id;
            DefaultValue = defaultVal;
            // DataValue has to exist before NumPoints is set, since the setter reads its Count.
            // The parameterless constructor leaves it unset.
            DataValue = new List<FloatComplex>(points);
            NumPoints = points;
        }

        public ErrorTerms TermId { get; set; }
        public List<FloatComplex> DataValue { get; set; }
        public FloatComplex DefaultValue { get; set; }

        public int NumPoints {
            get { return _numPoints; }
            set {
                // For example, with 3 stored values, setting 5 appends two copies of DefaultValue,
                // and setting 1 removes the last two. Existing values are kept in both cases.
                if (value > DataValue.Count) {
                    int diff = value - DataValue.Count;
                    for (int i = 0; i < diff; ++i) {
                        DataValue.Add(DefaultValue);
                    }
                }
                if (value < DataValue.Count) {
                    int removeCount = DataValue.Count - value;
                    DataValue.RemoveRange(value, removeCount);
                    // After the list shrinks, its spare capacity is released only when
                    // CallTrimExcess reports true.
                    if (DataValue.CallTrimExcess()) {
                        DataValue.TrimExcess();
                        DataValue.Capacity = DataValue.Count;
                    }
                }
                _numPoints = value;
            }
        }
    }
}
