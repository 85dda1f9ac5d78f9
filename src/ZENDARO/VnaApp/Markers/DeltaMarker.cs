/*
 * Builds the readouts of a marker measured against a reference marker: the X-axis position
 * difference and the value difference, both shown in the graph's axis units. Each side is rounded
 * to the unit's predefined decimals before subtracting. ValueReadout is worked out on every get.
 * PositionReadout only shows text cached by UpdatePositionReadout, so that method must be called
 * after either marker moves. GraphObject must be set before either readout is used with a
 * reference marker set.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common;
using ZENDARO.Vna.Extensions;

namespace ZENDARO.VnaApp.Markers
{
    internal class DeltaMarker : IRefDeltaMarker
    {
        /// <summary>
        /// Cached delta-position text written by UpdatePositionReadout; PositionReadout appends it
        /// only while RefMarker is set.
        /// </summary>
        string _positionReadout;

        internal DeltaMarker(IMarkerPoint markerPoint)
        {
            MarkerPoint = markerPoint;
            // The defaults use the real-value readout, and the format delegate passes the real and
            // imaginary parts into FloatComplex unchanged; callers may replace either delegate to
            // change the display format.
            ValueReadoutDelegate = MarkerHelper.GetValueRealReadout;
            MarkerFormatDelegate = (r, i) => new FloatComplex(r, i);
        }

        public IGraphType GraphObject { get; set; }
        public IMarkerPoint MarkerPoint { get; set; }

        public string PositionReadout
        {
            get
            {
                var refMarkerStr = "Not Set";
                if (RefMarker != null)
                {
                    refMarkerStr = RefMarker.MarkerNum.ToPrensentationString();
                    // Shows whatever the last UpdatePositionReadout stored, so a reference set
                    // after that call still shows the older text.
                    return Symbol.GreekDelta + " to  " + refMarkerStr + " " + _positionReadout;
                }
                else
                    return Symbol.GreekDelta + " to  " + refMarkerStr;
            }
        }

        public Func<float, float, TerminatorType, string> ValueReadoutDelegate { get; set; }
        public Func<float, float, FloatComplex> MarkerFormatDelegate { get; set; }

        public string ValueReadout
        {
            get
            {
                // Without a reference, or when this marker's point is not valid, the readout is
                // "--".
                if (RefMarker != null && MarkerPoint.ValidState == MarkerValidState.ValidState)
                {
                    // Both markers go through the same format delegate, so the subtraction happens
                    // in the displayed format and not on raw measurement values.
                    FloatComplex markerValue = MarkerFormatDelegate(MarkerPoint.MarkerRealValue,
                        MarkerPoint.MarkerImagValue);
                    FloatComplex refMarkerValue = MarkerFormatDelegate(RefMarker.MarkerRealValue,
                        RefMarker.MarkerImagValue);

                    // Each part is rounded to the Y unit's decimals before subtracting, so the
                    // delta is the difference of the rounded values.
                    double valueXDouble = MarkerHelper.GetValueWithPredefinedDecimal(markerValue.Real, GraphObject.YAxisUnit)
                                    - MarkerHelper.GetValueWithPredefinedDecimal(refMarkerValue.Real, GraphObject.YAxisUnit);
                    double valueYDouble = MarkerHelper.GetValueWithPredefinedDecimal(markerValue.Imag, GraphObject.YAxisUnit)
                                - MarkerHelper.GetValueWithPredefinedDecimal(refMarkerValue.Imag, GraphObject.YAxisUnit);
                    // The differences are narrowed to float to match the delegate signature.
                    return ValueReadoutDelegate((float)valueXDouble, (float)valueYDouble, GraphObject.YAxisUnit);
                }
                return "--";
            }
        }

        public IMarker RefMarker { get; set; }
        public List<IMarker> AvailRefMarkers { get; set; }

        public void UpdatePositionReadout()
        {
            if (RefMarker != null)
            {
                // Same rounding-then-subtracting as the value readout, here on the X-axis unit.
                var delta = MarkerHelper.GetPositionWithPredefinedDecimal(MarkerPoint.MarkerPosition, GraphObject.XAxisUnit)
                                - MarkerHelper.GetPositionWithPredefinedDecimal(RefMarker.MarkerPosition, GraphObject.XAxisUnit);
                _positionReadout = MarkerHelper.GetPositionReadout(delta, GraphObject.XAxisUnit);
            }
            else
                _positionReadout = "Not Set";
        }
    }
}
