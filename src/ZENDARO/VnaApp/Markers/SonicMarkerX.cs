/*
 * Wraps an IMarkerControl and presents it as a marker, with most property reads and writes passing
 * straight through to that control. The constructor subscribes to the control's on/off and delta
 * events and re-raises them with this wrapper as the sender. When a parent collection is attached,
 * switching delta mode makes Mkr1 the reference and notifies the collection. Tracking changes
 * raise their own event only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
	internal class SonicMarkerX : IIMarker, ILazyMarkerOperations
	{
		#region Public Properties

		public IMarkerControl MarkerControl { get; private set; }

		public IMarkerDisplayControl DisplayControl { get; internal set; }

		public bool IsActive { get; private set; }

		public bool IsOn
		{
			get { return MarkerControl.IsOn; }
			set { MarkerControl.IsOn = value; }
		}

		public bool IsDeltaMarker
		{
			get { return MarkerControl.IsDeltaMarker; }
			set
			{
				MarkerControl.IsDeltaMarker = value;

				// Turning delta on binds Mkr1 as the reference and switches it on so the delta has
				// a base to measure from; turning delta off leaves the reference unchanged.
				if (value && Parent != null)
				{
					MarkerControl.RefMarker = Parent[MarkerEnum.Mkr1];
					Parent[MarkerEnum.Mkr1].IsOn = true;
				}

				// With no parent attached, only the control is updated and no collection
				// notifications are sent.
				if (Parent == null) return;

				// The marker is made active before the position and info events fire, so handlers
				// already see it as the active one.
				Parent.SetActiveMarker(MarkerNum);
				Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
				Parent.FireMarkerInfoUpdatedEvent(MarkerNum);
			}
		}

		public int MarkerDataPointValue
		{
			get { return MarkerControl.MarkerDataPointValue; }
			set { MarkerControl.MarkerDataPointValue = value; }
		}

		public float MarkerDisplayIndex
		{
			get { return MarkerControl.MarkerDisplayIndex; }
		}

		public double MarkerPosition
		{
			get { return MarkerControl.MarkerPosition; }
			set { MarkerControl.MarkerPosition = value; }
		}

		public float MarkerRealValue
		{
			get { return MarkerControl.MarkerRealValue; }
		}

		public float MarkerImagValue
		{
			get { return MarkerControl.MarkerImagValue; }
		}

		public IMarker RefMarker
		{
			get { return MarkerControl.RefMarker; }
			set
			{
			}
		}

		public List<IMarker> AvailRefMarkers
		{
			get { return MarkerControl.AvailRefMarkers; }
		}

		public MarkerEnum MarkerNum { get; private set; }

		public MarkerValidState ValidState
		{
			get { return MarkerControl.ValidState; }
			set { MarkerControl.ValidState = value; }
		}

		public IMarkerSearch MarkerSearch
		{
			get { return MarkerControl.MarkerSearch; }

			internal set { MarkerControl.MarkerSearch = value; }
		}

		public MarkerReadoutStyle ReadoutStyle
		{
			get { return MarkerControl.ReadoutStyle; }
			set { MarkerControl.ReadoutStyle = value; }
		}

		public string PositionReadout
		{
			get { return MarkerControl.PositionReadout; }
		}

		public string ValueReadout
		{
			get { return MarkerControl.ValueReadout; }
		}

		public string ReadoutString
		{
			get { return MarkerControl.ReadoutString; }
		}

		public string FormatReadoutString(string position, string value)
		{
			return MarkerControl.FormatReadoutString(position, value);
		}

		public bool IsTrackingOn
		{
			get { return MarkerControl.IsTrackingOn; }
			set
			{
				// Writing the current value again returns here, so IsTrackingOnEvent fires only on
				// a real change.
				if (MarkerControl.IsTrackingOn == value) return;
				MarkerControl.IsTrackingOn = value;
				IsTrackingOnEvent.Fire(this, value);
			}
		}

		public event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent; 
		public event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;
		public event EventHandler<OneParamEventArg<bool>> IsTrackingOnEvent;


		#endregion

		#region Internal Properties

		/// <summary>
		/// Stays null until a collection attaches this marker, and while null the delta setter
		/// skips all collection notifications.
		/// </summary>
		internal IIMarkerCollection Parent { get; set; }

		#endregion
		
		#region Constructor

		internal SonicMarkerX(IMarkerControl marker)
		{
			// MarkerNum is copied once from the control here and is not reassigned anywhere else
			// in this class.
			MarkerNum = marker.MarkerNum;
			MarkerControl = marker;
			marker.MarkerIsOnEvent += MarkerMarkerIsOnEvent;
			marker.IsDeltaMarkerEvent += MarkerIsDeltaMarkerEvent;
		}

		
		#endregion

		#region Private Methods
		private void MarkerMarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
		{
			// With no subscribers, the control's event is dropped.
			if (MarkerIsOnEvent != null)
			{
				// Copies the value and marker number from the control's arguments, so subscribers
				// see this wrapper as the sender.
				MarkerIsOnEvent(this, new MarkerEventArgs<bool>(e.ParamValue, e.MarkerNum));
			}
		}

		private void MarkerIsDeltaMarkerEvent(object sender, MarkerEventArgs<bool> e)
		{
			if (IsDeltaMarkerEvent != null)
			{
				IsDeltaMarkerEvent(this, new MarkerEventArgs<bool>(e.ParamValue, e.MarkerNum));
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Only records the flag; it does not notify the parent collection.
		/// </summary>
		public void SetActive(bool isActive)
		{
			IsActive = isActive;
		}

		#endregion

		#region IMarker data

		public double GetMarkerPosition(float displayIndex)
		{
			return MarkerControl.GetMarkerPosition(displayIndex);
		}

		#endregion

		#region Internal Marker data

		/// <summary>
		/// Stored through the explicit interface; this class never invokes it itself.
		/// </summary>
		Action<IMarker, IMarkerCollection> ILazyMarkerOperations.SetMarkerDataPoint { get; set; }

		IMarkerCollection ILazyMarkerOperations.Parent
		{
			get { return Parent; }
			set { }
		}

		#endregion
	}
}
