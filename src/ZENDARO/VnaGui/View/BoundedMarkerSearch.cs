/*
 * Wraps a triple of markers and turns peak and valley requests into events, so handlers learn from
 * the sender which markers to use.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using MarkerTuple = ZENDARO.VnaApp.Events.Tuple<ZENDARO.VnaApp.VnaEnum.MarkerEnum, ZENDARO.VnaApp.VnaEnum.MarkerEnum, ZENDARO.VnaApp.VnaEnum.MarkerEnum>;

namespace ZENDARO.VnaGui.View
{
	public
		class BoundedMarkerSearch : IBoundedMarkerSearch
	{
		private MarkerTuple _tuple;

		public MarkerTuple Tuple { get { return _tuple; } }

		public BoundedMarkerSearch(MarkerTuple tuple)
		{
			_tuple = tuple;
		}

		#region Methods

		public void SetMarkerToPeak()
		{
			// The sender is the marker triple, not this object, so handlers must cast the sender
			// to the triple type to read the markers.
			RequestMarkerToPeakEvent.Fire(this._tuple, EventArgs.Empty);
		}

		public void SetMarkerToValley()
		{
			RequestMarkerToValleyEvent.Fire(this._tuple, EventArgs.Empty);
		}

		#endregion

		#region Events

		public event EventHandler RequestMarkerToPeakEvent;
		public event EventHandler RequestMarkerToValleyEvent;

		#endregion

		/// <summary>
		/// Reads the second entry of the triple given at construction.
		/// </summary>
		public MarkerEnum TargetMarker
		{
			get { return Tuple.Second; }
		}
	}
}
