/*
 * Gives the VNA SCPI commands shared state and helpers to reach the live instrument view and to
 * read, write and check parameters of a user calibration kit's models. The view accessors resolve
 * the active channel's active application each time they are read, so they follow whatever the GUI
 * has selected. The mock constructor substitutes a supplied IVnaView for the accessors built on
 * VnaView. A parameter command is expected to call ValidateCalKitParameter first, which
 * upper-cases the token and picks a terminator type, and then pass that name and type to
 * SetCalKitParameter or use the name with GetCalKitParameter. GetConnectorIDForUser turns a user
 * kit number and cal method into a connector id. TimedWaitTillOperationCompletes polls a
 * received-event flag, while the host-side timeout handler signals the sweep-complete event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Text;

using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;

using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Vna.View.VVM;

namespace ZENDARO.VnaApp.SCPI
{
    /// <summary>
    /// Maintains the state of vna application so that it can be shared by all the SCPI vna commands.
    /// For example, a user calkit created by one command can be accessed by another command.
    /// </summary>
    public partial class cVnaDeviceFunctions
    {
        #region Private members

        private string selfTestResult = string.Empty;
        private uint _errorDetected = 0xFF;
        private VnaEnum.CalMeasurementType _calStep = VnaEnum.CalMeasurementType.CalTypeNotSet;
        private int _formatBitValue = 32;
        private StringBuilder _outputStringBuilder = new StringBuilder();

        /// <summary>
        /// Gets the system view.
        /// </summary>
        /// <value>
        /// The system view.
        /// </value>
        ZENDARO.Core.View.ISystemView SystemView
        {
            // Fetched from the controller on every access rather than cached, so each accessor
            // below sees the view that is current at the moment of the call.
            get { return ViewController.GetController().CurrentView; }
        }

        /// <summary>
        /// Gets the view system control.
        /// </summary>
        /// <value>
        /// The view system control.
        /// </value>
        ISystemControl ViewSystemControl
        {
            // The as cast gives null when the system control does not implement ISystemControl,
            // and SelfTest would then throw a NullReferenceException when it dereferences it.
            get { return SystemView.SystemControl as ISystemControl; }
        }

        /// <summary>
        /// Gets the vna view.
        /// </summary>
        /// <value>
        /// The vna view.
        /// </value>
        IVnaView VnaView
        {
            get 
            {
                // With the mock constructor this returns the supplied view without touching
                // SystemView, so no live GUI controller is needed for anything built on VnaView.
                if (_useMockDependency)
                {
                    return _mockVnaView;
                }

                // Reads the type of the active application on the active channel; the lookup below
                // then selects the application with that same type from the collection.
                var appType = SystemView.ChannelCollection.ActiveChannel
                    .ApplicationCollection.ActiveApplication.ApplicationType;

                // Single throws InvalidOperationException when no application, or more than one,
                // has that type, and the as cast returns null when the match does not implement
                // IVnaView.
                return SystemView.ChannelCollection.ActiveChannel
                    .ApplicationCollection.Applications.Single(a => 
                    a.ApplicationType == appType)
                    as IVnaView;
            }
        }

        /// <summary>
        /// Gets the VVM view.
        /// </summary>
        /// <value>
        /// The VVM view.
        /// </value>
        IVVMView VVMView
        {
            get
            {
                // Same lookup as VnaView but with no mock bypass, so it always goes through the
                // live SystemView and returns null when the matching application is not an
                // IVVMView.
                var appType = SystemView.ChannelCollection.ActiveChannel
                    .ApplicationCollection.ActiveApplication.ApplicationType;

                return SystemView.ChannelCollection.ActiveChannel
                    .ApplicationCollection.Applications.Single(a =>
                    a.ApplicationType == appType)
                    as IVVMView;
            }
        }

        /// <summary>
        /// Gets the view amplitude.
        /// </summary>
        /// <value>
        /// The view amplitude.
        /// </value>
        ZENDARO.VnaGui.View.IAmplitude ViewAmplitude
        {
            // Walks from VnaView to its active trace and that trace's active amplitude, resolving
            // the whole chain again on each access.
            get { return VnaView.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitude; }
        }

        /// <summary>
        /// Gets the view diagnostics.
        /// </summary>
        /// <value>
        /// The view diagnostics.
        /// </value>
        IDiagnostics ViewDiagnostics
        {
            // Taken from VnaView, so in mock mode the diagnostics come from the supplied mock
            // view.
            get { return VnaView.Diagnostics; }
        }
 
        /// <summary>
        /// Gets the RF cal.
        /// </summary>
        /// <value>
        /// The RF cal.
        /// </value>
        IRFCal RFCal
        {
            get
            {
                // Uses the VVM view's RF calibration when the active application is VVM and the
                // VNA view's otherwise; the TIME cases of SetCalKitParameter and
                // GetCalKitParameter read its LineType for time and distance conversion.
                return (SystemView.ChannelCollection.ActiveChannel
                        .ApplicationCollection.ActiveApplication.ApplicationType == ApplicationEnum.VVM)
                                                                   ? VVMView.RFCal : VnaView.RFCal;
            }
        }

        /// <summary>
        /// Gets the self test.
        /// </summary>
        /// <value>
        /// The self test.
        /// </value>
        ISelfTest SelfTest
        {
            get
            {
                // Reached through ViewSystemControl, so it depends on the live system control even
                // when a mock VNA view is in use.
                return ViewSystemControl.Debug.SelfTest;
            }
        }

        /// <summary>
        /// Taken from VnaView, so in mock mode it comes from the supplied mock view.
        /// </summary>
        IInstaCalVerification InstaCalVerification
        {
            get
            {
                return VnaView.InstaCalVerification;
            }
        }

        private int calPass = -1;

        /// <summary>
        /// Enum representing the busy status of the sweep.
        /// </summary>
        private SweepStatusFlag _sweepStatus = SweepStatusFlag.Completed;

        /// <summary>
        /// Lock for synchronizing SweepStatus.
        /// </summary>
        private object _sweepStatusLock = new object();

        /// <summary>
        /// Indicates if the sweep is comeplte.
        /// </summary>
        private readonly AutoResetEvent _sweepComplete = new AutoResetEvent(false);
        #endregion

        /// <summary>
        /// Sets the extension model parameter.
        /// </summary>
        /// <param name="paramName">Name of the param.</param>
        /// <param name="termType">Type of the term.</param>
        /// <param name="value">value in V/s/s unit.</param>
        /// <param name="userCalKit">The user cal kit.</param>
        /// <param name="modelID">The model ID.</param>
        private void SetCalKitParameter(string paramName, Common.Terminator.TerminatorType termType, double value,
            IUserCalKit userCalKit, CalKitConst.ModelType modelID)
        {

            // The incoming value is first passed through CalKitConversionToView, and the result is
            // formatted with termType, as chosen by ValidateCalKitParameter, into the string form
            // that the kit stores.
            value = CalKitConversionToView(paramName, value);
            string valueStr = TmUtilities.Format(value, termType);

            // paramName is matched case-sensitively against upper-case tokens, so it should be the
            // upper-cased name from ValidateCalKitParameter; any other name reaches the default
            // case and changes nothing.
            switch (paramName)
            {
                case ("C0"):
                    // Every branch writes only when the target field already holds text; a null or
                    // empty field makes the method return without writing, so a term the kit does
                    // not currently hold stays unset.
                    if (string.IsNullOrEmpty(userCalKit.C0))
                    {
                        return;
                    }
                    userCalKit.C0 = valueStr;
                    break;
                case ("C1"):
                    if (string.IsNullOrEmpty(userCalKit.C1))
                    {
                        return;
                    }
                    userCalKit.C1 = valueStr;
                    break;
                case ("C2"):
                    if (string.IsNullOrEmpty(userCalKit.C2))
                    {
                        return;
                    }
                    userCalKit.C2 = valueStr;
                    break;
                case ("C3"):
                    if (string.IsNullOrEmpty(userCalKit.C3))
                    {
                        return;
                    }
                    userCalKit.C3 = valueStr;
                    break;

                case ("L0"):
                    // For inductance terms the model picks the field set: Short1 writes the LL
                    // fields, Short2 writes the LLL fields, and Short or any other model writes
                    // the plain L fields.
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            if (string.IsNullOrEmpty(userCalKit.L0))
                            {
                                return;
                            }
                            userCalKit.L0 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short1:
                            if (string.IsNullOrEmpty(userCalKit.LL0))
                            {
                                return;
                            }
                            userCalKit.LL0 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short2:
                            if (string.IsNullOrEmpty(userCalKit.LLL0))
                            {
                                return;
                            }
                            userCalKit.LLL0 = valueStr;
                            break;
                    }
                    break;
                case ("L1"):
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            if (string.IsNullOrEmpty(userCalKit.L1))
                            {
                                return;
                            }
                            userCalKit.L1 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short1:
                            if (string.IsNullOrEmpty(userCalKit.LL1))
                            {
                                return;
                            }
                            userCalKit.LL1 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short2:
                            if (string.IsNullOrEmpty(userCalKit.LLL1))
                            {
                                return;
                            }
                            userCalKit.LLL1 = valueStr;
                            break;
                    }
                    break;
                case ("L2"):
                     switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            if (string.IsNullOrEmpty(userCalKit.L2))
                            {
                                return;
                            }
                            userCalKit.L2 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short1:
                            if (string.IsNullOrEmpty(userCalKit.LL2))
                            {
                                return;
                            }
                            userCalKit.LL2 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short2:
                            if (string.IsNullOrEmpty(userCalKit.LLL2))
                            {
                                return;
                            }
                            userCalKit.LLL2 = valueStr;
                            break;
                    }
                    break;
                case ("L3"):
                     switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            if (string.IsNullOrEmpty(userCalKit.L3))
                            {
                                return;
                            }
                            userCalKit.L3 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short1:
                            if (string.IsNullOrEmpty(userCalKit.LL3))
                            {
                                return;
                            }
                            userCalKit.LL3 = valueStr;
                            break;
                        case CalKitConst.ModelType.Short2:
                            if (string.IsNullOrEmpty(userCalKit.LLL3))
                            {
                                return;
                            }
                            userCalKit.LLL3 = valueStr;
                            break;
                    }
                    break;
                case ("OFFS"):
                case ("OFFSET"):
                    // Short, Short1 and Short2 each write their own offset length; Open and every
                    // other model, Thru included, fall to the default case and write OpenLength.
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Open:
                        default:
                            if (string.IsNullOrEmpty(userCalKit.OpenLength))
                            {
                                return;
                            }
                            userCalKit.OpenLength = valueStr;
                            break;
                        case CalKitConst.ModelType.Short:
                        case CalKitConst.ModelType.Short1:
                        case CalKitConst.ModelType.Short2:
                            switch (modelID)
                            {
                                case CalKitConst.ModelType.Short1:
                                    if (string.IsNullOrEmpty(userCalKit.Short1Length))
                                    {
                                        return;
                                    }
                                    userCalKit.Short1Length = valueStr;
                                    break;
                                case CalKitConst.ModelType.Short2:
                                    if (string.IsNullOrEmpty(userCalKit.Short2Length))
                                    {
                                        return;
                                    }
                                    userCalKit.Short2Length = valueStr;
                                    break;
                                default:
                                    if (string.IsNullOrEmpty(userCalKit.ShortLength))
                                    {
                                        return;
                                    }
                                    userCalKit.ShortLength = valueStr;
                                    break;
                            }
                            break;
                    }
                    break;
                case ("DIST"):
                case ("DISTANCE"):
                    // A distance is stored only for a Thru model; for any other model this case
                    // does nothing.
                    if (modelID == CalKitConst.ModelType.Thru )
                    {
                        if (string.IsNullOrEmpty(userCalKit.ThruLength))
                        {
                            return;
                        }
                        userCalKit.ThruLength = valueStr;
                    }
                    break;
                case ("TIME"):
                    if (modelID == CalKitConst.ModelType.Thru)
                    {                        
                        // ThruLength holds a distance, so the time value has to be converted
                        // before it is stored.
                        if (string.IsNullOrEmpty(userCalKit.ThruLength))
                        {
                            return;
                        }
                        // convert time to distance and show in calkit
                        double time = TmUtilities.MSKParse(valueStr, Common.Terminator.TerminatorType.TIME_S);
                        // The formatted time string is parsed back to seconds and then converted
                        // to metres, using a waveguide flag taken from the current RFCal line
                        // type.
                        double distance = UnitConversion.ConvertTimeToDistanceMKS(time,
                            RFCal.LineType == VnaEnum.LineType.Waveguide);
                        string distStr = TmUtilities.Format(distance, Common.Terminator.TerminatorType.DISTANCE_M);
                        // Formatted as DISTANCE_M, so ThruLength holds metres whether it was set
                        // through DIST or through TIME.
                        userCalKit.ThruLength = distStr;
                    }
                    break;
                default:

                    break;
            }
        }

         /// <summary>
        /// Gets the formatted value (V/s/s for extended system parameters) of the specified parameter .
        /// </summary>
        /// <param name="paramName">Name of the param.</param>
        /// <param name="userCalKit">The user cal kit.</param>
        /// <param name="modelID">The model ID.</param>
        /// <returns></returns>
        private string GetCalKitParameter(string paramName,IUserCalKit userCalKit,
            CalKitConst.ModelType modelID)
        {
            string resultStr;
            // Each case parses the stored string in its base unit and divides by a fixed scale
            // before converting to text; for example a stored C0 of 5E-15 F divided by 1E-15 gives
            // about 5, and an offset of 0.002 m divided by 0.001 gives about 2. ToString uses the
            // current culture, so the decimal separator follows the host settings.
            switch (paramName)
            {
                case ("C0"):
                    resultStr = (TmUtilities.MSKParse(userCalKit.C0, Common.Terminator.TerminatorType.CAPACITANCE_F) / 1E-15).ToString();
                    break;
                case ("C1"):
                    // C1, C2 and C3 are parsed with their per-hertz coefficient types and scaled
                    // by 1E-27, 1E-36 and 1E-45, whereas the setter formats all four capacitance
                    // terms with CAPACITANCE_F.
                    resultStr = (TmUtilities.MSKParse(userCalKit.C1, Common.Terminator.TerminatorType.CoeffC1_F_Hz) / 1E-27).ToString();
                    break;
                case ("C2"):
                    resultStr = (TmUtilities.MSKParse(userCalKit.C2, Common.Terminator.TerminatorType.CoeffC2_F_Hz2) / 1E-36).ToString();
                    break;
                case ("C3"):
                    resultStr = (TmUtilities.MSKParse(userCalKit.C3, Common.Terminator.TerminatorType.CoeffC3_F_Hz3) / 1E-45).ToString();
                    break;
                case ("L0"):
                    // Field selection mirrors SetCalKitParameter: Short1 reads the LL fields,
                    // Short2 the LLL fields, and any other model the plain L fields.
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            // L0 to L3 are scaled by 1E-12, 1E-24, 1E-33 and 1E-42 respectively,
                            // with the same factor applied to the L, LL and LLL fields of each
                            // term.
                            resultStr = (TmUtilities.MSKParse(userCalKit.L0, Common.Terminator.TerminatorType.CoeffL0_H) / 1E-12).ToString();
                            break;
                        case CalKitConst.ModelType.Short1:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LL0, Common.Terminator.TerminatorType.CoeffL0_H) / 1E-12).ToString();
                            break;
                        case CalKitConst.ModelType.Short2:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LLL0, Common.Terminator.TerminatorType.CoeffL0_H) / 1E-12).ToString();
                            break;
                    }
                    break;
                case ("L1"):
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            resultStr = (TmUtilities.MSKParse(userCalKit.L1, Common.Terminator.TerminatorType.CoeffL1_H_Hz) / 1E-24).ToString();
                            break;
                        case CalKitConst.ModelType.Short1:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LL1, Common.Terminator.TerminatorType.CoeffL1_H_Hz) / 1E-24).ToString();
                            break;
                        case CalKitConst.ModelType.Short2:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LLL1, Common.Terminator.TerminatorType.CoeffL1_H_Hz) / 1E-24).ToString();
                            break;
                    }
                    break;
                case ("L2"):
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            resultStr = (TmUtilities.MSKParse(userCalKit.L2, Common.Terminator.TerminatorType.CoeffL2_H_Hz2) / 1E-33).ToString();
                            break;
                        case CalKitConst.ModelType.Short1:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LL2, Common.Terminator.TerminatorType.CoeffL2_H_Hz2) / 1E-33).ToString();
                            break;
                        case CalKitConst.ModelType.Short2:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LLL2, Common.Terminator.TerminatorType.CoeffL2_H_Hz2) / 1E-33).ToString();
                            break;
                    }
                    break;
                case ("L3"):
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Short:
                        default:
                            resultStr = (TmUtilities.MSKParse(userCalKit.L3, Common.Terminator.TerminatorType.CoeffL3_H_Hz3) / 1E-42).ToString();
                            break;
                        case CalKitConst.ModelType.Short1:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LL3, Common.Terminator.TerminatorType.CoeffL3_H_Hz3) / 1E-42).ToString();
                            break;
                        case CalKitConst.ModelType.Short2:
                            resultStr = (TmUtilities.MSKParse(userCalKit.LLL3, Common.Terminator.TerminatorType.CoeffL3_H_Hz3) / 1E-42).ToString();
                            break;
                    }
                    break;
                case ("OFFS"):
                case ("OFFSET"):
                    // Same routing as the setter: Short, Short1 and Short2 read their own lengths,
                    // and Open or any other model reads OpenLength.
                    switch (modelID)
                    {
                        case CalKitConst.ModelType.Open:
                        default:
                            resultStr = (TmUtilities.MSKParse(userCalKit.OpenLength, Common.Terminator.TerminatorType.DISTANCE_M) / 0.001).ToString();
                            break;
                        case CalKitConst.ModelType.Short:
                            resultStr = (TmUtilities.MSKParse(userCalKit.ShortLength, Common.Terminator.TerminatorType.DISTANCE_M) / 0.001).ToString();
                            break;
                        case CalKitConst.ModelType.Short1:
                            resultStr = (TmUtilities.MSKParse(userCalKit.Short1Length, Common.Terminator.TerminatorType.DISTANCE_M) / 0.001).ToString();
                            break;
                        case CalKitConst.ModelType.Short2:
                            resultStr = (TmUtilities.MSKParse(userCalKit.Short2Length, Common.Terminator.TerminatorType.DISTANCE_M) / 0.001).ToString();
                            break;
                    }
                    break;
                case ("DIST"):
                case ("DISTANCE"):
                    // A distance is reported only for a Thru model; other models give an empty
                    // string rather than an error status.
                    if (modelID == CalKitConst.ModelType.Thru)
                    {
                        resultStr = (TmUtilities.MSKParse(userCalKit.ThruLength, Common.Terminator.TerminatorType.DISTANCE_M) / 0.001).ToString();
                    }
                    else
                    {
                        resultStr = string.Empty;
                    }
                    break;
                case ("TIME"):
                    // TIME comes back in plain seconds, without the scaling applied to the other
                    // terms, after the stored distance is converted using the current RFCal line
                    // type.
                    if (modelID == CalKitConst.ModelType.Thru)
                    {
                        // convert distance to time 
                        double distance = TmUtilities.MSKParse(userCalKit.ThruLength, Common.Terminator.TerminatorType.DISTANCE_M);
                        double time = UnitConversion.ConvertDistanceToTimeMKS(distance,
                            RFCal.LineType == VnaEnum.LineType.Waveguide);
  
                        resultStr = time.ToString();
                    }
                    else
                    {
                        resultStr = string.Empty;
                    }
                    break;
                default:
                    resultStr = string.Empty;
                    break;
            }

            // Every case assigns a string, so this only turns a null result into an empty string.
            return string.IsNullOrEmpty(resultStr) ? string.Empty : resultStr; 
        }

        /// <summary>
        /// Validates the extension-model parmeter against the current cal kit's model.
        /// </summary>
        /// <param name="dataString">The data string.</param>
        /// <param name="paramName">Name of the param.</param>
        /// <param name="termType">Type of the term.</param>
        /// <returns></returns>
        private cParser.eStatus ValidateCalKitParameter(string dataString, out string paramName, out Common.Terminator.TerminatorType termType,
             CalKitConst.ModelType modelType)
        {
            // Both outputs are reset first, so on any error the caller receives an empty name and
            // TerminatorType.None.
            termType = Common.Terminator.TerminatorType.None;
            paramName = string.Empty;
            // Matching ignores case because the token is upper-cased here; a null dataString
            // throws at this call.
            switch (dataString.ToUpper())
            {
                case ("C0"):
                case ("C1"):
                case ("C2"):
                case ("C3"):
                    // Capacitance terms are accepted only for an Open model, and all four share
                    // the CAPACITANCE_F type for formatting.
                    if (modelType != CalKitConst.ModelType.Open)
                    {
                        return cParser.eStatus.ExecutionError;
                    }
                    termType = Common.Terminator.TerminatorType.CAPACITANCE_F;
                    break;
                case ("L0"):
                case ("L1"):
                case ("L2"):
                case ("L3"):
                    // Inductance terms are accepted only for Short, Short1 or Short2.
                    switch (modelType)
                    {
                        case CalKitConst.ModelType.Short:
                        case CalKitConst.ModelType.Short1:
                        case CalKitConst.ModelType.Short2:
                            termType = Common.Terminator.TerminatorType.INDUCTANCE_H;
                            break;
                        default:
                            return cParser.eStatus.ExecutionError;
                    }
                    break;
                case ("OFFS"):
                case ("OFFSET"):
                    // OFFSET is accepted for every model; the setter and getter then route it to a
                    // length field according to the model.
                    termType = Common.Terminator.TerminatorType.DISTANCE_M;
                    break;
                case ("TIME"):
                    // TIME is accepted only for a Thru model, and so are DIST and DISTANCE below.
                    if (modelType != CalKitConst.ModelType.Thru)
                    {
                        return cParser.eStatus.ExecutionError;
                    }
                    termType = Common.Terminator.TerminatorType.TIME_S;
                    break;
                case ("DIST"):
                case ("DISTANCE"):
                    if (modelType != CalKitConst.ModelType.Thru)
                    {
                        return cParser.eStatus.ExecutionError;
                    }
                    termType = Common.Terminator.TerminatorType.DISTANCE_M;
                    break;
                default:
                    return cParser.eStatus.ExecutionError;
            }
            // The upper-cased name is returned only on success, and it is the form that
            // SetCalKitParameter and GetCalKitParameter switch on.
            paramName = dataString.ToUpper();
            return cParser.eStatus.None;
        }

        /// <summary>
        /// Gets the kit connector ID.
        /// </summary>
        /// <param name="userNum">The user num.</param>
        /// <param name="calMethod">The cal method.</param>
        /// <param name="calLineType">Type of the cal line.</param>
        /// <returns></returns>
        private CalKitConst.ConnectorId GetConnectorIDForUser(int userNum, VnaEnum.CalMethod calMethod, 
            VnaEnum.LineType calLineType, ref cParser.eStatus status)
        {
            // User numbers 1 to 10 map to the matching id within the cal method; a Waveguide line
            // type selects the waveguide id and any other line type the coax id. For example SSLT
            // with user 3 and a coax line gives CoaxSsltUserDefined3.
            switch (calMethod)
            {
                case VnaEnum.CalMethod.SOLT:
                    switch (userNum)
                    {
                        case (1):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined1
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined1;
                        case (2):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined2
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined2;
                        case (3):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined3
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined3;
                        case (4):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined4
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined4;
                        case (5):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined5
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined5;
                        case (6):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined6
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined6;
                        case (7):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined7
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined7;
                        case (8):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined8
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined8;
                        case (9):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined9
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined9;
                        case (10):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined10
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined10;
                        default:
                            // An out-of-range user number, such as 0, 11 or a negative value, sets
                            // ExecutionError and still returns the user-1 id. status is only ever
                            // set to an error and never reset, so the caller must initialise it
                            // and check it before using the returned id.
                            status = cParser.eStatus.ExecutionError;
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined1
                                : CalKitConst.ConnectorId.CoaxSolxUserDefined1;
                    }

                case VnaEnum.CalMethod.SSLT:
                    switch (userNum)
                    {
                        case (1):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined1
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined1;
                        case (2):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined2
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined2;
                        case (3):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined3
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined3;
                        case (4):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined4
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined4;
                        case (5):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined5
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined5;
                        case (6):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined6
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined6;
                        case (7):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined7
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined7;
                        case (8):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined8
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined8;
                        case (9):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined9
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined9;
                        case (10):
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined10
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined10;
                        default:
                            status = cParser.eStatus.ExecutionError;
                            return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSsltUserDefined1
                                : CalKitConst.ConnectorId.CoaxSsltUserDefined1;
                    }
                default:
                    // A cal method other than SOLT or SSLT also sets ExecutionError; the id
                    // returned with it is picked by line type alone and is not tied to the
                    // requested method.
                    status = cParser.eStatus.ExecutionError;
                    return calLineType == VnaEnum.LineType.Waveguide ? CalKitConst.ConnectorId.WaveguideSolxUserDefined1
                       : CalKitConst.ConnectorId.WaveguideSsltUserDefined1;
            }
        }

        /// <summary>
        /// Times the waited till operation completes.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="timeoutInSeconds">The timeout in seconds.</param>
        private void TimedWaitTillOperationCompletes(Action operation, int timeoutInSeconds)
        {
            // The flag is cleared before the operation runs, so an event that arrives while the
            // operation is still executing is seen by the loop below.
            _isExpectedEventReceived = false;
            operation();
            // Counts one-second sleeps rather than measuring wall time, so time spent inside
            // operation is not included in the timeout.
            int maxTime = 0;
            // Polls once a second, so it ends within about a second of the flag being set or after
            // timeoutInSeconds sleeps; a zero or negative timeout skips waiting. A timeout returns
            // silently with no status, so a caller cannot tell it apart from success.
            while (!_isExpectedEventReceived && maxTime < timeoutInSeconds)
            {
                maxTime++;
                Thread.Sleep(1000);               
            }
        }

        public cVnaDeviceFunctions()
        {
            // Only this constructor subscribes to the host-side timeout event; the mock
            // constructor does not, so in mock mode this handler never signals _sweepComplete.
            TmcCommPortal.TmcCommPortalFactory.GetTmcCommPortal().HostSideTimeOutEvent += VnaDeviceFunctionsHostSideTimeOutEvent;
        }

        public cVnaDeviceFunctions(bool useMockDependency, IVnaView mockVnaView)
        {
            // In mock mode VnaView returns this view, and so do the properties built on it, while
            // properties based on SystemView still reach the live controller.
            _useMockDependency = useMockDependency;
            _mockVnaView = mockVnaView;
        }

        /// <summary>
        /// This function is used as a callback for Host Side Time Event.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Data associated with the event.</param>
        private void VnaDeviceFunctionsHostSideTimeOutEvent(object sender, EventArgs e)
        {
            // Setting the AutoResetEvent releases one thread waiting for sweep completion, so a
            // host-side timeout ends that wait just as a finished sweep would; the event then
            // resets itself for the next waiter.
            if (_sweepComplete != null)
            {
                _sweepComplete.Set();
            }
        }
    }
}
