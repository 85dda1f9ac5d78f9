/*
 * Maps SCPI command strings to device actions for debug option bits, remote-mode tracking,
 * scripted test control, system status queries, presets, firmware load, the internal serial
 * number, the oven monitor screen and battery data. Each handler builds a command object
 * (CommandWithParam, CommandBasic or QueryCommand) whose delegates hold the device work, then
 * calls Run on the parsed message unit. Parameter handlers are keyed by the data type the parser
 * found, so a value of another type reaches no delegate. Setters share a local status that
 * validators set by reference; a delegate changes device state only while that status is still
 * None. The constructor subscribes to the remote handler's enter event, and the remote handlers
 * below keep the exit subscription attached to whichever view is current.
 */
namespace ZENDARO.SCPI.BaseCommands
{
    using System;
    using System.Collections.Generic;
    using ZENDARO.Common;
    using static ZENDARO.Common.SCPI.Applicable;
    using ZENDARO.Common.Utilities;
    using ZENDARO.CommonApp.SCPI.ExecutionControl;
    using ZENDARO.CommonApp.SCPI.Commands;
    using ZENDARO.CommonApp.SCPI.Parser;
    using ZENDARO.Configurable;
    using ZENDARO.Core.View;
    using ZENDARO.PublicInterfaces;
    using ZENDARO.SCPI.Handler.Aspects;
    using ZENDARO.SCPI.Handler.RemoteHandler;
    using ZENDARO.VnaGui.View;
    using OptionManager;
    using Terminator = ZENDARO.Common.Terminator;
    using ZENDARO.SCPI.Handler;
    using System.Globalization;

    public partial class cBaseDeviceFunctions
    {
        /// <summary>
        /// Clears one option bit given as a decimal number, and does nothing while debug mode is
        /// locked.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:OPTion:OFF")]
        public cParser.eStatus DebugOptionBitOff(cProgramMessageUnit messageUnit)
        {
            // Captured by the import delegate and passed by reference to Run, so a validation
            // failure inside the delegate becomes the command's result.
            var status = cParser.eStatus.None;
            return new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if (!ViewSystemControl.DebugModeLocked)
                                        {
                                            // Sets status to an error instead of throwing when the
                                            // data is not a valid integer, which is why the next
                                            // step checks status.
                                            var intValue = CommandValidator.CheckForInt(d, ref status);

                                            if (status == cParser.eStatus.None)
                                            {
                                            
                                                    var option =
                                                        OptionManager.OptionFactory.Instance().AvailableOptions;
                                                    // The integer is cast straight to a SystemOptionBit
                                                    // and used as the key into the available options.
                                                    var installedOption =
                                                        OptionManager.OptionFactory.Instance()
                                                                     .AvailableOptions[
                                                                         (OptionManager.SystemOptionBit)intValue];
                                                    // Four 64-bit words hold up to 256 option bits; the
                                                    // current set is copied in, the chosen bit is
                                                    // cleared, and the whole array is written back as
                                                    // the new option set.
                                                    var value = new ulong[4];

                                                    option.ToUInt64Array(value);
                                                    value.SetOff(installedOption);

                                                    ViewSystemConfig.Options = value;
                                            
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Runs when the current view leaves remote mode: it tells the remote handler to exit, then
        /// drops both subscriptions made on entry so that a later entry adds them once again rather
        /// than twice.
        /// </summary>
        private void ViewSystemControlExitedRemoteModeEvent(object sender, System.EventArgs e)
        {
            RemoteHandler.Instance().ExitRemote();
            ViewSystemControl.ExitedRemoteModeEvent -= ViewSystemControlExitedRemoteModeEvent;
            ViewController.GetController().ViewChangedEvent -= CBaseDeviceFunctionsViewChangedEvent;
        }

  

        // This method is necessary because when the view is reset (e.g., mode preset),
        // the old view (where you entered remote) is destoyed and the new view is
        // re-created by reloading the xml into a view.
        // The new view must be subscribed to in order to exit remote correctly

        private void CBaseDeviceFunctionsEnterRemoteState(object sender, Common.Events.OneParamEventArg<bool> e)
        {
            // Both subscriptions are added before Remote is called, so an exit raised while
            // switching into remote mode is still seen.
            ViewSystemControl.ExitedRemoteModeEvent += ViewSystemControlExitedRemoteModeEvent;
            ViewController.GetController().ViewChangedEvent += CBaseDeviceFunctionsViewChangedEvent;
            ViewSystemControl.Remote(true, e.Arg1);
        }

        /// <summary>
        /// Moves the exit-remote subscription from the view that was just replaced to the one that
        /// replaced it, so leaving remote is still detected after the view is rebuilt.
        /// </summary>
        private void CBaseDeviceFunctionsViewChangedEvent(object sender, System.EventArgs e)
        {
            var oldView = ViewController.GetController().LastView;
            var newView = ViewController.GetController().CurrentView;

            ((ISystemControl)oldView.SystemControl).ExitedRemoteModeEvent -= ViewSystemControlExitedRemoteModeEvent;
            ((ISystemControl)newView.SystemControl).ExitedRemoteModeEvent += ViewSystemControlExitedRemoteModeEvent;
        }

        /// <summary>
        /// Takes a quoted file name and starts the easy test tool with that script, but only if the
        /// name check leaves status at None.
        /// </summary>
        [cCommandString(":PROGram:ETT:LOADscript")]
        public cParser.eStatus PROGramETTLOADscript(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            return new CommandWithParam
            {
                ParameterHandlers = 
                    new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers =
                                new Dictionary<cProgramData.eType, TypeHandler>
                                {
                                    {
                                        cProgramData.eType.String, 
                                        new TypeHandler
                                        {
                                            ImportDelegate = d =>
                                                {
                                                    // CheckFileNameExists reports a bad name through
                                                    // status; the value it returns is the script passed
                                                    // to EnterEttMode.
                                                    var scriptToLoad = CheckFileNameExists(d.DataString, ref status);
                                                   
                                                    if (status == cParser.eStatus.None)
                                                    {
                                                        ViewSystemControl.EasyTestTool.EnterEttMode(scriptToLoad);
                                                    }
                                                }
                                        }
                                    }
                                }
                        }
                    }
            }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Takes no parameters and stops any running test tool script.
        /// </summary>
        [cCommandString(":PROGram:ETT:ABORtscript")]
        public cParser.eStatus PROGramETTABORtscript(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            return new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () => ViewSystemControl.EasyTestTool.AbortEttMode()
                }
            }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Takes no parameters and moves the test tool script on by one step.
        /// </summary>
        [cCommandString(":PROGram:ETT:NEXTstep")]
        public cParser.eStatus PROGramETTNEXTstep(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            return new CommandBasic
                {
                    ActionHandler = new ActionHandler
                    {
                        ExecuteDelegate = () => ViewSystemControl.EasyTestTool.MoveToNextStep()
                    }
                }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Query only; reports whether the test tool is in its script state, turned into an on/off
        /// form for the response.
        /// </summary>
        [cCommandString(":PROGram:ETT:STATe")]
        public cParser.eStatus PROGramETTSTATe(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
            {
                QueryDelegate =
                    () => (CommandHelper.ToQueryForm(CommandHelper.ToOnOffStatus(ViewSystemControl.EasyTestTool.InEttState)))
            }.Run(messageUnit);

        }

        /// <summary>
        /// Query that refreshes the system log first so the installed options text is current.
        /// </summary>
        [cCommandString(":SYSTem:OPTions")]
        public cParser.eStatus SYSTemOPTions(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
            {
                QueryDelegate = () =>
                {
                    ViewSystemControl.SystemLog.QuerySystemLog();
                    var optionInstalled = ViewSystemControl.SystemLog.OptionsInstalledProperty;

                    // An empty options string is answered as NONE, so the client never receives an
                    // empty reply.
                    if (optionInstalled == string.Empty)
                    {
                        optionInstalled = "NONE";
                    }

                    return (optionInstalled.ToCharArray());
                }
            }.Run(messageUnit);
        }

        /// <summary>
        /// Field service query for the board temperature.
        /// </summary>
        [cCommandString(":SYSTem:MBTemperature")]    
        [SCPIRule(Models.FieldService)]
        public cParser.eStatus SYSTemMBTemperature(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
            {
                QueryDelegate = () =>
                {
                    ViewSystemControl.SystemLog.QueryTemperatureInfo();
                 
                    // Only the first comma-separated field of the presentation string is returned;
                    // for a text such as 41.5,something the reply is 41.5.
                    string tempValue = ViewSystemControl.SystemLog.TemperatureProperty.ToPresentationString().Split(',')[0];

                    return (tempValue.ToCharArray());
                }
            }.Run(messageUnit);
        }
        
        /// <summary>
        /// Field service alias that answers exactly as MDLTemperature.
        /// </summary>
        [SCPIRule(Models.FieldService)]
        [cCommandString(":SYSTem:OPTEmperature")]
        public cParser.eStatus SYSTemOPTTemperature(cProgramMessageUnit messageUnit)
        {
            return SYSTemMDLTemperature(messageUnit);
        }
            

        [cCommandString(":SYSTem:MDLTemperature")]
        [SCPIRule(Models.FieldService)]
        public cParser.eStatus SYSTemMDLTemperature(cProgramMessageUnit messageUnit)
        {
            // Refreshes the option board temperature, then answers with N/A unchanged, or with the
            // value parsed against the Celsius terminator and turned back into text.
            return new QueryCommand
            {
                QueryDelegate = () =>
                    {
                        {
                            ViewSystemControl.SystemLog.QueryOptionBoardTemperature();
                            var value = ViewSystemControl.SystemLog.OptionBoardTemperature;
                            var tempValue = ViewSystemControl.SystemLog.OptionBoardTemperature;

                            if (value != "N/A")
                            {
                                tempValue = ViewSystemControl.SystemLog.OptionBoardTemperature.MSKParse(temperatureTerminator).ToString();
                            }
                            return (tempValue.ToCharArray());
                        }
                    }
            }.Run(messageUnit);
        }
        
              
        /// <summary>
        /// Field service command: setting stores a timeout with its time unit, and the query
        /// reports the stored value.
        /// </summary>
        [SCPIRule(Models.FieldService)]
        [cCommandString(":SYSTem:REMote:TIMeout")]
        public cParser.eStatus SYSTemREMoteTIMeout(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            return new CommandWithParam
            {

               QueryHandler = new QueryCommand
                {
                     QueryDelegate =  () =>
                    {
                        // The stored timeout is parsed in seconds, and the factor turns it into
                        // milliseconds.
                        const double MILLISEC_2_TERMINATOR = 1000;
                        // The two sides are equal only when the parsed value is 0 (0 equals 0
                        // times 1000), so a zero timeout is returned as 0 and any other value is
                        // multiplied, for example 2.5 becomes 2500.
                        if (ViewSystemControl.RemoteTimeOut.MSKParse(timeTerminator) ==
                              (ViewSystemControl.RemoteTimeOut.MSKParse(timeTerminator) * MILLISEC_2_TERMINATOR))
                        {           
                            return ((ViewSystemControl.RemoteTimeOut.MSKParse(timeTerminator)).ToString()).ToCharArray();
                        }
                        return (((ViewSystemControl.RemoteTimeOut.MSKParse(timeTerminator) * MILLISEC_2_TERMINATOR)).ToString()).ToCharArray();
                        
                    }
                },
                  ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // Gives back the unit string for the number's suffix and
                                        // sets status to CommandError for a suffix it does not
                                        // accept.
                                        var enumStatus = CheckForTimeTerminator(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                             // The raw number and its unit string are combined
                                             // into the view's text form, so 500 with the suffix
                                             // ms is stored as a millisecond value, not converted.
                                             ViewSystemControl.RemoteTimeOut = CommandHelper.ToViewString(d.DataString, enumStatus);  
                                        } 
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Presets the active application of the active channel and times the call with the shared
        /// stopwatch.
        /// </summary>
        [cCommandString(":SYSTem:PRESet")]
        public cParser.eStatus SYSTemPRESet(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        // Reset before Start clears the time left over from the previous preset,
                        // so only this call is measured.
                        _stopwatch.Reset();
                        _stopwatch.Start();
                        SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.Preset();
                        _stopwatch.Stop();
                        // A preset that takes longer than 8000 ms raises the heap pitch event on
                        // the system control.
                        if (_stopwatch.ElapsedMilliseconds > 8000)
                        {
                            ViewSystemControl.FireHeapPitchEvent();
                        }
                    }
                }
            }.Run(messageUnit);         
        
        }

        /// <summary>
        /// Field service command that asks the current system view's control to update the
        /// firmware.
        /// </summary>
        [cCommandString(":SYSTem:CODeload")]
        [SCPIRule(Models.FieldService)]
        public cParser.eStatus SYSTemCODeload(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        var viewSystemControl = (ISystemControl) SystemView.SystemControl;
                        viewSystemControl.UpdateFirmare();
                    }
               }
            }.Run(messageUnit);

        }

        /// <summary>
        /// Shares its handler with DEBugClearCounters, so both command strings behave the same.
        /// </summary>
        [cCommandString(":SYSTem:ERRor:CFCs")]
        public cParser.eStatus SystemErrorsClearCounters(cProgramMessageUnit messageUnit)
        {
            return DEBugClearCounters(messageUnit);
        }

        [cCommandString(":SYSTem:ERRor:COUNt")]
        public cParser.eStatus SystemErrorsCount(cProgramMessageUnit messageUnit)
        {
            // Refreshes the entry counts and answers with the count for the System event log only.
            return new QueryCommand
            {
                QueryDelegate = () =>
                {
                        ViewSystemControl.EventLogOperator.RefreshLogEntryCount();
                        var eventLog = ViewSystemControl.EventLogOperator.LogEntryCount[(GuiEnum.EventLogName)GuiEnum.EventLogName.System];

                        return (eventLog.ToString()).ToCharArray();
                }
            }.Run(messageUnit);
        }

        [cCommandString(":SYSTem:MEMory")]
        public cParser.eStatus SYSTemMEMory(cProgramMessageUnit messageUnit)
        {
            // Answers with two figures, available memory and then used memory, where used is total
            // minus available; with 256 total and 100 available the reply is 100, 156.
            return new QueryCommand
            {
                QueryDelegate = () =>
                    {
                         var memInfo = OpenNETCF.WindowsCE.MemoryManagement.AvailablePhysicalMemory + ", " + 
                                        (OpenNETCF.WindowsCE.MemoryManagement.TotalPhysicalMemory -
                                         OpenNETCF.WindowsCE.MemoryManagement.AvailablePhysicalMemory).ToString();
                        return (memInfo.ToCharArray());
                    }
               }.Run(messageUnit);
        }

        /// <summary>
        /// Command to request the internal SN setting.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:INTserial")]
        public cParser.eStatus SENSeBASeINTserial(cProgramMessageUnit messageUnit)
        {
            // Query returns the stored internal serial number; setting it is accepted only while
            // debug mode is unlocked.
            var status = cParser.eStatus.None;
            return new CommandWithParam
            {
                QueryHandler =  new QueryCommand
                {
                    QueryDelegate = () => ((ViewSystemConfig.InternalSerialNum).ToString()).ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if (!ViewSystemControl.DebugModeLocked)
                                        {
                                            // Parsed as an unsigned 64-bit number so large inputs
                                            // are caught here rather than overflowing; 2147483648
                                            // sets ExecutionError and is not stored, while
                                            // 2147483647 is kept.
                                            var val = CommandValidator.CheckForUInt64(d, ref status);
                                            if (status == cParser.eStatus.None && val > int.MaxValue)
                                                status = cParser.eStatus.ExecutionError;

                                            // The lock is checked a second time just before the
                                            // write.
                                            if (!ViewSystemControl.DebugModeLocked)
                                            {
                                                if (status == cParser.eStatus.None)
                                                {
                                                    // The value is parsed as UInt64 and stored as Int32;
                                                    // numbers above Int32.MaxValue were refused above.
                                                    ViewSystemConfig.InternalSerialNum = Convert.ToInt32((val).ToString(CultureInfo.InvariantCulture));
                                                }
                                            }
                                        }
                                        
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Maps the number's suffix to a prefix for the seconds unit; case is ignored, no suffix
        /// means milliseconds, and an unknown suffix sets CommandError while still returning a
        /// milliseconds string.
        /// </summary>
        private string CheckForTimeTerminator(cProgramData data, ref cParser.eStatus status)
        {
            var dataSuffix = data.DataSuffix.ToLower();
            var terminator = Terminator.TerminatorTypeString[(int) timeTerminator];
            Terminator.TerminatorPrefix terminatorPrefix;

            switch (dataSuffix)
            {
                case "ms":
                case "":
                    terminatorPrefix = Terminator.TerminatorPrefix.milli;
                    break;
                case "s":
                    terminatorPrefix = Terminator.TerminatorPrefix.none;
                    break;
                case "us":
                    terminatorPrefix = Terminator.TerminatorPrefix.micro;
                    break;
                default:
                    terminatorPrefix = Terminator.TerminatorPrefix.milli;
                    status = cParser.eStatus.CommandError;
                    break;
            }
            // The result is the prefix text followed by the unit text, looked up by enum index in
            // the terminator tables; the suffix US gives the micro prefix joined to the seconds
            // unit text.
            return Terminator.TerminatorPrefixString[(int) terminatorPrefix] + terminator;
        }

        private string _userSetDir = "INTernal/";
        private string _currentDirectory = @"\User\Internal\";
        /// <summary>
        /// Time unit used both to parse the stored remote timeout and to build the unit string for
        /// new values.
        /// </summary>
        private readonly Terminator.TerminatorType timeTerminator = Terminator.TerminatorType.Second;
        /// <summary>
        /// Unit used when parsing the option board temperature text.
        /// </summary>
        private readonly Terminator.TerminatorType temperatureTerminator = Terminator.TerminatorType.TemperatureCelcuis;
        /// <summary>
        /// Shared by every call to SYSTem:PRESet, which resets it before each use.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();
        private System.DateTime _refDate = new System.DateTime(1970, 1, 1);

        /// <summary>
        /// Chooses the battery text formatter by instrument model, so BATTeryinfo formats the same
        /// data differently on each model.
        /// </summary>
        public cBaseDeviceFunctions()
        {
          
            if (VnaConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                _batteryInfoFormatter = FormatSonicBatteryExtPowerInfo;
            }
            else
            {
                _batteryInfoFormatter = FormatKittyHawkBatteryExtPowerInfo;
            }

            // Subscribed once per instance; this is the entry point of the remote-mode event chain
            // above.
            RemoteHandler.Instance().EnterRemoteState +=
                CBaseDeviceFunctionsEnterRemoteState;
        }

        /// <summary>
        /// Field service command with two parameters, a user ID string and a numeric key code,
        /// handled in that order.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:OMONitor:SCReen")]
        [SCPIRule(Models.FieldService)]
        public cParser.eStatus SENSeBASeOMONitor(cProgramMessageUnit messageUnit)
        {
            // Both locals are captured by the delegates, so the user ID stored by the first
            // parameter is read by the second.
            var status = cParser.eStatus.None;
            string userid = string.Empty;
            return new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    // Capture the user ID
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.String,
                                new TypeHandler
                                {
                                    ImportDelegate= d =>
                                    {
                                        // Only stores the ID; the request is sent once the key
                                        // code arrives.
                                        userid = d.DataString;
                                        return;
                                    }
                                }
                            }
                        }
                    },

                    // Capture the keycode
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // When an earlier step has set an error status, the key
                                        // code is ignored and the screen is redrawn with zero
                                        // offset instead.
                                        if(status == cParser.eStatus.None)
                                        {
                                            // The decimal text is converted with Convert.ToInt32
                                            // and cast to the key code enum with no range check.
                                            var keyCode = (OvenMonitorKeyCode)System.Convert.ToInt32(d.DataString);
                                            // Process the request
                                            ViewSystemControl.OvenMonitor.OvenMonitorRequest(userid, keyCode);
                                            return;
                                        }

                                        // Return null string.
                                        // Reshow Screen with zero offset
                                        ViewSystemControl.OvenMonitor.OvenMonitorRequest();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }
        
        /// <summary>
        /// Field service query that refreshes battery and power status before formatting it.
        /// </summary>
        [SCPIRule(Models.FieldService)]
        [cCommandString("[:SENSe]:BASe:BATTeryinfo")]
        public cParser.eStatus SENSeBASeBATTeryinfo(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
            {
                    QueryDelegate =  () =>
                    {
                        ViewSystemControl.Debug.QueryPowerBatteryStatus();
                    
                        // When no formatter is set, the reply is an empty string rather than an
                        // error.
                        if (_batteryInfoFormatter != null)
                        {
                            // The formatter receives the battery list and whether external power
                            // is connected.
                            return (_batteryInfoFormatter(
                                ViewSystemControl.Debug.Batteries, 
                                ViewSystemControl.BatteryStatus.PowerConnected))
                                .ToCharArray();
                        }
                        return (string.Empty).ToCharArray();
                    }
                    
            }.Run(messageUnit);
        }

        /// <summary>
        /// Field service query that answers with the serial number of the first battery in the
        /// list.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:BATTery:SERialnumber")]
        [SCPIRule(Models.FieldService)]
        public cParser.eStatus SENSeBASeBATTerySERialnumber(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            try
            {
                // Built as a delegate but invoked at once, and its result goes straight to
                // QueryResponse without a query command object.
                Func<char[]> queryBatterySerialNumber = () =>
                {
                    ViewSystemControl.Debug.QueryPowerBatteryStatus();
                    return (ViewSystemControl.Debug.Batteries[0].BatterySerialNumber.ToString()).ToCharArray();
                };
                cExecutionControl.QueryResponse(queryBatterySerialNumber());
               
            }
            catch (System.Exception)
            {
                status = cParser.eStatus.DeviceSpecificError;
            }
            // Returns None on success, because the normal command Run path is not used here.
            return status;        
        }
    }
}
