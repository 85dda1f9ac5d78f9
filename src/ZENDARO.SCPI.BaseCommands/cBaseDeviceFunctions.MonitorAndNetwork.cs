/*
 * SCPI command handlers that switch debug monitoring and its categories, reset the monitor log
 * file, read and change the network addressing, and turn on a device option. Each method builds a
 * command object whose query, action or import delegates read or write shared static state in
 * DebugOutput, ViewSystemControl.NetworkConnectivity, ViewSystemConfig and the option factory,
 * then calls Run on the incoming message unit. For each parameter position, the import delegate is
 * picked by the data type of the value. A local status variable is captured by the delegates and
 * also passed to Run by reference, so an error set inside a delegate becomes the method's result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;
using OptionManager;
using IPAddressType = ZENDARO.VnaGui.View.GuiEnum.IPAddressType;
using ShutDownSrc = ZENDARO.SysServices.SSEnum.ShutDownSrc;

namespace ZENDARO.SCPI.BaseCommands
{
    public partial class cBaseDeviceFunctions
    {
        #region SENS:DEBug:MONitoring:BASe

        /// <summary>
        /// By SCPI convention the bracketed [:SENSe] node is optional, so headers with and without
        /// it reach this method. The query form reports the global monitoring flag as 1 or 0. The
        /// set form accepts either a character value such as ON/OFF or a number.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:DEBug:MONitor")]
        public cParser.eStatus SENSeBASeDebugMonintor(cProgramMessageUnit messageUnit)
        {
            // The lambdas below capture this local, so a failure that CheckForOnOff writes into it
            // is the same variable Run later receives by reference and reports.
            cParser.eStatus cmdStatus = cParser.eStatus.None;

            CommandWithParam cmd;
            cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => DebugOutput.Monitoring ? "1".ToCharArray() : "0".ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The character and numeric entries do the same work, so both ON/OFF and
                        // 1/0 go through CheckForOnOff. A parameter of any other data type has no
                        // entry in this dictionary.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {                                        
                                        var debugMon = CommandValidator.CheckForOnOff(d, ref cmdStatus);
                                        // The flag is written only while the status is still None
                                        // after the check, so a rejected value leaves monitoring
                                        // as it was.
                                        if(cmdStatus == cParser.eStatus.None)
                                        {
                                            DebugOutput.Monitoring = debugMon;
                                        }
                                    }
                                }
                            },
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {                                        
                                        var debugMon = CommandValidator.CheckForOnOff(d, ref cmdStatus);
                                        if(cmdStatus == cParser.eStatus.None)
                                        {
                                            DebugOutput.Monitoring = debugMon;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Run gets the same captured status, so an error set inside an import delegate becomes
            // the return value of this method.
            return cmd.Run(messageUnit, ref cmdStatus);
        }
        #endregion

        #region [:SENSe]:DEBug:CLEAr

        /// <summary>
        /// Action-only command that takes no parameters and has no query form.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:DEBug:CLEAr")]
        public cParser.eStatus SENSeBASeDebugClear(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var cmd = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () =>
                    {
                        // When the log file does not exist nothing happens: no file is created and
                        // DebugOutput.Sw keeps its current value.
                        if(File.Exists(@"\User\SystemMonitor.txt"))
                        {
                            File.Delete(@"\User\SystemMonitor.txt");
                            // Deleting the file first and then opening a new StreamWriter on the
                            // same path starts the log empty. The new writer replaces
                            // DebugOutput.Sw, so later debug output is written to the new file.
                            DebugOutput.Sw = new StreamWriter(@"\User\SystemMonitor.txt");
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }
        #endregion

        #region SENS:DEBug:MONitor:CATegory

        /// <summary>
        /// Takes two parameters in order: a category number, then an ON/OFF switch for that
        /// category.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:DEBug:MONitor:CATegory")]
        public cParser.eStatus SENSeBASeDebugCategory(cProgramMessageUnit messageUnit)
        {
            // This stays Undefined if the first parameter is rejected. The second handler reads
            // this local, so the command depends on the category handler running before the switch
            // handler.
            var category = CategoryEnum.Undefined;
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                        {
                                            // Convert.ToInt16 parses the text. Values 0 through 7
                                            // are cast straight to CategoryEnum, so "3" becomes
                                            // (CategoryEnum)3. A value such as 8 or -1 sets
                                            // ExecutionError and leaves category at Undefined.
                                            var cat = Convert.ToInt16(d.DataString);
                                            if(cat <= 7 && cat >= 0)
                                            {
                                                category = (CategoryEnum)cat;
                                            }
                                            else
                                            {
                                                status = cParser.eStatus.ExecutionError;
                                            }
                                        }
                                }
                            },
						}
                    },
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {
                                        var on = CommandValidator.CheckForOnOff(d, ref status);

                                        // The dictionary changes only while the status is None at
                                        // this point, so an ON/OFF value that the check rejects
                                        // alters no category.
                                        if(status == cParser.eStatus.None)
                                        {
                                            // A key is added only when it is absent, so a repeated
                                            // ON keeps the Stopwatch already running for that
                                            // category instead of restarting it. Each Stopwatch
                                            // starts at the moment its category is enabled.
                                            if(on && !DebugOutput.ActiveCategories.ContainsKey(category))
                                            {
                                                DebugOutput.ActiveCategories.Add(category, Stopwatch.StartNew());
                                            }

                                            // OFF removes the entry together with its Stopwatch.
                                            // OFF for a category that is not active changes
                                            // nothing and is not an error.
                                            if(!on && DebugOutput.ActiveCategories.ContainsKey(category))
                                            {
                                                DebugOutput.ActiveCategories.Remove(category);
                                            }
                                        }
                                            
                                    }
                                }
                            },
                            {cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {
                                        // Same logic as the character entry, so a numeric 1 or 0
                                        // acts like ON or OFF.
                                        var on = CommandValidator.CheckForOnOff(d, ref status);

                                        if(status == cParser.eStatus.None)
                                        {
                                            if(on && !DebugOutput.ActiveCategories.ContainsKey(category))
                                            {
                                                DebugOutput.ActiveCategories.Add(category, Stopwatch.StartNew());
                                            }

                                            if(!on && DebugOutput.ActiveCategories.ContainsKey(category))
                                            {
                                                DebugOutput.ActiveCategories.Remove(category);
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
        #endregion

        #region SENS:BASe:NET:IPAddress?
        /// <summary>
        /// Query-only. The reply is the current address packed into one decimal integer rather than
        /// dotted text.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:IPaddress")]
        public cParser.eStatus SENSeBASeIPaddress(cProgramMessageUnit messageUnit)
        {
            var cmd = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // The interface data is refreshed before it is read, so the reply reflects the
                    // address at the moment of the query.
                    ViewSystemControl.NetworkConnectivity.UpdateNetworkInterface();
                    string ip = ViewSystemControl.NetworkConnectivity.CurrentIPAddress;
                    //convert ip to number string
                    string[] ipArray = ip.Split(new[] { '.' });
                    string hex = string.Empty;
                    // Each dotted part is written as at least two uppercase hex digits, and the
                    // parts are concatenated in order. For the octets 10, 0, 0 and 1 the loop
                    // builds "0A000001".
                    foreach (var ipPart in ipArray)
                    {
                        hex = hex + Convert.ToInt64(ipPart).ToString("X2");
                    }

                    // The concatenated hex is read in base 16, which gives the four octets as one
                    // big-endian number. "0A000001" becomes 167772161, that is 10 × 2^24 + 1.
                    // Int64 holds any four-octet value, up to "FFFFFFFF", without a sign problem.
                    long ipLong = Convert.ToInt64(hex, 16);
                    return ipLong.ToString().ToCharArray();
                }
            };

            return cmd.Run(messageUnit);
        }

        #endregion

        #region :SENS:BAS:NET:MANual:IP

        /// <summary>
        /// The query returns the stored static address text. The set form takes a quoted string
        /// parameter.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:NET:MANual:IP")]
        [SCPIRuleAttribute(Models.Demo)]
        public cParser.eStatus SENSeBASeNETMANualIP(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => ViewSystemControl.NetworkConnectivity.StaticIPAddress.ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                            {
                                                try
                                                {
                                                    // IPAddress.Parse is used only to validate the text.
                                                    // Its result is discarded, and the caller's text is
                                                    // stored exactly as given.
                                                    IPAddress.Parse(d.DataString);
                                                    ViewSystemControl.NetworkConnectivity.StaticIPAddress = d.DataString;
                                                    // The value is applied right after it is stored, so
                                                    // each of the IP, subnet and gateway commands makes
                                                    // its own ApplyNetworkSetting call.
                                                    ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
                                                }
                                                catch (FormatException)
                                                {
                                                    // Only a FormatException becomes an execution error.
                                                    // Because the parse comes before the assignment, a
                                                    // rejected text leaves the stored address unchanged
                                                    // and nothing is applied.
                                                    status = cParser.eStatus.ExecutionError;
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
        #endregion

        #region :SENS:BAS:NET:MANual:SUBnet

        /// <summary>
        /// Same pattern as the manual IP command, for the subnet mask: the text is checked for
        /// address syntax, stored as given, then applied.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:NET:MANual:SUBnet")]
        [SCPIRuleAttribute(Models.Demo)]
        public cParser.eStatus SENSeBASeNETMANualSUBnet(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => ViewSystemControl.NetworkConnectivity.StaticSubnetMask.ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String,

                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {
                                        try
                                        {
                                            IPAddress.Parse(d.DataString);
                                            ViewSystemControl.NetworkConnectivity.StaticSubnetMask = d.DataString;
                                            ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
                                        }
                                        catch (FormatException)
                                        {
                                            // On a parse failure the previous mask stays in place
                                            // and no apply happens.
                                            status = cParser.eStatus.ExecutionError;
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

        #endregion

        #region :SENS:BAS:NET:MANual:GATEway

        /// <summary>
        /// Same pattern as the IP and subnet commands, for the gateway address.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:NET:MANual:GATEway")]
        [SCPIRuleAttribute(Models.Demo)]
        public cParser.eStatus SENSeBASeNETMANualGATEway(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => ViewSystemControl.NetworkConnectivity.StaticGateway.ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {
                                        try
                                        {
                                            IPAddress.Parse(d.DataString);
                                            ViewSystemControl.NetworkConnectivity.StaticGateway = d.DataString;
                                            ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
                                        }
                                        catch (FormatException)
                                        {
                                            // On a parse failure the previous gateway stays in
                                            // place and no apply happens.
                                            status = cParser.eStatus.ExecutionError;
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

        #endregion

        #region :SENS:BAS:NET:MODE:MAN:RES

        /// <summary>
        /// Parameterless action that switches to static addressing and then signals completion with
        /// the exit-application source.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:NET:MODE:MANual:RESTart")]
        [SCPIRuleAttribute(Models.Demo)]
        public cParser.eStatus SENSeBASeNETMODEMANualRESTart(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () =>
                        {
                            // The mode is set to Static whatever it was before, and this happens
                            // before the settings are applied.
                            ViewSystemControl.NetworkConnectivity.IPAddressType = IPAddressType.Static;
                            ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
                            // The handler thread is blocked for 500 ms. The order is set the mode,
                            // apply, wait, then call SetSaveSettingComplete with ExitApplication
                            // as the shutdown source.
                            Thread.Sleep(500);
                            ViewSystemControl.SetSaveSettingComplete(ShutDownSrc.ExitApplication);
                        }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }
        #endregion

        #region :SENS:BAS:NET:MODE

        /// <summary>
        /// The query reports MAN for static addressing and DHCP for every other address type. The
        /// set form accepts MAN, MANUAL or DHCP.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:NET:MODE")]
        [SCPIRuleAttribute(Models.Demo)]
        public cParser.eStatus SENSeBASeNETMODE(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        IPAddressType dataType = ViewSystemControl.NetworkConnectivity.IPAddressType;
                        switch (dataType)
                        {
                            case IPAddressType.Static:
                            {
                                return "MAN".ToCharArray();
                            }
                            default:
                            {
                                return "DHCP".ToCharArray();
                            }
                        }
                    }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                        {
                                            // Upper-casing with the invariant culture makes the
                                            // match independent of the caller's letter case and of
                                            // the system locale, so "manual" reaches the MANUAL
                                            // case.
                                            var op = d.DataString.ToUpper(CultureInfo.InvariantCulture);
                                            switch (op)
                                            {
                                                case "MAN":
                                                case "MANUAL":
                                                {
                                                    ViewSystemControl.NetworkConnectivity.IPAddressType = IPAddressType.Static;
                                                    break;
                                                }
                                                case "DHCP":
                                                {
                                                    ViewSystemControl.NetworkConnectivity.IPAddressType = IPAddressType.Dynamic;
                                                    break;
                                                }
                                                default:
                                                {
                                                    // Any other word is an execution error and leaves
                                                    // IPAddressType unchanged.
                                                    status = cParser.eStatus.ExecutionError;
                                                    break;
                                                }
                                            }

                                            // The setting is applied only on success, so a
                                            // rejected word causes no network change. A valid word
                                            // always applies again, even when the mode was already
                                            // the same.
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
                                            }
                                        }
                                }
                            },
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }
        #endregion

        #region Device functionality with no GUI controls

        #region :SENS:BAS:OPT:ON
        /// <summary>
        /// Switches on one option, given by its number as a string parameter. There is no query
        /// form.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:BASe:OPTion:ON")]
        public cParser.eStatus SENSeBASeOPTionON(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var cmd = new CommandWithParam()
            {
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = d =>
                                    {
                                        // When debug mode is locked, the handler does nothing and
                                        // leaves the status at None, so the command returns
                                        // without reporting an error.
                                        if (!ViewSystemControl.DebugModeLocked && status == cParser.eStatus.None)
                                        {
                                            IAvailableOptions options = OptionFactory.Instance().AvailableOptions;

                                            IOption optionToActive = null;

                                            // Four 64-bit words hold the option set. ToUInt64Array
                                            // fills them from the available options before the
                                            // requested option is switched on.
                                            ulong[] activeOptions = new ulong[4];

                                            // The status is preset to ExecutionError and cleared
                                            // only by a match below, so an option number that
                                            // matches nothing ends as an error.
                                            status = cParser.eStatus.ExecutionError;

                                            options.ToUInt64Array(activeOptions);

                                            foreach (var item in options)
                                            {
                                                // The first option whose OptionNumber equals the
                                                // parameter text is taken, and the loop stops there.
                                                if (item.OptionNumber.Equals(d.DataString))
                                                {
                                                    optionToActive = item;
                                                    status = cParser.eStatus.None;
                                                    break;
                                                }
                                            }

                                            if(status == cParser.eStatus.None)
                                            {
                                                // This is reached only after a match, so
                                                // optionToActive is set. The updated array then
                                                // replaces ViewSystemConfig.Options as a whole.
                                                activeOptions.SetOn(optionToActive);
                                                ViewSystemConfig.Options = activeOptions;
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
        #endregion

        #endregion
    }
}
