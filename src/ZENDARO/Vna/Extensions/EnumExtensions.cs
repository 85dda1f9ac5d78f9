/*
 * Translates values between related enums from the core, app and GUI layers: marker labels, graph
 * type to measurement type, measurement type to scale, sweep domain and limit direction,
 * S-parameter to response, and time-domain processing families. The only shared state is the
 * static marker lookup table, which is read but never changed, so no call order is required.
 * Calibration types make a round trip: ToAppCalType, ToPortNumber and IsScaler pull a GUI type
 * apart into an app type, a port and a sensor flag, and ToGuiCalType puts those three back
 * together. Some mappings fold several inputs into one output, so a round trip does not always
 * return the starting value.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.VnaGui.View.GuiEnum;
using GraphTypeEnum = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum;

namespace ZENDARO.Vna.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Holds exactly the eight markers Mkr1 to Mkr8, each mapped to a short label such as "M3".
        /// </summary>
        private static readonly Dictionary<MarkerEnum, string> MarkeToStringLookUpTable =
            new Dictionary<MarkerEnum, string>()
                {
                    {MarkerEnum.Mkr1, "M1"},
                    {MarkerEnum.Mkr2, "M2"},
                    {MarkerEnum.Mkr3, "M3"},
                    {MarkerEnum.Mkr4, "M4"},
                    {MarkerEnum.Mkr5, "M5"},
                    {MarkerEnum.Mkr6, "M6"},
                    {MarkerEnum.Mkr7, "M7"},
                    {MarkerEnum.Mkr8, "M8"},
                };

        public static string ToPrensentationString(this MarkerEnum markerEnum)
        {
            // The dictionary indexer throws KeyNotFoundException for any marker value that is not
            // one of the eight keys in the table.
            return MarkeToStringLookUpTable[markerEnum];
        }

        public static string ToPrensentationString(this MarkerEnum markerEnum,
                                                           Func<MarkerEnum, string> converter)
        {
            // This overload ignores the lookup table, so the result, and any exception for an
            // unexpected marker, comes entirely from the caller's converter.
            return converter(markerEnum);
        }

        public static MeasurementType ToMeasurementType(this GraphTypeEnum graphType, bool isTimeDomain)
        {
            // ReturnLoss is the fallback in the time domain: any graph type other than ReturnLoss
            // or SWR keeps this value.
            var measType = MeasurementType.ReturnLoss;

            if (isTimeDomain)
            {
                if (graphType == GraphTypeEnum.ReturnLoss)
                {
                    measType = MeasurementType.DTFReturnLoss;
                }
                else if (graphType == GraphTypeEnum.SWR)
                {
                    measType = MeasurementType.DTFSWR;
                }
            }
            else
            {
                // In the frequency domain the graph type's numeric value is reused as the
                // measurement type, and Default is replaced by the value 1. The cast does no
                // checking, so a value with no matching MeasurementType member passes through as
                // an undefined enum value.
                measType = (MeasurementType)(graphType == GraphTypeEnum.Default ? 1 : (int)graphType);
            }
            return measType;
        }

        /// <summary>
        /// A1, B1 and A1AndB1 share the LogMag scale, and any type not listed falls back to
        /// ReturnLoss. Combined with the reverse mapping below, SWRAndDTFSWR goes to Swr and then
        /// to SWR, and A1 goes to LogMag and then, through that method's default, to ReturnLoss.
        /// </summary>
        public static ScaleTypeEnum ToScaleType(this MeasurementType measType)
        {
            switch (measType)
            {
                case MeasurementType.A1:
                case MeasurementType.B1:
                case MeasurementType.A1AndB1:
                    return ScaleTypeEnum.LogMag;
                case MeasurementType.CableLoss:
                    return ScaleTypeEnum.CableLoss;
                case MeasurementType.DTFReturnLoss:
                    return ScaleTypeEnum.DTFReturnLoss;
                case MeasurementType.DTFSWR:
                    return ScaleTypeEnum.DTFSwr;
                case MeasurementType.SWR:
                case MeasurementType.SWRAndDTFSWR:
                    return ScaleTypeEnum.Swr;
                default:
                    return ScaleTypeEnum.ReturnLoss;
            }
        }

        /// <summary>
        /// Only five scale types have their own case. Every other scale, LogMag included, gives
        /// ReturnLoss.
        /// </summary>
        public static MeasurementType ToMeasurementType(this ScaleTypeEnum scaleType)
        {
            switch (scaleType)
            {
                case ScaleTypeEnum.ReturnLoss:
                    return MeasurementType.ReturnLoss;
                case ScaleTypeEnum.CableLoss:
                    return MeasurementType.CableLoss;
                case ScaleTypeEnum.Swr:
                    return MeasurementType.SWR;
                case ScaleTypeEnum.DTFReturnLoss:
                    return MeasurementType.DTFReturnLoss;
                case ScaleTypeEnum.DTFSwr:
                    return MeasurementType.DTFSWR;
                default:
                    return MeasurementType.ReturnLoss;
            }
        }

        /// <summary>
        /// Only the two DTF measurement types are swept over distance. Every other measurement
        /// type, including SWRAndDTFSWR, is treated as a frequency sweep.
        /// </summary>
        public static SweepDomainEnum ToSweepDomain(this MeasurementType measType)
        {
            switch (measType)
            {
                case MeasurementType.DTFReturnLoss:
                case MeasurementType.DTFSWR:
                    return SweepDomainEnum.Distance;
                default:
                    return SweepDomainEnum.Frequency;
            }
        }

        public static ZENDARO.VnaApp.VnaEnum.CalType ToAppCalType(this ZENDARO.VnaGui.View.GuiEnum.CalType calType, out bool useExtSensor)
        {
            // The out value is set before the switch so that every branch leaves it assigned. Only
            // the two Sensor variants change it to true, and IsScaler tests for exactly the same
            // two types.
            useExtSensor = false;
            switch (calType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortForwardSensor:
                    useExtSensor = true;
                    return ZENDARO.VnaApp.VnaEnum.CalType.OnePathTwoPortForward;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortForward:
                    return ZENDARO.VnaApp.VnaEnum.CalType.OnePathTwoPortForward;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.TFRForwardSensor:
                    useExtSensor = true;
                    return ZENDARO.VnaApp.VnaEnum.CalType.TFRForwardPath;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.TFRForwardPath:
                    return ZENDARO.VnaApp.VnaEnum.CalType.TFRForwardPath;
                // The port is dropped here: both single-port reflection types, and any value not
                // listed, become FullOnePort. ToPortNumber recovers the port so that ToGuiCalType
                // can rebuild FullReflPort1 or FullReflPort2.
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort1:
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort2:
                default:
                    return ZENDARO.VnaApp.VnaEnum.CalType.FullOnePort;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflBothPorts:
                    return ZENDARO.VnaApp.VnaEnum.CalType.ReflectionBothPort;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortReverse:
                    return ZENDARO.VnaApp.VnaEnum.CalType.OnePathTwoPortReverse;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullTwoPort:
                    return ZENDARO.VnaApp.VnaEnum.CalType.FullTwoPort;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort1:
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort2:
                    return ZENDARO.VnaApp.VnaEnum.CalType.ResponseOnePort;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ResponseBothPorts:
                    return ZENDARO.VnaApp.VnaEnum.CalType.ResponseBothPort;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.TFRBothPaths:
                // ThruUpdate collapses into TFRBothPaths. ToGuiCalType also maps the app's
                // ThruUpdate to the GUI's TFRBothPaths, so a GUI ThruUpdate does not survive a
                // round trip.
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ThruUpdate:
                    return ZENDARO.VnaApp.VnaEnum.CalType.TFRBothPaths;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.TFRReversePath:
                    return ZENDARO.VnaApp.VnaEnum.CalType.TFRReversePath;
            }
        }

        /// <summary>
        /// Supplies the portNumber argument that ToGuiCalType needs to tell apart the port 1 and
        /// port 2 forms of the single-port types.
        /// </summary>
        public static PortNumberEnum ToPortNumber(this ZENDARO.VnaGui.View.GuiEnum.CalType calType)
        {
            switch (calType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort1:
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort1:
                    return PortNumberEnum.Port1;
                case ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort2:
                case ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort2:
                    return PortNumberEnum.Port2;
                default:
                    // Only the single-port reflection and response types carry a port; every
                    // two-port or both-ports type returns None.
                    return PortNumberEnum.None;
            }
        }

        /// <summary>
        /// Matches the two cases in ToAppCalType that set useExtSensor, so this result can be
        /// passed to ToGuiCalType as isScaler to restore the Sensor variant.
        /// </summary>
        public static bool IsScaler(this ZENDARO.VnaGui.View.GuiEnum.CalType calType)
        {
            switch (calType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortForwardSensor:
                case ZENDARO.VnaGui.View.GuiEnum.CalType.TFRForwardSensor:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// isScaler matters only for the two forward-path types, and portNumber matters only for
        /// the single-port cases. Example: GUI FullReflPort2 becomes app FullOnePort with port
        /// Port2 and isScaler false, and this method then returns FullReflPort2 again.
        /// </summary>
        public static ZENDARO.VnaGui.View.GuiEnum.CalType ToGuiCalType(this ZENDARO.VnaApp.VnaEnum.CalType calType, bool isScaler,
                                                     PortNumberEnum portNumber)
        {
            switch (calType)
            {
                case VnaApp.VnaEnum.CalType.OnePathTwoPortForward:
                    return isScaler ? ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortForwardSensor : ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortForward;
                case VnaApp.VnaEnum.CalType.TFRForwardPath:
                    return isScaler ? ZENDARO.VnaGui.View.GuiEnum.CalType.TFRForwardSensor : ZENDARO.VnaGui.View.GuiEnum.CalType.TFRForwardPath;
                case VnaApp.VnaEnum.CalType.FullOnePort:
                // Any unlisted instrument type ends up here too, and every port number other than
                // Port1, None included, yields the port 2 GUI type.
                default:
                    return portNumber == PortNumberEnum.Port1 ? ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort1 : ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflPort2;
                case VnaApp.VnaEnum.CalType.FullTwoPort:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.FullTwoPort;
                case VnaApp.VnaEnum.CalType.OnePathTwoPortReverse:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.OnePathTwoPortReverse;
                case VnaApp.VnaEnum.CalType.ReflectionBothPort:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.FullReflBothPorts;
                case VnaApp.VnaEnum.CalType.ResponseOnePort:
                    // As with FullOnePort, any port other than Port1 gives ResponsePort2.
                    return portNumber == PortNumberEnum.Port1
                               ? ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort1
                               : ZENDARO.VnaGui.View.GuiEnum.CalType.ResponsePort2;
                case VnaApp.VnaEnum.CalType.ResponseBothPort:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.ResponseBothPorts;
                case VnaApp.VnaEnum.CalType.TFRBothPaths:
                case VnaApp.VnaEnum.CalType.ThruUpdate:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.TFRBothPaths;
                case VnaApp.VnaEnum.CalType.TFRReversePath:
                    return ZENDARO.VnaGui.View.GuiEnum.CalType.TFRReversePath;
            }
        }

        /// <summary>
        /// isScalar changes only the S21 result. Any S-parameter outside the four listed values
        /// falls back to S11.
        /// </summary>
        public static ResponseEnum ToResponseType(this SparamSXPEnum sparam, bool isScalar)
        {
            switch (sparam)
            {
                case SparamSXPEnum.S11:
                    return ResponseEnum.S11;
                case SparamSXPEnum.S21:
                    return isScalar ? ResponseEnum.ScalarS21 : ResponseEnum.S21;
                case SparamSXPEnum.S12:
                    return ResponseEnum.S12;
                case SparamSXPEnum.S22:
                    return ResponseEnum.S22;
                default:
                    return ResponseEnum.S11;
            }
        }

        /// <summary>
        /// Only the four UserDefined members return true.
        /// </summary>
        public static bool IsUserDefined(this ResponseEnum responseType)
        {
            switch (responseType)
            {
                case ResponseEnum.UserDefined:
                case ResponseEnum.UserDefined2:
                case ResponseEnum.UserDefined3:
                case ResponseEnum.UserDefined4:
                    return true;
                default:
                    return false;
            }
        }

        public static int ToInt<T>(this Enum val, string prefix)
        {
            try
            {
                // TrimStart treats the prefix as a set of characters, not as a string, and removes
                // any leading run of those characters in any order. Example: "Mkr5" with prefix
                // "Mkr" becomes "5", which converts to 5.
                return Convert.ToInt32(val.ToString().TrimStart(prefix.ToCharArray()));
            }
            catch
            {
                // Any exception gives -1. This covers text that still holds non-digits after
                // trimming, an empty result, an out-of-range number and a null prefix, because
                // ToCharArray runs inside the try.
                return -1;
            }
        }

        /// <summary>
        /// The four listed scales are tested against a lower limit, and every other scale,
        /// CableLoss included, is tested against an upper limit.
        /// </summary>
        public static LimitTestType ToLimitTestType(this ScaleTypeEnum scaleType)
        {
            switch (scaleType)
            {
                case ScaleTypeEnum.ReturnLoss:
                case ScaleTypeEnum.DTFReturnLoss:
                case ScaleTypeEnum.ScalarCableLoss:
                case ScaleTypeEnum.Transmission:
                    return LimitTestType.Lower;
                default:
                    return LimitTestType.Upper;
            }
        }

        /// <summary>
        /// Classic mode reverses the choice for CableLoss: it alone gets a lower limit, while
        /// ReturnLoss, which is Lower in ToLimitTestType, gets Upper here.
        /// </summary>
        public static LimitTestType ToClassicModeActiveLimitType(this ScaleTypeEnum scaleType)
        {
            switch (scaleType)
            {
                case ScaleTypeEnum.CableLoss:
                    return LimitTestType.Lower;
                default:
                    return LimitTestType.Upper;
            }
        }

        public static bool IsLowpassProcessing(this TDResponseType responseType)
        {
            // The nested conditionals are true exactly when the type is LPStep, Lowpass or LPTDR,
            // the same as a logical OR of the three comparisons.
            return responseType == TDResponseType.LPStep
                       ? true
                       : responseType == TDResponseType.Lowpass
                             ? true
                             : responseType == TDResponseType.LPTDR;
        }

        /// <summary>
        /// True for Bandpass and BPPhasor only.
        /// </summary>
        public static bool IsBandpassProcessing(this TDResponseType responseType)
        {
            return responseType == TDResponseType.Bandpass
                       ? true
                       : responseType == TDResponseType.BPPhasor;
        }
    }
}
