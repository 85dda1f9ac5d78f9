/*
 * Holds a fixed list of display markers and tracks which one is active through each marker's
 * IsActive flag. Reading ActiveMarker falls back to activating Mkr1 when no marker is active.
 * ActiveMarkerNum's setter uses the same private SetActiveMarker, which clears every flag before
 * setting one. Change events are raised for the active marker number, the any-marker-on flag and
 * the display mode. Touch enabling goes to a private handler and marker-info updates to a settable
 * delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.CommonGui.SharedComponents {
	
	internal class Collection : IDisplayMarkerCollection, IEnumerable<IDisplayMarker>, ITouchControl {
		#region members

		/// <summary>
		/// Kept in construction order; the indexer reads it by the enum's integer value, so
		/// position n must hold the marker whose number casts to n.
		/// </summary>
		private List<IDisplayMarker> _markers = new List<IDisplayMarker>();
		private bool isAnyMarkerOn = false;
		#endregion
		#region methods
		#region implementing IMarkerCollection
		/// <summary>
		/// Enumerates the source once and copies the items; a lazy query, such as the one the
		/// factory passes, creates its markers at this point.
		/// </summary>
		public Collection(IEnumerable<IDisplayMarker> itemAsEnum){
			foreach (IDisplayMarker item in itemAsEnum){
				_markers.Add(item);
			}
		}
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler<MarkerEventArgs<MarkerEnum>> ActiveMarkerNumEvent;

		public IDisplayMarker ActiveMarker {
			get {
				var marker = _markers.FirstOrDefault(m => m.IsActive);
				if (marker == null){
					// Reading this property can change state: with no marker active, Mkr1 is made
					// active and returned.
					marker = SetActiveMarker(MarkerEnum.Mkr1);
				}
				return marker;
			}
			set {
				throw new NotImplementedException("Set Active Marker not implemented");
			}
		}

		public MarkerEnum ActiveMarkerNum {
			get {
				return ActiveMarker.MarkerNum;
			}
			set {
				// Reading ActiveMarkerNum here can itself activate Mkr1 when none is active, so
				// the Mkr1 clause keeps a request for Mkr1 from being skipped and still raises the
				// event.
				if(ActiveMarkerNum != value || MarkerEnum.Mkr1 == value) {
					// AllOff is ignored: no marker changes and no event is raised.
					if(value == MarkerEnum.AllOff) {
						return;
					}
					SetActiveMarker(value);
					if(ActiveMarkerNumEvent != null) {
						// AllOff is passed as the first value and the requested number as the
						// second.
						ActiveMarkerNumEvent(this, new MarkerEventArgs<MarkerEnum>(MarkerEnum.AllOff, value));
					}
				}
				
			}
		}

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler<OneParamEventArg<bool>> IsAnyMarkerOnChangeEvent;

		public bool IsAnyMarkerOn {
			get {
				return this.isAnyMarkerOn;
			}
			set {
				// The event fires only on an actual change, so setting the same value twice raises
				// it once.
				if(isAnyMarkerOn != value) {
					isAnyMarkerOn = value;
					if(IsAnyMarkerOnChangeEvent != null) {
						IsAnyMarkerOnChangeEvent(this, new OneParamEventArg<bool>(this.isAnyMarkerOn));
					}
				}
			}
		}
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler MarkerDisplayModeChanged;

		public MarkerDisplayMode DisplayMode { get; set; }

		public Color MarkerColor { get; set; }

		public event EventHandler TouchEnablingChangedEvent {
			add {
				_markerTouchEnablingChangedEvent += value;
			}
			remove {
				_markerTouchEnablingChangedEvent -= value;
			}
		}

		public Action<MarkerEnum, int> UpdateMarkerInfoDelegate { get; set; }

		#endregion
		#region implmenting generic list
		public IDisplayMarker this[MarkerEnum key] {
			get {
				return _markers[(int)key];
			}
		}

		#endregion
		#region implement ITouchControl
		public void DisableTouch() {
			// The enabling state travels as Fire's first argument: false here, true in
			// EnableTouch.
			_markerTouchEnablingChangedEvent.Fire(false, System.EventArgs.Empty);
		}

		public void EnableTouch() {
			_markerTouchEnablingChangedEvent.Fire(true, System.EventArgs.Empty);
		}

		#endregion
		#region implmenting IEnumerable

		public IEnumerator<IDisplayMarker> GetEnumerator() {
			return _markers.GetEnumerator();
		}

		#endregion
		#endregion
		#region private
		private EventHandler _markerTouchEnablingChangedEvent;

		#endregion
		IEnumerator IEnumerable.GetEnumerator() {
			return _markers.GetEnumerator();
		}

		#region methods
		/// <summary>
		/// Sets all markers active flag to false
		/// </summary>
		private void DeactiveMarkers() {
			foreach(var marker in _markers) {
				marker.IsActive = false;
			}
		}

		/// <summary>
		/// Deactives all markers and enables the specified marker number
		/// </summary>
		/// <param name="markerNum"> The marker to make active </param>
		/// <returns> The marker that was made active </returns>
		private IDisplayMarker SetActiveMarker(MarkerEnum markerNum) {
			this.DeactiveMarkers();
			var marker = _markers.FirstOrDefault(m => m.MarkerNum == markerNum);
			// If no marker carries markerNum the lookup yields null and this line throws, after
			// every marker has already been deactivated.
			marker.IsActive = true;
			return marker;
		}
		/// <summary>
		/// Set the display mode for the markers
		/// </summary>
		/// <param name="mode"> The desired display mode </param>
		public void SetMarkerDisplayMode(MarkerDisplayMode mode) {
			// Setting DisplayMode directly raises no event; only this method fires
			// MarkerDisplayModeChanged, with the mode as Fire's first argument.
			this.DisplayMode = mode;
			MarkerDisplayModeChanged.Fire(mode, System.EventArgs.Empty);
		}

		public void UpdateMarkerInfo(MarkerEnum markerNumber, int position) {
			// Without an assigned delegate the update is silently dropped.
			if(UpdateMarkerInfoDelegate != null) {
				UpdateMarkerInfoDelegate(markerNumber, position);
			}
		}
		#endregion

	}
}
