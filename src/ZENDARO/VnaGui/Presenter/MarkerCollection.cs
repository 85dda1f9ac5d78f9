/*
 * Presents the VNA marker collection by linking the view's markers, the app's markers and the
 * display control. The constructor wires view and display events and registers a property handler
 * for the active marker and the display mode. It also builds one child Marker presenter per view
 * marker. Bounded peak/valley searches switch on their two boundary markers, put the active marker
 * back, mark the target as tracking and search between the boundaries. App events push readouts
 * and the active marker back into the view and display. InitApp resets and rebuilds the app
 * markers from the view before SubscribeAppEvents attaches app handlers, and Dispose detaches the
 * view and display handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using static ZENDARO.Core.View.CoreGuiEnum;

namespace ZENDARO.VnaGui.Presenter
{
	public partial class MarkerCollection : PropertyContainer<IMarkerCollection, VnaApp.Markers.IMarkerCollection>
	{
		/// <summary>
		/// Child presenters in view order; lookups index this list by (int)MarkerNum, so a marker's
		/// position here must equal its marker number.
		/// </summary>
		private readonly List<Marker> _markers;
		private readonly IDisplayMarkerCollection _displayControl;
		/// <summary>
		/// Backing field for PositionTerminator; set directly only here, so the constructor does
		/// not push the value to children or the view.
		/// </summary>
		private TerminatorType _positionTerminator;

		internal MarkerCollection(IMarkerCollection view, VnaApp.Markers.IMarkerCollection app, IDisplayMarkerCollection displayControl, 
			IValidator<int> activeMarkerNumberValidator, TerminatorType xTerminator) : base(view, app)
		{
			_markers = new List<Marker>();
			_displayControl = displayControl;
			ActiveMarkerNumberValidator = activeMarkerNumberValidator;
			_positionTerminator = xTerminator;

			RegistrateActiveMarkerNumber(view, app);

			view.TurnAllMarkeToDefaultEvent += ViewTurnAllMarkeToDefaultEvent;
			view.TurnAllMarkerOffEvent += ViewTurnAllMarkerOff;
			view.SetMarkerToPeakValleyEvent += ViewSetMarkerToPeakValley;
			// A view display-mode change is forwarded to the display control, then announced
			// through MarkerDisplayModeChangedEvent.
			Register(view.GetPropertyName(i => i.MarkerDisplayMode), (IMarkerCollection v, VnaApp.Markers.IMarkerCollection a) => 
			{
				MarkerDisplayMode mdm = v.MarkerDisplayMode;
				_displayControl.SetMarkerDisplayMode(mdm);
				MarkerDisplayModeChangedEvent.Fire(this, v.MarkerDisplayMode);
			});

			displayControl.ActiveMarkerNumEvent += DcActiveMarkerNumEvent;
			// Lets the display control ask the app to refresh marker info without holding the app
			// itself.
			displayControl.UpdateMarkerInfoDelegate = app.UpdateMarkerInfo;

			foreach (IMarker markerView in view.Markers)
			{
				var markerApp = app.LazyMarkers[(int)markerView.MarkerNum];

				// Each child gets its own view marker, app lazy entry and display marker, plus
				// this collection as parent.
				_markers.Add(new Marker(view.Markers.Select(markerView.MarkerNum), markerApp, displayControl[markerView.MarkerNum], this));
			}

			view.MarkerTouchEnablingChangedEvent += ViewMarkerTouchEnablingChangedEvent;
			// Every bounded search entry routes its peak and valley requests to the two handlers
			// below.
			view.BoundedMarkerSearchCollection.ForEach((i, m) =>
			{
				m.RequestMarkerToPeakEvent += MarkerCollectionRequestMarkerToPeakEvent;
				m.RequestMarkerToValleyEvent += MarkerCollectionRequestMarkerToValleyEvent;
			});

			// Any marker move may shift a bounded search's boundary, so all view markers report
			// here.
			foreach (var mrk in View.Markers)
			{
				mrk.MarkerPositionChangedEvent += MarkerPositionChangedEvent;
			}

		}

		/// <summary>
		/// Re-runs a bounded search when one of its boundaries moves and its target is tracking.
		/// For example, a search with Mkr1 as First and Mkr3 as Third whose target tracks Peak
		/// calls SetBoundedMarkerToPeak when Mkr3 moves. The loop returns after the first tracking
		/// target found, so one event re-runs at most one search, even when the mode is neither
		/// Peak nor Valley.
		/// </summary>
		private void MarkerPositionChangedEvent(object sender, OneParamEventArg<MarkerEnum> e)
		{
			foreach (var bmSearch in View.BoundedMarkerSearchCollection)
			{
				if (bmSearch.Tuple.First == e.Arg1 || bmSearch.Tuple.Third == e.Arg1)
				{
					// ElementAt by marker number relies on View.Markers being in marker-number
					// order.
					var mrk = View.Markers.ElementAt((int)bmSearch.TargetMarker);
					if (mrk.TrackingState != OnOffStatus.Off)
					{
						switch (mrk.TrackingMode)
						{
							case TrackingMode.Peak:
								View.SetBoundedMarkerToPeak(bmSearch.TargetMarker);
								break;
							case TrackingMode.Valley:
								View.SetBoundedMarkerToVally(bmSearch.TargetMarker);
								break;
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// The view's enum becomes an int through the "Mkr" prefix and passes the validator, whose
		/// output is what reaches the app. AllOff skips validation, so vNum stays 0 and the app
		/// gets whatever 0 converts back to.
		/// </summary>
		private void RegistrateActiveMarkerNumber(IMarkerCollection mView, VnaApp.Markers.IMarkerCollection mApp)
		{
			Register(mView.GetPropertyName(i => i.ActiveMarkerNumber), (IMarkerCollection v, VnaApp.Markers.IMarkerCollection a) =>
									 {
										 int vNum = 0;
										 int vx = v.ActiveMarkerNumber.ToInt<MarkerEnum>("Mkr");
										 if (v.ActiveMarkerNumber != MarkerEnum.AllOff)
										 {
											 ActiveMarkerNumberValidator.Validate(vx, out vNum);
										 }

										 mApp.ActiveMarkerNum = vNum.ToEnum<MarkerEnum>("Mkr");
									 });
		}
		
		/// <summary>
		/// Ignored when the target app marker is off. Otherwise the boundaries are switched on, the
		/// view and display are marked Valley and the app searches between the ordered boundaries.
		/// </summary>
		private void MarkerCollectionRequestMarkerToValleyEvent(object sender, EventArgs e)
		{
			var bmSearchContext = sender.ToBoundedMarkerSearchContext();
			if (!App[bmSearchContext.TargetMarker].IsOn)
				return;

			VnaApp.Events.Tuple<VnaApp.Markers.IMarker, VnaApp.Markers.IMarker> boundary;
			var mrk = ConsolidateBounderMarkers(bmSearchContext, out boundary);

			var x = View.Markers.Single(mrk1 =>	mrk1.MarkerNum == bmSearchContext.TargetMarker);
			x.TrackingMode = TrackingMode.Valley;
			_displayControl[bmSearchContext.TargetMarker].TrackingMode = TrackingMode.Valley;


			mrk.MarkerSearch.SearchType = MarkerSearchType.Valley;
			mrk.MarkerSearch.Search(boundary.First, boundary.Second);
		}
		
		/// <summary>
		/// Same flow as the valley request, with Peak in place of Valley throughout.
		/// </summary>
		private void MarkerCollectionRequestMarkerToPeakEvent(object sender, EventArgs e)
		{
			var bmSearchContext = sender.ToBoundedMarkerSearchContext();
			if (!App[bmSearchContext.TargetMarker].IsOn)
			{
				return;
			}

			VnaApp.Events.Tuple<VnaApp.Markers.IMarker, VnaApp.Markers.IMarker> boundary;
			var mrk = ConsolidateBounderMarkers(bmSearchContext, out boundary);

			var markerViewToUpdate = View.Markers.Single(mrk1 => mrk1.MarkerNum == bmSearchContext.TargetMarker);
			markerViewToUpdate.TrackingMode = TrackingMode.Peak;

			_displayControl[bmSearchContext.TargetMarker].TrackingMode = TrackingMode.Peak;

			mrk.MarkerSearch.SearchType = MarkerSearchType.Peak;
			mrk.MarkerSearch.Search(boundary.First, boundary.Second);
		}

		/// <summary>
		/// Returns the target app marker. The boundary pair goes through AdjustOrder, so
		/// boundary.First is not necessarily the context's lower-bound marker.
		/// </summary>
		private VnaApp.Markers.IMarker ConsolidateBounderMarkers(BoundedMarkerSearchContext bmSearchContext,
		                                                         out VnaApp.Events.Tuple<VnaApp.Markers.IMarker, VnaApp.Markers.IMarker> boundary)
		{
			VnaApp.Markers.IMarker upperBoundMarker,
								   lowerBoundMarker;
			ValidateMarkerState(bmSearchContext, out upperBoundMarker, out lowerBoundMarker);

			var mrk = App[bmSearchContext.TargetMarker];
			boundary = VnaApp.Events.Tuple<VnaApp.Markers.IMarker, VnaApp.Markers.IMarker>.Create(lowerBoundMarker, upperBoundMarker).AdjustOrder();

			return mrk;
		}

		/// <summary>
		/// Reads the view's active marker before touching the boundaries and writes it back to the
		/// app at the end. This keeps the active marker what the view showed before the boundary
		/// markers were switched on.
		/// </summary>
		private void ValidateMarkerState(BoundedMarkerSearchContext bmSearchContext, 
			out VnaApp.Markers.IMarker upperBoundMarker, out VnaApp.Markers.IMarker lowerBoundMarker)
		{
			MarkerEnum activeMarker = View.ActiveMarkerNumber;

			// If the lazy entry is not yet created, reading Value creates it; otherwise the
			// indexer returns the existing marker.
			lowerBoundMarker = !App.LazyMarkers[(int)bmSearchContext.LowerBoundMarker].IsCreated
			                   	? App.LazyMarkers[(int)bmSearchContext.LowerBoundMarker].Value
			                   	: App[bmSearchContext.LowerBoundMarker];

			if (!lowerBoundMarker.IsOn) lowerBoundMarker.IsOn = true;

			upperBoundMarker = !App.LazyMarkers[(int)bmSearchContext.UpperBoundMarker].IsCreated
			                   	? App.LazyMarkers[(int)bmSearchContext.UpperBoundMarker].Value
			                   	: App[bmSearchContext.UpperBoundMarker];

			if (!upperBoundMarker.IsOn) upperBoundMarker.IsOn = true;

			App.ActiveMarkerNum = activeMarker;
		}


		/// <summary>
		/// The cast requires the display control to implement ITouchControl as well; otherwise each
		/// access throws InvalidCastException.
		/// </summary>
		private ITouchControl MarkerControl
		{
			get { return (ITouchControl)_displayControl; }
		}

		private void ViewMarkerTouchEnablingChangedEvent(object sender, EventArgs e)
		{
			// The sender carries the new enabled flag. IsTrue picks one of the two methods, and
			// the trailing call invokes it.
			Convert.ToBoolean(sender).IsTrue(EnableMarkerTouch, DiableMarkerTouch)();
		}

		private void EnableMarkerTouch()
		{
			MarkerControl.EnableTouch();
		}

		private void DiableMarkerTouch()
		{
			MarkerControl.DisableTouch();
		}

		/// <summary>
		/// Applied in the active-marker handler to the numeric marker value before it reaches the
		/// app.
		/// </summary>
		internal IValidator<int> ActiveMarkerNumberValidator { get; set; }

		/// <summary>
		/// When true, an app reset to default also empties the view's lazy marker list and rebuilds
		/// the marker menu.
		/// </summary>
		internal bool ResetLazyMarkerView { get; set; }

		private void AppSetAllMarkerToDefaultEvent(object sender, EventArgs e)
		{
			if (ResetLazyMarkerView)
			{
				View.LazyMarkers = new List<IMarker>();
				ResetGuiMarkerMenu();
			}
		}


		private void ViewTurnAllMarkeToDefaultEvent(object sender, EventArgs e)
		{
			// Detached so that the active-marker changes raised while the app resets its markers
			// are not pushed to the view or display. It is attached again, once, after the reset.
			App.ActiveMarkerNumEvent -= AppActiveMarkerNumEvent;
			App.SetAllMarkerToDefault();
			// ResetGuiMarkerMenu also attaches this handler, and it can run during the reset via
			// AppSetAllMarkerToDefaultEvent. Removing it here first keeps that from leaving a
			// double subscription.
			App.ActiveMarkerNumEvent -= AppActiveMarkerNumEvent;
			App.ActiveMarkerNumEvent += AppActiveMarkerNumEvent;
		}

		/// <summary>
		/// The handler is unregistered so that setting ActiveMarkerNumber to 0 is not sent through
		/// it. It is then registered again and run once explicitly via ResolveViewChange. After
		/// that, app marker 0 is switched on, the display is synced, and the display mode is set to
		/// MarkerAndTableOff and resolved the same way.
		/// </summary>
		private void ResetGuiMarkerMenu()
		{
			UnRegister(View.GetPropertyName(i => i.ActiveMarkerNumber));
			View.ActiveMarkerNumber = 0;
			RegistrateActiveMarkerNumber(View, App);
			ResolveViewChange(View.GetPropertyName(i => i.ActiveMarkerNumber), View);
			App.LazyMarkers[0].Value.IsOn = true;
			_displayControl.ActiveMarkerNum = App.ActiveMarkerNum;
			App.ActiveMarkerNumEvent += AppActiveMarkerNumEvent;

			View.MarkerDisplayMode = MarkerDisplayMode.MarkerAndTableOff;
			ResolveViewChange(View.GetPropertyName(i => i.MarkerDisplayMode), View);
		}

		/// <summary>
		/// App events are not detached here; UnSubscribeAppEvents handles those.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			View.TurnAllMarkeToDefaultEvent -= ViewTurnAllMarkeToDefaultEvent;
			View.TurnAllMarkerOffEvent -= ViewTurnAllMarkerOff;
			View.SetMarkerToPeakValleyEvent -= ViewSetMarkerToPeakValley;
			View.MarkerTouchEnablingChangedEvent -= ViewMarkerTouchEnablingChangedEvent;

			_displayControl.ActiveMarkerNumEvent -= DcActiveMarkerNumEvent;

			View.BoundedMarkerSearchCollection.ForEach((i, m) => {
				m.RequestMarkerToPeakEvent -= MarkerCollectionRequestMarkerToPeakEvent;
				m.RequestMarkerToValleyEvent -= MarkerCollectionRequestMarkerToValleyEvent;
			});

			foreach (var mrk in View.Markers)
			{
				mrk.MarkerPositionChangedEvent -= MarkerPositionChangedEvent;
			}

			_markers.ForEach(mrk =>
			                 mrk.Dispose());
		}

		/// <summary>
		/// Rebuilds the app markers from the view, then restores bounded-search settings for each
		/// lazy view marker that is a search target. RecallSearchParams is used in place of Search,
		/// and the display's tracking mode is set to match. Single requires at most one bounded
		/// search per target marker.
		/// </summary>
		public override void InitApp()
		{
			CreateAppMarkers();
			UpdateAppMarkers(false);

			foreach (IMarker mk in View.Markers)
			{
				if (View.LazyMarkers.Contains(mk))
				{
					bool isBoundedMarker = false;
					View.BoundedMarkerSearchCollection.ForEach((i, m) =>
					{
						if (m.TargetMarker == mk.MarkerNum)
						{
							isBoundedMarker = true;
						}
					});

					if (isBoundedMarker)
					{
						var x = View.BoundedMarkerSearchCollection.Single(s => s.TargetMarker == mk.MarkerNum);
						BoundedMarkerSearchContext bms = x.Tuple.ToBoundedMarkerSearchContext();
						VnaApp.Events.Tuple<VnaApp.Markers.IMarker, VnaApp.Markers.IMarker> boundary;
						VnaApp.Markers.IMarker targetMrk = ConsolidateBounderMarkers(bms, out boundary);
						switch (View.LazyMarkers.Single(mrk => mrk.MarkerNum == mk.MarkerNum).TrackingMode)
						{
							case TrackingMode.Peak:
								targetMrk.MarkerSearch.RecallSearchParams(MarkerSearchType.Peak, boundary.First, boundary.Second);
								_displayControl[bms.TargetMarker].TrackingMode = TrackingMode.Peak;
								break;
							case TrackingMode.Valley:
								targetMrk.MarkerSearch.RecallSearchParams(MarkerSearchType.Valley, boundary.First, boundary.Second);
								_displayControl[bms.TargetMarker].TrackingMode = TrackingMode.Valley;
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets the app, then sets each marker in the view's lazy list on or off from its
		/// MarkerState. Convert.ToBoolean turns any nonzero enum value into on.
		/// </summary>
		internal void CreateAppMarkers()
		{
			App.SetAllMarkerToDefault();
			foreach (IMarker mk in View.Markers)
			{
				if (View.LazyMarkers.Contains(mk))
				{
					App.LazyMarkers[(int)mk.MarkerNum].Value.IsOn = Convert.ToBoolean(View.LazyMarkers.Select((int)mk.MarkerNum).MarkerState);
				}
			}
		}

		/// <summary>
		/// For each lazy marker, the child's InitializeWithIndex is overridden only for its InitApp
		/// call and then restored. A readout refresh follows, and the active marker is re-resolved
		/// if that marker is the active one and on. Every view marker, lazy or not, then
		/// initializes its display control from the view.
		/// </summary>
		internal void UpdateAppMarkers(bool initializeWithIndex)
		{
			ResolveViewChange(View.GetPropertyName(i => i.MarkerDisplayMode), View);
			foreach (IMarker view in View.LazyMarkers)
			{
				var cache = _markers[(int)view.MarkerNum].InitializeWithIndex;
				_markers[(int)view.MarkerNum].InitializeWithIndex = initializeWithIndex;
				_markers[(int)view.MarkerNum].InitApp();
				_markers[(int)view.MarkerNum].InitializeWithIndex = cache;


				// The handler reads only MarkerNum, so the 0 value has no effect.
				AppMarkerPositionChangeEvent(this, new MarkerEventArgs<double>(0, view.MarkerNum));
				if (view.MarkerNum == View.ActiveMarkerNumber && view.MarkerState == OnOffStatus.On)
				{
					ResolveViewChange(View.GetPropertyName(x => x.ActiveMarkerNumber), View);
				}
			}

			foreach (IMarker marker in View.Markers)
			{
				_markers[(int)marker.MarkerNum].InitDCWithView();
			}
		}

		/// <summary>
		/// Children subscribe after the collection, in view order.
		/// </summary>
		public override void SubscribeAppEvents()
		{
			App.MarkerInfoUpdatedEvent += AppMarkerInfoUpdatedEvent;
			App.IsAnyMarkerOnChangeEvent += AppIsAnyMarkerOnChangeEvent;
			App.ActiveMarkerNumEvent += AppActiveMarkerNumEvent;
			App.MarkerPositionChangeEvent += AppMarkerPositionChangeEvent;
			App.SetAllMarkerToDefaultEvent += AppSetAllMarkerToDefaultEvent;

			foreach (IMarker marker in View.Markers)
			{
				_markers[(int)marker.MarkerNum].SubscribeAppEvents();
			}
		}


		public override void UnSubscribeAppEvents()
		{
			App.MarkerInfoUpdatedEvent -= AppMarkerInfoUpdatedEvent;
			App.IsAnyMarkerOnChangeEvent -= AppIsAnyMarkerOnChangeEvent;
			App.ActiveMarkerNumEvent -= AppActiveMarkerNumEvent;
			App.SetAllMarkerToDefaultEvent -= AppSetAllMarkerToDefaultEvent;
			App.MarkerPositionChangeEvent -= AppMarkerPositionChangeEvent;
		}

		/// <summary>
		/// Only markers the app has created are pushed to their display controls; the active marker
		/// number is synced afterwards.
		/// </summary>
		public override void UpdateDCwithApp()
		{
			foreach (var mk in App.ConcreateMarkers)
			{
				_markers[(int)mk.Value.MarkerNum].UpdateDCwithApp();
			}

			_displayControl.ActiveMarkerNum = App.ActiveMarkerNum;
		}

		/// <summary>
		/// Copies the app marker's position, point index and readouts into the view, and its draw
		/// data into the display. A delta position is written only when a reference marker exists;
		/// otherwise the view keeps its previous delta. Both MarkerValue and MarkerRealValue
		/// receive the real part.
		/// </summary>
		internal void AppMarkerPositionChangeEvent(object sender, MarkerEventArgs<double> e)
		{
			MarkerEnum mkrEnum = e.MarkerNum;
			string positionReadout = App[mkrEnum].PositionReadout;
			string valueReadout = App[mkrEnum].ValueReadout;
			string mkroutputString = App[mkrEnum].FormatReadoutString(positionReadout, valueReadout);

			View.Markers.Select(mkrEnum).MarkerPointIndex = App[mkrEnum].MarkerDataPointValue;
			View.Markers.Select(mkrEnum).MarkerPosition = App[mkrEnum].MarkerPosition.Format(PositionTerminator);
			if (App[mkrEnum].RefMarker != null)
			{
				View.Markers.Select(mkrEnum).DeltaMarkerPosition = (App[mkrEnum].MarkerPosition - App[mkrEnum].RefMarker.MarkerPosition).Format(PositionTerminator);
			}

			View.Markers.Select(mkrEnum).PositionReadout = positionReadout.ToViewFormat();
			View.Markers.Select(mkrEnum).ValueReadout = valueReadout.ToViewFormat();

			_displayControl[mkrEnum].ValidState = App[mkrEnum].ValidState;
			_displayControl[mkrEnum].MarkerDrawCoordinate = App[mkrEnum].MarkerDisplayIndex;

			_displayControl[mkrEnum].MarkerValue = App[mkrEnum].MarkerRealValue;

			_displayControl[mkrEnum].MarkerRealValue = App[mkrEnum].MarkerRealValue;
			_displayControl[mkrEnum].MarkerImagValue = App[mkrEnum].MarkerImagValue;
			_displayControl[mkrEnum].ReadoutString = mkroutputString;

			View.Markers.Select(mkrEnum).DisplayPositionReadout = mkroutputString;
		}

		/// <summary>
		/// Rebuilds the view's lazy list from the keys of the app's created markers, mapping each
		/// key to the view marker of that number.
		/// </summary>
		internal void UpdateLazyMarkers()
		{
			var lazyMarkers = new List<IMarker>(App.ConcreateMarkers.Count);
			lazyMarkers.AddRange(App.ConcreateMarkers.Select(marker => View.Markers.Select((int)marker.Key)));
			View.LazyMarkers = lazyMarkers;
		}

		/// <summary>
		/// For AllOff the display and the notification are skipped, but the view still takes the
		/// app's current active number.
		/// </summary>
		private void AppActiveMarkerNumEvent(object sender, MarkerEventArgs<MarkerEnum> e)
		{
			if (e.MarkerNum != MarkerEnum.AllOff)
			{
				_displayControl.ActiveMarkerNum = e.MarkerNum;
				View.NotifyActiveMarkerChanged(e.MarkerNum);
			}

			View.ActiveMarkerNumber = App.ActiveMarkerNum;
		}

		private void DcActiveMarkerNumEvent(object sender, MarkerEventArgs<MarkerEnum> e)
		{
			// Reads the display control's own value rather than the event argument.
			View.ActiveMarkerNumber = _displayControl.ActiveMarkerNum;
		}

		/// <summary>
		/// Runs an unbounded search on Mkr1 for Peak and on Mkr2 for Valley.
		/// </summary>
		private void ViewSetMarkerToPeakValley(object sender, EventArgs e)
		{
			App[MarkerEnum.Mkr1].MarkerSearch.SearchType = MarkerSearchType.Peak;
			App[MarkerEnum.Mkr1].MarkerSearch.Search();

			App[MarkerEnum.Mkr2].MarkerSearch.SearchType = MarkerSearchType.Valley;
			App[MarkerEnum.Mkr2].MarkerSearch.Search();
		}

		/// <summary>
		/// Switches off every marker the app enumerates.
		/// </summary>
		private void ViewTurnAllMarkerOff(object sender, EventArgs e)
		{
			foreach (var marker in App)
			{
				marker.Value.IsOn = false;
			}
		}

		#region Event Handlers

		/// <summary>
		/// Like the position handler, but it updates only the value readout and display data, not
		/// the position fields. Any exception is caught and ignored, so later fields of that marker
		/// stay unchanged.
		/// </summary>
		private void AppMarkerInfoUpdatedEvent(object sender, OneParamEventArg<MarkerEnum> e)
		{
			try
			{
				MarkerEnum markerEnum = e.Arg1;
				IDisplayMarker mk = _displayControl[markerEnum];
				VnaApp.Markers.IMarker appMarker = App[markerEnum];

				IMarker markerView = View.Markers.Select(markerEnum);

				string positionReadout = appMarker.PositionReadout;
				string valueReadout = appMarker.ValueReadout;
				string outputstring = appMarker.FormatReadoutString(positionReadout, valueReadout);

				markerView.ValueReadout = valueReadout.ToViewFormat();

				mk.ValidState = appMarker.ValidState;
				mk.MarkerDrawCoordinate = appMarker.MarkerDisplayIndex;

				mk.MarkerValue = appMarker.MarkerRealValue;
				mk.MarkerRealValue = appMarker.MarkerRealValue;
				mk.MarkerImagValue = appMarker.MarkerImagValue;


				mk.ReadoutString = outputstring;

				markerView.DisplayPositionReadout = outputstring;
			}
			catch (Exception)
			{
			}
		}

		private void AppIsAnyMarkerOnChangeEvent(object sender, OneParamEventArg<bool> e)
		{
			_displayControl.IsAnyMarkerOn = App.IsAnyMarkerOn;
			View.IsAnyMarkerOn = App.IsAnyMarkerOn;
		}

		#endregion

		#region List<Marker> members

		public int Count
		{
			get { return _markers.Count; }
		}

		/// <summary>
		/// Index by marker number, matching how the rest of the class uses the list.
		/// </summary>
		public Marker this[int index]
		{
			get { return _markers[index]; }
			set { _markers[index] = value; }
		}

		public void Add(Marker marker)
		{
			_markers.Add(marker);
		}

		#endregion

		public IEnumerator<Marker> GetEnumerator()
		{
			return _markers.GetEnumerator();
		}

		#region PositionTerminator
		/// <summary>
		/// Setting it propagates the terminator to every child presenter and to the view's
		/// XTerminator.
		/// </summary>
		internal TerminatorType PositionTerminator
		{
			get { return _positionTerminator; }
			set
			{
				_positionTerminator = value;

				foreach (var mrk in _markers)
				{
					mrk.PositionTerminator = value;
				}
				this.View.XTerminator = value;
			}
		}

		#endregion

		internal IMarkerCollection GetView()
		{
			return View;
		}
		/// <summary>
		/// Raised from the display-mode property handler with the view's new mode.
		/// </summary>
		internal event EventHandler<OneParamEventArg<MarkerDisplayMode>> MarkerDisplayModeChangedEvent;
	}
}
