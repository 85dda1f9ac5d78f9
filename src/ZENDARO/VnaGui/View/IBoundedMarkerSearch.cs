/*
 * Declares a peak and a valley search applied to TargetMarker, with a three-marker Tuple. Each
 * search method has a request event beside it.
 */
using System;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IBoundedMarkerSearch
    {
        /// <summary>
        /// Written in full because both System and ZENDARO.VnaApp.Events are imported, so a bare
        /// Tuple would be ambiguous with System.Tuple.
        /// </summary>
        ZENDARO.VnaApp.Events.Tuple<MarkerEnum, MarkerEnum, MarkerEnum> Tuple { get; }

        void SetMarkerToPeak();
        void SetMarkerToValley();

        MarkerEnum TargetMarker { get; }

        event EventHandler RequestMarkerToPeakEvent;
        event EventHandler RequestMarkerToValleyEvent;
    }
}
