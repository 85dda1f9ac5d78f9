using System;
using ZENDARO.Vna.Extensions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// Readout formatting shared by the markers of one trace: the marker label followed by the
    /// position and value readouts, or nothing while the readout format is None.
    /// </summary>
    internal class MarkerDisplayControl : IMarkerDisplayControl
    {
        internal MarkerDisplayControl(TraceEnum traceNum)
        {
            TraceNum = traceNum;
            ReadoutFormat = MarkerReadoutFormat.Trace;
            FormatMarker = (markerNum, position, value) =>
                ReadoutFormat == MarkerReadoutFormat.None
                    ? string.Empty
                    : markerNum.ToPrensentationString() + " " + position + " " + value;
            Format = (markerNum, marker) => FormatMarker(markerNum, marker.PositionReadout, marker.ValueReadout);
        }

        internal TraceEnum TraceNum { get; private set; }

        public Func<MarkerEnum, IRefDeltaMarker, string> Format { get; private set; }

        public Func<MarkerEnum, string, string, string> FormatMarker { get; private set; }

        public MarkerReadoutFormat ReadoutFormat { get; set; }
    }
}
