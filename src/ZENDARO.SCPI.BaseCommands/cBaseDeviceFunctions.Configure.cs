/*
 * Implements SCPI handlers for instrument-level control and sensing: power-off or standby, factory
 * and master reset, fan speed and fan fault, the MAC address, and debug-only reads and writes of
 * the stored model number and option bits. Each handler builds a command object (CommandBasic,
 * QueryCommand or CommandWithParam) and passes the message unit to its Run method, which calls the
 * supplied query, action or per-parameter import delegates. Parameter handlers are keyed by
 * program data type, and a local status variable is captured by the delegates and also passed by
 * reference to validators and to Run, so all of them share one result. All hardware and
 * configuration access goes through ViewSystemControl and ViewSystemConfig, which are looked up
 * again from the view controller's current view on every access. Formatting helpers at the end
 * turn battery diagnostics and times into reply strings.
 */
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.SCPI.Handler.Aspects;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.SysServices;
using ZENDARO.Core.View;
using System.Globalization;
using ZENDARO.Configurable;
using OptionManager;
using ModelEnum = ZENDARO.Configurable.ModelEnum;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaGui.View;

namespace ZENDARO.SCPI.BaseCommands
{
    public partial class cBaseDeviceFunctions
    {
        #region CONFigure

        /// <summary>
        /// Takes one integer. A value of 0 only marks settings-save as complete with the power
        /// button as the shutdown source. Any other value powers the unit down. SCPIRule limits the
        /// command to the model flags OR-ed together below.
        /// </summary>
        [cCommandString(":CONFigure:BASe:POWeroff")]
        #region SCPI Rule Attribute
        [SCPIRule(
                 Models._N9357A_ |
                 Models._N9351A_ |
                 Models._N9355A_ |
                 Models._N937xC_ |
                 Models._N935xA_)]
        #endregion
        public cParser.eStatus CONFigureBASePOWeroff(cProgramMessageUnit messageUnit)
        {
            // Shared between CheckForInt inside the delegate and Run, so a validation failure set
            // in the delegate becomes the command's returned status.
            cParser.eStatus status = cParser.eStatus.None;

            var cmdBase = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {
                                        // CheckForInt reports bad input through status instead of
                                        // throwing; the branch below runs only while status is
                                        // still None. For example, "POW 0" reaches
                                        // SetSaveSettingComplete, and "POW 1" reaches Standby or
                                        // ShutDown.
                                        int param = CommandValidator.CheckForInt(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            if(param == 0)
                                            {
                                                ViewSystemControl.SetSaveSettingComplete(SSEnum.ShutDownSrc.PowerButton);
                                            }
                                            else
                                            {
                                                // Units in headless mode, as read by the registry
                                                // helper, go to standby instead of a full shutdown;
                                                // both calls are passed true.
                                                if(Common.RegistryHelper.IsHeadlessMode())
                                                {
                                                    ViewSystemControl.Standby(true);
                                                }
                                                else
                                                {
                                                    ViewSystemControl.ShutDown(true);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            };

            return cmdBase.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Built as CommandBasic with only an action delegate and no parameter handlers, so the
        /// command carries no data and simply triggers the factory reset when Run executes it.
        /// </summary>
        [cCommandString(":CONFigure:BASe:FACTorydefault")]
        public cParser.eStatus CONFigureBASeFACTorydefault(cProgramMessageUnit messageUnit)
        {

            var cmdBase = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        ViewSystemControl.FactoryReset();
                    }
                }
            };

            return cmdBase.Run(messageUnit);
        }

        /// <summary>
        /// Same shape as FACTorydefault, but the action calls MasterReset.
        /// </summary>
        [cCommandString(":CONFigure:BASe:MASTerreset")]
        public cParser.eStatus CONFigureBASeMASTerreset(cProgramMessageUnit messageUnit)
        {
            var cmdBase = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        ViewSystemControl.MasterReset();
                    }
                }
            };

            return cmdBase.Run(messageUnit);
        }

        /// <summary>
        /// Query-only. The reply is the fan control's Speed string, sent as a character array
        /// without any numeric conversion.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:FANTach")]
        #region SCPI Rule Attribute
        [SCPIRule(
                Models._N9357A_ |
                Models._N9351A_ |
                Models._N9355A_ |
                 Models._N937xC_ |
                Models._N935xA_)]
        #endregion
        public cParser.eStatus SENSeBASeFANTach(cProgramMessageUnit messageUnit)
        {
          var cmdBase = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    return ViewSystemControl.FanControl.Speed.ToCharArray();
                }
            };

            return cmdBase.Run(messageUnit);
        }

        [cCommandString("[:SENSe]:BASe:FANSpeed")]
        #region SCPI Rule Attribute
        [SCPIRule(
                Models._N9357A_ |
                 Models._N937xC_ |
                Models._N9351A_ |
                Models._N9355A_ |
                Models._N935xA_)]
        #endregion
        public cParser.eStatus SENSeBASeFANSpeed(cProgramMessageUnit messageUnit)
        {
            // Captured by the import delegate and passed to Run, although the set path below never
            // assigns it.
            cParser.eStatus status = cParser.eStatus.None;

            // Combines the two forms of the command: a query returns the same Speed string as
            // FANTach, and a decimal numeric parameter sets the fan speed.
            var cmdBase = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        return ViewSystemControl.FanControl.Speed.ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {
                                        // The raw DataString is converted with int.Parse and
                                        // handed straight to SetFanSpeed; unlike POWeroff, no
                                        // CommandValidator call is made, so status is not changed
                                        // here.
                                        ViewSystemControl.FanControl.SetFanSpeed(int.Parse(d.DataString));
                                    }

                                }
                            }
                        }
                    }
                }
            };

            return cmdBase.Run(messageUnit, ref status);
        }

        [cCommandString("[:SENSe]:BASe:FANFault")]
        #region SCPI Rule Attribute
        [SCPIRule(
                 Models._N9357A_ |
                Models._N9351A_ |
                Models._N9355A_ |
                 Models._N937xC_ |
                Models._N935xA_)]
        #endregion
        public cParser.eStatus SENSeBASeFANFault(cProgramMessageUnit messageUnit)
        {
            var cmd = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    // Convert.ToInt32 turns the fault flag into 1 or 0, and invariant formatting
                    // keeps the reply exactly "1" or "0" regardless of culture.
                    return Convert.ToInt32(ViewSystemControl.FanControl.IsFaulted).ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
            };

            return cmd.Run(messageUnit);
        }

        [cCommandString("[:SENSe]:BASe:MACaddress")]
        #region SCPI Rule Attribute
        [SCPIRule(
                 Models._N9357A_ |
                Models._N9351A_ |
                Models._N9355A_ |
                 Models._N937xC_ |
                Models._N935xA_)]
        #endregion
        public cParser.eStatus SENSeBASeMACaddress(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // The query returns the current MacAddress string. The set form accepts Character-type
            // data only, so other data types have no handler.
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        return ViewSystemControl.NetworkConnectivity.MacAddress.ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {
                                       // Every apostrophe is stripped from the received text
                                       // before it is assigned, so text sent with single quotes
                                       // around it is stored without them.
                                       ViewSystemControl.NetworkConnectivity.MacAddress = d.DataString.Replace("\'", "");
                                    }

                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }
        #endregion

        #region SENSe

        /// <summary>
        /// Returns the model number.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:MODel")]
        public cParser.eStatus SENSeBASeDEBugMODel(cProgramMessageUnit messageUnit)
        {
            // Captured by both the query delegate and the import delegate, so either one can turn
            // the returned status into an error.
            cParser.eStatus status = cParser.eStatus.None;

            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        // Re-reads the system configuration from EEPROM before each query, so the
                        // reply reflects the stored model and not an earlier in-memory value.
                        ViewSystemConfig.QuerySysConfigFromEEPROM();

                        string val = ViewSystemConfig.Model;
                        Int32 newModel = 0;
                        // If the stored model string is not a name in ModelEnum, status becomes
                        // ExecutionError and the reply is 0. Otherwise the reply is the enum
                        // member's integer value.
                        if(!EnumExtension.Contains<ModelEnum>(val))
                        {
                            status = cParser.eStatus.ExecutionError;
                        }
                        else
                        {
                            newModel = (Int32)ViewSystemConfig.Model.ToEnum<ModelEnum>();
                        }

                        // The integer is formatted with the current culture's ToString; a reply of
                        // 0 also appears together with the error status.
                        return newModel.ToString().ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {
                                        // While debug mode is locked, the value is ignored and
                                        // status stays None, so the command still reports success
                                        // without changing the model.
                                        if (!ViewSystemControl.DebugModeLocked)
                                        {
                                            
                                            // The suffix check runs first. ParseModelNum receives
                                            // the same status by reference, and its result is
                                            // assigned to Model only after the suffix check has
                                            // passed.
                                            CommandValidator.CheckForDataSuffix(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSystemConfig.Model = ParseModelNum(d, ref status);
                                            }                                            
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);        
           
        }

        /// <summary>
        /// Changes the options.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:OPTions")]
        public cParser.eStatus SENSeBASeDEBugOPTions(cProgramMessageUnit messageUnit)
        {
            // Captured by all four parameter delegates and by the query delegate, so it carries
            // one result across the whole command.
            cParser.eStatus status = cParser.eStatus.None;
            // Holds the four 64-bit option words. Each parameter delegate fills its own slot, and
            // this one array is later assigned to Options as a whole.
            ulong[] optionArray = new ulong[4];

            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                       string optionStr = string.Empty;
                       // As with the model query, EEPROM is read first so the reply shows the
                       // stored option words.
                       ViewSystemConfig.QuerySysConfigFromEEPROM();
                       ViewSystemConfig.Options.ToList().ForEach(h => 
                       {
                           // The "D16" format zero-pads each word to 16 digits, so 5 becomes
                           // 0000000000000005. Words are joined by commas, and an empty Options
                           // gives an empty reply.
                           optionStr += h.ToString("D16") + ",";
                       });
                       if (optionStr.EndsWith(","))
                       {
                           // Drops only the single trailing comma that the loop adds after the
                           // last word.
                           optionStr = optionStr.Remove(optionStr.Length - 1, 1);
                       }
                       return optionStr.ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {

                                       // The first parameter goes to slot 0, the second to slot 1,
                                       // and so on. A value that fails the UInt64 check sets
                                       // status and leaves its slot at 0 from allocation.
                                       ulong value = CommandValidator.CheckForUInt64(d, ref status);
                                       if(status == cParser.eStatus.None)
                                       {
                                           optionArray[0] = value;
                                       }
                                    }
                                }
                            }
                        }
                    },
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {

                                       ulong value = CommandValidator.CheckForUInt64(d, ref status);
                                       if(status == cParser.eStatus.None)
                                       {
                                           optionArray[1] = value;
                                       }
                                    }
                                }
                            }
                        }
                    },
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {

                                       ulong value = CommandValidator.CheckForUInt64(d, ref status);
                                       if(status == cParser.eStatus.None)
                                       {
                                           optionArray[2] = value;
                                       }
                                    }
                                }
                            }
                        }
                    },
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {

                                       // The fourth parameter fills slot 3, and this delegate is
                                       // also the only place that stores the array.
                                       ulong value = CommandValidator.CheckForUInt64(d, ref status);
                                       if(status == cParser.eStatus.None)
                                       {
                                           optionArray[3] = value;
                                       }

                                       // The array is stored only when debug mode is unlocked.
                                       // Because this happens in the last delegate, a command that
                                       // never reaches a fourth parameter does not change Options.
                                       // This store does not check status.
                                       if (!ViewSystemControl.DebugModeLocked)
                                       {
                                           ViewSystemConfig.Options = optionArray;
                                       }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);            
        }

        /// <summary>
        /// Takes one Character argument: either CLEARALL, or an option number to switch off. Only
        /// the set form exists, and nothing happens while debug mode is locked.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:OPTion:OFF")]
        public cParser.eStatus DebugOptionOff(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var cmdBase = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) => {
                                        //Disable options for debug
                                        if (!ViewSystemControl.DebugModeLocked)
                                        {
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Starts from the currently available options
                                                // converted into four words, so turning one option
                                                // off keeps all the others as they were.
                                                var ao = OptionFactory.Instance().AvailableOptions;
                                                var optionArray = new[] {0UL, 0UL, 0UL, 0UL};
                                                ao.ToUInt64Array(optionArray);

                                                // The comparison is made after ToUpper, so
                                                // "clearall" and "ClearAll" also clear every bit
                                                // before storing.
                                                if(d.DataString.ToUpper() == "CLEARALL")
                                                {
                                                    optionArray.ClearAll();
                                                    ViewSystemConfig.Options = optionArray;
                                                }
                                                else
                                                {
                                                    IOption option = null;
                                                    // Status is preset to ExecutionError and returns to
                                                    // None only when an available option's OptionNumber
                                                    // equals the received text. An unknown number
                                                    // therefore returns an error and stores nothing.
                                                    status = cParser.eStatus.ExecutionError;
                                                    
                                                    foreach (var o in ao)
                                                    {
                                                        if (o.OptionNumber.Equals(d.DataString))
                                                        {
                                                            option = o;
                                                            status = cParser.eStatus.None;
                                                            // Stops at the first match, so if two available
                                                            // options shared an OptionNumber, only the first
                                                            // would be switched off.
                                                            break;
                                                        }
                                                    }

                                                    if (status == cParser.eStatus.None)
                                                    {
                                                        // Clears that option's bit in the words built from
                                                        // the available options, then writes the whole array
                                                        // back.
                                                        optionArray.SetOff(option);
                                                        ViewSystemConfig.Options = optionArray;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            return cmdBase.Run(messageUnit, ref status);

        }

        #endregion
        #region Formatters
        /// <summary>
        /// Builds label,value pairs from the first list entry only, in the fixed order Temp, Volt,
        /// Curr, Rel, Abs, T2MT, Cycl, Max Error and the three capacities, then battery status. An
        /// empty list would make the index throw.
        /// </summary>
        string FormatKittyHawkBatteryExtPowerInfo(List<IBatteryDiagnostics> batteryInfo, bool powerConnected)
        {
            return "Temp," + batteryInfo[0].Temperature + ",Volt," + batteryInfo[0].Voltage + ",Curr," + batteryInfo[0].Current + ",Rel," + batteryInfo[0].RelativeCharge + ",Abs," + batteryInfo[0].AbsoluteCharge + ",T2MT," + batteryInfo[0].TimeToEmpty + ",Cycl," + batteryInfo[0].CycleCount + ",Max Error," + batteryInfo[0].MaxErrors + ",Remaining Capacity," + 
                    batteryInfo[0].RemainingCapacity + ",Full Charge Capacity," + batteryInfo[0].FullChargeCapacity + ",Design Capacity," + batteryInfo[0].DesignCapacity + ",Battery Status(CAL)," + batteryInfo[0].BatteryStatus;
        }

        /// <summary>
        /// A bracketed header naming nine fields comes first. Then the power flag is written as 0
        /// or 1, followed by FormatBatteryInfo for entries 0 and 1, so the list must contain at
        /// least two batteries.
        /// </summary>
        string FormatSonicBatteryExtPowerInfo(List<IBatteryDiagnostics> batteryInfo, bool powerConnected)
        {
            return "<IsPowerConnected,Battery1IsInstalled,Battery1IsFault,Battery1IsCharging,Battery1ChargeLevel,Battery2IsInstalled,Battery2IsFault,Battery2IsCharging,Battery2ChargeLevel>" + Convert.ToInt16(powerConnected) + ","
                + FormatBatteryInfo(batteryInfo[0]) + "," + FormatBatteryInfo(batteryInfo[1]);
        }

        /// <summary>
        /// Writes four comma-separated values, each passed through Convert.ToInt16, so the booleans
        /// become 1 or 0. For example, an installed, healthy battery that is charging with a
        /// capacity of 85 gives "1,0,1,85".
        /// </summary>
        string FormatBatteryInfo(IBatteryDiagnostics battery)
        {
            return Convert.ToInt16(battery.IsInstalled) + "," + Convert.ToInt16(battery.IsFault) + "," + Convert.ToInt16(battery.IsCharging) + "," +
                Convert.ToInt16(battery.RemainingCapacity);                
        }

        /// <summary>
        /// Gives the whole seconds from _refDate to the given time, rounded up, so 10.2 seconds
        /// becomes "11". Times before _refDate give zero or a negative number.
        /// </summary>
        string FormatTime(DateTime time)
        {
            return Math.Ceiling(time.Subtract(_refDate).TotalSeconds).ToString();
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Not cached: each access walks ViewSystemControl, then Debug, then SystemConfig, so
        /// handlers always use the configuration of the current view.
        /// </summary>
        private ISystemConfig ViewSystemConfig
        {
            get
            {
                return ViewSystemControl.Debug.SystemConfig;
            }
        }

        
        /// <summary>
        /// Uses an as-cast, so if the current view's SystemControl does not implement
        /// ISystemControl, this returns null and the handlers that use it would fail.
        /// </summary>
        private ISystemControl ViewSystemControl
        {
            get
            {
                return SystemView.SystemControl as ISystemControl;
            }
        }

        /// <summary>
        /// Asks the view controller for its current view on every access, so commands follow a view
        /// change without needing any rebinding.
        /// </summary>
        private ISystemView SystemView
        {
            get
            {
                return ViewController.GetController().CurrentView;
            }
        }
        #endregion
    }
}
