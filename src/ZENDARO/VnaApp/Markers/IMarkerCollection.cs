#region using
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Core.Interfaces.Common.Generic;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Events;
#endregion

namespace ZENDARO.VnaApp.Markers
{
	/// <summary>
	/// This is the client accessor interface
	/// </summary>
	public interface IMarkerCollection 
	{

        /// <summary>
        /// This is the accessor: Concrete implementor {Regular Marker} 
        /// - Interface Segregation Principle
        /// </summary>
        IDictionary<VnaEnum.MarkerEnum, IMarker> ConcreateMarkers { get; }

        /// <summary>
        /// This is the implementor: lazy marker(socket)
        /// </summary>
        IList<Lazy<IMarker>> LazyMarkers { get; }

        /// <summary>
        /// This interface is to anonymous all marker internals
        /// when clients search for active marker, it returns IMarker bound which
        /// has nothing to do with golbalData
        /// </summary>
        IMarker ActiveMarker { get; }

		/// <summary>
		/// Setting this raises ActiveMarkerNumEvent.
		/// </summary>
		VnaEnum.MarkerEnum ActiveMarkerNum { get; set; }
		bool IsAnyMarkerOn { get;}
		Color MarkerColor { get; set; }

        /// <summary>
        /// Looks up a marker by number.
        /// </summary>
        IMarker this[VnaEnum.MarkerEnum key] { get;}

		List<Lazy<IMarker>> AvailRefMarkers{ get; }
        /// <summary>
        /// Resets every marker to its default state and raises SetAllMarkerToDefaultEvent.
        /// </summary>
        void SetAllMarkerToDefault();

        IEnumerator<Lazy<IMarker>> GetEnumerator();
        void SetAllMarkerOnOrOff(bool on);

        /// <summary>
        /// Moves marker markerNumber to the point index position.
        /// </summary>
        void UpdateMarkerInfo(VnaEnum.MarkerEnum markerNumber, int position);

        event System.EventHandler<MarkerEventArgs<VnaEnum.MarkerEnum>> ActiveMarkerNumEvent;
        event System.EventHandler<OneParamEventArg<bool>> IsAnyMarkerOnChangeEvent;
        event System.EventHandler<MarkerEventArgs<double>> MarkerPositionChangeEvent;
        event System.EventHandler<OneParamEventArg<VnaEnum.MarkerEnum>> MarkerInfoUpdatedEvent;
        event System.EventHandler SetAllMarkerToDefaultEvent;
	}
}
