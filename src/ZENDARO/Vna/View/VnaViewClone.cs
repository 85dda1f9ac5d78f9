/*
 * Builds a deep-enough copy of a VNA view so the copy can be changed without touching the source's
 * settings objects. Clone hands off to CreateVnaView, which copies settings into new distance,
 * frequency, diagnostics and reference objects and uses CloneSweep and CloneRFCalibration for
 * sweep and calibration state. It then calls AddTraceCollection, which rebuilds every trace; each
 * trace goes through a chain of extension methods, each returning the trace, for amplitudes,
 * frequency markers, distance markers and limit lines. Measured data buffers start empty in the
 * copy, and derived distance and time strings are reset to empty.
 */
using ZENDARO.Common.Utilities;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Vna.View
{
  /// <summary>
  /// Provide method for cloning VnaView
  /// </summary>
  public static class VnaViewClone
  {
    /// <summary>
    /// Clone VnaView
    /// </summary>
    /// <param name="vnaView">Input VnaView</param>
    /// <returns>clonded VnaView</returns>
    public static IVnaView Clone(this IVnaView vnaView)
    {
      // Extension entry point; all work happens in CreateVnaView and the helpers it calls.
      return CreateVnaView(vnaView);
    }

    /// <summary>
    /// Create VnaView from input view object
    /// </summary>
    /// <param name="srcView">Source VnaView</param>
    /// <returns>cloned VnaView</returns>
    private static IVnaView CreateVnaView(IVnaView srcView)
    {
      // extract declared properties
      var timeDomain = srcView.Distance as ITimeDomain;
      // These locals are read once from the source and used by the object initializer below and by
      // the later cable-index and trace steps.
      var freqDomain = srcView.Frequency;
      var diagnostics = srcView.Diagnostics;
      var instacal = srcView.InstaCalVerification;
      var liveTraces = srcView.LiveTraces;

      // Step 1. create new VnaView object
      // clone properties in IApplicationView
      var cloneView = new VnaView(srcView.ApplicationType)
      {
        MeasurementType = srcView.MeasurementType,

        TimeDomain = new Distance()
        {
          StartDistance = timeDomain.StartDistance,
          StopDistance = timeDomain.StopDistance,
          StartTime = timeDomain.StartTime,
          StopTime = timeDomain.StopTime,
          WindowType = timeDomain.WindowType,
          CableName = timeDomain.CableName,
          CableNameState = timeDomain.CableNameState,
          CableLoss = timeDomain.CableLoss,
          PropVelocity = timeDomain.PropVelocity,
          DistanceUnit = timeDomain.DistanceUnit,
          DMax = string.Empty,
          Resolution = string.Empty,
          FreqSpan = string.Empty,
          FreqStep = string.Empty,

          DutLineType = timeDomain.DutLineType,
          WaveguideLoss = timeDomain.WaveguideLoss,
          CutoffFrequency = timeDomain.CutoffFrequency,
          WaveguideName = timeDomain.WaveguideName,
          WaveguideIndex = timeDomain.WaveguideIndex,

          AutoOn = timeDomain.AutoOn,
          TMax = string.Empty,
          TResolution = string.Empty
        },
        Frequency = new Frequency()
        {
          StartFrequency = freqDomain.StartFrequency,
          StopFrequency = freqDomain.StopFrequency,
          CenterFrequency = freqDomain.CenterFrequency,
          SpanFrequency = freqDomain.SpanFrequency,

          IsCWFreq = freqDomain.IsCWFreq,

          CWFreq = freqDomain.CWFreq
        },

        Sweep = srcView.Sweep.CloneSweep(),
        RFCal = srcView.RFCal.CloneRFCalibration(),

        Diagnostics = new Diagnostics()
        {
          FactoryFreqSweepEnabled = diagnostics.FactoryFreqSweepEnabled,
          DiscreteFreqSweepEnabled = diagnostics.DiscreteFreqSweepEnabled,
          PowerCal = new PowerCal()
        },
        InstaCalVerification = new InstaCalVerification()
        {
          ApplyCharacterization = instacal.ApplyCharacterization
        },
        MarkerReadout = srcView.MarkerReadout,
        ExternalReference = new ExernalReference()
        {
          ExtFreqReferencePresent = srcView.ExternalReference.ExtFreqReferencePresent,
        },
        RefImpedance = srcView.RefImpedance,
      };

      // Must run after cloneView is fully initialized, because it stores the rebuilt trace
      // collection into that same object and returns it. The source distance unit is passed in so
      // each trace's X-axis unit is derived for that unit. The cable index is set afterwards
      // through SetCableIndex rather than in the initializer.
      var destView = cloneView.AddTraceCollection(liveTraces, timeDomain.DistanceUnit);
      //set selected cable
      destView.Distance.SetCableIndex(timeDomain.CableNameIndex);

      // clone ReferencePlane
      if (srcView.ReferencePlane != null)
      {
        // Built only after AddTraceCollection so that Traces can point at the copy's new live
        // traces rather than the source's. The constructor receives the source port count.
        destView.ReferencePlane = new ReferencePlane(srcView.ReferencePlane.ReferencePorts.Count)
        {
          Traces = destView.LiveTraces
        };

        // Each source port becomes a new ReferencePort with the same distance, time, loss and
        // phase offset, added in source order.
        foreach (var refPort in srcView.ReferencePlane.ReferencePorts)
        {
          destView.ReferencePlane.ReferencePorts.Add(new ReferencePort()
          {
            Distance = refPort.Distance,
            Time = refPort.Time,
            Loss = refPort.Loss,
            PhaseOffset = refPort.PhaseOffset
          });
        }
      }

      // clone UsbVnaDevice
      if (srcView.UsbVnaDevice != null)
      {
        // The device view is replaced only when the source has one; otherwise destView keeps
        // whatever the VnaView constructor set.
        destView.UsbVnaDevice = new UsbVnaDeviceView()
        {
          DeviceModel = srcView.UsbVnaDevice.DeviceModel,
          DeviceSerialNumber = srcView.UsbVnaDevice.DeviceSerialNumber,
          IsConnected = srcView.UsbVnaDevice.IsConnected
        };
      }

      return destView;
    }

    /// <summary>
    /// Create new sweep object
    /// </summary>
    /// <param name="sweep">source sweep</param>
    /// <returns>clone</returns>
    internal static ISweep CloneSweep(this ISweep sweep)
    {
      // Builds a new Sweep from the listed sweep fields; state not named here keeps the Sweep
      // constructor's defaults.
      ISweep cloneSweep = new Sweep()
      {
        SweepState = sweep.SweepState,

        SweepType = sweep.SweepType,
        RFImmunityState = sweep.RFImmunityState,
        DataPoints = sweep.DataPoints,
        IsHighResolutionMode = sweep.IsHighResolutionMode,
        IFBW = sweep.IFBW,

        RFInHold = sweep.RFInHold,
        SourcePower = sweep.SourcePower,
        SweepAveraging = sweep.SweepAveraging,
        AveragingCount = sweep.AveragingCount,
        AveragingStatus = sweep.AveragingStatus
      };

      return cloneSweep;
    }

    /// <summary>
    /// Create new RFCal object
    /// </summary>
    /// <param name="rfCal">source rfCal</param>
    /// <returns>clone</returns>
    internal static IRFCal CloneRFCalibration(this IRFCal rfCal)
    {
      // Scalar settings are copied directly, ExistingCal and ReadyCal go through their own Clone,
      // and the available-option lists start empty with the source count as capacity and are
      // filled by the loops below. UserCalKit and PortConnectors start as new empty objects.
      IRFCal cloneRFCal = new RFCal()
      {
        UserCalStatus = rfCal.UserCalStatus,
        UserCalExist = rfCal.UserCalExist,
        ExistingCal = (IExistingRFCal)rfCal.ExistingCal.Clone(),
        ReadyCal = (IExistingRFCal)rfCal.ReadyCal.Clone(),
        ReadyCalExist = rfCal.ReadyCalExist,
        ReadyCalStatus = rfCal.ReadyCalStatus,
        FlexCal = rfCal.FlexCal,
        Interpolation = rfCal.Interpolation,
        CalValidStatus = rfCal.CalValidStatus,
        CalMode = rfCal.CalMode,
        CalMethod = rfCal.CalMethod,
        LineType = rfCal.LineType,
        CalType = rfCal.CalType,
        OSLResponseType = rfCal.OSLResponseType,
        SSLResponseType = rfCal.SSLResponseType,
        TemperatureTolerance = rfCal.TemperatureTolerance,

        AvailableCalMethods = new List<CalMethod>(rfCal.AvailableCalMethods.Count),
        AvailableCalTypes = new List<VnaGui.View.GuiEnum.CalType>(rfCal.AvailableCalTypes.Count),
        AvailableLineTypes = new List<LineType>(rfCal.AvailableLineTypes.Count),
        AvailableCalPorts = new List<PortNumberEnum>(rfCal.AvailableCalPorts.Count),
        UserCalKit = new UserCalKit(),
        PortConnectors = new Dictionary<PortNumberEnum, VnaApp.CalKits.CalKitConst.ConnectorId>(),
        InCalState = rfCal.InCalState,
        ThruOffset = rfCal.ThruOffset,
        LineDelay = rfCal.LineDelay,
        ThruOffsetLengthValidationSpec = rfCal.ThruOffsetLengthValidationSpec,
        IsThruUpdate = rfCal.IsThruUpdate,
        SonicCalMethod = rfCal.SonicCalMethod,
        CalAbortAllowed = rfCal.CalAbortAllowed,
      };

      // The cal kit is carried over only when both the source kit holder and its CalKit are
      // non-null; it is reached through IIRFCal and the same CalKit reference is assigned to the
      // copy's new UserCalKit.
      if (((IIRFCal)rfCal).UserCalKit != null && ((IIRFCal)rfCal).UserCalKit.CalKit != null)
      {
        ((IIRFCal)cloneRFCal).UserCalKit.CalKit = ((IIRFCal)rfCal).UserCalKit.CalKit;
      }

      // Connector assignments are copied entry by entry into the copy's new dictionary, so later
      // edits to either dictionary do not affect the other.
      foreach (var kvp in rfCal.PortConnectors)
      {
        cloneRFCal.PortConnectors.Add(kvp.Key, kvp.Value);
      }

      // The option lists are refilled in source order, so the copy offers the same choices in the
      // same order.
      foreach (var calMethod in rfCal.AvailableCalMethods)
      {
        cloneRFCal.AvailableCalMethods.Add(calMethod);
      }

      foreach (var lineType in rfCal.AvailableLineTypes)
      {
        cloneRFCal.AvailableLineTypes.Add(lineType);
      }

      foreach (var calType in rfCal.AvailableCalTypes)
      {
        cloneRFCal.AvailableCalTypes.Add(calType);
      }

      foreach (var calPort in rfCal.AvailableCalPorts)
      {
        cloneRFCal.AvailableCalPorts.Add(calPort);
      }

      return cloneRFCal;
    }

    /// <summary>
    /// Add Trace collections into View object
    /// </summary>
    /// <param name="application">Application View</param>
    /// <param name="trColl">Trace collection</param>
    /// <param name="distanceUnit">distance unit</param>
    /// <returns>IVnaView</returns>
    private static IVnaView AddTraceCollection(this IVnaView application, ITraceCollection trColl, DistanceUnit distanceUnit)
    {
      // Capacity comes from Count() on the source sequence, which may enumerate it once before the
      // loop enumerates it again.
      var traces = new List<ITrace>(trColl.Traces.Count());

      // Note: we assume that the traces are sorted in ascending order
      var index = 0;
      // Each trace's identity comes from its position, not from the source trace: the first trace
      // becomes TraceEnum value 0, the second value 1, and so on.
      foreach (var trace in trColl.Traces)
      {
        // Colour, math, response and domain settings are copied, but FinalData, MemoryBuffer and
        // both raw data objects are new and empty, so no measured or stored data is carried over.
        // The graph's X-axis unit is computed from the trace's sweep domain and the distance unit
        // passed in.
        var cloneTrace = new Trace((TraceEnum) (index))
        {
          TraceColor = trace.TraceColor,
          TraceLineWidth = trace.TraceLineWidth,
          FinalData = new FinalData()
          {
            RealValues = new List<float>(),
            ImagValues = new List<float>()
          },
          MemoryBuffer = new MemoryBuffer(new FinalData()
          {
            RealValues = new List<float>(),
            ImagValues = new List<float>()
          }),
          RawData = new RawData(),
          MemoryRawData = new RawData(),
          TraceMathOperation = trace.TraceMathOperation,
          DataMathOperation = trace.DataMathOperation,
          ViewTraceMode = trace.ViewTraceMode,
          AverageCableLoss = trace.AverageCableLoss,
          ResponseType = trace.ResponseType,
          Numerator = trace.Numerator,
          Denominator = trace.Denominator,
          DrivingPort = trace.DrivingPort,
          GraphType = trace.GraphType,
          SweepDomain = trace.SweepDomain,
          GraphObject = new GraphObject()
          {
            GraphType = trace.GraphType,
            XAxisUnit = trace.SweepDomain.ToXTerminator(distanceUnit)
          },
          SmoothingPercentage = trace.SmoothingPercentage,
          TraceType = trace.TraceType,
          TimeDomainTraceSetup = new TimeDomainTraceSetup()
          {
            ResponseType = trace.TimeDomainTraceSetup.ResponseType,
            LPResponseType = trace.TimeDomainTraceSetup.LPResponseType,
            BPResponseType = trace.TimeDomainTraceSetup.BPResponseType
          }
        };
        // Each helper rebuilds one sub-collection on cloneTrace and returns the same trace, which
        // lets the calls chain.
        cloneTrace.AddAmplitudeCollection(trace.AmplitudeCollection)
          .AddFreqMarkerCollection(trace.FreqMarkers)
          .AddDTFMarkerCollection(trace.DTFMarkers)
          .AddLimitLineController(trace.LimitLineController);

        // Initialize the active marker collection
        cloneTrace.Markers = trace.SweepDomain == SweepDomainEnum.Frequency ? cloneTrace.FreqMarkers : cloneTrace.DTFMarkers;

        // Order in the traces list matches source order and the TraceEnum values assigned above.
        traces.Add(cloneTrace);

        ++index;
      }

      // Display settings are copied after the traces exist, because the collection is constructed
      // from the finished list.
      var traceColl = new TraceCollection(traces)
      {
        ActiveTraceNumber = trColl.ActiveTraceNumber,
        NumOfDisplayTraces = trColl.NumOfDisplayTraces,
        TraceLayout = trColl.TraceLayout,
        DisplayFormat = trColl.DisplayFormat,
        SCPIDataMultiplier = trColl.SCPIDataMultiplier
      };

      // Raised after ActiveTraceNumber is set, so whatever listens for active-trace changes sees
      // the copied value.
      traceColl.NotifyActiveTraceChanged(traceColl.ActiveTraceNumber);

      // Replaces the view's live traces; CreateVnaView relies on this before it builds the
      // reference plane.
      application.LiveTraces = traceColl;

      return application;
    }

    /// <summary>
    /// Add amplitude collection into trace
    /// </summary>
    /// <param name="trace">trace object</param>
    /// <param name="ampColl">amplitude collection</param>
    /// <returns>trace</returns>
    private static ITrace AddAmplitudeCollection(this ITrace trace, IAmplitudeCollection ampColl)
    {
      // Each source amplitude becomes a new Amplitude of the same type; the branch depends on
      // whether the source carries a site-master scale or a VNA scale.
      var amplitudes = new List<IAmplitude>(ampColl.Amplitudes.Count());
      Amplitude amplitude;
      foreach (var amp in ampColl.Amplitudes)
      {
        // With a site-master scale, the constructor flag is true and Top and Bottom are copied as
        // plain values.
        if (amp.SiteMasterScale != null)
        {
          amplitudes.Add(new Amplitude(amp.AmplitudeType, true)
          {
            Top = amp.SiteMasterScale.Top,
            Bottom = amp.SiteMasterScale.Bottom,
            ScaleValidator = (amp.ScaleValidator.Clone() as ScaleValidator)
          });
        }
        else //VNA 
        {
          // With no site-master scale, the VNA scale's resolution, reference value and reference
          // line are copied, and the scale validator is cloned rather than shared.
          amplitude = new Amplitude(amp.AmplitudeType, false)
          {
            Resolution = amp.VnaScale.Resolution,
            RefValue = amp.VnaScale.RefValue,
            RefLine = amp.VnaScale.RefLine,
            ScaleValidator = (amp.ScaleValidator.Clone() as ScaleValidator)
          };
          // Top and Bottom are applied through SetTop and SetBottom only when non-empty; an empty
          // or null value leaves the new Amplitude's own default in place.
          if (!string.IsNullOrEmpty(amp.VnaScale.Top))
          {
            amplitude.SetTop(amp.VnaScale.Top);
          }

          if (!string.IsNullOrEmpty(amp.VnaScale.Bottom))
          {
            amplitude.SetBottom(amp.VnaScale.Bottom);
          }

          amplitudes.Add(amplitude);
        }
      }

      // The active amplitude type is copied into the new collection before it is attached to the
      // trace.
      var ampCollection = new AmplitudeCollection(amplitudes)
      {
        ActiveAmplitudeType = ampColl.ActiveAmplitudeType
      };
      trace.AmplitudeCollection = ampCollection;


      // A null source aperture leaves the new collection's own value in place instead of
      // overwriting it.
      if (ampColl.GroupDelayAperture != null)
      {
        trace.AmplitudeCollection.GroupDelayAperture = ampColl.GroupDelayAperture;
      }
      // Notified only after the collection is attached to the trace and fully set up, so listeners
      // see the final state.
      trace.AmplitudeCollection.NotifyAmplitudeTypeChanged(ampColl.ActiveAmplitudeType);

      return trace;
    }

    /// <summary>
    /// Add frequency domain marker collection
    /// </summary>
    /// <param name="trace">trace object</param>
    /// <param name="mkrColl">marker collection</param>
    /// <returns>trace object</returns>
    private static ITrace AddFreqMarkerCollection(this ITrace trace, IMarkerCollection mkrColl)
    {
      // Markers are recreated by position: the first becomes MarkerEnum value 0, the second value
      // 1, and so on. Only state, type and tracking settings are copied here; positions are
      // restored below for lazy markers only.
      var markers = new List<IMarker>(mkrColl.Markers.Count());
      var index = 0;
      foreach (var mkr in mkrColl.Markers)
      {
        markers.Add(new Marker((MarkerEnum) (index))
        {
          MarkerState = mkr.MarkerState,
          MarkerType = mkr.MarkerType,
          TrackingState = mkr.TrackingState,
          TrackingMode = mkr.TrackingMode,
        });
        ++index;
      }
      // Each marker collection gets its own new set of bounded search specs instead of sharing the
      // source's.
      var searchSpecs = CreateSearchSpec();

      var markerCol = new MarkerCollection(markers, searchSpecs)
      {
        ActiveMarkerNumber = mkrColl.ActiveMarkerNumber,
      };

      // The active-marker notification is skipped when the active marker is AllOff.
      if (markerCol.ActiveMarkerNumber != MarkerEnum.AllOff)
      {
        markerCol.NotifyActiveMarkerChanged(markerCol.ActiveMarkerNumber);
      }
      trace.FreqMarkers = markerCol;

      // Each lazy marker is located in the new list by casting its MarkerNum to an int index; for
      // example a lazy marker whose MarkerNum casts to 2 updates the third rebuilt marker. Its
      // position and point index are copied there, so the lazy list holds the same objects as the
      // main list.
      var lazyMarkers = new List<IMarker>(mkrColl.LazyMarkers.Count());
      foreach (var mkr in mkrColl.LazyMarkers)
      {
        var marker = markers[(int) mkr.MarkerNum];
        marker.MarkerPosition = mkr.MarkerPosition;
        marker.MarkerPointIndex = mkr.MarkerPointIndex;
        lazyMarkers.Add(marker);
      }

      // We will not re-create Y-Marker because the Y-Marker
      // has reference to marker object in X-Marker IMarker class
      trace.FreqMarkers.LazyMarkers = lazyMarkers;
      // Display mode and X terminator are copied after the collection is attached to the trace.
      trace.FreqMarkers.MarkerDisplayMode = mkrColl.MarkerDisplayMode;
      trace.FreqMarkers.XTerminator = mkrColl.XTerminator;
      return trace;
    }

    /// <summary>
    /// Add time domain marker collection
    /// </summary>
    /// <param name="trace">trace object</param>
    /// <param name="mkrColl">marker collection</param>
    /// <returns>trace object</returns>
    private static ITrace AddDTFMarkerCollection(this ITrace trace, IMarkerCollection mkrColl)
    {
      // Same steps as AddFreqMarkerCollection, but the result is stored in DTFMarkers;
      // CreateVnaView's caller chooses between the two by sweep domain.
      var markers = new List<IMarker>(mkrColl.Markers.Count());
      var index = 0;
      foreach (var mkr in mkrColl.Markers)
      {
        markers.Add(new Marker((MarkerEnum) (index))
        {
          MarkerState = mkr.MarkerState,
          MarkerType = mkr.MarkerType,
          TrackingState = mkr.TrackingState,
          TrackingMode = mkr.TrackingMode,
        });
        ++index;
      }
      // A new set of search specs, separate from the frequency collection's set.
      var searchSpecs = CreateSearchSpec();

      var markerCol = new MarkerCollection(markers, searchSpecs)
      {
        ActiveMarkerNumber = mkrColl.ActiveMarkerNumber,
      };

      // The active-marker notification is skipped when the active marker is AllOff.
      if (markerCol.ActiveMarkerNumber != MarkerEnum.AllOff)
      {
        markerCol.NotifyActiveMarkerChanged(markerCol.ActiveMarkerNumber);
      }
      trace.DTFMarkers = markerCol;

      var lazyMarkers = new List<IMarker>(mkrColl.LazyMarkers.Count());
      // Lazy markers are matched to rebuilt markers by their MarkerNum cast to a list index, and
      // get the source's position and point index.
      foreach (var mkr in mkrColl.LazyMarkers)
      {
        var marker = markers[(int) mkr.MarkerNum];
        marker.MarkerPosition = mkr.MarkerPosition;
        marker.MarkerPointIndex = mkr.MarkerPointIndex;
        lazyMarkers.Add(marker);
      }

      // We will not re-create Y-Marker because the Y-Marker
      // has reference to marker object in X-Marker IMarker class
      trace.DTFMarkers.LazyMarkers = lazyMarkers;
      // Display mode and X terminator are copied last, as in the frequency version.
      trace.DTFMarkers.MarkerDisplayMode = mkrColl.MarkerDisplayMode;
      trace.DTFMarkers.XTerminator = mkrColl.XTerminator;

      return trace;
    }

    /// <summary>
    /// Create marker search specification
    /// </summary>
    /// <returns></returns>
    private static IEnumerable<IBoundedMarkerSearch> CreateSearchSpec()
    {
      // Each bounded search is given a triple of markers: the two ripple searches share Mkr1 and
      // Mkr2 and differ in Mkr5 or Mkr7, and the two peak searches share Mkr3 and Mkr4 and differ
      // in Mkr6 or Mkr8.
      var topRipleMarkers = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr1, MarkerEnum.Mkr5, MarkerEnum.Mkr2);
      var bottomRipleMarkers = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr1, MarkerEnum.Mkr7, MarkerEnum.Mkr2);
      var topPeakMarkers = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr3, MarkerEnum.Mkr6, MarkerEnum.Mkr4);
      var bottomPeakMarkers = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr3, MarkerEnum.Mkr8, MarkerEnum.Mkr4);

      // A new list on every call, so no two marker collections share search objects.
      return new List<IBoundedMarkerSearch>()
             {
                 new BoundedMarkerSearch(topRipleMarkers),
                 new BoundedMarkerSearch(bottomRipleMarkers),
                 new BoundedMarkerSearch(topPeakMarkers),
                 new BoundedMarkerSearch(bottomPeakMarkers),
             };
    }

    /// <summary>
    /// Add limit line controller into trace
    /// </summary>
    /// <param name="trace">srouce trace</param>
    /// <param name="controller">limit line controller</param>
    /// <returns>trace</returns>
    private static ITrace AddLimitLineController(this ITrace trace, ILimitLineController controller)
    {
      // A direct cast: a null controller stays null and takes the default branch below, while a
      // controller of another type would raise an InvalidCastException.
      var srcController = (LimitLineController) controller;
      // Both modes start with new, empty limit line collections; the source's lines themselves are
      // not copied, only the controller settings below.
      var collection = new Dictionary<LimitLineMode, IViewLimitLineCollection>()
      {
        {LimitLineMode.Single, new LimitLineCollection()},
        {LimitLineMode.Segmented, new LimitLineCollection()}
      };

      ILimitLineController cloneController;
      if (srcController != null)
      {
        cloneController = new LimitLineController(collection)
        {
          IsOn = srcController.IsOn,
          HasAlarm = srcController.HasAlarm,
          ShowMessage = srcController.ShowMessage,
          SingleLimitValue = srcController.SingleLimitValue,
          ActiveLimit = srcController.ActiveLimit,
          UpperIsOn = srcController.UpperIsOn,
          UpperLimitOffset = srcController.UpperLimitOffset,
          LowerIsOn = srcController.LowerIsOn,
          LowerLimitOffset = srcController.LowerLimitOffset,
          SampleLimitSegment = srcController.SampleLimitSegment,
          LimitLineMode = srcController.LimitLineMode,        
        };
        // Terminator types are applied through UpdateTerminatorType after construction instead of
        // being set in the initializer.
        cloneController.UpdateTerminatorType(srcController.XTerminatorType, srcController.YTerminatorType);
      }
      else
      {
        // With no source controller, the copy gets a default controller whose single limit value
        // is 0.0 formatted in dB.
        cloneController = new LimitLineController(collection)
        {
          SingleLimitValue = TmUtilities.Format(0.0, Common.Terminator.TerminatorType.dB)
        };
      }     
      
      // Returns the trace so this can end the chain started in AddTraceCollection.
      trace.LimitLineController = cloneController;
      return trace;
    }
  }
}
