/*
 * Builds the default view model for the VNA and other application types from a parameter
 * collection, taking each setting's default value or default string. CreateVnaView assembles the
 * frequency, time-domain, sweep, calibration and diagnostic sections, then adds the trace
 * collection and, for the Vna type only, reference-plane ports. Each trace gets amplitude scales,
 * frequency and DTF marker sets and a limit-line controller through chained extension methods that
 * return the same trace. UpdateTimeDomainDefaults runs on a view that is already built: it
 * switches time-domain processing between lowpass and bandpass and recomputes maximum distance,
 * time and resolutions for a given point count. A static field caches the user cal kit, so every
 * calibration built here shares one instance.
 */
namespace ZENDARO.VnaGui.View
{
    using System.Collections.Generic;
    using ZENDARO.Common;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.Parameters;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Common.Validations;
    using ZENDARO.Configurable;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Core.View;
    using static ZENDARO.Core.View.CoreGuiEnum;
    using static ZENDARO.SysServices.SSEnum;
    using ZENDARO.Vna.View;
    using ZENDARO.VnaApp;
    using ZENDARO.VnaApp.CalKits;
    using ZENDARO.VnaApp.Events;
    using static ZENDARO.VnaApp.VnaEnum;
    using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;

    /// <summary>
    /// Static so that its private and public methods can serve as extension methods on IVnaView and
    /// ITrace, which lets the build steps be chained.
    /// </summary>
    internal static class VnaViewHelper
    {
        /// <summary>
        /// Filled lazily by GetUserCalKit and then kept for as long as the class is loaded, so
        /// every RFCal built by CreateCalibration holds this same kit object.
        /// </summary>
        private static IUserCalKit _userCalKit;

        /// <summary>
        /// Every value comes from a parameter's DefaultVal or ToDefaultString, so the result is a
        /// freshly preset view. Only the stop frequency comes from SystemConfigurable instead, and
        /// for the Vna application type reference-plane ports are added as well.
        /// </summary>
        internal static IVnaView CreateVnaView(IParameterCollection paramColl, ApplicationEnum appType)
        {
            paramColl.GetDouble("ThruLineLength");
            // The default start and stop distances are converted to times with the default
            // propagation velocity, so the time fields agree with the distance fields from the
            // start.
            var startDistance = paramColl.GetDouble("DistStart").DefaultVal;
            var stopDistance = paramColl.GetDouble("DistStop").DefaultVal;
            double propVelocity = paramColl.GetDouble("PropVelocity").DefaultVal;

            var startTime = UnitConversion.ConvertDistanceToTimeWPropVel(startDistance, propVelocity);
            var stopTime = UnitConversion.ConvertDistanceToTimeWPropVel(stopDistance, propVelocity);

            // The start frequency is the parameter default, but the stop frequency is the system
            // maximum, so the default sweep always spans up to the top of the instrument's range.
            var startFrequency = paramColl.GetDouble("FreqStart").DefaultVal;
            var stopFrequency = SystemConfigurable.MaxSystemFreq;

            IVnaView application;
            
            // DMax, Resolution, TMax, TResolution, FreqSpan and FreqStep start as empty strings;
            // UpdateTimeDomainDefaults later fills the first four on the objects it is given.
            // StartTime and StopTime are both formatted with the TimeStart parameter's terminator.
            // Center and span come from the same two numbers: with a start of 1e6 and a stop of
            // 6e9, the center is (1e6 + 6e9) / 2 = 3.0005e9 and the span is 5.999e9, both
            // formatted in Hz.
            application = new VnaView(appType)
                {
                    MeasurementType = paramColl.GetEnum<GuiEnum.MeasurementType>("GraphType").DefaultVal,
                    TimeDomain = new Distance()
                        {
                            StartDistance = paramColl.GetDouble("DistStart").ToDefaultString(),
                            StopDistance = paramColl.GetDouble("DistStop").ToDefaultString(),
                            StartTime = TmUtilities.Format(startTime, paramColl.GetDouble("TimeStart").Terminator),
                            StopTime = TmUtilities.Format(stopTime, paramColl.GetDouble("TimeStart").Terminator),
                            WindowType = paramColl.GetEnum<GuiEnum.TDWindowType>("TDWindowType").DefaultVal,
                            CableName = "NONE",
                            CableNameState = CableInfoEnum.OffCal,
                            CableLoss = paramColl.GetDouble("CableLoss").ToDefaultString(),
                            PropVelocity = paramColl.GetDouble("PropVelocity").ToDefaultString(),
                            DistanceUnit = paramColl.GetEnum<DistanceUnit>("TDDistanceUnit").DefaultVal,
                            DMax = string.Empty,
                            Resolution = string.Empty,
                            FreqSpan = string.Empty,
                            FreqStep = string.Empty,
                            DutLineType = paramColl.GetEnum<LineType>("DUTLineType").DefaultVal,
                            WaveguideLoss = paramColl.GetDouble("WaveguideLoss").ToDefaultString(),
                            CutoffFrequency = paramColl.GetDouble("CutoffFrequency").ToDefaultString(),
                            WaveguideName = "NONE",
                            WaveguideIndex = 0,
                            AutoOn = false,
                            TMax = string.Empty,
                            TResolution = string.Empty
                        },
                    Frequency =  new Frequency()
                        {
                            StartFrequency = TmUtilities.Format(startFrequency, Terminator.TerminatorType.Hz),
                            StopFrequency = TmUtilities.Format(stopFrequency, Terminator.TerminatorType.Hz),
                            CenterFrequency = TmUtilities.Format((startFrequency + stopFrequency) / 2.0, Terminator.TerminatorType.Hz),
                            SpanFrequency = TmUtilities.Format(stopFrequency - startFrequency, Terminator.TerminatorType.Hz),
                            IsCWFreq = false,
                            CWFreq = TmUtilities.Format(startFrequency, Terminator.TerminatorType.Hz),
                        },
                    Sweep = CreateSweep(paramColl),
                    RFCal = CreateCalibration(paramColl),
                    Diagnostics =
                        new Diagnostics
                            {
                                FactoryFreqSweepEnabled = false,
                                DiscreteFreqSweepEnabled = false, 
                                PowerCal = new PowerCal()
                            },
                    InstaCalVerification = new InstaCalVerification()
                        {
                            ApplyCharacterization = OnOffStatus.On
                        },
                    MarkerReadout = paramColl.GetEnum<GuiEnum.MarkerReadout>("MarkerReadout").DefaultVal,
                    ExternalReference = new ExernalReference {ExtFreqReferencePresent = false},
                    RefImpedance = 50
                };

            // This must run before AddReferencePlaneExtension, because that method hands
            // application.LiveTraces to the reference plane, and LiveTraces is set only here.
            application = application.AddTraceCollection(paramColl);
            // The cable index starts at 0, which sits alongside the CableName "NONE" and OffCal
            // state set above.
            application.Distance.SetCableIndex(0);

            // Any application type other than Vna gets no ReferencePlane object, so code that
            // reads ReferencePlane must allow for its absence.
            if (appType == ApplicationEnum.Vna)
            {
                application.AddReferencePlaneExtension(paramColl);
            }
            return application;
        }
        /// <summary>
        /// Needs a view whose LiveTraces is already populated, as CreateVnaView leaves it.
        /// numberofPts goes into the distance/time limit calculation, so call this again whenever
        /// the point count changes. It returns the same view so calls can be chained.
        /// </summary>
        public static IVnaView UpdateTimeDomainDefaults(this IVnaView vnaView, bool includeTimeDomain,
                                                        IParameterCollection paramColl, int numberofPts)          
        {
            TDResponseType defResponseType;
            // With time domain included, auto mode is turned on and lowpass processing is the
            // default. Otherwise auto is off and bandpass is used.
            if (includeTimeDomain)
            {
                vnaView.TimeDomain.AutoOn = true;
                defResponseType = TDResponseType.Lowpass;
            }
            else
            {
                vnaView.TimeDomain.AutoOn = false;
                defResponseType = TDResponseType.Bandpass;
            }
            
            // Every live trace gets the same response type, which overwrites the Bandpass default
            // that AddTraceCollection gave each TimeDomainTraceSetup.
            foreach (var trace in vnaView.LiveTraces.Traces)
            {
                trace.TimeDomainTraceSetup.ResponseType = defResponseType;
            }
            // The maximum distance and time depend on the processing type just chosen, so they are
            // recomputed here with it.
            UpdateDefaultDistTimeMax(paramColl, vnaView.Distance, vnaView.TimeDomain, defResponseType, numberofPts);
            return vnaView;
        }
        /// <summary>
        /// Fills the empty DMax, Resolution, TMax and TResolution strings on the distance and
        /// time-domain views from DistTimeAid. It also pulls the stop distance and stop time down
        /// to the new maximum when the default stop distance lies beyond it.
        /// </summary>
        private static void UpdateDefaultDistTimeMax(IParameterCollection paramColl, IDistance distView,
                                                     ITimeDomain timeView, TDResponseType processingType,
                                                     int numberofPts)
        {
            // Despite its name, startDistance holds the DistStop default, and the comparison at
            // the end of this method is made against that stop distance.
            var startDistance = paramColl.GetDouble("DistStop").DefaultVal;

            var propVelocity = paramColl.GetDouble("PropVelocity").DefaultVal;
            // The default stop distance turned into a time becomes the aid's MaxTime input.
            var startTime = UnitConversion.ConvertDistanceToTimeWPropVel(startDistance, propVelocity);
            // The frequency range mirrors CreateVnaView: the FreqStart default up to
            // SystemConfigurable.MaxSystemFreq. IsWaveguide is true only when the default DUT line
            // type is Waveguide.
            var aid = new DistTimeAid
                          {
                              StartFreq = paramColl.GetDouble("FreqStart").DefaultVal,
                              StopFreq = SystemConfigurable.MaxSystemFreq,
                              NumOfPoints = numberofPts,
                              CutOffFreq = paramColl.GetDouble("CutoffFrequency").DefaultVal,
                              IsWaveguide = paramColl.GetEnum<LineType>("DUTLineType").DefaultVal == LineType.Waveguide,
                              PropVel = propVelocity,
                              WindowType = paramColl.GetEnum<GuiEnum.TDWindowType>("TDWindowType").DefaultVal,
                              ProcessingType = processingType,
                              MaxDistance = VnaConfigurable.MaxDistance,
                              MaxTime = startTime
                          };

            // Passed by ref so CalculateDistTimeMax can write DMax, DResolution, TMax and
            // TResolution back into this local aid, which the lines below read.
            DistTimeAid.CalculateDistTimeMax(ref aid);

            // Distance results take the DistStart parameter's terminator and time results take
            // TimeStart's, the same units CreateVnaView used for its own distance and time
            // strings.
            distView.DMax = TmUtilities.Format(aid.DMax, paramColl.GetDouble("DistStart").Terminator);

            distView.Resolution = TmUtilities.Format(aid.DResolution, paramColl.GetDouble("DistStart").Terminator);

            timeView.TMax = TmUtilities.Format(aid.TMax, paramColl.GetDouble("TimeStart").Terminator);

            timeView.TResolution = TmUtilities.Format(aid.TResolution, paramColl.GetDouble("TimeStart").Terminator);

            // Compares numbers, not the formatted strings. For example, a stop default of 100
            // against a computed DMax of 80 replaces StopDistance and StopTime with the formatted
            // maximums. A stop default of 60 leaves them as they were.
            if (startDistance > aid.DMax)
            {
                distView.StopDistance = distView.DMax;
                distView.StopTime = timeView.TMax;
            }

        }
        /// <summary>
        /// Unlike the other keys read here, AveragingFactor may be missing from the collection.
        /// Both SweepAveraging and AveragingCount then fall back to 1, and averaging always starts
        /// Off whatever that factor is.
        /// </summary>
        internal static ISweep CreateSweep(IParameterCollection paramColl)
        {
            return new Sweep
            {
                SweepState = paramColl.GetEnum<GuiEnum.SweepState>("SweepState").DefaultVal,
                SweepType = paramColl.GetEnum<GuiEnum.SweepType>("SweepType").DefaultVal,
                RFImmunityState = paramColl.GetEnum<GuiEnum.RFImmunityState>("RFImmunityState").DefaultVal,
                DataPoints = paramColl.GetInt("DataPoints").DefaultVal,
                IsHighResolutionMode = paramColl.GetBoolean("IsHighResolutionState").DefaultVal,
                IFBW = paramColl.GetDouble("IFBW").ToDefaultString(),
                RFInHold = paramColl.GetEnum<OnOffStatus>("RFInHold").DefaultVal,
                SourcePower = paramColl.GetEnum<PowerLevel>("SourcePower").DefaultVal,
                SweepAveraging = paramColl.ContainsKey("AveragingFactor") ? paramColl.GetInt("AveragingFactor").DefaultVal : 1,
                AveragingCount = paramColl.ContainsKey("AveragingFactor") ? paramColl.GetInt("AveragingFactor").DefaultVal : 1,
                AveragingStatus = OnOffStatus.Off
            };
        }
        /// <summary>
        /// The first call creates the UserCalKit and stores it. Every later call returns that
        /// stored instance.
        /// </summary>
        internal static IUserCalKit GetUserCalKit()
        {
            return _userCalKit ?? (_userCalKit = new UserCalKit());
        }

        /// <summary>
        /// ExistingCal and ReadyCal each get their own coefficient collection, term list and
        /// kit-setup dictionary, so filling one calibration never changes the other.
        /// </summary>
        internal static IRFCal CreateCalibration(IParameterCollection paramColl)
        {
            // Read once and used twice: for its default string as ThruOffset and for its Min, Max
            // and MinStep as the thru offset validation range.
            IParameter<double> threuLength = paramColl.GetDouble("ThruLineLength");
            // TemperatureTolerance is read from ParameterFactory.GetParameters(), not from
            // paramColl, so it does not follow the collection passed in. The ready calibration
            // always starts absent and Off, whatever the parameters say.
            var calibration = new RFCal
                                  {
                                      UserCalStatus = paramColl.GetEnum<OnOffStatus>("CalStatus").DefaultVal,
                                      UserCalExist = paramColl.GetBoolean("CalExist").DefaultVal,
                                      ExistingCal = new ExistingRFCal
                                                        {
                                                            CalCoefficients = new RFCalCoefficientCollection(),
                                                            CalibratedTerms =
                                                                new List<SparamSXPEnum>(4),
                                                            CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>()
                                                        },
                                      ReadyCal = new ExistingRFCal
                                                     {
                                                         CalCoefficients = new RFCalCoefficientCollection(),
                                                         CalibratedTerms =
                                                             new List<SparamSXPEnum>(4),
                                                         CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>()
                                                     },
                                      ReadyCalExist = false,
                                      ReadyCalStatus = OnOffStatus.Off,
                                      FlexCal = paramColl.GetEnum<OnOffStatus>("FlexCal").DefaultVal,
                                      Interpolation = OnOffStatus.Off,
                                      CalValidStatus = paramColl.GetEnum<GuiEnum.CalValidStatus>("CalValidStatus").DefaultVal,
                                      CalMode = paramColl.GetEnum<GuiEnum.CalMode>("RFCalMode").DefaultVal,
                                      TemperatureTolerance = ParameterFactory.GetParameters().GetFloat("RFCalTemperatureTolerance").DefaultVal,
                                      OSLResponseType = CalMeasurementType.Reflection,
                                      SSLResponseType = CalMeasurementType.RefPlane,
                                      UserCalKit = GetUserCalKit(),
                                      PortConnectors = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>(2),
                                      InCalState = false,
                                      ThruOffset = threuLength.ToDefaultString(),
                                      LineDelay = paramColl.GetDouble("ThruLineDelay").ToDefaultString(),
                                      ThruOffsetLengthValidationSpec = new ValidationSpec<double>(threuLength.Min, threuLength.Max, threuLength.MinStep),
                                      IsThruUpdate = false,
                                      CalAbortAllowed = true
                                  };
            return calibration;
        }
        
        /// <summary>
        /// Adds one ReferencePort per system port, all with the same RefPortDist, RefPortTime,
        /// RefPortLoss and PhaseOffset defaults. The plane is given the view's LiveTraces, so this
        /// must run after AddTraceCollection.
        /// </summary>
        private static IVnaView AddReferencePlaneExtension(this IVnaView application, IParameterCollection paramColl)
        {
            application.ReferencePlane = new ReferencePlane(SystemConfigurable.NumPorts)
                {
                    Traces = application.LiveTraces,
                };

            for (var i = 0; i < SystemConfigurable.NumPorts; i++)
            {
                application.ReferencePlane.ReferencePorts.Add(
                    new ReferencePort
                        {
                            Distance = paramColl.GetDouble("RefPortDist").ToDefaultString(),
                            Time = paramColl.GetDouble("RefPortTime").ToDefaultString(),
                            Loss = paramColl.GetDouble("RefPortLoss").ToDefaultString(), 
                            PhaseOffset = paramColl.GetFloat("PhaseOffset").ToDefaultString()
                        });
            }
            return application;
        }
        /// <summary>
        /// Builds MaxNumTraces traces. Trace i is created as (TraceEnum)i, so TraceEnum values 0 to
        /// MaxNumTraces - 1 must name valid traces. The collection is then installed as the view's
        /// LiveTraces.
        /// </summary>
        private static IVnaView AddTraceCollection(this IVnaView application, IParameterCollection paramColl)
        {
            // One sample limit segment shared by all traces
            var sampleLimitSegment = new SampleLimitSegment();

            // The capacity is preset to MaxNumTraces, the exact number of traces the loop adds.
            IList<ITrace> traces = new List<ITrace>(VnaConfigurable.MaxNumTraces);

            for (int i = 0; i < VnaConfigurable.MaxNumTraces; i++)
            {
                // Each trace starts as S11 driven from port 1, with empty final and memory data
                // and bandpass time-domain processing. GraphType is read twice, once as
                // GraphTypeEnum and once as TraceTypeEnum. The graph's X-axis unit comes from the
                // sweep domain combined with the default distance unit.
                ITrace trace = new Trace((TraceEnum)i)
                                   {
                                       TraceColor = "Red",
                                       TraceLineWidth = "2",
                                       FinalData = new FinalData {RealValues = new List<float>(), ImagValues = new List<float>()},
                                       MemoryBuffer = new MemoryBuffer(new FinalData {RealValues = new List<float>(), ImagValues = new List<float>()}),
                                       RawData = new RawData(),
                                       MemoryRawData = new RawData(),
                                       TraceMathOperation = paramColl.GetEnum<GuiEnum.TraceMathOperation>("TraceMathOperation").DefaultVal,
                                       DataMathOperation = GuiEnum.DataMathOperation.Normal,
                                       ViewTraceMode = paramColl.GetEnum<GuiEnum.TracesShown>("ViewTraceMode").DefaultVal,
                                       AverageCableLoss = "",
                                       ResponseType = ResponseEnum.S11,
                                       Numerator = ParamDefEnum.ParamS11,
                                       Denominator = ParamDefEnum.ParamS21,
                                       DrivingPort = PortNumberEnum.Port1,
                                       GraphType = paramColl.GetEnum<GraphTypeEnum>("GraphType").DefaultVal,
                                       SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal,
                                       TraceType = paramColl.GetEnum<GuiEnum.TraceTypeEnum>("GraphType").DefaultVal,
                                       GraphObject = new GraphObject
                                                         {
                                                             GraphType = paramColl.GetEnum<GraphTypeEnum>("GraphType").DefaultVal, 
                                                             XAxisUnit = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal.ToXTerminator(paramColl.GetEnum<DistanceUnit>("TDDistanceUnit").DefaultVal)
                                                         },
                                       SmoothingPercentage = paramColl.GetFloat("Smoothing").ToDefaultString(),
                                       TimeDomainTraceSetup = new TimeDomainTraceSetup
                                                                  {
                                                                      ResponseType = TDResponseType.Bandpass, 
                                                                      LPResponseType = TDResponseType.Lowpass, 
                                                                      BPResponseType = TDResponseType.Bandpass
                                                                  }
                                   };
                // The calls run in order: amplitude scales (chosen by application type), then
                // frequency markers, DTF markers and the limit-line controller. Each returns the
                // same trace, and every trace's controller gets the one shared sample segment.
                trace = AddLimitLineController(trace.AddAmplitudeCollection(paramColl, application.ApplicationType).AddFreqMarkerCollection(paramColl)
                                                    .AddDTFMarkerCollection(paramColl), paramColl, sampleLimitSegment);

                // Markers starts out as the frequency marker set; the DTF set stays in DTFMarkers
                // until something switches to it.
                trace.Markers = trace.FreqMarkers;
                traces.Add(trace);
            }

            // The stored integer default is turned into a TraceEnum with ToEnum and the "Tr"
            // argument. Notification for this initial active trace is raised explicitly right
            // after construction.
            TraceCollection collection = new TraceCollection(traces) { ActiveTraceNumber = paramColl.GetInt("ActiveTraceNumber").DefaultVal.ToEnum<TraceEnum>("Tr") };
            collection.NotifyActiveTraceChanged(collection.ActiveTraceNumber);
            collection.NumOfDisplayTraces = paramColl.GetInt("NumOfDisplayTraces").DefaultVal;
            collection.TraceLayout = paramColl.GetEnum<DisplayLayout>("TraceLayout").DefaultVal;
            // The display format always starts Single, while the number of displayed traces and
            // the layout come from the parameters.
            collection.DisplayFormat = GuiEnum.DisplayFormat.Single;
            application.LiveTraces = collection;
            
            return application;
        }

        /// <summary>
        /// Only the Vna application type gets the VNA scales (resolution and reference value).
        /// Every other type falls through to the top/bottom scale set.
        /// </summary>
        private static ITrace AddAmplitudeCollection(this ITrace trace, IParameterCollection paramColl, ApplicationEnum appType)
        {
            switch (appType)
            {
                case ApplicationEnum.Vna: return trace.AddVnaAmplitudeCollection(paramColl);
                default: return trace.AddCAAAmplitudeCollection(paramColl);
            }
        }

        /// <summary>
        /// Scales are set by top and bottom values. Parameter keys are built from the label plus "
        /// top" or " bottom", for example "RL mag top". LogMag, ScalarCableLoss, BC and
        /// Transmission all use "Non Ratio", so they share the same limits and defaults. ReturnLoss
        /// is the active scale from the start.
        /// </summary>
        private static ITrace AddCAAAmplitudeCollection(this ITrace trace, IParameterCollection paramColl)
        {
            const ScaleTypeEnum scaleSize = ScaleTypeEnum.GroupDelay;
            var amplitudes = new List<IAmplitude>((int)scaleSize);
            var scales = new Dictionary<ScaleTypeEnum, string>
                             {
                                 {ScaleTypeEnum.LogMag, "Non Ratio"},
                                 {ScaleTypeEnum.ReturnLoss, "RL mag"},
                                 {ScaleTypeEnum.CableLoss, "CL mag"},
                                 {ScaleTypeEnum.Swr, "SWR mag"},
                                 {ScaleTypeEnum.DTFReturnLoss, "DTF RL mag"},
                                 {ScaleTypeEnum.DTFSwr, "DTF SWR mag"},
                                 {ScaleTypeEnum.ScalarCableLoss, "Non Ratio"},
                                 {ScaleTypeEnum.Phase, "Phase"},
                                 {ScaleTypeEnum.BC, "Non Ratio"},
                                 {ScaleTypeEnum.Transmission, "Non Ratio"}
                             };
            
            // These two specs are created once and attached to every amplitude built below, so all
            // scales share the same reference-line (0 to 10) and division (fixed at 10) rules.
            var refLineSpec = new ValidationSpec<int>(0, 10, 1, 0);
            var numOfDivSpec = new ValidationSpec<int>(10, 10, 2, 10);

            // The loop runs over enum values from LogMag up to but not including GroupDelay. A
            // dictionary entry whose enum value is not below GroupDelay is never visited, and
            // values in range with no entry are skipped.
            for (var scale = ScaleTypeEnum.LogMag; scale < scaleSize; scale++)
            {
                if (scales.ContainsKey(scale))
                {
                    var scaleTop = paramColl.GetFloat(scales[scale] + " top");
                    var scaleBottom = paramColl.GetFloat(scales[scale] + " bottom");

                    // Each spec copies the parameter's Min, Max and MinStep and uses its default
                    // both as DefaultVal and as the current Val.
                    ValidationSpec<float> top = new ValidationSpec<float>(scaleTop.Min, scaleTop.Max, scaleTop.MinStep) { DefaultVal = scaleTop.DefaultVal, Val = scaleTop.DefaultVal };
                    ValidationSpec<float> bottom = new ValidationSpec<float>(scaleBottom.Min, scaleBottom.Max, scaleBottom.MinStep) { DefaultVal = scaleBottom.DefaultVal, Val = scaleBottom.DefaultVal };

                    amplitudes.Add(new Amplitude(scale, true)
                                       {
                                           Top = scaleTop.ToDefaultString(), Bottom = scaleBottom.ToDefaultString(), 
                                           ScaleValidator = new ScaleValidator(top, bottom, scale.IsTopGreaterBottom()){RefLineValidationSpec = refLineSpec, NumOfDivisionValidationSpec = numOfDivSpec}
                                       });
                }
            }

            trace.AmplitudeCollection = new AmplitudeCollection(amplitudes) { ActiveAmplitudeType = ScaleTypeEnum.ReturnLoss };
            trace.AmplitudeCollection.NotifyAmplitudeTypeChanged(ScaleTypeEnum.ReturnLoss);  
            return trace;
        }

        /// <summary>
        /// Scales are set by resolution per division, reference value and reference line, over 10
        /// divisions. Imaginary reuses the "Real" keys and ImaginaryImpedance reuses "Real Imped".
        /// The loop includes UnwrapPhase, which is why the list capacity is the last value plus
        /// one. LogMag is the active scale from the start.
        /// </summary>
        private static ITrace AddVnaAmplitudeCollection(this ITrace trace, IParameterCollection paramColl)
        {
            const int numDivision = 10;
            const ScaleTypeEnum lastScale = ScaleTypeEnum.UnwrapPhase;
            var amplitudes = new List<IAmplitude>((int)lastScale + 1);
            var scales = new Dictionary<ScaleTypeEnum, string>
                             {
                                 {ScaleTypeEnum.LogMag, "Non Ratio"},
                                 {ScaleTypeEnum.Swr, "SWR"},
                                 {ScaleTypeEnum.Phase, "Phase"},
                                 {ScaleTypeEnum.BC, "Non Ratio"},
                                 {ScaleTypeEnum.GroupDelay, "GroupDelay"},
                                 {ScaleTypeEnum.Real, "Real"},
                                 {ScaleTypeEnum.Imaginary, "Real"},
                                 {ScaleTypeEnum.RealImpedance, "Real Imped"},
                                 {ScaleTypeEnum.ImaginaryImpedance, "Real Imped"},
                                 {ScaleTypeEnum.Linear, "Non Ratio"},
                                 {ScaleTypeEnum.Log, "Non Ratio"},
                                 {ScaleTypeEnum.UnwrapPhase, "UnwrapPhase"}
                             };

            // One division spec, fixed at 10, is shared by all amplitudes. The reference-line spec
            // is built fresh for each scale, because its default depends on the scale.
            var numOfDivSpec = new ValidationSpec<int>(numDivision, numDivision, 2, numDivision);
            for (var scale = ScaleTypeEnum.LogMag; scale <= lastScale; scale++)
            {
                if (scales.ContainsKey(scale))
                {
                    var resolution = paramColl.GetFloat(scales[scale] + " resolution");
                    var refVal = paramColl.GetFloat(scales[scale] + " refVal");
                    // The validator's first spec bounds the resolution parameter and its second
                    // bounds the reference value parameter.
                    ValidationSpec<float> top = new ValidationSpec<float>(resolution.Min, resolution.Max, resolution.MinStep) { DefaultVal = resolution.DefaultVal, Val = resolution.DefaultVal };
                    ValidationSpec<float> bottom = new ValidationSpec<float>(refVal.Min, refVal.Max, refVal.MinStep) { DefaultVal = refVal.DefaultVal, Val = refVal.DefaultVal };
                    var refLineSpec = new ValidationSpec<int>(0, numDivision, 1, GetDefaultRefLine(scale));
                    var amplitude = new Amplitude(scale, false)
                                        {
                                            Resolution = resolution.ToDefaultString(), RefValue = refVal.ToDefaultString(), RefLine = GetDefaultRefLine(scale), 
                                            ScaleValidator = new ScaleValidator(top, bottom, refLineSpec, scale.IsTopGreaterBottom())
                                                                 {
                                                                     NumOfDivisionValidationSpec = numOfDivSpec
                                                                 }
                                        };
                    // topBottom points at the same object as amplitude, so SetTop and SetBottom
                    // below change the amplitude that is added to the list.
                    var topBottom = amplitude;
                    // Both start at 0 because they are passed by ref and must be assigned before
                    // the call. CalculateTopBottom then writes the top and bottom values derived
                    // from the reference line, reference value, resolution, division count and
                    // scale direction.
                    float top1 = 0, bottom1 = 0;
                    UnitConversion.CalculateTopBottom(topBottom.RefLine, refVal.DefaultVal, resolution.DefaultVal, numDivision, scale.IsTopGreaterBottom(), ref top1, ref bottom1);
                    // Top and bottom use the reference value's terminator, so they carry the same
                    // unit as RefValue.
                    topBottom.SetTop(top1, refVal.Terminator);
                    topBottom.SetBottom(bottom1, refVal.Terminator);
                    amplitudes.Add(amplitude);
                }
            }

            trace.AmplitudeCollection = new AmplitudeCollection(amplitudes)
                                            {
                                                ActiveAmplitudeType = ScaleTypeEnum.LogMag,
                                                GroupDelayAperture = paramColl.GetDouble("GroupDelayAperture").ToDefaultString()
                                            };
            trace.AmplitudeCollection.NotifyAmplitudeTypeChanged(ScaleTypeEnum.LogMag);
            return trace;
        }

        /// <summary>
        /// Gives the default reference line on the 0 to 10 division scale: 9 for LogMag, Linear and
        /// UnwrapPhase, 1 for Swr, and 5, the middle, for every other scale.
        /// </summary>
        private static int GetDefaultRefLine(ScaleTypeEnum scaleType)
        {
            switch (scaleType)
            {
                case ScaleTypeEnum.LogMag:
                case ScaleTypeEnum.Linear:
                case ScaleTypeEnum.UnwrapPhase:
                    return 9;
                case ScaleTypeEnum.Swr:
                    return 1;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Creates MaxNumMarkers markers, each with the same state, type and tracking defaults. The
        /// stored active-marker integer becomes a MarkerEnum through ToEnum with "Mkr". The X
        /// terminator is Hz.
        /// </summary>
        private static ITrace AddFreqMarkerCollection(this ITrace trace, IParameterCollection paramColl)
        {
            IList<IMarker> markers = new List<IMarker>();
            for (var i = 0; i < VnaConfigurable.MaxNumMarkers; i++)
            {
                markers.Add(new Marker((MarkerEnum)i)
                                {
                                    MarkerState = paramColl.GetEnum<OnOffStatus>("MarkerState").DefaultVal, 
                                    MarkerType = paramColl.GetEnum<GuiEnum.MarkerType>("MarkerType").DefaultVal,
                                    TrackingState = paramColl.GetEnum<OnOffStatus>("TrackingState").DefaultVal,
                                    TrackingMode = paramColl.GetEnum<GuiEnum.TrackingMode>("TrackingMode").DefaultVal
                                });
            }

            // Each call builds a new search list, so the frequency and DTF collections of a trace,
            // and of each trace, never share bounded-search objects.
            var searchSpec = CreateSearchSpec();
            MarkerCollection markersCollection = new MarkerCollection(markers, searchSpec) { ActiveMarkerNumber = paramColl.GetInt("ActiveMarkerNumber").DefaultVal.ToEnum<MarkerEnum>("Mkr") };

            // Notification is raised only when a real marker is active. If the default is AllOff,
            // no marker is announced as active.
            if (markersCollection.ActiveMarkerNumber != MarkerEnum.AllOff)
            {
                markersCollection.NotifyActiveMarkerChanged(markersCollection.ActiveMarkerNumber);
            }

            trace.FreqMarkers = markersCollection;
            // The lazy marker list starts empty but not null, so code that enumerates it needs no
            // null check.
            trace.FreqMarkers.LazyMarkers = new List<IMarker>();    // Empty collection
            trace.FreqMarkers.MarkerDisplayMode = GuiEnum.MarkerDisplayMode.MarkerAndTableOn;
            trace.FreqMarkers.XTerminator = Terminator.TerminatorType.Hz;

            return trace;
        }
        /// <summary>
        /// The same build as AddFreqMarkerCollection, with the same defaults and a separate set of
        /// marker objects. It differs only in being stored as DTFMarkers and in its picosecond X
        /// terminator.
        /// </summary>
        private static ITrace AddDTFMarkerCollection(this ITrace trace, IParameterCollection paramColl)
        {
            IList<IMarker> markers = new List<IMarker>();
            for (var i = 0; i < VnaConfigurable.MaxNumMarkers; i++)
            {
                markers.Add(new Marker((MarkerEnum)i)
                {
                    MarkerState = paramColl.GetEnum<OnOffStatus>("MarkerState").DefaultVal,
                    MarkerType = paramColl.GetEnum<GuiEnum.MarkerType>("MarkerType").DefaultVal,
                    TrackingState = paramColl.GetEnum<OnOffStatus>("TrackingState").DefaultVal,
                    TrackingMode = paramColl.GetEnum<GuiEnum.TrackingMode>("TrackingMode").DefaultVal
                });
            }

            var searchSpec = CreateSearchSpec();
            MarkerCollection markersCollection = new MarkerCollection(markers, searchSpec) { ActiveMarkerNumber = paramColl.GetInt("ActiveMarkerNumber").DefaultVal.ToEnum<MarkerEnum>("Mkr") };

            if (markersCollection.ActiveMarkerNumber != MarkerEnum.AllOff)
            {
                markersCollection.NotifyActiveMarkerChanged(markersCollection.ActiveMarkerNumber);
            }

            trace.DTFMarkers = markersCollection;
            trace.DTFMarkers.LazyMarkers = new List<IMarker>();    // Empty collection
            trace.DTFMarkers.MarkerDisplayMode = GuiEnum.MarkerDisplayMode.MarkerAndTableOn;
            // PSeconds, not Hz, because DTF markers sit on a time axis instead of the frequency
            // axis.
            trace.DTFMarkers.XTerminator = Terminator.TerminatorType.PSeconds;

            return trace;
        }

        /// <summary>
        /// Returns four bounded searches built from marker triples. The two left entries pair Mkr1
        /// and Mkr2 with Mkr5 or Mkr7, and the two right entries pair Mkr3 and Mkr4 with Mkr6 or
        /// Mkr8. MarkerEnum must therefore define Mkr1 through Mkr8.
        /// </summary>
        private static IEnumerable<IBoundedMarkerSearch> CreateSearchSpec()
        {
            var leftRef = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr1, MarkerEnum.Mkr5, MarkerEnum.Mkr2);
            var leftNonRef = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr1, MarkerEnum.Mkr7, MarkerEnum.Mkr2);

            var rightRef = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr3, MarkerEnum.Mkr6, MarkerEnum.Mkr4);
            var rightNonRef = new Tuple<MarkerEnum, MarkerEnum, MarkerEnum>(MarkerEnum.Mkr3, MarkerEnum.Mkr8, MarkerEnum.Mkr4);

            var bounds = new List<IBoundedMarkerSearch>
                             {
                                 new BoundedMarkerSearch(leftRef), 
                                 new BoundedMarkerSearch(leftNonRef), 
                                 new BoundedMarkerSearch(rightRef), 
                                 new BoundedMarkerSearch(rightNonRef)
                             };

            return bounds;
        }
        
        /// <summary>
        /// Single and Segmented modes each get their own empty LimitLineCollection. The sample
        /// segment passed in is the one instance AddTraceCollection shares across all traces, so a
        /// change to it shows in every trace's controller.
        /// </summary>
        private static ITrace AddLimitLineController(this ITrace trace, IParameterCollection paramColl, ISampleLimitSegment sampleLimitSegment)
        {
           var viewLimitLineCollections = new Dictionary<LimitLineMode, IViewLimitLineCollection>
                                              {
                                                  {LimitLineMode.Single, new LimitLineCollection()},    
                                                  {LimitLineMode.Segmented, new LimitLineCollection()}    
                                              };
            
            var limitLinecontroller = new LimitLineController(viewLimitLineCollections) {SampleLimitSegment = sampleLimitSegment};
            // LimitOnOff drives the overall switch here and, below, both the upper and lower limit
            // switches, so all three start in the same state.
            limitLinecontroller.IsOn = paramColl.GetEnum<OnOffStatus>("LimitOnOff").DefaultVal;
            limitLinecontroller.HasAlarm = paramColl.GetEnum<OnOffStatus>("LimitHasAlarm").DefaultVal;
            limitLinecontroller.ShowMessage = paramColl.GetEnum<OnOffStatus>("LimitShowMessage").DefaultVal;
            // The single limit value is formatted in dB, as are the upper and lower offsets set
            // from the same parameter.
            limitLinecontroller.SingleLimitValue = TmUtilities.Format(paramColl.GetFloat("SingleLimitLineValue").DefaultVal, Terminator.TerminatorType.dB);
            // The upper limit is active, as after a limit preset, and the upper and lower limits
            // share the single limit's default value and the LimitOnOff state.
            limitLinecontroller.ActiveLimit = LimitTestType.Upper;
            limitLinecontroller.UpperIsOn = paramColl.GetEnum<OnOffStatus>("LimitOnOff").DefaultVal;
            limitLinecontroller.UpperLimitOffset = TmUtilities.Format(paramColl.GetFloat("SingleLimitLineValue").DefaultVal, Terminator.TerminatorType.dB);
            limitLinecontroller.LowerIsOn = paramColl.GetEnum<OnOffStatus>("LimitOnOff").DefaultVal;
            limitLinecontroller.LowerLimitOffset = TmUtilities.Format(paramColl.GetFloat("SingleLimitLineValue").DefaultVal, Terminator.TerminatorType.dB);
            
            trace.LimitLineController = limitLinecontroller;
            return trace;
        }
        /// <summary>
        /// For coaxial lines, FlashCal always gets KConn_M. Other methods get KConn_M when the
        /// system maximum frequency is at least 2e10, which is 20 GHz in the Hz units used for
        /// frequencies here, and SMA_M below that. For example, a coaxial line with a maximum of
        /// 6e9 and a method other than FlashCal gives SMA_M. Every non-coaxial line type gets WG22
        /// whatever the method.
        /// </summary>
        public static CalKitConst.ConnectorId GetDefaultConnectorType(CalMethod calMethod, LineType lineType)
        {
            if (lineType == LineType.Coaxial)
            {
                switch (calMethod)
                {
                    case CalMethod.FlashCal:
                        return CalKitConst.ConnectorId.KConn_M;
                }
                if (SystemConfigurable.MaxSystemFreq >= 20000000000D)
                {
                    return CalKitConst.ConnectorId.KConn_M;
                }
                return CalKitConst.ConnectorId.SMA_M; 
            }
            switch (calMethod)
            {
                case CalMethod.FlashCal:
                    return CalKitConst.ConnectorId.WG22;
            }
            return CalKitConst.ConnectorId.WG22;     
        }
    }
}
