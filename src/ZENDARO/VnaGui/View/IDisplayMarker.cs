/*
 * Declares one marker on a trace: flags for on, active, delta and tracking, a draw coordinate, a
 * readout string and a valid state. Its value is held both as an object and as real and imaginary
 * floats. The on and delta events use MarkerEventArgs of bool, and MarkerUpdated carries no data.
 */
using System;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    
    public interface IDisplayMarker
    {
        /// <summary>
        /// Read-only here, whereas IDisplayMarkerCollection has a settable DisplayMode.
        /// </summary>
        GuiEnum.MarkerDisplayMode DisplayMode { get; }
        bool IsActive { get; set; }
        bool IsOn { get; set; }
        bool IsDeltaMarker { get; set; }
        float MarkerDrawCoordinate { get; set; }
        object MarkerValue { get; set; }
        float MarkerRealValue { get; set; }
        float MarkerImagValue { get; set; }
        MarkerEnum MarkerNum { get; }
        string ReadoutString { get; set; }
        MarkerValidState ValidState { get; set; }
        bool IsTrackingOn { get; set; }
        GuiEnum.TrackingMode TrackingMode { get; set; }

        event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;
        event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;
        event EventHandler MarkerUpdated;
    }
}
