/*
 * Supplies two marker formatting delegates, one using reference-delta data and one using two
 * strings, plus a settable readout format.
 */
using System;

namespace ZENDARO.VnaApp.Markers
{
    internal interface IMarkerDisplayControl
    {
        Func<VnaEnum.MarkerEnum, IRefDeltaMarker, string> Format { get; }

        Func<VnaEnum.MarkerEnum, string, string, string> FormatMarker { get; }

        VnaEnum.MarkerReadoutFormat ReadoutFormat { get; set; }
    }
}
