/*
 * Position state of a marker: the data point and position with minimum and maximum bounds, the
 * last point and position, and read-only display index and real and imaginary values. FinalData
 * and MarkerSweepList are settable, and UpdateMarker takes no arguments.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.Markers
{
    internal interface IMarkerPoint
    {
        int MarkerDataPoint { get; set; }

        int LastDataPointValue { get; }

        double LastMarkerPosition { get; }

        double MarkerPosition { get; set; }

        double MaxMarkerPosition { get; set; }

        double MinMarkerPosition { get; set; }

        float MarkerDisplayIndex { get; }

        float MarkerRealValue { get; }

        float MarkerImagValue { get; }

        VnaEnum.MarkerValidState ValidState { get; set; }

        void UpdateMarker();

        IFinalData FinalData { get; set; }

        List<double> MarkerSweepList { get; set; }
    }
}
