/*
 * SCPI debug and diagnostic command handlers, mostly for reading versions, serial numbers, GPS,
 * network and crash state, and for driving LED, backlight, fan and remote-mode tests. Each public
 * handler carries a command-string attribute and returns the parser status. It builds a
 * QueryCommand, CommandBasic or CommandWithParam whose delegates read from or act on
 * ViewSystemControl, ViewSystemConfig and SystemView, then calls Run with the message unit.
 * Parameterised handlers share a local status variable between their delegates and Run by
 * reference, so a delegate can report an error. The crash-status reset and query share the
 * _crashDumpSize field as a baseline, and the private helpers without attributes return reply text
 * as char arrays or perform single actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using ZENDARO.Configurable;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.Core.View;
using ZENDARO.Common;
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.CommonApp.SCPI.Extensions;
using ZENDARO.CommonApp.SCPI.Commands;
using System.IO;
using ZENDARO.Common.Extensions;
using ZENDARO.SysServices;
using ZENDARO.Common.SCPI;
using ZENDARO.Common.DebugTool;
using ZENDARO.SCPI.Handler;
using ZENDARO.SCPI.Handler.RemoteHandler;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.Common.Events;

namespace ZENDARO.SCPI.BaseCommands
{
    public partial class cBaseDeviceFunctions
    {
        #region SENSe:BASe commands

        /// <summary>
        /// Answers a selector number with one identity or version string from the system log; for
        /// example a parameter of 20 returns ApplicationVersionProperty.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:VERsion:DEVice")]

        [SCPIRule(Models.All)]
        public cParser.eStatus SENSeBASeDEBugVERsionDEVice(cProgramMessageUnit messageUnit)
        {
            // Captured by the import delegate and passed to Run by reference, so an unknown
            // selector reported inside the delegate reaches the caller as ExecutionError.
            cParser.eStatus status = cParser.eStatus.None;
            // Written by the import delegate and read later by the query delegate; with an
            // unmatched selector it keeps its empty value.
            var deviceString = string.Empty;

            return new QueryCommandWithParam
                       {
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler
                                                           {
                                                               // Only a decimal numeric parameter has a handler
                                                               // here, so other data types find no entry in this
                                                               // dictionary.
                                                               TypeHandlers =
                                                                   new Dictionary
                                                                   <
                                                                       cProgramData.eType,
                                                                       TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType
                                                                               .DecimalNumeric
                                                                               ,
                                                                               new TypeHandler()
                                                                                   {
                                                                                       ImportDelegate
                                                                                           =
                                                                                               (
                                                                                               d
                                                                                               )
                                                                                               =>
                                                                                           {
                                                                                               // Runs for every selector, including unmatched ones,
                                                                                               // before the switch reads any system log value.
                                                                                               ViewSystemConfig.QuerySysConfigFromEEPROM();
                                                                                               // Matches the raw parameter text rather than a
                                                                                               // parsed number, so "13" selects BoardID while
                                                                                               // "13.0" or "+13" fall to the default branch.
                                                                                               switch (d.DataString)
                                                                                               {
                                                                                                   case "13":
                                                                                                       deviceString = ViewSystemControl.SystemLog.BoardID;
                                                                                                       break;
                                                                                                   case "9":
                                                                                                       deviceString = ViewSystemControl.SystemLog.ExternalSerialNumberProperty.ToString();
                                                                                                       break;
                                                                                                   case "0":
                                                                                                       deviceString = ViewSystemControl.SystemLog.UserFPGAVersionProperty;
                                                                                                       break;
                                                                                                   case "19":
                                                                                                       deviceString = ViewSystemControl.SystemLog.BSPVersionProperty;
                                                                                                       break;
                                                                                                   case "20":
                                                                                                       deviceString = ViewSystemControl.SystemLog.ApplicationVersionProperty;
                                                                                                       break;
                                                                                                   case "21":
                                                                                                       deviceString = ViewSystemControl.SystemLog.OptionBoardID;
                                                                                                       break;
                                                                                                   case "22":
                                                                                                       deviceString = ViewSystemControl.SystemLog.OptionBoardSerialNumber.ToString();
                                                                                                       break;
                                                                                                   case "23":
                                                                                                       deviceString = ViewSystemControl.SystemLog.KeypadBoardID;
                                                                                                       break;
                                                                                                   case "24":
                                                                                                       deviceString = ViewSystemControl.SystemLog.KeypadBoardMicroControllerVersion;
                                                                                                       break;
                                                                                                   case "25":
                                                                                                       deviceString = ViewSystemControl.SystemLog.CPLVersion;
                                                                                                       break;
                                                                                                   case "26":
                                                                                                       deviceString = ViewSystemControl.SystemLog.FactoryFPGAVersionProperty;
                                                                                                       break;
                                                                                                   default:
                                                                                                       // Leaves deviceString empty and marks the command as
                                                                                                       // failed.
                                                                                                       status = cParser.eStatus.ExecutionError;
                                                                                                       break;
                                                                                               }
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                           }
                                                   },
                           QueryDelegate = () => deviceString.ToCharArray()
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Replies with the text form of the debug FPGA image type; no parameter is read.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:TYPE:FPGA")]

        [SCPIRule(Models.All)]
        public cParser.eStatus BaseDebugTypeFPGA(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
            {
                QueryDelegate = () => ViewSystemControl.Debug.FpgaImageType.ToString().ToCharArray()
            }.Run(messageUnit);
        }

        /// <summary>
        /// Rebuilds the package version as "V&lt;major&gt;.&lt;minor&gt;.&lt;debug&gt;" and parses
        /// it back, so the reply has the same four fields as other version queries: the kind code,
        /// then major, minor and debug, each of the last three passed through PadWithZeros(3). With
        /// major 2, minor 5 and debug 17 the string "V2.5.17" yields kind 0 and the numbers 2, 5
        /// and 17.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:VERsion:PACKage")]
        public cParser.eStatus SENSeBASeDEBugVERsionPACKage(cProgramMessageUnit messageUnit)
        {
            // Captured by the query delegate so that a CommandError from ParseVersionString
            // reaches Run by reference.
            cParser.eStatus status = cParser.eStatus.None;
            return new QueryCommand
                       {
                           QueryDelegate = () =>
                                               {
                                                   int kind = 0;
                                                   int major = 0;
                                                   int minor = 0;
                                                   int debug = 0;
                                                   // The leading "V" is what makes ParseVersionString
                                                   // set kind to 0.
                                                   string packageVersion = "V" + PackageVersion.MajorVersionNumber + "."
                                                                           + PackageVersion.MinorVersionNumber + "."
                                                                           + PackageVersion.DebugVersionNumber;
                                                   ParseVersionString(packageVersion, ref kind, ref major, ref minor,
                                                                      ref debug, ref status);
                                                   return MultipartParamString.ToCharArray(kind.ToString(),
                                                                                           major.ToString()
                                                                                               .PadWithZeros(3),
                                                                                           minor.ToString()
                                                                                               .PadWithZeros(3),
                                                                                           debug.ToString()
                                                                                               .PadWithZeros(3));
                                               }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Splits a version such as "T4.12.3" into a kind code from its first letter and three
        /// integers. It writes its outputs only on the paths that reach them and sets status to
        /// CommandError for a string without a dot, with other than three parts, or with a part
        /// that is not an integer. An unknown first letter gives kind -1 without changing status.
        /// </summary>
        private void ParseVersionString(string version, ref int kind,
                                                  ref int major, ref int minor, ref int debug,
                                                  ref cParser.eStatus status)
        {
            if (version.Contains('.'))
            {
                var splitVersionString = version.Split('.');
                if (splitVersionString.Length != 3)
                {
                    status = cParser.eStatus.CommandError;
                    return;
                }

                // Only the first character of the first part chooses the kind: T gives 1, P gives
                // 3, V gives 0, and any other letter gives -1.
                switch (splitVersionString[0].Substring(0, 1))
                {
                    case "T":
                        kind = 1;
                        break;
                    case "P":
                        kind = 3;
                        break;
                    case "V":
                        kind = 0;
                        break;
                    default:
                        kind = -1;
                        break;
                }

                // The assignments run in order, so for "V1.x.3" major becomes 1, minor's
                // conversion throws, debug keeps its prior value and status becomes CommandError.
                try
                {
                    // Everything after the kind letter is the major number, so "P10.0.1" gives
                    // major 10.
                    major = Convert.ToInt32(splitVersionString[0].Substring(1));
                    minor = Convert.ToInt32(splitVersionString[1]);
                    debug = Convert.ToInt32(splitVersionString[2]);
                }
                catch
                {
                    status = cParser.eStatus.CommandError;
                }
            }
            else
            {
                // A string with no dot at all, such as "V123", is rejected without touching kind
                // or the numbers.
                status = cParser.eStatus.CommandError;
            }
        }

        /// <summary>
        /// Replies with the integer value of the active application type of the active channel, not
        /// its name.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:VERsion:APPlication")]
        public cParser.eStatus SENSeBASeDEBugVERsionAPPlication(cProgramMessageUnit messageUnit)
        {
            return
                new QueryCommand()
                    {
                        QueryDelegate =
                            () =>
                            {
                                return
                                    ((int)SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType).
                                        ToString().ToCharArray();
                            }
                    }.Run(messageUnit);
        }

        /// <summary>
        /// Builds a combined identifier of all enabled applications. Each enabled application's
        /// AppID, cast to int, becomes a ulong array through ToUInt64Array, and element i of that
        /// array is ORed into word i of a four-word accumulator. The four words are then written in
        /// decimal one after another.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:APPS")]
        public cParser.eStatus BaseVersionApps(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand()
                       {
                           QueryDelegate = () =>
                                               {
                                                   // Runs before the enabled flags of the available
                                                   // applications are read.
                                                   ViewSystemConfig.QuerySysConfigFromEEPROM();
                                                   var accAppID = new[] { 0UL, 0UL, 0UL, 0UL };
                                                   foreach (var application in SystemConfigurable.AvailableApplications)
                                                   {
                                                       if (application.IsEnabled)
                                                       {
                                                           // Only indexes 0 to 3 of this array are read, so it
                                                           // must hold at least four elements.
                                                           var bitArray = ((int)application.AppID).ToUInt64Array();

                                                           for (var i = 0; i < accAppID.Length; i++)
                                                           {
                                                               // OR keeps every bit set by any enabled application,
                                                               // so duplicate or overlapping IDs add nothing.
                                                               accAppID[i] = accAppID[i] | bitArray[i];
                                                           }
                                                       }
                                                   }

                                                   var returnString = string.Empty;
                                                   // The words are joined with no separator, so their
                                                   // boundaries are not marked: words 0, 0, 0 and 5
                                                   // produce "0005", and words 12, 3, 0 and 0 produce
                                                   // "12300".
                                                   for (var i = 0; i < 4; i++)
                                                   {
                                                       returnString += accAppID[i].ToString();
                                                   }
                                                   return returnString.ToCharArray();
                                               }
                       }.Run(messageUnit);
        }

        #endregion

        #region SENSe:DEBug:BASe commands

        /// <summary>
        /// Alias under the DEBug:BASe ordering that gives the same reply as BaseVersionApps.
        /// </summary>
        [cCommandString("[:SENSe]:DEBug:BASe:APPS")]

        [SCPIRule(Models.All)]
        public cParser.eStatus SENSeDEBugBASeAPPS(cProgramMessageUnit messageUnit)
        {
            return BaseVersionApps(messageUnit);
        }

        #endregion

        #region BASe:DEBug cmommands

        /// <summary>
        /// Replies with the system log's CPL version string as it stands.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DEBug:VERsion:CPL")]
        public cParser.eStatus BaseDebugVersionCPL(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand()
                       {
                           QueryDelegate = () =>
                                               {
                                                   return ViewSystemControl.SystemLog.CPLVersion.ToCharArray();
                                               }
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Turns a numeric parameter into a ModelEnum member name. Convert.ToInt32 throws on text
        /// that is not an integer, and that exception is not caught here. A number that is no
        /// ModelEnum value sets ExecutionError and returns a fixed fallback name instead of
        /// failing.
        /// </summary>
        private string ParseModelNum(cProgramData data, ref cParser.eStatus status)
        {
            var modelNumber = Convert.ToInt32(data.DataString);
            if(!EnumExtension.Contains<ModelEnum>(modelNumber))
            {
                status = cParser.eStatus.ExecutionError;
                return "S331L";
            }

            return ((ModelEnum) modelNumber).ToString();
        }
        #endregion

        #region SCPI system commands commands

        #region DEBug commands

        /// <summary>
        /// Pauses normal operation for the LED test; :DEBug:LED:TEST:END resumes it.
        /// </summary>
        [cCommandString(":DEBug:LED:TEST:STARt")]

        [SCPIRule(Models.All)]
        public cParser.eStatus StartLedTest(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic()
                       {
                           ActionHandler =
                               new ActionHandler()
                                   {
                                       ExecuteDelegate = () => ViewSystemControl.Debug.PauseForLEDTest()
                                   }
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Counterpart of :DEBug:LED:TEST:STARt; calls ResumeAfterLEDTest.
        /// </summary>
        [cCommandString(":DEBug:LED:TEST:END")]

        [SCPIRule(Models.All)]
        public cParser.eStatus DEBugLEDTESTEND(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic()
                       {
                           ActionHandler =
                               new ActionHandler()
                                   {
                                       ExecuteDelegate = () => ViewSystemControl.Debug.ResumeAfterLEDTest()
                                   }
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Sets the power LED from a string parameter converted by CommandHelper.ToLEDState.
        /// </summary>
        [cCommandString(":DEBug:LED:TEST:POWer")]

        [SCPIRule(Models.All)]
        public cParser.eStatus SetPowerLedState(cProgramMessageUnit messageUnit)
        {
            // Shared by reference with ToLEDState and Run, so a conversion error becomes the
            // command's result.
            cParser.eStatus status = cParser.eStatus.None;

            return new CommandWithParam()
                       {
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler()
                                                           {
                                                               // The conversion and the SetPowerLED call are one
                                                               // expression, so SetPowerLED is called with the
                                                               // converted value whatever status the conversion
                                                               // left.
                                                               TypeHandlers =
                                                                   new Dictionary
                                                                   <
                                                                   cProgramData.eType,
                                                                   TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.String,
                                                                               new TypeHandler()
                                                                                   {
                                                                                       ImportDelegate = (d) => ViewSystemControl.Debug.SetPowerLED(CommandHelper.ToLEDState(d.DataString,ref status))
                                                                                   }
                                                                           }
                                                                       }
                                                           }
                                                   }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Sets the charging LED color from a string parameter converted by
        /// CommandHelper.ToLEDColor, with the same shared-status pattern as the power LED command.
        /// </summary>
        [cCommandString(":DEBug:LED:TEST:CHARging")]

        [SCPIRule(Models.All)]
        public cParser.eStatus DEBugLEDTESTCHARging(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            return new CommandWithParam()
                       {
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler()
                                                           {
                                                               // As with the power LED, SetChargingLED is called in
                                                               // the same expression as the conversion and does not
                                                               // check status first.
                                                               TypeHandlers =
                                                                   new Dictionary
                                                                   <
                                                                   cProgramData.eType,
                                                                   TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.String,
                                                                               new TypeHandler()
                                                                                   {
                                                                                       ImportDelegate = (d) => ViewSystemControl.Debug.SetChargingLED(CommandHelper.ToLEDColor(d.DataString,ref status))
                                                                                   }
                                                                           }
                                                                       }
                                                           }
                                                   }
                       }.Run(messageUnit, ref status);
        }

        #endregion

        #region BACKLIGHT

        /// <summary>
        /// Switches the backlight on or off and accepts the value as either a string or a decimal
        /// number, both read through CommandValidator.CheckForOnOff.
        /// </summary>
        [cCommandString(":DEBug:BACKlight:TEST")]
        public cParser.eStatus DEBugBACKlightTEST(cProgramMessageUnit messageUnit)
        {
            // Starts as None; both type handlers call SetBackLight only while it is still None
            // after CheckForOnOff.
            cParser.eStatus status = cParser.eStatus.None;
            return new CommandWithParam()
                       {
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler()
                                                           {
                                                               TypeHandlers =
                                                                   new Dictionary
                                                                   <
                                                                   cProgramData.eType,
                                                                   TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.String,
                                                                               new TypeHandler()
                                                                                   {
                                                                                       ImportDelegate =
                                                                                           d =>
                                                                                               {
                                                                                                   // Handles the string form of the on/off value.
                                                                                                   var enable =
                                                                                                       CommandValidator.
                                                                                                           CheckForOnOff(d,
                                                                                                                         ref
                                                                                                                         status);
                                                                                                   // Skips the backlight change when CheckForOnOff
                                                                                                   // reported an invalid value, and Run then returns
                                                                                                   // that status.
                                                                                                   if (
                                                                                                       status ==
                                                                                                       cParser.eStatus.
                                                                                                           None)
                                                                                                   {
                                                                                                       ViewSystemControl
                                                                                                           .Debug.
                                                                                                           SetBackLight(
                                                                                                               enable);
                                                                                                   }
                                                                                               }
                                                                                   }
                                                                           },
                                                                           {
                                                                               cProgramData.eType.DecimalNumeric,
                                                                               new TypeHandler()
                                                                                   {
                                                                                       ImportDelegate =
                                                                                           d =>
                                                                                               {
                                                                                                   // Handles the numeric form, using the same
                                                                                                   // CheckForOnOff and status check as the string form.
                                                                                                   var enable =
                                                                                                       CommandValidator.
                                                                                                           CheckForOnOff(d,
                                                                                                                         ref
                                                                                                                         status);
                                                                                                   if (
                                                                                                       status ==
                                                                                                       cParser.eStatus.
                                                                                                           None)
                                                                                                   {
                                                                                                       ViewSystemControl
                                                                                                           .Debug.
                                                                                                           SetBackLight(
                                                                                                               enable);
                                                                                                   }
                                                                                               }
                                                                                   }
                                                                           }
                                                                       }
                                                           }
                                                   }
                       }.Run(messageUnit, ref status);
        }
        #endregion

        /// <summary>
        /// Clears the Debug event log; it takes no parameter.
        /// </summary>
        [cCommandString(":DEBug:CLRCounters")]
        public cParser.eStatus DEBugClearCounters(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic()
                       {
                           ActionHandler = new ActionHandler()
                                               {
                                                   ExecuteDelegate =
                                                       () =>
                                                       ViewSystemControl.EventLogOperator.ClearLog(
                                                           GuiEnum.EventLogName.Debug)
                                               }
                       }.Run(messageUnit);
        }

        #region CRASh


        /// <summary>
        /// Records the current crash dump size as the baseline for the next :DEBug:CRASh:STATus
        /// query, so that query returns "0" until the file changes.
        /// </summary>
        [cCommandString(":DEBug:CRASh:STATus:RESet")]
        public cParser.eStatus DEBugCRAShSTATusRESet(cProgramMessageUnit messageUnit)
        {
            return new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate =
                        () =>
                        {
                            _crashDumpSize = GetCrashDumpSize();
                        }
                }
            }.Run(messageUnit);
        }

        /// <summary>
        /// Replies "1" when the crash dump size differs from the stored baseline and "0" when it
        /// does not, then stores the new size. With a baseline of 120 and a file now at 180 the
        /// reply is "1" and the baseline becomes 180, so the next query with no new crash replies
        /// "0". A file that disappears drops the size to 0, which also counts as a change.
        /// </summary>
        [cCommandString(":DEBug:CRASh:STATus")]
        public cParser.eStatus GetCrashStatus(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand
                       {
                           QueryDelegate =
                               () =>
                               {
                                   // Taken before the refresh so the comparison uses the previous
                                   // baseline.
                                   long lastCrashDumpLength = _crashDumpSize;
                                   var currentCrashDumpLength = GetCrashDumpSize();
                                   // Updated on every query, so each change is reported only once.
                                   _crashDumpSize = currentCrashDumpLength;
                                   return
                                       (currentCrashDumpLength == lastCrashDumpLength
                                            ? "0".ToCharArray()
                                            : "1".ToCharArray());
                               }
                       }.Run(messageUnit);
        }

        #endregion

        /// <summary>
        /// Returns the number of characters in \User\EventLog\CrashDump.txt after reading the whole
        /// file as text, and 0 when the file does not exist. The count is string Length, not a byte
        /// size.
        /// </summary>
        private long GetCrashDumpSize()
        {
            var crashDataTotalSize = 0L;
            if (File.Exists(Path.Combine(@"\User" + @"\EventLog", "CrashDump.txt")))
            {
                using (var streamReader = new StreamReader(Path.Combine(@"\User" + @"\EventLog", "CrashDump.txt")))
                {
                    var crashData = streamReader.ReadToEnd();
                    crashDataTotalSize = crashData.Length;
                }
            }
            else
            {
                crashDataTotalSize = 0L;
            }

            return crashDataTotalSize;
        }

        #region GPS

        /// <summary>
        /// Clears the stored GPS information through the GPS view.
        /// </summary>
        private void DEBugGPSSTATUSRESEt()
        {
            ViewSystemControl.GPSView.ResetGPSInfo();
        }

        /// <summary>
        /// Refreshes the GPS data and replies "NO FIX" when the current fix is invalid. Otherwise
        /// it replies "GOOD FIX,&lt;time&gt;,&lt;latitude&gt;,&lt;longitude&gt;", with the time as
        /// weekday abbreviation, month abbreviation, day, 24-hour time and four-digit year.
        /// </summary>
        private char[] DEBugGPSSTATus()
        {
            ViewSystemControl.GPSView.GetGPSInfo();
            IGPSInfo info = ViewSystemControl.GPSView.CurrentInfo;

            if (!info.IsValid)
            {
                const string noFix = "NO FIX";
                return noFix.ToCharArray();
            }
            const string goodFix = "GOOD FIX";
            // ToUniversalTime leaves a Utc-kind value unchanged but treats Local and Unspecified
            // values as local time. The day and month names follow the current culture.
            var time = info.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");
            
            // Degrees, minutes and seconds are combined by ConvertDegreeToRadians, and the
            // hemisphere is added afterwards as a leading "-" for south.
            var latitude = UnitConversion.ConvertDegreeToRadians(info.Latitude.Degrees, info.Latitude.Minutes, info.Latitude.Seconds).ToString();
            latitude = info.Latitude.RefDirection == 'S' ? "-" + latitude : latitude;
            
            // West longitudes get a leading "-" in the same way as south latitudes.
            var longitude = UnitConversion.ConvertDegreeToRadians(info.Longitude.Degrees, info.Longitude.Minutes, info.Longitude.Seconds).ToString();
            longitude = info.Longitude.RefDirection == 'W' ? "-" + longitude : longitude;
            string result = goodFix + "," + time + "," + latitude + "," + longitude;

            return result.ToCharArray();
        }

        /// <summary>
        /// Reports the last stored GPS position, but takes its status text from the current fix. If
        /// the current fix is lost while the last info is valid, the reply is "NO
        /// FIX,&lt;time&gt;,&lt;latitude&gt;,&lt;longitude&gt;". If the last info is invalid, only
        /// the status text is returned.
        /// </summary>
        private char[] DEBugGPSLAST()
        {
            ViewSystemControl.GPSView.GetGPSInfo();
            IGPSInfo info = ViewSystemControl.GPSView.LastInfo;
            const string goodFix = "GOOD FIX";
            var screenStatus = ViewSystemControl.GPSView.CurrentInfo.IsValid ? goodFix
                : "NO FIX";

            if (!info.IsValid)
            {
                return screenStatus.ToCharArray();
            }

            var time = info.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");

            var latitude = UnitConversion.ConvertDegreeToRadians(info.Latitude.Degrees, info.Latitude.Minutes, info.Latitude.Seconds).ToString();
            latitude = info.Latitude.RefDirection == 'S' ? "-" + latitude : latitude;

            var longitude = UnitConversion.ConvertDegreeToRadians(info.Longitude.Degrees, info.Longitude.Minutes, info.Longitude.Seconds).ToString();
            longitude = info.Longitude.RefDirection == 'W' ? "-" + longitude : longitude;
            string result = screenStatus + "," + time + "," + latitude + "," + longitude;

            return result.ToCharArray();

        }

        #endregion

        #region Application

        /// <summary>
        /// Same reply as :SENSe:BASe:DEBug:VERsion:APPlication: the active application type as an
        /// integer.
        /// </summary>
        private char[] DEBugAPPLicationTYPE()
        {
            return ((int)SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType).
                                        ToString().ToCharArray();
        }

        #endregion

        #region ETT

        /// <summary>
        /// Aborts the easy test tool mode.
        /// </summary>
        private void DEBugETTAbort()
        {
            ViewSystemControl.EasyTestTool.AbortEttMode();
        }

        /// <summary>
        /// Moves the easy test tool to its next step.
        /// </summary>
        private void DEBugETTNEXT()
        {
            ViewSystemControl.EasyTestTool.MoveToNextStep();
        }

        #endregion

        #region Interface

        /// <summary>
        /// Parses ViewSystemControl.RemoteTimeOut with TmUtilities.MSKParse and the timeTerminator
        /// value, then multiplies by 1000. A parsed value of 2.5 replies "2500".
        /// </summary>
        private char[] DEBugINTerfaceRTIMeoutQ()
        {
            const double unitConversion = 1000.0;
            return
                (TmUtilities.MSKParse(ViewSystemControl.RemoteTimeOut, timeTerminator)*unitConversion).ToString().
                    ToCharArray();
        }

        #endregion

        #region MISC

        /// <summary>
        /// Replies with the internal serial number as stored in ViewSystemConfig, without reloading
        /// it first.
        /// </summary>
        private char[] DEBugMISCISNQ()
        {
            return ViewSystemConfig.InternalSerialNum.ToString().ToCharArray();
        }

        /// <summary>
        /// Replies with the serial number as stored, without reloading it first.
        /// </summary>
        private char[] DebugMISCSNQ()
        {
            return ViewSystemConfig.SerialNum.ToString().ToCharArray();
        }

        private char[] DebugMISCOBSNQ()
        {
            // Unlike the two serial number queries above, this one calls QuerySysConfigFromEEPROM
            // before reading the option board serial.
            ViewSystemConfig.QuerySysConfigFromEEPROM();
            return ViewSystemConfig.OptionBoardSerialNum.ToString().ToCharArray();
        }

        #endregion

        #region Remote

        /// <summary>
        /// Maps the parameter text to a remote mode. "1" calls RemoteHandler.EnterRemote(true).
        /// Every other value reaches ViewSystemControl.Remote, where "1" can no longer occur, so
        /// "2" gives Remote(true, false) and anything else, such as "0", gives Remote(false,
        /// false).
        /// </summary>
        private void DEBugREMote(cProgramData d)
        {
            if (d.DataString == "1")
            {
                RemoteHandler.Instance().EnterRemote(d.DataString == "1");
            }
            else
            {
                ViewSystemControl.Remote(d.DataString == "1" || d.DataString == "2", d.DataString == "1");
            }

        }
        #endregion

        #region LCD

        /// <summary>
        /// Replies with the text of ViewSystemControl.LCDBrightness.
        /// </summary>
        private char[] DEBugLCDCONTrastQ()
        {
            return ViewSystemControl.LCDBrightness.ToString().ToCharArray();
        }

        #endregion

        #region Audio

        /// <summary>
        /// Replies with the system volume as text.
        /// </summary>
        private char[] DEBugAUDioVOLumeQ()
        {

            return ViewSystemControl.Volume.ToString().ToCharArray();
        }

        /// <summary>
        /// CommandHelper.ToQueryForm converts the audio output setting into the reply characters.
        /// </summary>
        private char[] DEBugAUDioOUTPutQ()
        {
            return CommandHelper.ToQueryForm(ViewSystemControl.AudioOutput);
        }

        #endregion

        #region TIME

        /// <summary>
        /// Uses local time from DateTime.Now, formatted by FormatTime.
        /// </summary>
        private char[] DEBugTIMEDATEQ()
        {
            var returnString = FormatTime(DateTime.Now);
            return returnString.ToCharArray();
        }

        #endregion

        #region SCREEN CAPTURE

        /// <summary>
        /// Replies with the screen capture color mode in the form CommandHelper.ToQueryForm gives
        /// it.
        /// </summary>
        private char[] DEBugSCRSVRCOLorlevelQ()
        {

            return CommandHelper.ToQueryForm(ViewSystemControl.File.ScreenCaptureSetup.ColorMode);
        }

        #endregion

        #region System Monitor

        /// <summary>
        /// Starts the keypad test through the debug view.
        /// </summary>
        private void DEBugKeyPadTest()
        {
            ViewSystemControl.Debug.RunKeyPadTest();
        }

        /// <summary>
        /// Starts the touch screen test through the debug view.
        /// </summary>
        private void DEBugTouchScreenTest()
        {
            ViewSystemControl.Debug.RunTouchScreenTest();
        }

        /// <summary>
        /// Replies "1" while DebugOutput.Monitoring is true and "0" otherwise.
        /// </summary>
        private static char[] DEBugSysMonitorStatusQ()
        {
            return DebugOutput.Monitoring ? "1".ToCharArray()
                                            : "0".ToCharArray();
        }

        /// <summary>
        /// Works only when \User\SystemMonitor.txt already exists: the file is deleted and a new,
        /// empty one is opened as DebugOutput.Sw. When the file is absent nothing is changed and no
        /// writer is created.
        /// </summary>
        private static void DEBugCLRsysMonitor()
        {
            if (File.Exists("\\User\\SystemMonitor.txt"))
            {
                File.Delete("\\User\\SystemMonitor.txt");
                DebugOutput.Sw = new StreamWriter("\\User\\SystemMonitor.txt");
            }
        }


        #endregion

        #region NetWork
        /// <summary>
        /// Replies with the configured static IP address string.
        /// </summary>
        private char[] DEBugNETWorkSTATicIPQ()
        {
            return ViewSystemControl.NetworkConnectivity.StaticIPAddress.ToCharArray();
        }

        /// <summary>
        /// Replies with the configured static subnet mask string.
        /// </summary>
        private char[] DEBugNETWorkSTATicMAskQ()
        {
            return ViewSystemControl.NetworkConnectivity.StaticSubnetMask.ToCharArray();
        }

        /// <summary>
        /// Replies with the configured static gateway string.
        /// </summary>
        private char[] DEBugNETWorkSTATicGAtewaQ()
        {
            return ViewSystemControl.NetworkConnectivity.StaticGateway.ToCharArray();
        }

        /// <summary>
        /// Switches the adapter to static addressing and applies the settings first. After a 500 ms
        /// pause it signals that settings were saved, with SCPI_REQUEST as the shutdown source.
        /// </summary>
        private void DebugNetworkAppSaveExit()
        {
            ViewSystemControl.NetworkConnectivity.IPAddressType = GuiEnum.IPAddressType.Static;
            ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
            System.Threading.Thread.Sleep(500);
            ViewSystemControl.SetSaveSettingComplete(SSEnum.ShutDownSrc.SCPI_REQUEST);
        }

        /// <summary>
        /// Only Static reports "MAN"; every other address type reports "DHCP".
        /// </summary>
        private char[] DEBugNETWorkAdpConfigurationQ()
        {
            var ipType = ViewSystemControl.NetworkConnectivity.IPAddressType;
            if (ipType != GuiEnum.IPAddressType.Static)
                return "DHCP".ToCharArray();
            else
               return "MAN".ToCharArray();
        }

        #endregion

        #region Fan
        /// <summary>
        /// Replies with the fan control's Speed string as it stands.
        /// </summary>
        private char[] DEBugFanSpeedQ()
        {
            return ViewSystemControl.FanControl.Speed.ToCharArray();
        }


        /// <summary>
        /// int.Parse accepts only integer text, so a value such as "50.0" throws FormatException
        /// before SetFanSpeed is called.
        /// </summary>
        private void DEBugFanSpeed(cProgramData d)
        {
             ViewSystemControl.FanControl.SetFanSpeed(int.Parse(d.DataString));
        }

        #endregion

        #region MAC ADDRESS

        /// <summary>
        /// Replies with the network adapter's MAC address string.
        /// </summary>
        private char[] DebugMISCMACQ()
        {
            return ViewSystemControl.NetworkConnectivity.MacAddress.ToCharArray();
        }

        #endregion

        #endregion

    }
}
