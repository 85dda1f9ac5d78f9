using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.MTEnum;
using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// Interface defining Channel marker.  In the VNA, markers are defined as Channel
    /// levels.  For MT System markers, see ISystemMarker.For each channel there is a MarkerCollection 
    /// (IMarkerCollection) for each trace in the channel
    /// </summary>
    
        public interface IChanMarker 
        {
            /// <summary>
            /// Boolean Property to enable turn ON/OFF the marker display and readout
            /// </summary>
            bool DisplayMarkerAndReadout { get; set; }

            /// <summary>
            /// Marker collection for each trace in the Channel
            /// </summary>
            IMarkerCollection this[TraceEnum key] { get; }
    
            /// <summary>
            /// Returns an enumeration of Markers
            /// </summary>
            /// <returns></returns>
            IEnumerator<IMarkerCollection> GetEnumerator();

            /// <summary>
            /// Turns on/off for each marker of each trace in the channel
            /// </summary>
            /// <param name="on">Specified value to set on or off</param>
            void SetAllMarkerOnOrOff(bool on);

            /// <summary>
            /// This event will be triggered when the marker display and readout have been changed.
            /// </summary>
          event EventHandler<OneParamEventArg<bool>> DisplayMarkerAndReadoutChangeEvent;

        }
    
}
