#region using
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Events;
#endregion

namespace ZENDARO.VnaApp.Markers
{
	/// <summary>
	/// IMarker is marker object, this is all information about a marker -
	/// This is to be implemented solely at Channel level, since Marker 
	/// is bounded on the Sweep,   All Markers needs to be established 
	/// around Application Channel 
	/// </summary>
	public interface IMarker 
	{
        /// <summary>
        /// IsActive is read-only. Activation is done by the collection.
        /// </summary>
        bool IsActive { get;}
		bool IsOn { get; set; }
		bool IsDeltaMarker { get; set; }
		/// <summary>
		/// MarkerDataPointValue is the sweep point index. MarkerDisplayIndex is a float, so it can
		/// fall between points.
		/// </summary>
		int MarkerDataPointValue { get; set; }
		float MarkerDisplayIndex { get;}
		double MarkerPosition { get; set; }

		/// <summary>
		/// For a delta marker, this is the marker it is measured against. It must be one of
		/// AvailRefMarkers.
		/// </summary>
		IMarker RefMarker { get; set;}
		List<IMarker> AvailRefMarkers { get; }
		VnaEnum.MarkerEnum MarkerNum { get; }
		VnaEnum.MarkerValidState ValidState { get; set; }
        IMarkerSearch MarkerSearch { get; }

        VnaEnum.MarkerReadoutStyle ReadoutStyle { get; set; }
        
        /// <summary>
        /// Position and value text, formatted by ReadoutStyle.
        /// </summary>
        string PositionReadout { get; }
        string ValueReadout { get; }
		string ReadoutString { get; }


        /// <summary>
        /// formatReadoutString builds the diplayable string for a marker
        /// therefore, it needs access to the graph type interface
        /// </summary>
        string FormatReadoutString(string position, string value);


        bool IsTrackingOn { get; set; }

        /// <summary>
        /// Makers are not only in displayed mode, also in cal kit creation mode,
        /// in both calculations, marker needs NumPoints, therefore, defining this
        /// method is better than derived from the IFinalData ?? No, this is still buffer independent
        /// </summary>
        /// <param name="displayIndex"></param>
        /// <returns>The interpolated value on current display index</returns>
        double GetMarkerPosition(float displayIndex);
        /// <summary>
        /// Complex value at the marker position.
        /// </summary>
        float MarkerRealValue { get; }
        float MarkerImagValue { get; }

        /// <summary>
        /// Raised when IsOn, IsDeltaMarker or IsTrackingOn changes.
        /// </summary>
        event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;
        event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;
        event EventHandler<ZENDARO.Common.Events.OneParamEventArg<bool>> IsTrackingOnEvent;
	}
}
