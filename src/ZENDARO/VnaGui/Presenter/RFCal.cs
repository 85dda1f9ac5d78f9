/*
 * Connects a calibration view to the RF calibrator app in both directions. The constructor
 * registers handlers keyed on view property names; each checks the cal state, writes CalSetting,
 * commits it and refreshes the kit parameters, the port connectors and the measurement table. It
 * also wires view events such as measure, abort, recall, clear, kit queries and kit save to app
 * calls. App events, hooked in SubscribeAppEvents, push cal status, valid status, measurement
 * progress and recalled coefficients back to the view and the trace labels. InitApp replays the
 * stored view values through the handlers in a fixed order, recalls the user cal, copies port
 * connectors into the app and loads user-defined cal kits from XML.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using CalValidStatus = ZENDARO.VnaGui.View.GuiEnum.CalValidStatus;
using ZENDARO.Vna.Extensions;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using ZENDARO.Common.Extensions;
using System.Xml.Linq;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Events;

#endregion

namespace ZENDARO.VnaGui.Presenter {
    public class RFCal : PropertyContainer<IIRFCal, IRFCalibrator> {
        /// <summary>
        /// May be null. The InstaCal begin and abort handlers then only log a debug message instead
        /// of calling it.
        /// </summary>
        private readonly IRFInstaCal _appInstaCal;
        /// <summary>
        /// May be null. AppUserCalStatusEvent updates its line type and cutoff frequency only when
        /// it is set.
        /// </summary>
        private readonly IDistance _distanceView;
        /// <summary>
        /// True from RecallCal until AppRFCalRecalledEvent or InitApp clears it. While it is true,
        /// AppUserCalStatusEvent does not copy the app's user cal status into the view.
        /// </summary>
        private bool _inRecall;
        /// <summary>
        /// When null, UpdateDCLabel returns at once and no trace labels are updated.
        /// </summary>
        internal ITraceLabelManager TraceLabelManager;
        /// <summary>
        /// Suffix passed to the trace labels. AppCalForcedOffEvent sets it to an arrow, degree and
        /// "C" marker, and AppUserCalStatusEvent resets it to empty.
        /// </summary>
        private string _tempOutOfRangeStr;
        /// <summary>
        /// Chooses which property handlers the constructor registers, and which graph type the app
        /// uses for measurements.
        /// </summary>
        private bool _isSiteMasterMode;
        /// <summary>
        /// While true, UpdateCalKit returns early and the non-site-master LineType handler skips
        /// its method and response mapping. InitApp sets it to false as its last step.
        /// </summary>
        private bool _inInitialization;
        /// <summary>
        /// Set while the ThruOffset or LineDelay handler writes both text fields. If such a write
        /// re-enters either handler, that handler returns at once instead of converting back again.
        /// </summary>
        private bool _conversionInProgress;
        /// <summary>
        /// Supplies the model number and external serial number that
        /// ExistingCalQueryDeviceMatchEvent compares with the user cal.
        /// </summary>
        private ISystemLog _systemLog;

        /// <summary>
        /// Sets the app flags for the mode, then registers the property handlers, then hooks the
        /// view events. App events are hooked separately in SubscribeAppEvents, and Dispose unhooks
        /// the same view events hooked here.
        /// </summary>
        internal RFCal(IIRFCal view, IRFCalibrator app, IRFInstaCal appInstaCal,
                       IDistance distance, ITraceLabelManager traceLabelManager, Action commitDelegate,
                       bool isSiteMasterMode, bool isSonic, ISystemLog systemLog) : base(view, app, commitDelegate) {
            if (distance != null) {
                _distanceView = distance;
            }
            _systemLog = systemLog;
            _isSiteMasterMode = isSiteMasterMode;
            App.AllowPointsAndFreqAdjustmentWithCalOn = !isSonic;
            App.UseCurrentDataPointForCal = !_isSiteMasterMode;
            // InitApp sets this true only while it replays the stored view values, then sets it
            // back to false.
            App.AllowCalCoeffValidateSkipped = false;
            App.MeasurementGraphType = _isSiteMasterMode ? GraphTypeEnum.LogMag : GraphTypeEnum.Phase;

            if (appInstaCal != null) {
                _appInstaCal = appInstaCal;
            }

            if (traceLabelManager != null) {
                TraceLabelManager = traceLabelManager;
            }

            // Refreshes the existing-cal panel and the valid status from the app's user cal, or
            // clears the panel when there is none.
            Register(view.GetPropertyName(i => i.UserCalExist), new Action<IIRFCal, IRFCalibrator>(
                (v, a) => {
                    UpdateExistingCalView();
                }));

            // The enum's integer value is converted, so zero turns FlexCal off and any other value
            // turns it on. CalSettingFlexCalEvent maps back with true as 1.
            Register(view.GetPropertyName(i => i.FlexCal), (v, a) => app.CalSetting.FlexCal = Convert.ToBoolean((int) view.FlexCal));

            Register(view.GetPropertyName(i => i.UserCalStatus), (v, a) => app.UserCalStatus = Convert.ToBoolean((int) view.UserCalStatus));

            // Unlike the other status toggles, this one commits the app state straight away.
            Register(view.GetPropertyName(i => i.ReadyCalStatus), (v, a) => {
                app.FactoryCalStatus = Convert.ToBoolean((int) view.ReadyCalStatus);
                commitDelegate();
            });

            // The view may request thru update only when a thru-update calibration is available.
            // Otherwise the view flag is reset to false before it is copied into CalSetting, so
            // the app never holds true in that case.
            Register(view.GetPropertyName(i => i.IsThruUpdate), (v, a) => {
                if (v.IsThruUpdate && !view.ThruUpdateCalibrationAvailable) {
                    v.IsThruUpdate = false;
                }
                app.CalSetting.IsThruUpdate = v.IsThruUpdate;
                a.CalSetting.CommitSettingChanges();
                UpdateMeasurementCompleteTable();
            });

            if (isSiteMasterMode) {
                // While a calibration is running, the view is put back to the app's cal type,
                // which is rebuilt from the type, the scalar flag and the port selection, and
                // ChangeNotAllowed is logged. Otherwise the app's type and scalar flag are set
                // before the port selection, and only then is the change committed and the
                // dependent views refreshed.
                Register(view.GetPropertyName(i => i.CalType), (v, a) => {
                    if (View.InCalState) {
                        View.CalType = App.CalSetting.CalType.ToGuiCalType(App.CalSetting.IsScalar, App.CalSetting.PortSelection);
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalType, MessageEnum.ChangeNotAllowed);
                    } else {
                        ConfigAppCalType();
                        a.CalSetting.PortSelection = v.CalType.ToPortNumber();
                        a.CalSetting.CommitSettingChanges();
                        UpdateViewCalKitParams();
                        View.ThruRecipParams = App.CalSetting.ThruRecipParams;
                        UpdateCalKit();
                        UpdateMeasurementCompleteTable();
                        // Automatic mode is kept only for FullReflPort1. For example, switching to
                        // OnePathTwoPortForward while in Automatic forces Manual. In every other
                        // case the CalMode handler is re-run so the sonic method follows the new
                        // type.
                        if (View.CalMode == GuiEnum.CalMode.Automatic && View.CalType != GuiEnum.CalType.FullReflPort1) {
                            View.CalMode = GuiEnum.CalMode.Manual;
                        } else {
                            ResolveViewChange(View.GetPropertyName(i => i.CalMode), View);
                        }
                    }
                });

                // A coaxial line forces SOLT with the OSL response type, and a waveguide forces
                // SSLT with the SSL response type. In each case the available methods are cut to
                // that single method. Other line types leave the method and the response type
                // untouched.
                Register(view.GetPropertyName(i => i.LineType), (v, a) => {
                    if (View.InCalState) {
                        View.LineType = App.CalSetting.LineType;
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LineType, MessageEnum.ChangeNotAllowed);
                    } else {
                        a.CalSetting.LineType = v.LineType;
                        if (v.LineType == LineType.Coaxial) {
                            v.CalMethod = CalMethod.SOLT;
                            a.CalSetting.CalMethod = CalMethod.SOLT;
                            a.CalSetting.ResponseType = v.OSLResponseType;
                            v.AvailableCalMethods = new List<CalMethod>(1) {
                                    CalMethod.SOLT
                                };
                        }
                        else if (v.LineType == LineType.Waveguide) {
                            v.CalMethod = CalMethod.SSLT;
                            a.CalSetting.CalMethod = CalMethod.SSLT;
                            a.CalSetting.ResponseType = v.SSLResponseType;
                            v.AvailableCalMethods = new List<CalMethod>(1) {
                                    CalMethod.SSLT
                                };
                        }
                        a.CalSetting.CommitSettingChanges();
                        UpdateViewCalKitParams();
                        View.ThruRecipParams = App.CalSetting.ThruRecipParams;
                        UpdateCalKit();
                        UpdateMeasurementCompleteTable();
                    }
                });

                // The CalMode handler is removed while this handler writes CalMode, so that write
                // does not recompute SonicCalMethod from a half-updated type. It is registered
                // again at the end. Enum values not listed leave the mode and the type as they
                // were.
                Register(view.GetPropertyName(i => i.SonicCalMethod), (v, a) => {
                    UnRegister(View.GetPropertyName(i => i.CalMode));
                    switch (v.SonicCalMethod) {
                    case GuiEnum.SonicCalMethod.Instacal:
                        v.CalMode = GuiEnum.CalMode.Automatic;
                        v.CalType = GuiEnum.CalType.FullReflPort1;
                        break;

                    case GuiEnum.SonicCalMethod.OSL:
                        v.CalMode = GuiEnum.CalMode.Manual;
                        v.CalType = GuiEnum.CalType.FullReflPort1;
                        break;

                    case GuiEnum.SonicCalMethod.OnePathTwoPortForwardSensor:
                        v.CalMode = GuiEnum.CalMode.Manual;
                        v.CalType = GuiEnum.CalType.OnePathTwoPortForward;
                        break;

                    case GuiEnum.SonicCalMethod.TransExternalSensor:
                        v.CalMode = GuiEnum.CalMode.Manual;
                        v.CalType = GuiEnum.CalType.TFRForwardPath;
                        break;
                    }
                    RegisterCalModeProperty();
                });

                // First registration of the CalMode handler. The SonicCalMethod handler removes
                // and re-adds it each time it runs.
                RegisterCalModeProperty();
            } else {
                // Same as the site-master CalType handler, but without the Automatic/Manual
                // adjustment of CalMode.
                Register(view.GetPropertyName(i => i.CalType), new Action<IIRFCal, IRFCalibrator>((v, a) => {
                    if (View.InCalState) {
                        View.CalType = App.CalSetting.CalType.ToGuiCalType(App.CalSetting.IsScalar, App.CalSetting.PortSelection);
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalType, MessageEnum.ChangeNotAllowed);
                    } else {
                        ConfigAppCalType();
                        a.CalSetting.PortSelection = v.CalType.ToPortNumber();
                        a.CalSetting.CommitSettingChanges();
                        UpdateViewCalKitParams();
                        View.ThruRecipParams = App.CalSetting.ThruRecipParams;
                        UpdateCalKit();
                        UpdateMeasurementCompleteTable();
                    }
                }));

                Register(view.GetPropertyName(i => i.LineType), new Action<IIRFCal, IRFCalibrator>((v, a) => {
                    if (View.InCalState) {
                        View.LineType = App.CalSetting.LineType;
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LineType, MessageEnum.ChangeNotAllowed);
                    } else {
                        a.CalSetting.LineType = v.LineType;
                        // During initialization the method and response type loaded with the view
                        // are kept, instead of being reset to the defaults for the line type.
                        if (!_inInitialization) {
                            if (v.LineType == LineType.Coaxial) {
                                v.CalMethod = CalMethod.SOLT;
                                a.CalSetting.CalMethod = CalMethod.SOLT;
                                a.CalSetting.ResponseType = v.OSLResponseType;
                                v.AvailableCalMethods = new List<CalMethod>(1) {
                                        CalMethod.SOLT
                                    };
                            }
                            else if (v.LineType == LineType.Waveguide) {
                                v.CalMethod = CalMethod.SSLT;
                                a.CalSetting.CalMethod = CalMethod.SSLT;
                                a.CalSetting.ResponseType = v.SSLResponseType;
                                v.AvailableCalMethods = new List<CalMethod>(1) {
                                        CalMethod.SSLT
                                    };
                            }
                        }
                        a.CalSetting.CommitSettingChanges();
                        UpdateViewCalKitParams();
                        View.ThruRecipParams = App.CalSetting.ThruRecipParams;
                        UpdateCalKit();
                        UpdateMeasurementCompleteTable();
                    }
                }));

                // Changing the method changes which connectors are valid, so the port connectors
                // and the kit parameters are refreshed after the commit.
                Register(view.GetPropertyName(i => i.CalMethod), (v, a) => {
                    if (View.InCalState) {
                        View.CalMethod = App.CalSetting.CalMethod;
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalMethod, MessageEnum.ChangeNotAllowed);
                    } else {
                        a.CalSetting.CalMethod = v.CalMethod;
                        a.CalSetting.CommitSettingChanges();
                        UpdateViewCalKitParams();
                        View.ThruRecipParams = App.CalSetting.ThruRecipParams;
                        UpdateCalKit();
                        UpdateMeasurementCompleteTable();
                    }
                });
                // The entered length is parsed in metres and clamped by the validator. If the
                // result equals the stored thru length, only the text is rewritten in normalised
                // form. Otherwise the length is stored and both the offset and the delay text are
                // written, with the re-entry guard set.
                Register(view.GetPropertyName(i => i.ThruOffset), (v, a) => {
                    if (_conversionInProgress) {
                        return;
                    }
                    double mks = v.ThruOffset.MSKParse(TerminatorType.DistanceMeterUnit);
                    double validatedValue;
                    v.ThruOffsetValidator.Validate(mks, out validatedValue);
                    // The validation result is not checked here. The clamped value is used whether
                    // or not the input was valid.
                    if (validatedValue.EssentiallyEqual(a.CalSetting.ThruRecipParams.Length)) {
                        View.ThruOffset = TmUtilities.Format(validatedValue, TerminatorType.DistanceMeterUnit);
                        return;
                    }
                    _conversionInProgress = true;
                    double convertedTimeValue = UnitConversion.ConvertDistanceToTimeMKS(validatedValue);
                    a.CalSetting.ThruRecipParams.Length = validatedValue;
                    View.ThruOffset = TmUtilities.Format(validatedValue, TerminatorType.DistanceMeterUnit);
                    View.LineDelay = TmUtilities.Format(convertedTimeValue, TerminatorType.TimeUnit);
                    _conversionInProgress = false;
                });

                // The delay is converted to a distance so that the same thru-offset validator can
                // check it. The stored thru length is always kept as a distance.
                Register(view.GetPropertyName(i => i.LineDelay), (v, a) => {
                    if (_conversionInProgress) {
                        return;
                    }

                    double mks = v.LineDelay.MSKParse(TerminatorType.TimeUnit);
                    double distanceMks = UnitConversion.ConvertTimeToDistanceMKS(mks);
                    double validatedValue;
                    ValidationResult result = v.ThruOffsetValidator.Validate(distanceMks, out validatedValue);
                    // When the distance was clamped, the delay is recomputed from the clamped
                    // distance. The shown delay then matches the length that is stored.
                    if (result != ValidationResult.Valid) {
                        mks = UnitConversion.ConvertDistanceToTimeMKS(validatedValue);
                    }

                    if (validatedValue.EssentiallyEqual(a.CalSetting.ThruRecipParams.Length)) {
                        View.LineDelay = TmUtilities.Format(mks, TerminatorType.TimeUnit);
                        return;
                    }
                    _conversionInProgress = true;
                    View.LineDelay = TmUtilities.Format(mks, TerminatorType.TimeUnit);
                    a.CalSetting.ThruRecipParams.Length = validatedValue;
                    View.ThruOffset = TmUtilities.Format(validatedValue, TerminatorType.DistanceMeterUnit);
                    _conversionInProgress = false;
                });
            }

            // Sonic mode registers no interpolation handler, so the view's interpolation setting
            // is not copied into the app there.
            if (!isSonic) {
                Register(view.GetPropertyName(i => i.Interpolation), (v, a) => a.Interpolation = (v.Interpolation == OnOffStatus.On));
            }

            // OSL and SSL response types share the app's single ResponseType. Whichever view field
            // changes last, outside a cal, wins.
            Register(view.GetPropertyName(i => i.OSLResponseType), new Action<IIRFCal, IRFCalibrator>((v, a) => {
                if (View.InCalState) {
                    View.OSLResponseType = App.CalSetting.ResponseType;
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Parameter, MessageEnum.ChangeNotAllowed);
                } else {
                    a.CalSetting.ResponseType = v.OSLResponseType;
                    a.CalSetting.CommitSettingChanges();
                    UpdateMeasurementCompleteTable();
                }
            }));

            Register(view.GetPropertyName(i => i.SSLResponseType), (v, a) => {
                if (View.InCalState) {
                    View.SSLResponseType = App.CalSetting.ResponseType;
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Parameter, MessageEnum.ChangeNotAllowed);
                } else {
                    a.CalSetting.ResponseType = v.SSLResponseType;
                    a.CalSetting.CommitSettingChanges();
                    UpdateMeasurementCompleteTable();
                }
            });

            // Dispose unhooks this same set of events.
            view.MeasureEvent += ViewMeasureEvent;
            view.AbortEvent += ViewAbortEvent;
            view.SetCalCompleteEvent += ViewSetCalCompleteEvent;
            view.AbortCalEvent += ViewAbortCalEvent;
            view.BeginInstaCalEvent += ViewBeginInstaCalEvent;
            view.AbortInstaCalEvent += ViewAbortInstaCalEvent;
            view.RecallCalEvent += ViewRecallCalEvent;
            view.ClearCalEvent += ViewClearCalEvent;
            view.ForceOffEvent += ViewForceOffEvent;
            view.GetAvailableKitsEvent += ViewGetAvailableKitsEvent;
            view.GetAvailableConnectorTypeEvent += ViewGetAvailableConnectorTypeEvent;
            view.GetCalKitInfoEvent += ViewGetCalKitInfoEvent;
            view.ClearMeasurementCompletedTableEvent += ViewClearMeasurementCompletedTableEvent;
            View.SaveUserCalKitsEvent += ViewSaveUserCalKitsEvent;
            View.GetUserCalKitInfoEvent += ViewGetUserCalKitInfoEvent;
            View.GetUserCalKitInfoWithLineTypeEvent += ViewGetUserCalKitInfoWithLineTypeEvent;
            View.ExistingCal.QueryDeviceMatchEvent += ExistingCalQueryDeviceMatchEvent;
        }

        /// <summary>
        /// Reports no match when there is no user cal. Otherwise the user cal compares itself with
        /// this instrument's model and serial number.
        /// </summary>
        private void ExistingCalQueryDeviceMatchEvent(object sender, EventArgs e) {
            if (App.UserCal != null) {
                View.ExistingCal.IsMatch = App.UserCal.IsMatch(_systemLog.ModelNumberProperty, _systemLog.ExternalSerialNumberProperty.ToString());
            }
            else {
                View.ExistingCal.IsMatch = false;
            }
        }

        /// <summary>
        /// Only the CalOption85052D measurement type is passed on to App.Abort. Aborts for any
        /// other type are ignored.
        /// </summary>
        private void ViewAbortEvent(object sender, TwoParamEventArgs<PortNumberEnum, CalMeasurementType> e) {
            if (e.Arg2 == CalMeasurementType.CalOption85052D) {
                App.Abort(e.Arg1, e.Arg2);
            }
        }

        /// <summary>
        /// Disposes the previous UserCalKit before replacing it. The kit is resolved with the
        /// view's current method and line type and the requested connector.
        /// </summary>
        private void ViewGetUserCalKitInfoEvent(object sender, OneParamEventArg<CalKitConst.ConnectorId> e) {
            if (UserCalKit != null) {
                UserCalKit.Dispose();
            }
            View.UserCalKit.CalKit = App.CalKitAccess.ResolveKit<ICalKit>(View.CalMethod, View.LineType, e.Arg1);
            UserCalKit = new UserCalKit(View.UserCalKit, View.UserCalKit.CalKit);
        }

        /// <summary>
        /// Like ViewGetUserCalKitInfoEvent, but the method (Param3), line type (Param2) and
        /// connector (Param1) come from the event instead of the view.
        /// </summary>
        private void ViewGetUserCalKitInfoWithLineTypeEvent(object sender, ThreeGenericEventArgs<CalKitConst.ConnectorId, LineType, CalMethod> e) {
            if (UserCalKit != null) {
                UserCalKit.Dispose();
            }
            View.UserCalKit.CalKit = App.CalKitAccess.ResolveKit<ICalKit>(e.Param3, e.Param2, e.Param1);
            UserCalKit = new UserCalKit(View.UserCalKit, View.UserCalKit.CalKit);
        }

        /// <summary>
        /// Rewrites the user cal kit file from scratch. It holds a UserCalKits root with one
        /// element per user-defined connector id, in four groups: coax SOLX, waveguide SSLT, coax
        /// SSLT and waveguide SOLX. InitializeCustomUserCalKits reads this layout back. Any
        /// exception during delete, build or write is reported only as SaveFailed.
        /// </summary>
        private void ViewSaveUserCalKitsEvent(object sender, EventArgs e) {
            string userCalKitPath = $@"\User\Custom\{Constants.CustomFileNames[FileNameEnum.UserCalKits]}";
            try {
                if (System.IO.File.Exists(userCalKitPath)) {
                    System.IO.File.Delete(userCalKitPath);
                }

                var fileRoot = new XElement("UserCalKits");
                ICalKit kit;
                foreach (CalKitConst.ConnectorId cId in CalKitConst.CoaxSolxUserDefineConnectorIds) {
                    kit = App.CalKitAccess.ResolveUserKit<ICalKit>(cId);
                    fileRoot.Add(kit.ToXElement());
                }
                foreach (CalKitConst.ConnectorId cId in CalKitConst.WaveguideSsltUserDefineConnectorIds) {
                    kit = App.CalKitAccess.ResolveUserKit<ICalKit>(cId);
                    fileRoot.Add(kit.ToXElement());
                }
                foreach (CalKitConst.ConnectorId cId in CalKitConst.CoaxSsltUserDefineConnectorIds) {
                    kit = App.CalKitAccess.ResolveUserKit<ICalKit>(cId);
                    fileRoot.Add(kit.ToXElement());
                }
                foreach (CalKitConst.ConnectorId cId in CalKitConst.WaveguideSolxUserDefineConnectorIds) {
                    kit = App.CalKitAccess.ResolveUserKit<ICalKit>(cId);
                    fileRoot.Add(kit.ToXElement());
                }

                var doc = new XDocument(fileRoot);
                using (var sw = new StreamWriter(userCalKitPath)) {
                    doc.Save(sw);
                }
            } catch (Exception) {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.SaveFailed);
            }
        }

        private void ViewClearMeasurementCompletedTableEvent(object sender, EventArgs e) {
            App.ClearMeasurementsCompletedTable();
            UpdateMeasurementCompleteTable();
        }

        /// <summary>
        /// The switch-path flag from the conversion is not needed here. Only the app cal type and
        /// the scalar flag are derived from the view's cal type.
        /// </summary>
        private void ConfigAppCalType() {
            bool isSwitchPath;
            App.CalSetting.CalType = View.CalType.ToAppCalType(out isSwitchPath);
            bool isScaler = View.CalType.IsScaler();
            App.CalSetting.IsScalar = isScaler;
        }

        private void UpdateViewCalKitParams() {
            View.PortParams = App.CalSetting.PortParams;
        }

        /// <summary>
        /// The table is refreshed before the measurement starts. Progress after that arrives
        /// through AppCalMeasureTableEvent.
        /// </summary>
        private void ViewMeasureEvent(object sender, TwoParamEventArgs<PortNumberEnum, CalMeasurementType> e) {
            UpdateMeasurementCompleteTable();
            App.Measure(e.Arg1, e.Arg2);
            CommitDelegate();
        }

        private void ViewGetCalKitInfoEvent(object sender, OneParamEventArg<CalKitConst.ConnectorId> e) {
            View.CalKit = App.CalKitAccess.ResolveKit<ICalKit>(View.CalMethod, View.LineType, e.Arg1);
        }

        /// <summary>
        /// Picks a connector for each port from those valid for the current method, line type and
        /// cal type. A port keeps its connector if it is still valid, and otherwise gets the first
        /// valid one. With no valid connectors it gets None. For example, a port on X with valid
        /// connectors [A, B] becomes A.
        /// </summary>
        private void UpdateCalKit() {
            if (_inInitialization) {
                return;
            }
            bool isSwitchPath;
            var portConnectorValues = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>(2);
            List<CalKitConst.ConnectorId> avaibleConnectors = App.CalKitAccess.GetAvailableConnectors(View.CalMethod, View.LineType, View.CalType.ToAppCalType(out isSwitchPath), isSwitchPath);
            CalKitConst.ConnectorId selectedConnectorId;
            foreach (var port in View.PortParams) {
                selectedConnectorId = View.PortParams[port.CalPortNum].ConnectorType;
                if (avaibleConnectors.Count == 0) {
                    selectedConnectorId = CalKitConst.ConnectorId.None;
                } else if (!avaibleConnectors.Contains(selectedConnectorId)) {
                    selectedConnectorId = avaibleConnectors[0];
                }
                portConnectorValues.Add(port.CalPortNum, selectedConnectorId);
            }

            View.PortConnectors = portConnectorValues;
            View.FireCalKitsUpdatedEvent();
        }

        /// <summary>
        /// Several connector ids can map to one GUI connector type. The Where filter runs for each
        /// element while the loop adds, checking the view's list as it stands then, so a type added
        /// earlier in the loop is not added again.
        /// </summary>
        private void ViewGetAvailableConnectorTypeEvent(object sender, CalKitEventArgs e) {
            bool isSwitchPath;
            List<CalKitConst.ConnectorId> avaibleConnectors = App.CalKitAccess.GetAvailableConnectors(e.CalMethod, e.LineType, e.CalType.ToAppCalType(out isSwitchPath), isSwitchPath);
            View.AvailableConnectorType = new List<GuiEnum.ConnectorType>();
            foreach (GuiEnum.ConnectorType connectorType in 
                     avaibleConnectors.Select(connectorId => GuiEnum.ToConnectorType(connectorId)).Where(type => !View.AvailableConnectorType.Contains(type))) {
                View.AvailableConnectorType.Add(connectorType);
            }
        }

        /// <summary>
        /// A built-in kit is listed when its enum name contains the requested connector type's
        /// name. A user-defined kit needs its enum name to equal that name exactly.
        /// </summary>
        private void ViewGetAvailableKitsEvent(object sender, TwoParamEventArgs<GuiEnum.ConnectorType, ConnectorSex> e) {
            bool isSwitchPath;
            List<CalKitConst.ConnectorId> avaibleConnectors = App.CalKitAccess.GetAvailableConnectors(View.CalMethod, View.LineType, View.CalType.ToAppCalType(out isSwitchPath), isSwitchPath);
            View.AvailableKits = new List<CalKitConst.ConnectorId>();
            foreach (CalKitConst.ConnectorId connectorId in avaibleConnectors) {
                if (!CalKitConst.IsUserDefined(connectorId)) {
                    if (connectorId.ToString().Contains(e.Arg1.ToString())) {
                        View.AvailableKits.Add(connectorId);
                    }
                } else if (connectorId.ToString() == e.Arg1.ToString()) {
                    View.AvailableKits.Add(connectorId);
                }
            }
        }

        /// <summary>
        /// Marks the trace labels with a temperature out-of-range suffix, built from an arrow, a
        /// degree symbol and "C". The suffix stays until the next user cal status event clears it.
        /// </summary>
        private void AppCalForcedOffEvent(object sender, EventArgs e) {
            _tempOutOfRangeStr = " (" + Symbol.UpDownArrow + Symbol.Degree + "C)";
            UpdateDCLabel();
        }

        private void ViewForceOffEvent(object sender, EventArgs e) {
            App.ForceCalOff();
        }

        private void AppCalClearedEvent(object sender, EventArgs e) {
            View.OnClearUserCal();
        }

        private void ViewClearCalEvent(object sender, EventArgs e) {
            App.ClearCal();
        }

        /// <summary>
        /// If the view holds a user cal, it is pushed into the app. Otherwise the app's cal is
        /// cleared, so the app never keeps a cal the view does not have.
        /// </summary>
        private void ViewRecallCalEvent(object sender, EventArgs e) {
            if (View.UserCalExist) {
                RecallCal(false);
            } else {
                App.ClearCal();
            }
        }

        /// <summary>
        /// Assumes the app raises this with a OneParamEventArg&lt;bool&gt;, and casts to it.
        /// </summary>
        private void AppIsCalStateChangedEvent(object sender, EventArgs e) {
            View.InCalState = ((OneParamEventArg<bool>) e).Arg1;
        }

        /// <summary>
        /// Ignored while a calibration is in progress. The status is refreshed later, for example
        /// by UpdateExistingCalView when the cal completes.
        /// </summary>
        private void AppCalValidStatusChangedEvent(object sender, EventArgs e) {
            if (!View.InCalState) {
                var validStatus = ((OneParamEventArg<bool>) e).Arg1;
                UpdateCalValidStatus(validStatus, App.UserCalStatus);
                UpdateDCLabel();
            }
        }

        /// <summary>
        /// Ends recall mode first so status events reach the view again. Either branch refreshes
        /// the existing-cal view: setting UserCalExist to true goes through the handler registered
        /// for it, and when it is already true the refresh is called directly.
        /// </summary>
        private void AppRFCalRecalledEvent(object sender, EventArgs e) {
            _inRecall = false;
            if (!View.UserCalExist) {
                View.UserCalExist = true;
            } else {
                UpdateExistingCalView();
            }
        }

        /// <summary>
        /// true becomes 1 and false becomes 0, the reverse of the FlexCal property handler.
        /// </summary>
        private void CalSettingFlexCalEvent(object sender, EventArgs e) {
            View.FlexCal = (OnOffStatus) Convert.ToInt16(App.CalSetting.FlexCal);
        }

        #region Event Handler

        /// <summary>
        /// With no InstaCal component, a debug message is logged and nothing is committed.
        /// </summary>
        private void ViewAbortInstaCalEvent(object sender, EventArgs e) {
            if (_appInstaCal != null) {
                _appInstaCal.AbortCal();
                CommitDelegate();
            } else {
                MessageCenter.Instance.LogDebugMessage(this, "Option Not Available");
            }
        }

        private void ViewBeginInstaCalEvent(object sender, EventArgs e) {
            if (_appInstaCal != null) {
                _appInstaCal.BeginCal();
                CommitDelegate();
            } else {
                MessageCenter.Instance.LogDebugMessage(this, "Option Not Available");
            }
        }

        private void ViewAbortCalEvent(object sender, EventArgs e) {
            App.AbortCal();
            CommitDelegate();
        }
        #endregion

        #region Common Functions
        /// <summary>
        /// Installs the step table used while twiddling the line delay. Levels fall in half-open
        /// ranges, lower bound excluded and upper included. For example, level 5 gives 1, 5.5 gives
        /// 10 and 25 gives 1000. Level 1 or less, or above 100, keeps the initial value.
        /// </summary>
        private void SetLineDelayDefaultStepForTwiddle() {
            Twiddler.AcceleratorProc = (level) => {
                double increment = 1000000000000.0;
                if (level > 1.0 && level <= 5.0) {
                    increment = 1.0;
                }

                if (level > 5.0 && level <= 10.0) {
                    increment = 10.0;
                }

                if (level > 10.0 && level <= 20.0) {
                    increment = 100.0;
                }

                if (level > 20.0 && level <= 30.0) {
                    increment = 1000.0;
                }

                if (level > 30.0 && level <= 50.0) {
                    increment = 2000.0;
                }

                if (level > 50.0 && level <= 60.0) {
                    increment = 3000.0;
                }

                if (level > 60.0 && level <= 100.0) {
                    increment = 6000.0;
                }

                return increment;
            };
        }

        /// <summary>
        /// Same level-to-step table as the line delay, used while twiddling the thru offset.
        /// </summary>
        private void SetLineLengthDefaultStepForTwiddle() {
            Twiddler.AcceleratorProc = (level) => {
                double increment = 1000000000000.0;
                if (level > 1.0 && level <= 5.0) {
                    increment = 1.0;
                }

                if (level > 5.0 && level <= 10.0) {
                    increment = 10.0;
                }

                if (level > 10.0 && level <= 20.0) {
                    increment = 100.0;
                }

                if (level > 20.0 && level <= 30.0) {
                    increment = 1000.0;
                }

                if (level > 30.0 && level <= 50.0) {
                    increment = 2000.0;
                }

                if (level > 50.0 && level <= 60.0) {
                    increment = 3000.0;
                }

                if (level > 60.0 && level <= 100.0) {
                    increment = 6000.0;
                }

                return increment;
            };
        }

        /// <summary>
        /// A null sender matches no case, so the accelerator is left as it is, a step is still
        /// drawn, and then no view value changes. Passing false makes the Set methods subtract the
        /// step instead of adding it.
        /// </summary>
        protected override void OnTwiddleBackward(object sender) {
            var sSender = (string) sender;
            switch (sSender) {
            case "LineDelay":
                SetLineDelayDefaultStepForTwiddle();
                break;

            case "ThruOffset":
                SetLineLengthDefaultStepForTwiddle();
                break;
            }

            double nextValue = Twiddler.TwiddleForWard().Invoke();
            if (sSender == null) {
                return;
            }
            switch (sSender) {
            case "LineDelay":
                SetLineDelayToView(nextValue, false);
                break;

            case "ThruOffset":
                SetLineLengthToView(nextValue, false);
                break;
            }
        }

        /// <summary>
        /// Only the LineDelay sender installs its step table here. For ThruOffset the Twiddler
        /// keeps whatever AcceleratorProc it already has.
        /// </summary>
        protected override void OnTwiddleForWard(object sender) {
            var sSender = (string) sender;
            switch (sSender) {
            case "LineDelay":
                SetLineDelayDefaultStepForTwiddle();
                break;
            }

            double nextValue = Twiddler.TwiddleForWard().Invoke();
            if (sSender == null) {
                return;
            }
            switch (sSender) {
            case "LineDelay":
                SetLineDelayToView(nextValue, true);
                break;

            case "ThruOffset":
                SetLineLengthToView(nextValue, true);
                break;
            }
        }

        /// <summary>
        /// Scales the raw step to the size of the current delay before adding or subtracting it.
        /// For example, a delay of 2e-9 is not below 1e-9 but is below 1e-6, so the divisor is 1e9,
        /// and a step of 10 changes the delay by 1e-8. The new text is written to the view, where
        /// the LineDelay handler validates it.
        /// </summary>
        private void SetLineDelayToView(double nextValue, bool isIncrease) {
            if (_conversionInProgress) {
                return;
            }
            double lineDelay = View.LineDelay.MSKParse(TerminatorType.TimeUnit);
            double turnValue;
            //Turn in 2 decimal places in current scale
            if (lineDelay < 1E-9) {
                turnValue = 1E12;
            }
            else if (lineDelay < 1E-6) {
                turnValue = 1E9;
            }
            else if (lineDelay < 1E-3) {
                turnValue = 1E6;
            }
            else if (lineDelay < 1) {
                turnValue = 1E3;
            }
            else {
                turnValue = 1E1;
            }
            if (isIncrease) {
                lineDelay += nextValue / turnValue;
            }
            else {
                lineDelay -= nextValue / turnValue;
            }
            View.LineDelay = TmUtilities.Format(lineDelay, TerminatorType.TimeUnit);
        }

        /// <summary>
        /// Scales the step to the current offset. For example, 0.05 is not below 0.01 but is below
        /// 0.1, so the divisor is 100, and a step of 1 moves the offset by 0.01. Offsets of 0.1 and
        /// up use a divisor of 10.
        /// </summary>
        private void SetLineLengthToView(double nextValue, bool isIncrease) {
            if (_conversionInProgress) {
                return;
            }
            double thruOffSet = View.ThruOffset.MSKParse(TerminatorType.DistanceMeterUnit);
            double turnValue;
            //Turn in  2 decimal places in current scale
            if (thruOffSet < 0.01) {
                turnValue = 1000;
            }
            else if (thruOffSet < 0.1) {
                turnValue = 100;
            }
            else {
                turnValue = 10;
            }
            if (isIncrease) {
                thruOffSet += nextValue / turnValue;
            }
            else {
                thruOffSet -= nextValue / turnValue;
            }
            View.ThruOffset = TmUtilities.Format(thruOffSet, TerminatorType.DistanceMeterUnit);
        }

        /// <summary>
        /// Unhooks the view events hooked in the constructor and disposes the current UserCalKit.
        /// App events are removed separately through UnSubscribeAppEvents.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            View.MeasureEvent -= ViewMeasureEvent;
            View.AbortEvent -= ViewAbortEvent;
            View.SetCalCompleteEvent -= ViewSetCalCompleteEvent;
            View.AbortCalEvent -= ViewAbortCalEvent;
            View.BeginInstaCalEvent -= ViewBeginInstaCalEvent;
            View.AbortInstaCalEvent -= ViewAbortInstaCalEvent;
            View.RecallCalEvent -= ViewRecallCalEvent;
            View.ClearCalEvent -= ViewClearCalEvent;
            View.ForceOffEvent -= ViewForceOffEvent;
            View.GetAvailableKitsEvent -= ViewGetAvailableKitsEvent;
            View.GetAvailableConnectorTypeEvent -= ViewGetAvailableConnectorTypeEvent;
            View.GetCalKitInfoEvent -= ViewGetCalKitInfoEvent;
            View.ClearMeasurementCompletedTableEvent -= ViewClearMeasurementCompletedTableEvent;
            View.SaveUserCalKitsEvent -= ViewSaveUserCalKitsEvent;
            View.GetUserCalKitInfoEvent -= ViewGetUserCalKitInfoEvent;
            View.GetUserCalKitInfoWithLineTypeEvent -= ViewGetUserCalKitInfoWithLineTypeEvent;
            View.ExistingCal.QueryDeviceMatchEvent -= ExistingCalQueryDeviceMatchEvent;
            if (UserCalKit != null) {
                UserCalKit.Dispose();
            }
        }

        #endregion

        #region Subscribe App Events
        /// <summary>
        /// UnSubscribeAppEvents removes exactly this list, so a new subscription must be added to
        /// both methods.
        /// </summary>
        public override void SubscribeAppEvents() {
            App.UserCalStatusEvent += AppUserCalStatusEvent;
            App.CalCompleteEvent += AppCalCompleteEvent;
            App.CalMeasureTableEvent += AppCalMeasureTableEvent;
            App.CalSetting.FlexCalEvent += CalSettingFlexCalEvent;
            App.RFCalRecalledEvent += AppRFCalRecalledEvent;
            App.CalValidStatusChangedEvent += AppCalValidStatusChangedEvent;
            App.IsCalStateChangedEvent += AppIsCalStateChangedEvent;
            App.CalClearedEvent += AppCalClearedEvent;
            App.CalForcedOffEvent += AppCalForcedOffEvent;
            App.CompleteNeededMeasurementEvent += AppCompleteNeededMeasurementEvent;
            App.CalInterpolationEvent += AppCalInterpolationEvent;
            App.FactoryCalStatusEvent += AppFactoryCalStatusEvent;
            App.FactoryCalClearedEvent += AppFactoryCalClearedEvent;
        }

        /// <summary>
        /// Reuses the status handler. That handler does not read the argument and recomputes
        /// everything from App.FactoryCal and App.FactoryCalStatus.
        /// </summary>
        private void AppFactoryCalClearedEvent(object sender, EventArgs e) {
            AppFactoryCalStatusEvent(this, new OneParamEventArg<bool>(false));
        }

        /// <summary>
        /// The view shows ready cal as On only when the app's flag is set and a factory cal
        /// actually exists. For example, with the flag set but no factory cal, it shows Off.
        /// </summary>
        private void AppFactoryCalStatusEvent(object sender, OneParamEventArg<bool> e) {
            View.ReadyCalStatus = App.FactoryCalStatus && (App.FactoryCal != null) ? OnOffStatus.On : OnOffStatus.Off;
            View.ReadyCalExist = App.FactoryCal != null;
            UpdateReadyCalView();
            UpdateDCLabel();
        }

        private void AppCalInterpolationEvent(object sender, OneParamEventArg<bool> e) {
            View.Interpolation = (App.Interpolation ? OnOffStatus.On : OnOffStatus.Off);
        }
        #endregion

        #region Unsubscribe App Events
        public override void UnSubscribeAppEvents() {
            App.UserCalStatusEvent -= AppUserCalStatusEvent;
            App.CalCompleteEvent -= AppCalCompleteEvent;
            App.CalMeasureTableEvent -= AppCalMeasureTableEvent;
            App.CalSetting.FlexCalEvent -= CalSettingFlexCalEvent;
            App.RFCalRecalledEvent -= AppRFCalRecalledEvent;
            App.CalValidStatusChangedEvent -= AppCalValidStatusChangedEvent;
            App.IsCalStateChangedEvent -= AppIsCalStateChangedEvent;
            App.CalClearedEvent -= AppCalClearedEvent;
            App.CalForcedOffEvent -= AppCalForcedOffEvent;
            App.CompleteNeededMeasurementEvent -= AppCompleteNeededMeasurementEvent;
            App.CalInterpolationEvent -= AppCalInterpolationEvent;
            App.FactoryCalStatusEvent -= AppFactoryCalStatusEvent;
            App.FactoryCalClearedEvent -= AppFactoryCalClearedEvent;
        }
        #endregion

        #region Initialize View
        /// <summary>
        /// The order matters. The stored interpolation is applied, then the user cal is recalled or
        /// cleared, then status, thru update, cal type, line type and, outside site master mode,
        /// cal method are replayed through their handlers. Coefficient-validate skipping is allowed
        /// only during that replay. The port connectors chosen by the replay are then written into
        /// the app's port parameters before the commit.
        /// </summary>
        public override void InitApp() {
            App.AllowCalCoeffValidateSkipped = true;
            ResolveViewChange(View.GetPropertyName(i => i.Interpolation), View);
            ViewRecallCalEvent(this, new EventArgs());
            // Cleared here even if the recalled event has not arrived yet, so later user cal
            // status events are not suppressed.
            _inRecall = false;
            ResolveViewChange(View.GetPropertyName(i => i.ReadyCalStatus), View);
            ResolveViewChange(View.GetPropertyName(i => i.FlexCal), View);
            ResolveViewChange(View.GetPropertyName(i => i.UserCalStatus), View);
            ResolveViewChange(View.GetPropertyName(i => i.IsThruUpdate), View);
            if (_isSiteMasterMode) {
                ResolveViewChange(View.GetPropertyName(i => i.CalType), View);
                ResolveViewChange(View.GetPropertyName(i => i.LineType), View);
            }
            else {
                ResolveViewChange(View.GetPropertyName(i => i.CalType), View);
                ResolveViewChange(View.GetPropertyName(i => i.LineType), View);
                ResolveViewChange(View.GetPropertyName(i => i.CalMethod), View);
            }
            App.AllowCalCoeffValidateSkipped = false;
            // Ports set to None are skipped, so their app port parameters keep their previous
            // connector and sex.
            foreach (KeyValuePair<PortNumberEnum, CalKitConst.ConnectorId> portConnector in View.PortConnectors) {
                if (portConnector.Value != CalKitConst.ConnectorId.None) {
                    ConnectorSex portConnectorSex = portConnector.Value.ToConnectorSex();
                    App.CalSetting.PortParams[portConnector.Key].ConnectorSex = portConnectorSex;
                    App.CalSetting.PortParams[portConnector.Key].ConnectorType = portConnector.Value;
                    App.CalSetting.PortParams[portConnector.Key].CommitChanges();
                }
            }

            CommitDelegate();
            View.ReadyCalExist = App.FactoryCal != null;
            UpdateCalValidStatus(App.CalValidStatus, App.UserCalStatus);
            // A stored user cal that the app reports as invalid is forced off at startup.
            if (View.CalValidStatus == CalValidStatus.NotOk) {
                ViewForceOffEvent(this, EventArgs.Empty);
            }
            View.UserCalStatus = App.UserCalStatus ? OnOffStatus.On : OnOffStatus.Off;

            UpdateDCLabel();
            InitializeUserDefineCalKit();
            UpdateReadyCalView();
            _inInitialization = false;
        }

        /// <summary>
        /// A saved custom kit file takes precedence. Only when it is missing are the SOLX and then
        /// the SSL default files from the executable directory loaded, each only if it exists. Any
        /// exception is only logged at debug level, and kits recalled before the failure keep their
        /// values.
        /// </summary>
        private void InitializeUserDefineCalKit() {
            string userCalKitPath = $@"\User\Custom\{Constants.CustomFileNames[FileNameEnum.UserCalKits]}";
            try {
                if (System.IO.File.Exists(userCalKitPath)) {
                    InitializeCustomUserCalKits(userCalKitPath);
                }
                else {
                    userCalKitPath = $@"{Constants.ExecutableDirectory}\CalKitSOLX.xml";
                    if (System.IO.File.Exists(userCalKitPath)) {
                        InitializeUserCalKitsWithDefaults(userCalKitPath);
                    }

                    userCalKitPath = $@"{Constants.ExecutableDirectory}\CalKitSSL.xml";
                    if (System.IO.File.Exists(userCalKitPath)) {
                        InitializeUserCalKitsWithDefaults(userCalKitPath);
                    }
                }
            }
            catch (Exception exception) {
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }
        }

        /// <summary>
        /// DTDs in the kit file are parsed, but with no XmlResolver no external resources are
        /// fetched while reading.
        /// </summary>
        private static XDocument LoadCalKitDocument(string path) {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(path, settings)) {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Expects a CalKits root. If it is missing, the null element throws, and the caller
        /// catches and logs the exception. Only elements whose id maps to a user-defined connector
        /// are recalled into that kit. AttributeToEnum is given SMA_F as its fallback.
        /// </summary>
        private void InitializeUserCalKitsWithDefaults(string userCalKitPath) {
            XDocument doc = LoadCalKitDocument(userCalKitPath);
            IEnumerable<XElement> fileData = doc.Element("CalKits").Elements("CalKit");
            CalKitConst.ConnectorId connectorId;
            ICalKit calKit;
            foreach (XElement facility in fileData) {
                connectorId = facility.AttributeToEnum("id", CalKitConst.ConnectorId.SMA_F);
                if (CalKitConst.IsUserDefined(connectorId)) {
                    calKit = App.CalKitAccess.ResolveUserKit<ICalKit>(connectorId);
                    facility.Recall(calKit);
                }
            }
        }

        /// <summary>
        /// Reads the layout written by ViewSaveUserCalKitsEvent. A file without a UserCalKits root
        /// loads nothing. Every CalKit element is recalled into the user kit its id names. When the
        /// id attribute is absent, AttributeToEnum falls back to CoaxSolxUserDefined1.
        /// </summary>
        private void InitializeCustomUserCalKits(string userCalKitPath) {
            XDocument doc = LoadCalKitDocument(userCalKitPath);
            XElement fileRoot = doc.Element("UserCalKits");
            if (fileRoot != null) {
                IEnumerable<XElement> fileData = fileRoot.Elements("CalKit");
                foreach (XElement facility in fileData) {
                    XAttribute id = facility.Attribute("id");
                    CalKitConst.ConnectorId connectorId;
                    if (id != null) {
                        string idName = id.Value;
                        connectorId = CalKitConst.ToCalKitUserId(idName);
                    }
                    else {
                        connectorId = facility.AttributeToEnum("id", CalKitConst.ConnectorId.CoaxSolxUserDefined1);
                    }

                    ICalKit calKit = App.CalKitAccess.ResolveUserKit<ICalKit>(connectorId);
                    facility.Recall(calKit);
                }
            }
        }
        #endregion

        #region Common

        /// <summary>
        /// Assumes a OneParamEventArg&lt;bool&gt;. The view is told only when the flag is true.
        /// </summary>
        private void AppCompleteNeededMeasurementEvent(object sender, EventArgs e) {
            if (((OneParamEventArg<bool>) e).Arg1) {
                View.OnCompleteNeededMeasurement();
            }
        }

        /// <summary>
        /// The table is refreshed before the view is told which port and measurement finished.
        /// </summary>
        private void AppCalMeasureTableEvent(object sender, CalMeasurementEventArgs e) {
            UpdateMeasurementCompleteTable();
            View.OnCalStepCompleted(e.CurrentPort, e.CurrentMeasurementType);
        }

        #region App RF Callibration

        /// <summary>
        /// While recalling, the view keeps its own user cal status. When the user cal is on and a
        /// distance view exists, that view gets the cal's line type, and for waveguide also the
        /// cutoff frequency. A cal turned off shows a valid status of NA. The temperature suffix is
        /// always cleared and the labels refreshed.
        /// </summary>
        private void AppUserCalStatusEvent(object sender, EventArgs e) {
            if (!_inRecall) {
                View.UserCalStatus = (OnOffStatus) Convert.ToInt16(App.UserCalStatus);
                if (App.UserCal != null && App.UserCalStatus && _distanceView != null) {
                    _distanceView.DutLineType = App.UserCal.LineType;
                    if (App.UserCal.LineType == LineType.Waveguide) {
                        _distanceView.CutoffFrequency = TmUtilities.Format(View.PortParams.CutoffFreq, TerminatorType.None);
                    }
                }

                if (!App.UserCalStatus) {
                    View.CalValidStatus = CalValidStatus.NA;
                }
            }
            _tempOutOfRangeStr = string.Empty;
            UpdateDCLabel();
        }

        /// <summary>
        /// Success is handled like a recall: the existing-cal view is refreshed either directly or
        /// through the UserCalExist handler, then completion is reported. On failure the partial
        /// measurement table is shown and the view is told the cal was aborted.
        /// </summary>
        private void AppCalCompleteEvent(object sender, EventArgs e) {
            if (((OneParamEventArg<bool>) e).Arg1) {
                if (!View.UserCalExist) {
                    View.UserCalExist = true;
                } else {
                    UpdateExistingCalView();
                }

                View.OnCalCompleted();
            } else {
                UpdateMeasurementCompleteTable();
                View.OnCalAborted();
            }
        }

        /// <summary>
        /// Copies the cal description into a view panel, formatting numbers as text. CalMode comes
        /// from the current view rather than the source. When the source has no kit setups, the
        /// method returns after everything else is copied, and the target keeps its previous kit
        /// setups.
        /// </summary>
        private void UpdateExistingCalInfoView(IExistingRFCal target, IExistingRFCalInfo source) {
            if (source == null || target == null) {
                return;
            }

            target.Temperature = TmUtilities.Format(source.CalibratedTemperature, TerminatorType.TemperatureCelcuis);
            target.StartFreq = TmUtilities.Format(source.StartFrequency, TerminatorType.None);
            target.StopFreq = TmUtilities.Format(source.StopFrequency, TerminatorType.None);
            target.IFBW = TmUtilities.Format(source.IFBW, TerminatorType.None);
            target.NumOfPoints = source.CalPoints.ToString();
            target.SrcPower = source.SrcPower;
            target.FlexCal = (OnOffStatus) Convert.ToInt16(source.IsFlexCal);
            target.CalMethod = source.CalMethod;
            target.LineType = source.LineType;
            target.CalType = source.CalType.ToGuiCalType(source.IsScalar, source.PortSelection);
            target.ResponseType = source.ResponseType;
            target.CalMode = View.CalMode;
            target.Model = source.Model;
            target.SerialNumber = source.SerialNumber;
            target.CalibratedTerms.Clear();
            source.CalibratedTerms.ForEach(t => target.CalibratedTerms.Add(t));
            target.IsScalar = source.IsScalar;
            target.IncludeIsolation = source.IncludeIsolation;
            if (source.CalKitSetups == null) {
                return;
            }
            target.CalKitSetups.Clear();
            foreach (KeyValuePair<PortNumberEnum, CalKitConst.ConnectorId> portConnector in source.CalKitSetups) {
                target.CalKitSetups.Add(portConnector.Key, portConnector.Value);
            }
        }

        /// <summary>
        /// Splits each app coefficient's complex points into parallel real and imaginary lists.
        /// These are keyed by error term, and a repeated term would make Dictionary.Add throw. The
        /// existing cal is marked Ok before the overall valid status is recomputed from the app.
        /// </summary>
        private void UpdateExistingCalView() {
            if (App.UserCal != null) {
                UpdateExistingCalInfoView(View.ExistingCal, App.UserCal);
                var coll = new Dictionary<ErrorTerms, ZENDARO.VnaGui.View.IRFCalCoefficient>();
                var freqView = new List<double>(App.CoefficientsCollection.FrequencyList.Count());
                foreach (KeyValuePair<ErrorTerms, ZENDARO.VnaApp.RFCalibration.IRFCalCoefficient> kvp in App.CoefficientsCollection.Coefficients) {
                    var realList = new List<float>(kvp.Value.NumPoints);
                    var imagList = new List<float>(kvp.Value.NumPoints);
                    kvp.Value.DataValue.ForEach(c => {
                        realList.Add(c.Real);
                        imagList.Add(c.Imag);
                    });
                    ZENDARO.VnaGui.View.IRFCalCoefficient coeff = View.CreateRFCoeffErrorTerm(kvp.Value.TermId, realList, imagList);
                    coll.Add(kvp.Value.TermId, coeff);
                }

                App.CoefficientsCollection.FrequencyList.ForEach(freqView.Add);
                View.ExistingCal.CalCoefficients = View.CreateRFCoeffColl(freqView, coll, App.CoefficientsCollection.CalInfo.TimeStamp);
                View.ExistingCal.CalValidStatus = CalValidStatus.Ok;
                UpdateCalValidStatus(App.CalValidStatus, App.UserCalStatus);
            } else {
                View.OnClearUserCal();
            }
        }

        /// <summary>
        /// Only the timestamp of the factory coefficients is shown. No frequencies or error terms
        /// are passed to the view collection.
        /// </summary>
        private void UpdateReadyCalView() {
            if (App.FactoryCal != null) {
                UpdateExistingCalInfoView(View.ReadyCal, App.FactoryCal);
                View.ReadyCal.CalCoefficients = View.CreateRFCoeffColl(null, null, App.FactoryCalCoefficients.CalInfo.TimeStamp);
            } else {
                View.OnClearReadyCal();
            }
        }

        /// <summary>
        /// The valid status is NA whenever the user cal is off. Otherwise it is Ok or NotOk from
        /// isValid. For example, (false, true) gives NotOk and (true, false) gives NA.
        /// </summary>
        private void UpdateCalValidStatus(bool isValid, bool userCalOn) {
            View.CalValidStatus = (!userCalOn) ? CalValidStatus.NA : (isValid ? CalValidStatus.Ok : CalValidStatus.NotOk);
        }

        /// <summary>
        /// Rebuilds the app-side cal from the existing-cal view. The app coefficient collection is
        /// created from the same error terms and point count as the view collection, so the
        /// per-term lookups in UpdateExistingCalApp find every term. calStatus is passed straight
        /// to App.RecallCal. The flag set here is cleared by AppRFCalRecalledEvent.
        /// </summary>
        private void RecallCal(bool calStatus) {
            _inRecall = true;
            IExistingRFCalInfo calInfo = App.CreateRFCalInfoInstance();
            ZENDARO.VnaGui.View.IRFCalCoefficientCollection coefColl = View.ExistingCal.CalCoefficients;
            var terms = new List<ErrorTerms>(coefColl.Count);
            foreach (ZENDARO.VnaGui.View.IRFCalCoefficient c in coefColl) {
                terms.Add(c.ErrorTerm);
            }

            ZENDARO.VnaApp.RFCalibration.IRFCalCoefficientCollection coefficientsColl =
                App.CreateRFCalCoefficientCollectionInstance(terms, coefColl.Frequency.Count(), coefColl.TimeStamp, CalStatus.CalGood);
            UpdateExistingCalApp(calInfo, coefficientsColl);
            App.RecallCal(calInfo, coefficientsColl, calStatus);
        }

        /// <summary>
        /// Parses the view's text fields back into numbers with MSKParse, the inverse of
        /// UpdateExistingCalInfoView.
        /// </summary>
        private void UpdateExistingCalApp(IExistingRFCalInfo calInfo, ZENDARO.VnaApp.RFCalibration.IRFCalCoefficientCollection coefColl) {
            calInfo.CalibratedTemperature = (float)View.ExistingCal.Temperature.MSKParse(TerminatorType.TemperatureCelcuis);
            calInfo.StartFrequency = View.ExistingCal.StartFreq.MSKParse(TerminatorType.None);
            calInfo.StopFrequency = View.ExistingCal.StopFreq.MSKParse(TerminatorType.None);
            calInfo.IFBW = View.ExistingCal.IFBW.MSKParse(TerminatorType.None);
            calInfo.CalPoints = (int) View.ExistingCal.NumOfPoints.MSKParse(TerminatorType.UnitLessUnit);
            calInfo.SrcPower = View.ExistingCal.SrcPower;
            calInfo.IsFlexCal = Convert.ToBoolean((int) View.ExistingCal.FlexCal);
            calInfo.CalMethod = View.ExistingCal.CalMethod;
            bool isSwitchPath;
            calInfo.CalType = View.ExistingCal.CalType.ToAppCalType(out isSwitchPath);
            // Later overwritten from the view's stored IsScalar flag, so the stored flag wins over
            // the value derived from the cal type.
            calInfo.IsScalar = View.ExistingCal.CalType.IsScaler();
            calInfo.ResponseType = View.ExistingCal.ResponseType;
            calInfo.LineType = View.ExistingCal.LineType;
            calInfo.PortSelection = View.ExistingCal.CalType.ToPortNumber();
            // Both NA and Ok count as valid. Only NotOk marks the recalled cal invalid.
            calInfo.CalValidStatus = (View.CalValidStatus != CalValidStatus.NotOk);
            if (calInfo.CalibratedTerms != null) {
                calInfo.CalibratedTerms.Clear();
            } else {
                calInfo.CalibratedTerms = new List<SparamSXPEnum>(4);
            }
            View.ExistingCal.CalibratedTerms.ForEach(t => calInfo.CalibratedTerms.Add(t));
            calInfo.IsScalar = View.ExistingCal.IsScalar;
            calInfo.IncludeIsolation = View.ExistingCal.IncludeIsolation;
            calInfo.Model = View.ExistingCal.Model;
            calInfo.SerialNumber = View.ExistingCal.SerialNumber;
            if (calInfo.CalKitSetups != null) {
                calInfo.CalKitSetups.Clear();
            } else {
                calInfo.CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>();
            }
            foreach (KeyValuePair<PortNumberEnum, CalKitConst.ConnectorId> portConnector in View.ExistingCal.CalKitSetups) {
                calInfo.CalKitSetups.Add(portConnector.Key, portConnector.Value);
            }

            // For each error term, the real and imaginary sequences are paired by position into
            // the app buffer. The index restarts at 0 for every term.
            ZENDARO.VnaGui.View.IRFCalCoefficientCollection coefCollView = View.ExistingCal.CalCoefficients;
            foreach (ZENDARO.VnaGui.View.IRFCalCoefficient coeffView in coefCollView) {
                int i = 0;
                ZENDARO.VnaApp.RFCalibration.IRFCalCoefficient coef = coefColl[coeffView.ErrorTerm];
                foreach (float c in coeffView.Real) {
                    var cc = (float) c;
                    coef.DataValue[i] = new FloatComplex(cc, coeffView.Imag.ElementAt(i));
                    i += 1;
                }
            }

            {
                // Copies the view's frequencies into the app list by position. The list was sized
                // from the same frequency count in RecallCal.
                int k = 0;
                foreach (double coef in coefCollView.Frequency) {
                    var cc = (double) coef;
                    coefColl.FrequencyList[k] = cc;
                    k += 1;
                }
            }
        }

        private void ViewSetCalCompleteEvent(object sender, EventArgs e) {
            App.SetCalComplete();
            CommitDelegate();
        }

        private void UpdateMeasurementCompleteTable() {
            View.MeasurementsCompletedTable = App.MeasurementsCompletedTable;
        }

        /// <summary>
        /// Pushes cal state into the trace labels and then redraws them. Forced-off means a user
        /// cal exists but is off and invalid. For example, with a user cal present, status off and
        /// validity false, the label shows forced off. The response lists are rebuilt from each
        /// cal's calibrated terms, or set to null when that cal is absent.
        /// </summary>
        private void UpdateDCLabel() {
            if (TraceLabelManager == null) {
                return;
            }
            TraceLabelManager.UserCalOn = App.UserCalStatus;
            TraceLabelManager.UserCalForcedOff = (App.UserCal != null) && !App.UserCalStatus && !App.CalValidStatus;
            TraceLabelManager.ReadyCalOn = App.FactoryCalStatus;
            TraceLabelManager.ReadyCalExists = App.FactoryCal != null;
            TraceLabelManager.TempOutOfRangeStr = _tempOutOfRangeStr;
            if (App.UserCal != null) {
                var userCalibratedResponses = new List<ResponseEnum>(App.UserCal.CalibratedTerms.Count);
                App.UserCal.CalibratedTerms.ForEach(
                    s => userCalibratedResponses.Add(s.ToResponseType(App.UserCal.IsScalar)));
                TraceLabelManager.UserCalibratedResponses = userCalibratedResponses;
            } else {
                TraceLabelManager.UserCalibratedResponses = null;
            }
            if (App.FactoryCal != null) {
                var defaultCalibratedResponses = new List<ResponseEnum>(App.FactoryCal.CalibratedTerms.Count);
                App.FactoryCal.CalibratedTerms.ForEach(
                    s => defaultCalibratedResponses.Add(s.ToResponseType(App.FactoryCal.IsScalar)));
                TraceLabelManager.DefaultCalibratedResponses = defaultCalibratedResponses;
            } else {
                TraceLabelManager.DefaultCalibratedResponses = null;
            }
            TraceLabelManager.UpdateTraceLabels();
        }
        #endregion App RF Callibration

        #region SonicCalMethod

        /// <summary>
        /// Derives the sonic method from the current cal type and cal mode together.
        /// </summary>
        private void UpdateSonicCalMethod() {
            View.SonicCalMethod = GuiEnum.ToSonicCalMethod(View.CalType,View.CalMode);
        }

        /// <summary>
        /// Called again by the SonicCalMethod handler after it has set CalMode with the handler
        /// removed.
        /// </summary>
        internal void RegisterCalModeProperty() {
            Register(View.GetPropertyName(i => i.CalMode), (v, a) => {
                UpdateSonicCalMethod();
            });
        }

        #endregion SonicCalMethod

        #endregion Common

        /// <summary>
        /// Set by the user-kit info handlers, which dispose the previous instance first. Dispose
        /// releases the last one.
        /// </summary>
        internal UserCalKit UserCalKit {
            get;
            set;
        }
    }
}
