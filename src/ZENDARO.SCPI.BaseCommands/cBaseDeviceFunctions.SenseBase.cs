/*
 * Implements the SCPI commands under [:SENSe]:BASe: serial numbers, remote mode, the debug-mode
 * lock, display and audio settings, system time, screenshot colour scheme and hardware self-tests.
 * Most methods build a CommandWithParam whose optional query delegate formats a reply as a char
 * array and whose per-type import delegates apply a setting. The two self-tests instead use a
 * CommandBasic with a single action. Each method keeps a local status that its delegates capture
 * and update, and passes that same variable by ref to Run. The DebugModeLocked flag, which
 * LOCKmodel sets, decides whether the two serial-number setters take effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.SCPI.Handler;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.SCPI.Handler.RemoteHandler;
using ZENDARO.VnaGui.View;

namespace ZENDARO.SCPI.BaseCommands
{
  public partial class cBaseDeviceFunctions
    {
        /// <summary>
        /// Queries or sets the main serial number; a write is accepted only as a decimal numeric
        /// parameter and only while DebugModeLocked is false.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:EXTserial")]
        public cParser.eStatus SENSeBASeEXTserial(cProgramMessageUnit messageUnit)
        {
            // The delegates below capture this variable, and it is passed by ref to Run, so a
            // validation error raised inside a delegate reaches Run's result.
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewSystemConfig.SerialNum.ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        // Only DecimalNumeric data has a handler, so the serial number can be
                        // given only as a number, not as character data.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) =>
                                {
                                    // A locked write returns without touching status, so it is
                                    // dropped silently rather than reported as an error.
                                    if (ViewSystemControl.DebugModeLocked)
                                        return;
                                    // CheckForUInt64 reports a bad value through status, and the
                                    // value is used below only while status is still None.
                                    var serialNum = CommandValidator.CheckForUInt64(d, ref status);
                                    // The parsed value is 64-bit but the stored serial is an int,
                                    // so anything above int.MaxValue becomes an ExecutionError:
                                    // 2147483647 is accepted, 2147483648 is rejected.
                                    if (status == cParser.eStatus.None && serialNum > int.MaxValue)
                                        status = cParser.eStatus.ExecutionError;
                                    // The value is stored only if the device is unlocked and
                                    // parsing and the range check both passed; it goes through an
                                    // invariant-culture string into Convert.ToInt32.
                                    if (!ViewSystemControl.DebugModeLocked && status == cParser.eStatus.None)
                                        ViewSystemConfig.SerialNum = Convert.ToInt32(serialNum.ToString(CultureInfo.InvariantCulture));
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Same scheme as EXTserial, applied to OptionBoardSerialNum, including the lock gate and
        /// the int.MaxValue limit.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:OPTserial")]
        public cParser.eStatus SENSeBASeOPTserial(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        // The configuration is reloaded with QuerySysConfigFromEEPROM before
                        // OptionBoardSerialNum is read, so each query reads the value after that
                        // refresh.
                        ViewSystemConfig.QuerySysConfigFromEEPROM();
                        return ViewSystemConfig.OptionBoardSerialNum.ToString().ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) =>
                                {
                                    if (ViewSystemControl.DebugModeLocked)
                                        return;
                                    // As in EXTserial, a value such as 5000000000 parses as UInt64
                                    // but fails the int.MaxValue check, and nothing is stored.
                                    var serialNum = CommandValidator.CheckForUInt64(d, ref status);
                                    if (status == cParser.eStatus.None && serialNum > int.MaxValue)
                                        status = cParser.eStatus.ExecutionError;
                                    if (!ViewSystemControl.DebugModeLocked && status == cParser.eStatus.None)
                                        ViewSystemConfig.OptionBoardSerialNum = Convert.ToInt32(serialNum.ToString(CultureInfo.InvariantCulture));
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Set-only command with no query handler; the decimal parameter is matched as exact text,
        /// not as a number.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:REMote")]
        public cParser.eStatus SENSeBASeREMote(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers=new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) =>
                                {
                                    // "1" calls EnterRemote(true); "2" calls Remote(true, false);
                                    // any other text, such as "0", or "1.0" and "01" because
                                    // matching is textual, calls Remote(false, false).
                                    if (d.DataString == "1")
                                        RemoteHandler.Instance().EnterRemote(d.DataString == "1");
                                    else
                                        ViewSystemControl.Remote(d.DataString == "1"||d.DataString == "2", d.DataString == "1");
                                }
                            }}
                        }
                    }
                }
            };
            // No handler here sets status, so this command can fail only through checks that Run
            // itself makes.
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Takes two parameters in order: a numeric password, then ON/OFF, which is written to
        /// DebugModeLocked only if the password matched.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:LOCKmodel")]
        public cParser.eStatus SENSeBASeLOCKmodel(cProgramMessageUnit messageUnit)
        {
            // Carries the result of the first parameter's handler into the second one; it is
            // created fresh on each call, so a match never carries over to a later command.
            var lockEnabled = false;
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers=new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) =>
                                {
                                    // Compared as raw text with Equals, so a numerically equal
                                    // value written differently, for example with leading zeros,
                                    // does not match UnlockPassword.
                                    if (d.DataString.Equals(UnlockPassword))
                                        lockEnabled = true;
                                }
                            }}
                        }
                    },
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.Character,new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    // With a wrong password the second parameter is not even
                                    // validated, so status stays None and the command reports no
                                    // error.
                                    if(lockEnabled)
                                        ViewSystemControl.DebugModeLocked = CommandValidator.CheckForOnOff(d, ref status);
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }
        /// <summary>
        /// Handled entirely by SYSTemMBTemperature, so this path has the same reply and status
        /// behaviour as that command.
        /// </summary>
        [SCPIRule(Models.ABC | Models.BM3D)]
        [cCommandString("[:SENSe]:BASe:TEMPerature")]
        public cParser.eStatus SENSeBASeTEMPerature(cProgramMessageUnit messageUnit)
        {
            // The same message unit is passed through unchanged and the result is returned as is.
            return SYSTemMBTemperature(messageUnit);
        }

        /// <summary>
        /// Queries or sets LCDBrightness; written values are clamped to the range 0 to 10.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:BRIGhtness")]
        [SCPIRule(Models.ABC | Models.BM3D)]
        public cParser.eStatus SENSeBASeBRIGhtness(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewSystemControl.LCDBrightness.ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    // A data suffix is rejected through status before the number
                                    // is converted.
                                    CommandValidator.CheckForDataSuffix(d, ref status);
                                
                                    if (status == cParser.eStatus.None)
                                    {
                                        // The raw string is converted with Convert.ToInt32 and
                                        // then clamped, so 15 becomes 10 and -3 becomes 0, with no
                                        // error reported.
                                        var nNum = Convert.ToInt32(d.DataString);
                                        if (nNum < 0)
                                            nNum = 0;
                                        else if (nNum > 10)
                                            nNum = 10;
                                        // Brightness is assigned only on this path, so a rejected
                                        // suffix leaves the current brightness unchanged.
                                        ViewSystemControl.LCDBrightness = nNum;
                                    }
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Same clamp-to-0..10 scheme as BRIGhtness, applied to Volume.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:VOLume")]
        [SCPIRule(Models.ABC | Models.BM3D)]
        public cParser.eStatus SENSeBASeVOLume(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewSystemControl.Volume.ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) =>
                                {
                                    CommandValidator.CheckForDataSuffix(d, ref status);
                                
                                    if (status == cParser.eStatus.None)
                                    {
                                        // Example: a value of 12 is stored as 10, and 7 is stored
                                        // unchanged.
                                        var nNum = Convert.ToInt32(d.DataString);
                                        if (nNum < 0)
                                            nNum = 0;
                                        else if (nNum > 10)
                                            nNum = 10;
                                        ViewSystemControl.Volume = nNum;
                                    }
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Switches audio output on or off; both the Character form (ON/OFF) and the DecimalNumeric
        /// form are accepted and both go through CheckForOnOff.
        /// </summary>
        [SCPIRule(Models.ABC | Models.BM3D)]
        [cCommandString("[:SENSe]:BASe:VOLume:AUDio")]
        public cParser.eStatus SENSeBASeVOLumeAUDio(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewSystemControl.AudioOutput)
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers=new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character, new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    // Only a successful check is converted by ToOnOffStatus and
                                    // assigned, so an invalid token leaves AudioOutput as it was.
                                    var bOn = CommandValidator.CheckForOnOff(d, ref status);
                                    if(status==cParser.eStatus.None)
                                        ViewSystemControl.AudioOutput = CommandHelper.ToOnOffStatus(bOn);
                                }
                            }},
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    // The numeric form repeats the character handler so that a
                                    // numeric on/off value sets the same state.
                                    var bOn = CommandValidator.CheckForOnOff(d, ref status);
                                    if(status==cParser.eStatus.None)
                                        ViewSystemControl.AudioOutput = CommandHelper.ToOnOffStatus(bOn);
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// The query returns the local time formatted by FormatTime; a write takes seconds counted
        /// from _refDate, or -1 to take the time from GPS.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:TIME")]
        [SCPIRule(Models.ABC | Models.BM3D)]
        public cParser.eStatus SENSeBASeTIME(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        // The reply is based on DateTime.Now, the local clock, rather than on the
                        // SystemTime property that the setter writes.
                        var utcValue = FormatTime(DateTime.Now);
                        return utcValue.ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    try
                                    {
                                        // Parsed with the invariant culture so that "." is always
                                        // the decimal separator, whatever the device locale.
                                        var timeValue = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                                        // Because the value is a double, -1 is detected with a
                                        // tolerance of 0.0001 and not with exact equality.
                                        if (Math.Abs(timeValue - (-1)) < 0.0001)
                                        {
                                            // GPS sync fails with ExecutionError if GPS is not
                                            // connected, and also if it is connected but its data
                                            // state is not CurrentData.
                                            if (ViewSystemControl.GPSView.GPSState == GuiEnum.GPSState.NotConnected)
                                                status = cParser.eStatus.ExecutionError;
                                            else
                                            {
                                                if (ViewSystemControl.GPSView.DataState == GuiEnum.DataState.CurrentData)
                                                    ViewSystemControl.SystemTime = ViewSystemControl.GPSView.CurrentInfo.UTC;
                                                else
                                                    status = cParser.eStatus.ExecutionError;
                                            }
                                        }
                                        else
                                        {
                                            // Seconds are turned into days by dividing by 86400,
                                            // so 86400 gives _refDate plus one day and 3600 gives
                                            // plus one hour. ToUniversalTime then shifts a Local
                                            // or Unspecified result by the local offset and leaves
                                            // a Utc one unchanged.
                                            var utcTime =
                                                _refDate.AddDays(
                                                    Convert.ToDouble(d.DataString,
                                                        CultureInfo.InvariantCulture.NumberFormat)/86400).ToUniversalTime();
                                            ViewSystemControl.SystemTime = utcTime;                                           
                                        }
                                    }
                                    catch
                                    {
                                        // Any exception, such as non-numeric text or a day count
                                        // too large for AddDays, is turned into CommandError
                                        // instead of leaving the delegate.
                                        status = cParser.eStatus.CommandError;
                                    }
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }
        /// <summary>
        /// Queries or sets the screen-capture colour mode by name, as Character data only.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:SCRNshot:SCHeme")]
        public cParser.eStatus SENSeBASeSCRNshotSCHeme(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewSystemControl.File.ScreenCaptureSetup.ColorMode)
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character, new TypeHandler
                            {
                                ImportDelegate = (d) =>
                                {
                                    // ToColorMode maps the name to a mode and reports an
                                    // unrecognised name through status; its return value is
                                    // assigned in either case.
                                    ViewSystemControl.File.ScreenCaptureSetup.ColorMode = CommandHelper.ToColorMode(d.DataString, ref status);
                                }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }
        /// <summary>
        /// Action-only command with no parameters and no query; it starts the keypad test through
        /// ViewSystemControl.Debug.
        /// </summary>
        [SCPIRule(Models.ABC | Models.BM3D)]
        [cCommandString("[:SENSe]:BASe:KEYPadtest")]
        public cParser.eStatus SENSeBASeKEYPadtest(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () => ViewSystemControl.Debug.RunKeyPadTest()
                }
            };
            // Status starts as None and nothing in the action changes it, so the result depends
            // only on Run.
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Action-only command that starts the touch-screen test, built the same way as KEYPadtest.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:TOUChtest")]
        [SCPIRule(Models.ABC | Models.BM3D)]
        public cParser.eStatus SENSeBASeTOUChtest(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () => ViewSystemControl.Debug.RunTouchScreenTest()
                }
            };
            return command.Run(messageUnit, ref status);
        }
    }
}
