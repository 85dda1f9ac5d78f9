/*
 * Links a marker point to a chosen reference marker and its candidates. Its delegates turn two
 * floats into a complex value or, with a terminator type, into a readout string. Position and
 * value readouts are read-only, and UpdatePositionReadout refreshes the position readout.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.GraphTypeConversions;

namespace ZENDARO.VnaApp.Markers
{
    internal interface IRefDeltaMarker
    {
        IMarkerPoint MarkerPoint { get; set; }

        IMarker RefMarker { get; set; }

        List<IMarker> AvailRefMarkers { get; set; }

        Func<float, float, TerminatorType, string> ValueReadoutDelegate { get; set; }

        Func<float, float, FloatComplex> MarkerFormatDelegate { get; set; }

        string PositionReadout { get; }

        string ValueReadout { get; }

        IGraphType GraphObject { get; set; }

        void UpdatePositionReadout();
    }
}
