/*
 * Coordinates one VNA channel: it holds the sweep, calibration, trace, marker and processing
 * components, most of them set through internal setters, and turns user operations into action
 * flags for the action controller. SetActionFlag picks a cached action list for a flag combination
 * and installs it as the controller's current actions. SettingChanges and Send from the base class
 * are then called, depending on the operation. Entering VVM mode resets traces, averaging and
 * markers to parameter defaults. SaveDisplaySetup and RecoverDisplaySetup take a one-shot snapshot
 * of per-trace display settings and later restore it. The reference impedance is mirrored into the
 * static ConversionHelper so graph conversions use it.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Configurable;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.Common.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.StateMachine;
using ZENDARO.Vna.App.LimitLines;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.ReferencePlaneExtension;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Diagnostics;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.PowerCalibration;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Channels
{
	public class VnaApplication : AbstractApplication, IVnaApplication
	{
		public VnaApplication(IStateController stateController, IActionController actionController,
		                      IApplicationProcessingController processingController)
			: base(stateController, actionController, processingController, ApplicationEnum.VnaTR)
		{
		}

		private IChannelDisplaySetup DisplaySetup { get; set; }

		internal ISweepController SweepController { get; set; }

		public IRFCalibrator RFCalibrator { get; private set; }

		public IRFInstaCal InstaCal { get; private set; }

		public IPowerCalController PowerLevelCalibrator { get; internal set; }

		public ISParamDataCollection SparamBuffer { get; internal set; }

		public ILineMediaSetup LineMediaSetup { get; internal set; }

		public ITimeDomainSetup TimeDomainSetup { get; internal set; }

		public IReferencePlane RefPlane { get; internal set; }

		/// <summary>
		/// Read from whichever sweep object the creator currently selects, so the value changes
		/// when SweepType changes.
		/// </summary>
		public int NumOfPoints
		{
			get { return SweepController.Creator.CurrentObject.NumPoints; }
		}

		/// <summary>
		/// Setting this switches which sweep object Creator.CurrentObject returns, which also
		/// affects NumOfPoints.
		/// </summary>
		public SweepTypeEnum SweepType
		{
			get { return SweepController.Creator.CurrentType; }
			set { SweepController.Creator.CurrentType = value; }
		}

		public event EventHandler<OneParamEventArg<long>> SweepTimeInMilliSecondsUpdatedEvent;

		/// <summary>
		/// Raised with the sweep time in milliseconds; when no handler is attached nothing happens.
		/// </summary>
		public void NotifySweepTimeUpdated(long timeInMilliSeconds)
		{
			if (SweepTimeInMilliSecondsUpdatedEvent != null)
				SweepTimeInMilliSecondsUpdatedEvent.Invoke(this, new OneParamEventArg<long>(timeInMilliSeconds));
		}

		/// <summary>
		/// Fetches the linear-frequency sweep object whatever SweepType is; the cast throws
		/// InvalidCastException if the creator returns another kind of object for that key.
		/// </summary>
		public IFrequencySweep LinearFrequencySweep
		{
			get { return (IFrequencySweep) SweepController.Creator.GetObject(SweepTypeEnum.LinearFrequencySweep); }
		}

		public IVnaMarkerControl Markers { get; internal set; }

		public IVnaLimitLineControl LimitLines { get; internal set; }

		public ITraceCollection TraceCollection { get; internal set; }

		public IDictionary<ChannelProcessingEnum, IPostProcessingControl> ChannelProcessingControls { get; set; }

		/// <summary>
		/// Hides the base event with empty accessors, so handlers added through this class are
		/// discarded and never invoked.
		/// </summary>
		public new event EventHandler<OneParamEventArg<ChannelStateEnum>> ApplicationStateChangeEvent
		{
			add { }
			remove { }
		}

		/// <summary>
		/// ExitCal acts only when this equals RFCalState.
		/// </summary>
		public ChannelStateEnum ApplicationState { get; set; }

		private double _refImpedance;

		public double ReferenceImpedance
		{
			get { return _refImpedance; }
			// The value goes into the static ConversionHelper.RefImpedance, so every impedance
			// graph conversion uses the last value set here. The event is raised even when the
			// value is unchanged.
			set
			{
				_refImpedance = value;
				ConversionHelper.RefImpedance = value;
				if (ReferenceImpedanceChangedEvent != null)
				{
					ReferenceImpedanceChangedEvent(this, new OneParamEventArg<double>(_refImpedance));
				}
			}
		}

		public IDiagnostics Diagnostics { get; internal set; }

		public IHold Hold { get; internal set; }

		public IAveraging Averaging { get; internal set; }

		private bool _isVVMMode;

		public bool IsVVMMode
		{
			get { return _isVVMMode; }
			set
			{
				// Returns early on an unchanged value, so setting true twice does not re-apply the
				// defaults below.
				if (_isVVMMode == value) return;
				_isVVMMode = value;

				// Leaving VVM mode only restores the application type; trace, averaging and marker
				// settings changed on entry are not reverted.
				if (!_isVVMMode)
				{
					ApplicationType = ApplicationEnum.VnaTR;
					return;
				}
				ApplicationType = ApplicationEnum.VVM;

				RefPlane.ClearReferencePlane();

				// Uses the parameters' default values, not their current values, so user-tuned
				// averaging and smoothing are discarded on entry.
				IParameterCollection parameterCollection = ParameterFactory.GetParameters();

				int averagingFactor = parameterCollection.GetInt("AveragingFactor").DefaultVal;
				int numberOfDisplayTrace = parameterCollection.GetInt("NumOfDisplayTraces").DefaultVal;
				float smoothing = parameterCollection.GetFloat("Smoothing").DefaultVal;
				double groupdelaysmoothingpercentage = parameterCollection.GetDouble("GroupDelayAperture").DefaultVal;

				Averaging.AveragingFactor = averagingFactor;
				TraceCollection.NumberOfDisplayTrace = numberOfDisplayTrace;

				// Each trace is forced to the frequency domain with trace math showing only active
				// data.
				foreach (var trace in TraceCollection)
				{
					trace.SweepDomain = SweepDomainEnum.Frequency;
					trace.SmoothingPercentage = smoothing;
					trace.GroupDelay.Aperture = groupdelaysmoothingpercentage;
					trace.TraceMath.ViewTraceMode = ViewTraceEnum.Active;
					trace.TraceMath.DataMemOperationType = TraceMathEnum.None;

					foreach (var markerLazyObject in trace.MarkerCollection)
					{
						// Only markers already instantiated are touched; the IsCreated check
						// avoids creating lazy markers just to switch tracking off.
						if (markerLazyObject.IsCreated)
							markerLazyObject.Value.IsTrackingOn = false;
					}
				}

				// Continue before unhold so the channel sweeps freely whatever hold function was
				// set.
				Hold.ContinueChannel();
				Hold.UnHoldChannel();

				// Same flag combination as InitApplication, so the channel is reconfigured as at
				// startup.
				SetActionFlag(ActionFlag.MODIFY_CHANNEL | ActionFlag.TRACKING_ON | ActionFlag.APPLY_SWEEP_CHANGE |
				              ActionFlag.APPLY_PROTOCOL);
			}
		}

		public void SaveDisplaySetup()
		{
			// A snapshot is taken only when none is pending, so a second call before
			// RecoverDisplaySetup keeps the first snapshot.
			if (DisplaySetup == null)
			{
				// Index of the last trace. With MaxNumTraces of 4 this is 3, and the loop copies
				// indexes 0 to 3. DisplaySetup.Traces is indexed with the same i, so it must hold
				// at least MaxNumTraces entries.
				int maximumTrace = VnaConfigurable.MaxNumTraces - 1;

				DisplaySetup = new ChannelDisplaySetup((TraceEnum) maximumTrace)
				               	{
				               		TraceLayout = TraceCollection.TraceLayout,
				               		NumberOfTrace = TraceCollection.NumberOfDisplayTrace,
				               	};


				List<ITraceDisplaySetup> traceDisplaySetups = DisplaySetup.Traces;

				for (int i = 0; i <= maximumTrace; i++)
				{
					traceDisplaySetups[i].IsActive = TraceCollection[i].IsActive;
					traceDisplaySetups[i].IsDisplay = TraceCollection[i].IsDisplay;
					traceDisplaySetups[i].ResponseType =
						TraceCollection[i].Response.ParamName;
					traceDisplaySetups[i].ScaleType = TraceCollection[i].ScaleType;
					traceDisplaySetups[i].ViewTraceMode = TraceCollection[i].TraceMath.ViewTraceMode;
					traceDisplaySetups[i].TraceMath = TraceCollection[i].TraceMath.DataMemOperationType;
					traceDisplaySetups[i].SweepDomain = TraceCollection[i].SweepDomain;
					traceDisplaySetups[i].GraphType = TraceCollection[i].GraphType;

					// Scale values are copied only when a validator exists. Site-master scales
					// keep top and bottom; others keep reference line, reference value and
					// resolution. RecoverDisplaySetup mirrors this split.
					if (TraceCollection[i].Scaling.ScaleValidator != null)
					{
						if (TraceCollection[i].Scaling.IsSiteMasterScale)
						{
							traceDisplaySetups[i].GraphTop = TraceCollection[i].Scaling.TopValue;
							traceDisplaySetups[i].GraphBottom = TraceCollection[i].Scaling.BottomValue;
						}
						else
						{
							traceDisplaySetups[i].GraphRefLine = TraceCollection[i].Scaling.ReferenceLine;
							traceDisplaySetups[i].GraphRefValue = TraceCollection[i].Scaling.ReferenceValue;
							traceDisplaySetups[i].GraphResolution = TraceCollection[i].Scaling.Resolution;
						}
					}
					// Trace math is disabled only after its mode and operation were captured
					// above, so recovery can re-apply them.
					TraceCollection[i].TraceMath.DisableTraceMath();
				}

				// Hold state and function are read before ContinueChannel and UnHoldChannel change
				// them; swapping the order would save the released state.
				DisplaySetup.SweepState = Hold.SweepState;
				DisplaySetup.SweepFunction = Hold.Function;

				Hold.ContinueChannel();
				Hold.UnHoldChannel();
			}
		}

		public void RecoverDisplaySetup()
		{
			// Without a pending snapshot this is a no-op. After restoring, the snapshot is
			// cleared, so each save is recovered at most once.
			if (DisplaySetup == null) return;
			int maximumTrace = VnaConfigurable.MaxNumTraces - 1;

			TraceCollection.TraceLayout = DisplaySetup.TraceLayout;
			TraceCollection.NumberOfDisplayTrace = DisplaySetup.NumberOfTrace;

			List<ITraceDisplaySetup> traceDisplaySetup = DisplaySetup.Traces;

			for (int i = 0; i <= maximumTrace; i++)
			{
				if (traceDisplaySetup[i].IsActive)
				{
					// If several saved traces are active, the last one in index order becomes
					// ActiveTraceNum.
					TraceCollection.ActiveTraceNum = (TraceEnum) i;
				}

				TraceCollection[i].TraceMath.DataMemOperationType = traceDisplaySetup[i].TraceMath;
				TraceCollection[i].TraceMath.ViewTraceMode = traceDisplaySetup[i].ViewTraceMode;
				((IITrace) TraceCollection[i]).SetTraceType(traceDisplaySetup[i].GraphType,
				                                                      traceDisplaySetup[i].SweepDomain,
				                                                      traceDisplaySetup[i].ResponseType);
				// Same validator and site-master split as in SaveDisplaySetup, so only the values
				// saved for that scale kind are written back.
				if (TraceCollection[i].Scaling.ScaleValidator != null)
				{
					if (TraceCollection[i].Scaling.IsSiteMasterScale)
					{
						TraceCollection[i].Scaling.TopValue = traceDisplaySetup[i].GraphTop;
						TraceCollection[i].Scaling.BottomValue = traceDisplaySetup[i].GraphBottom;
					}
					else
					{
						TraceCollection[i].Scaling.ReferenceLine = traceDisplaySetup[i].GraphRefLine;
						TraceCollection[i].Scaling.ReferenceValue = traceDisplaySetup[i].GraphRefValue;
						TraceCollection[i].Scaling.Resolution = traceDisplaySetup[i].GraphResolution;
					}
				}
			}

			// Only SingleSweepAndHold and ExternalTrigger are re-issued. Other functions leave the
			// channel as SaveDisplaySetup left it, continued and unheld.
			switch (DisplaySetup.SweepFunction)
			{
				case HoldFunctionEnum.SingleSweepAndHold:
					Hold.SingleSweepHoldChannel();
					break;
				case HoldFunctionEnum.ExternalTrigger:
					Hold.ExternalTrigger();
					break;
			}
			// Hold is applied after the function, so a saved Hold state is the final state.
			if (DisplaySetup.SweepState == HoldStateEnum.Hold)
				Hold.HoldChannel();

			//clear DisplaySetup
			DisplaySetup = null;
		}

		/// <summary>
		/// Copies the inclusive range startIndex..stopIndex from ratioData.DataBuffer into the
		/// trace's InOutData; for example 0..9 copies ten points. It locks the response first and
		/// the trace data second; other code taking both locks must use the same order. When
		/// InOutData.Count is below stopIndex, nothing is copied and only a debug line is written.
		/// </summary>
		public void AssignTraceInOutBuffer(IRatioData ratioData, int traceIndex, int startIndex, int stopIndex)
		{
			ITrace trace = TraceCollection[traceIndex];

			lock (((IIResponse) trace.Response).SyncLock)
			{
				lock (trace.DataSyncObject)
				{
					if (trace.InOutData.Count >= stopIndex)
					{
						for (int i = startIndex; i <= stopIndex; i++)
						{
							trace.InOutData[i] = ratioData.DataBuffer[i];
						}
					}
					else
					{
						DebugOutput.WriteLine("stop > data count", CategoryEnum.PostProcessing);
					}
				}
			}
		}

		public void AssignResponseToInOutBuffer(int startIndex, int stopIndex)
		{
			// Each processed displayed trace is fed from its own response data, using its TraceNum
			// as the collection index.
			foreach (ITrace trace in TraceCollection.DisplayedTraceCollection.ProcessTraces)
			{
				AssignTraceInOutBuffer(trace.Response.DataInterface, (int) trace.TraceNum, startIndex, stopIndex);
			}
		}

		/// <summary>
		/// Each call adds another UserCalStatusEvent subscription. A null rfInstaCal leaves the
		/// previous InstaCal in place.
		/// </summary>
		public void SetRFCalibrator(IRFCalibrator rfCalibrator, IRFInstaCal rfInstaCal)
		{
			RFCalibrator = rfCalibrator;
			RFCalibrator.UserCalStatusEvent += RfCalibratorUserCalStatusEvent;
			if (rfInstaCal != null)
				InstaCal = rfInstaCal;
		}

		private void RfCalibratorUserCalStatusEvent(object sender, OneParamEventArg<bool> e)
		{
			// Reprocessing happens only while the sweep is held, since a running sweep produces
			// fresh data anyway.
			if (Hold.SweepState != HoldStateEnum.Hold)
				return;

			// ProcessChannelBuffer is switched on just for the queued action and off again right
			// after firing, so the held buffer is reprocessed once, with RF correction on or off
			// as the event argument says.
			ChannelProcessingControls[ChannelProcessingEnum.ProcessChannelBuffer].IsOn = true;
			ChannelProcessingControls[ChannelProcessingEnum.RFCal].IsOn = e.Arg1;
			AddProcessingToActionQueue.Fire(this, ChannelProcessingControls[ChannelProcessingEnum.ProcessChannelBuffer]);
			ChannelProcessingControls[ChannelProcessingEnum.ProcessChannelBuffer].IsOn = false;
		}

		public void ExitCal()
		{
			if (ApplicationState != ChannelStateEnum.RFCalState) return;

			// An InstaCal session is terminated through InstaCal instead of RFCalibrator.
			if (RFCalibrator.CalSetting.IsInstalCal)
			{
				InstaCal.TerminateCal();
				return;
			}

			RFCalibrator.TerminateCal();
		}

		public override void Preset()
		{
			// Any calibration in progress is ended before the calibration and every trace's memory
			// buffer are cleared; completion is signalled last.
			ExitCal();
			RFCalibrator.ClearCal();
			foreach (var trace in TraceCollection)
			{
				trace.MemoryBuffer.Clear();
			}
			OnPresetCompleted();
		}

		#region Acton Queue

		/// <summary>
		/// Lazily creates and caches one action list per flag combination; SetActionFlag selects
		/// from it.
		/// </summary>
		internal ILazyObjectCreator<ActionFlag, IActionList> ActionCreator { get; set; }

		public void SetActionFlag(ActionFlag actionFlag)
		{
			ActionCreator.CurrentType = actionFlag;
			ActionController.CurrentActions = ActionCreator.CurrentObject;
		}


		public override void ResumeSweep()
		{
			// While running, traces are disabled and re-enabled; otherwise the sweep is continued.
			SetActionFlag(Hold.SweepState == HoldStateEnum.Run
			              	? ActionFlag.DISABLE_TRACES | ActionFlag.ENABLE_TRACES
			              	: ActionFlag.CONTINUE_SWEEP);

			SettingChanges();
			Send();
			OnResumeSweep();
		}

		public override void HoldSweep()
		{
			SetActionFlag(ActionFlag.HOLD_SWEEP);
			SettingChanges();

			Send();
			OnHoldSweep();
		}

		public void RestartSweep()
		{
			// Unlike ResumeSweep and HoldSweep, this does not call Send.
			SetActionFlag(ActionFlag.RESTART_SWEEP);
			SettingChanges();
		}

		#endregion

		#region IVnaApplication Members

		public override void InitApplication()
		{
			// Base initialisation runs first, then the full channel reconfiguration used on
			// entering VVM mode.
			base.InitApplication();
			SetActionFlag(ActionFlag.MODIFY_CHANNEL | ActionFlag.TRACKING_ON | ActionFlag.APPLY_SWEEP_CHANGE |
			              ActionFlag.APPLY_PROTOCOL);
			SettingChanges();
		}

		#region Event Handlers

		public event EventHandler<OneParamEventArg<double>> ReferenceImpedanceChangedEvent;

		public event EventHandler AddProcessingToActionQueue;

		/// <summary>
		/// Empty accessors: handlers added here are discarded.
		/// </summary>
		public event EventHandler RemoveProcessingFromActionQueue
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Explicit implementation exposing the base SettingChanges through the interface.
		/// </summary>
		void IVnaApplication.SettingChanges()
		{
			SettingChanges();
		}

		#endregion

		#endregion
	}
}
