/*
 * Declares a trace's markers: enumerable and indexed by MarkerEnum, with an active marker chosen
 * by number, an any-on flag, a colour and a display mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Unlike the trace and channel lists, this declares IEnumerable, so both foreach and LINQ work
    /// on it.
    /// </summary>
    public interface IDisplayMarkerCollection : IEnumerable<IDisplayMarker>
    {
        IDisplayMarker ActiveMarker { get; }
        MarkerEnum ActiveMarkerNum { get; set; }
        bool IsAnyMarkerOn { get; set;}
        Color MarkerColor { get; set; }
        IDisplayMarker this[MarkerEnum key] { get; }
        /// <summary>
        /// UpdateMarkerInfo and UpdateMarkerInfoDelegate share the shape (MarkerEnum, int), so the
        /// delegate can hold any method with that signature.
        /// </summary>
        void UpdateMarkerInfo(MarkerEnum markerNumber, int position);
        Action<MarkerEnum, int> UpdateMarkerInfoDelegate { get; set; }


        /// <summary>
        /// The mode can be set through this property or through SetMarkerDisplayMode. The change
        /// event carries no data, so listeners read DisplayMode.
        /// </summary>
        GuiEnum.MarkerDisplayMode DisplayMode { get; set; }
        void SetMarkerDisplayMode(GuiEnum.MarkerDisplayMode mode);

        event EventHandler MarkerDisplayModeChanged;
        event EventHandler<MarkerEventArgs<MarkerEnum>> ActiveMarkerNumEvent;
        event EventHandler<OneParamEventArg<bool>> IsAnyMarkerOnChangeEvent;
    }
}
