/*
 * Holds only string constants, grouped by region, that name settings for save and recall:
 * channels, applications, stimulus, traces, scales, markers, limit lines, calibration, system and
 * power-meter data. Each is a const, so its text is copied into every assembly compiled against
 * it, and changing one requires rebuilding those assemblies. Several constants share text, such as
 * "ResponseType" and "Limit", so the text alone cannot say which constant was meant. Many values
 * do not repeat their constant's name, so search for the quoted text as well as the name when
 * tracing a key.
 */
namespace ZENDARO.SysServices.SaveRecall
{
    public class SRTags
    {
        #region Channels & Applications Tags
        public const string ChannelSettingsTag = "ChannelSettings";
        public const string ActiveChannelTag = "ActiveChannel";
        /// <summary>
        /// Channels and Channel form a plural and singular pair, as do Applications and
        /// Application, Markers and Marker, Limits and Limit, Amplitudes and Amplitude, and
        /// Coefficients and Coefficient.
        /// </summary>
        public const string ChannelsTag = "Channels";
        public const string ChannelTag = "Channel";
        public const string ChannelNumberTag = "ChannelNumber";
        public const string ChannelLayoutTag = "ChannelLayout";
        /// <summary>
        /// The text is the longer "NumberOfDisplayChannels", as with NumDisplayTracesTag.
        /// </summary>
        public const string NumDisplayChannelsTag = "NumberOfDisplayChannels";

        public const string ApplicationsTag = "Applications";
        public const string ApplicationTag = "Application";
        /// <summary>
        /// ActiveChannelTag, ActiveTraceTag, ActiveMarkerTag, ActiveAmplitudeTag and
        /// ActiveMeasurementTag follow the same Active-prefixed form.
        /// </summary>
        public const string ActiveApplicationTag = "ActiveApplication";
        public const string ApplicationTypeTag = "ApplicationType";
        #endregion

        #region Stimulus Tags
        public const string FrequencyTag = "Frequency";
        public const string StartTag = "Start";
        public const string StopTag = "Stop";
        /// <summary>
        /// The text is just "CW", without "Freq".
        /// </summary>
        public const string CWFreqTag = "CW";
        public const string CenterTag = "Center";
        public const string SpanTag = "Span";
        public const string UnitTag = "Unit"; //Distance Unit

        public const string DistanceTag = "Distance";

        public const string SweepTag = "Sweep";
        public const string StateTag = "State"; //On/Off
        public const string FactorTag = "Factor";
        public const string CountTag = "Count";
        /// <summary>
        /// The short text "Type" is also the tail of TraceType, CalType, LineType and others, so a
        /// substring match, rather than a whole-key match, would also hit those.
        /// </summary>
        public const string TypeTag = "Type";

        public const string RFImmunityStateTag = "RFImmunityState";

        /// <summary>
        /// Distinct from NumberOfPointsTag ("NumberOfPoints"); the two texts are separate keys and
        /// cannot be swapped.
        /// </summary>
        public const string DataPointsTag = "DataPoints";
        public const string SmoothingTag = "Smoothing";
        public const string SignalStandardTag = "SignalStandard";



        public const string NameTag = "Name";
        public const string LinkTag = "Link";
        #endregion

        #region Domain Tags
        public const string DTFTag = "DTF";
        public const string WindowTag = "Window";

        public const string MemoryTag = "Memory";

        public const string CableTag = "Cable";
        /// <summary>
        /// Has no Tag suffix, and its text equals its name.
        /// </summary>
        public const string UsingLegacyIndexing = "UsingLegacyIndexing";
        public const string CableLossTag = "CableLoss";
        public const string PropVelocityTag = "PropVelocity";
        public const string DMaxTag = "DMax";
        public const string FaultResolutionTag = "FaultResolution";
        public const string SuggestedSpanTag = "SuggestedSpan";

        public const string TraceTypeTag = "TraceType"; //Frequency or time domain
        #endregion

        #region DUT Settings Tags
        public const string RFInHoldTag = "RFInHold";
        public const string WaveguideNameTag = "WaveguideName";
        public const string WaveguideLossTag = "WaveguideLoss";
        public const string CutoffFrequencyTag = "CutoffFrequency";
        public const string FactorySweepOnTag = "FactorySweepOn";
        public const string DUTLineTypeTag = "DUTLineType";

        public const string IFBWTag = "IFBW";
        /// <summary>
        /// The stored text is the shortened "SrcPower".
        /// </summary>
        public const string SourcePowerTag = "SrcPower";
        public const string RefImpedanceTag = "RefImpedance";
        public const string DiscreteSweepOnTag = "DiscreteSweepOn";
        #endregion

        #region Instrument Port Tags
        /// <summary>
        /// The stored text is "RefPlane".
        /// </summary>
        public const string ReferencePlaneTag = "RefPlane";
        public const string SrcPortTag = "SrcPort";
        public const string PortLossTag = "PortLoss";
        public const string PhaseOffsetTag = "PhaseOffset";
        public const string PortIndexTag = "PortIndex";
        #endregion

        #region Time Domain Tags
        public const string TimeTag = "Time";
        public const string LengthInTimeTag = "LengthInTime";
        #endregion

        #region Time Domain Setups
        /// <summary>
        /// Its text is a prefix of TimeDomainTraceSetupTag's "TimeDomainTraceSetup".
        /// </summary>
        public const string TimeDomainTag = "TimeDomain";
        public const string AutoOnTag = "AutoOn";
        /// <summary>
        /// Text "TdResponseType"; not the same key as TDResponseTypeTag, which holds only
        /// "ResponseType".
        /// </summary>
        public const string TdResponseTag = "TdResponseType";
        public const string TMaxTag = "TMax";
        public const string TimeResolutionTag = "TimeResolution";
        #endregion

        #region Traces
        public const string LiveTracesTag = "LiveTraces";
        public const string ActiveTraceTag = "ActiveTrace";
        public const string TraceLayoutTag = "TraceLayout";
        public const string NumDisplayTracesTag = "NumberOfDisplayTraces";
        public const string TraceTag = "Trace";
        public const string TraceNumberTag = "TraceNumber";
        public const string ColorTag = "Color";
        public const string LineWidthTag = "LineWidth";
        public const string MeasurementTypeTag = "MeasurementType"; //S21,S11,...
        public const string MeasurementFormatTag = "MeasurementFormat";
        public const string IsTableViewTag = "IsTableView";
        /// <summary>
        /// Text "Table"; IsTableViewTag holds a separate key, "IsTableView".
        /// </summary>
        public const string TableViewTag = "Table";
        /// <summary>
        /// The stored text is "RefData".
        /// </summary>
        public const string ReferenceDataTag = "RefData";
        public const string DataTypeTag = "DataType"; //Raw, DxMath,...
        public const string RawTag = "Raw";
        public const string FinalAbsTag = "FinalAbs";
        public const string FinalRelTag = "FinalRel";
        public const string NoSignalTag = "NoSignal";
        public const string FinalDataTag = "FinalData";
        public const string ImaginaryValuesTag = "ImaginaryValues";
        /// <summary>
        /// Singular keys "Imaginary" and "Real" go with ImaginaryValuesTag and RealValuesTag.
        /// </summary>
        public const string ImaginaryValueTag = "Imaginary";
        public const string RealValuesTag = "RealValues";
        public const string RealValueTag = "Real";
        public const string TracesShownTag = "TracesShown";
        public const string TraceMathOperationTag = "TraceMathOperation";
        public const string DataMathOperationTag = "DataMathOperation";
        /// <summary>
        /// The text is just "Title".
        /// </summary>
        public const string TraceTitleTag = "Title";
        /// <summary>
        /// Has no Tag suffix. Its text "CableLossAvg" starts with CableLossTag's "CableLoss", so a
        /// prefix match on "CableLoss" would also accept it.
        /// </summary>
        public const string AverageCableLoss = "CableLossAvg";
        
        public const string DisplayFormatTag = "DisplayFormat"; //Log Mag,...
        /// <summary>
        /// Same text, "ResponseType", as TDResponseTypeTag; C# rejects a switch that uses both as
        /// case labels, because they are equal constants.
        /// </summary>
        public const string ResponseTag = "ResponseType";

        public const string GraphTypeTag = "GraphType"; //Linear, Complex Smith Chart,...
        public const string SweepDomainTag = "SweepDomain";
        public const string TraceCalStatusTag = "TraceCalStatus";
        public const string ActiveMeasurementTag = "ActiveMeasurement";

        public const string TimeDomainTraceSetupTag = "TimeDomainTraceSetup";
        public const string TDResponseTypeTag = "ResponseType";
        /// <summary>
        /// TdBandPassResponseTypeTag and TdLowPassResponseTypeTag hold texts distinct from each
        /// other and from TDResponseTypeTag.
        /// </summary>
        public const string TdBandPassResponseTypeTag = "BandPassResponseType";
        public const string TdLowPassResponseTypeTag = "LowPassResponseType";
        #endregion

        #region Expressions
        public const string DenominatorTag = "Denominator";
        public const string NumeratorTag = "Numerator";
        public const string DrivingPortTag = "DrivingPort";
        public const string MemoryBufferTag = "MemoryBuffer";
        #endregion

        #region Scales
        public const string AmplitudeTypeTag = "AmplitudeType";
        public const string AmplitudesTag = "Amplitudes";
        public const string AmplitudeTag = "Amplitude";
        public const string ActiveAmplitudeTag = "ActiveAmplitude";
        public const string TopTag = "Top";
        public const string BottomTag = "Bottom";
        /// <summary>
        /// The text is "Aperture", with no group-delay wording.
        /// </summary>
        public const string GroupDelayApertureTag = "Aperture";

        public const string ResolutionTag = "Resolution";

        public const string RefValueTag = "RefValue";
        public const string RefLineTag = "RefLine";
        #endregion

        #region Markers
        public const string MarkersTag = "Markers";
        public const string MarkerTag = "Marker";
        public const string ActiveMarkerTag = "ActiveMarker";
        public const string MarkerModeTag = "MarkerMode";
        public const string MarkerNumberTag = "MarkerNumber";
        /// <summary>
        /// The text is the single letter "X", as YPositionTag is "Y"; XPointIndexTag's text is
        /// "Point".
        /// </summary>
        public const string XPositionTag = "X";
        public const string XPointIndexTag = "Point";
        public const string DeltaStyleTag = "DeltaStyle";
        /// <summary>
        /// Differs from DisplayModesTag ("DisplayModes") only by the final s.
        /// </summary>
        public const string DisplayModeTag = "DisplayMode";
        //Applications ( VNA Mode )
        public const string FreqMarkersTag = "FreqMarkers";
        //Applications ( VNA Mode )
        public const string DTFMarkersTag = "DTFMarkers";


        public const string MarkerTrackingStateTag = "MarkerTrackingState";
        public const string MarkerTrackingModeTag = "MarkerTrackingMode";
        public const string ReadoutResolutionTag = "ReadoutResolution";
        #endregion

        #region Limit Lines
        /// <summary>
        /// Text "Limits"; LimitLineTag holds "Limit", the same text as LimitTag in the power-meter
        /// region.
        /// </summary>
        public const string LimitLinesTag = "Limits";
        public const string LimitLineTag = "Limit";
        public const string LimitLineAlarmTag = "Alarm";
        public const string LimitLineMessageTag = "Message";
        public const string LimitLinePointsTag = "LimitPoints";
        public const string LimitLinePointTag = "LimitPoint";
        public const string YPositionTag = "Y";
        public const string LimitStyleTag = "Style";


        public const string SegmentLinkedTag = "SegmentLinked";
        public const string LimitActiveLineModeTag = "ActiveLineMode";
        /// <summary>
        /// Its text starts with LimitLinePointsTag's "LimitPoints", so a whole-key comparison is
        /// needed to tell the two apart.
        /// </summary>
        public const string LimitLinePointsInactiveTag = "LimitPointsInactive";
        /// <summary>
        /// Text "LineMode"; LimitActiveLineModeTag's "ActiveLineMode" ends with it.
        /// </summary>
        public const string LimitLineModeTag = "LineMode";
        #endregion

        #region Instrument Tags
        public const string RFCalibrationTag = "RFCalibration";
        public const string CalExistTag = "CalExist";
        /// <summary>
        /// The text is the generic "Status", with nothing tying it to calibration.
        /// </summary>
        public const string StatusTag = "Status";
        public const string TemperatureTag = "Temperature";

        public const string NumberOfPointsTag = "NumberOfPoints";
        public const string CoefficientsTag = "Coefficients";
        public const string CoefficientTag = "Coefficient";
        public const string TimeStampTag = "TimeStamp";
        public const string ErrorTermTag = "ErrorTerm";
        public const string FlexCalTag = "FlexCal";
        public const string ExistingCalInfoTag = "ExistingCalInfo"; //FlexCal ( VNA Mode )

        /// <summary>
        /// Internal use only, should not be saved to file, not thread safe.
        /// </summary>
        public const string CalValidStatus = "CalValidStatus";


        /// <summary>
        /// CalModeTag, CalMethodTag and CalTypeTag are three separate keys whose texts differ only
        /// after "Cal".
        /// </summary>
        public const string CalModeTag = "CalMode";
        public const string EquationTag = "Equation";
        public const string DataMathEquationTag = "DataMathEquation";
        public const string CalMethodTag = "CalMethod";
        public const string CalTypeTag = "CalType"; //Response,Full,...
        public const string LineTypeTag = "LineType";
        public const string CalibratedTermsTag = "CalibratedTerms"; //e.g., S11
        public const string CalStandardTag = "CalStandard"; //Open,Short,...
        public const string CalPortTag = "CalPort"; //1 or 2
        public const string IsScalarTag = "IsScalar";
        public const string IncludeIsolationTag = "IncludeIsolation";
        #endregion

        #region Mechanical Cal
        // for backward compatabilities
        public const string OSLTag = "OSL";
        public const string SSLTag = "SSL";
        #endregion

        #region Flex Cal
        public const string InterpolationTag = "Interpolation";
        #endregion

        #region Thru Cal
        public const string ThruLineLengthTag = "ThruLineLength";
        public const string ThruLineDelayTag = "ThruLineDelay";
        #endregion

        #region System
        public const string SystemControlTag = "SystemControl";
        /// <summary>
        /// Text "RemoteTimeout" has a lower-case o, unlike the constant name, and ordinal string
        /// comparison is case-sensitive.
        /// </summary>
        public const string RemoteTimeOutTag = "RemoteTimeout";
        public const string DebugLockTag = "DebugLock";
        public const string VolumeTag = "Volume";
        public const string LCDBrightnessTag = "LCDBrightness";
        public const string AudioOutStateTag = "AudioOut";
        public const string SkinTypeTag = "SkinType";
        public const string ColorSchemeTag = "ColorScheme";
        public const string LanguageChoiceTag = "LanguageChoice";

        /// <summary>
        /// These texts drop the "Screen" prefix: "CaptureArea", "CaptureColor" and "CaptureLabel".
        /// </summary>
        public const string ScreenCaptureAreaTag = "CaptureArea";
        public const string ScreenCaptureColorTag = "CaptureColor";
        public const string ScreenCaptureLabelTag = "CaptureLabel"; //Measurement Name

        public const string SetupFileTypeTag = "Setup";
        public const string MeasurementFileTypeTag = "Measurement";

        /// <summary>
        /// Holds "stp" with no leading dot, unlike the ".stp" entry of
        /// SSConstants.FileExtensionStrings, so the two cannot be compared directly.
        /// </summary>
        public const string SetupFileExtensionTag = "stp";

        public const string FileSortOrderTag = "SortOrder";
        public const string FileSortTypeTag = "SortType";
        
        /// <summary>
        /// Unlike the other constants, this text keeps the suffix: "WarningTemperatureTag".
        /// </summary>
        public const string WarningTemperatureTag = "WarningTemperatureTag";
        public const string ShutDownTemperatureTag = "ShutDownTemperature";

        
        public const string EnableCursorTag = "EnableCursor";
        public const string EnableTouchPanelTag = "EnableTouchPanel";
        public const string CursorWrapAroundTag = "CursorWrapAround";
        public const string SystemOperatingModeTag = "OperatingMode";
        #endregion

        #region Power Meter Applications
        /// <summary>
        /// Same text as LimitLineTag, "Limit".
        /// </summary>
        public const string LimitTag = "Limit";
        public const string AveragingTag = "Averaging";
        public const string ValueTag = "Value";
        public const string OffsetTag = "Offset";
        public const string RelativeTag = "Relative";
        public const string MaxHoldTag = "MaxHold";
        public const string ZeroTag = "Zero";
        public const string PowerTag = "Power";
        public const string ModulationTag = "Modulation";
        public const string DutyCycleTag = "DutyCycle";
        public const string VBWTag = "VBW";

        
        public const string CCDFThresholdTag = "CCDFThreshold";
        /// <summary>
        /// Text "Forward", paired with PmMeasReverseTag's "Reverse".
        /// </summary>
        public const string PmMeasFowardTag = "Forward";
        public const string PmMeasReverseTag = "Reverse";
        public const string AvgPowerTag = "AvgPower";
        public const string CrestFactorTag = "CrestFactor";
        public const string BurstAvgManualTag = "BurstAvgManual";
        public const string BurstAvgAutoTag = "BurstAvgAuto";
        /// <summary>
        /// The stored text is exactly "PeakEnvelopPowr", which differs from the constant name, so
        /// match it character for character.
        /// </summary>
        public const string PeakEnvelopPowerTag = "PeakEnvelopPowr";
        //Small Signal Applications ( Vna Mode )
        public const string CCDFTag = "CCDF";
        //Vector Volt Meter Applications ( Vna Mode )
        public const string ReflectionCoeffTag = "ReflectionCoeff";
        //Return Loss Measurement Applications ( Vna Mode )
        public const string ReturnLossTag = "ReturnLoss";
        //Return Loss Measurement Applications ( Vna Mode )
        public const string VSWRTag = "VSWR";
        #endregion

        #region Chart Meter Applications
        public const string DisplayTypeTag = "DisplayType";
        #endregion

        #region Advanced Applications
        public const string DisplayModesTag = "DisplayModes";
        public const string SensorTag = "Sensor";
        public const string ModelTag = "Model";
        /// <summary>
        /// The text is "SerialNum".
        /// </summary>
        public const string SerialTag = "SerialNum";
        public const string FWVersionTag = "FWVersion";
        #endregion

        #region Power Meter Image Data

        /// <summary>
        /// The text is "DataBitmap", not "MeasurementBitmap".
        /// </summary>
        public const string MeasurementBitmapTag = "DataBitmap";
        /// <summary>
        /// Text "SensorID"; SensorTag holds "Sensor", which is a prefix of it.
        /// </summary>
        public const string PowerSensorIdTag = "SensorID";

        #endregion

    }
}
