using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Events;
using ZENDARO.Common.Generic;
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.Markers
{
	/// <summary>
	/// This interface references a collection of markers.  There is no use 
	/// for this interface other than for grouping purposes.
	/// </summary>
	public interface IVnaMarkerControl 
	{
		/// <summary>
		/// Marker collections for each trace. Changing DisplayMarkerAndReadout raises
		/// DisplayMarkerAndReadoutChangeEvent.
		/// </summary>
		bool DisplayMarkerAndReadout { get; set;}
		IMarkerCollection this[VnaEnum.TraceEnum key] { get;}	
        VnaEnum.MarkerReadoutFormat ReadoutFormat { get; set; }

        IEnumerator<IMarkerCollection> GetEnumerator();

		void SetAllMarkerOnOrOff(bool on);

		event EventHandler<OneParamEventArg<bool>> DisplayMarkerAndReadoutChangeEvent;
        event EventHandler<MarkerEventArgs<VnaEnum.MarkerReadoutFormat>> MarkerFormatEvent;
	}
}
