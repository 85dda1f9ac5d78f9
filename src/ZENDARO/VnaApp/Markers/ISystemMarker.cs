/*
 * Indexes a marker control for each channel and holds one readout format, with an event whose
 * arguments carry a readout format.
 */
using System;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Events;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.Markers {
    /// <summary>
    /// The work flow of Marker
    /// </summary>
    public interface ISystemMarker {
        IVnaMarkerControl this[ChannelEnum key] { get;}

        VnaEnum.MarkerReadoutFormat ReadoutFormat { get; set; }

        event EventHandler<MarkerEventArgs<VnaEnum.MarkerReadoutFormat>> MarkerFormatEvent;
    }
}
