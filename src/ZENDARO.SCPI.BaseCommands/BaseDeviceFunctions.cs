/*
 * Implements SCPI command handlers that read a parsed argument from cProgramData, validate it and
 * write it into the owner's ViewSystemControl or ViewSystemConfig, or return query text as a char
 * array. Each handler class keeps its own public status field, and an Owner reference where it
 * needs one. Most setters act only while status is still None, so a status left from an earlier
 * step blocks the write. CommandHelper converts between SCPI mnemonics and enum values in both
 * directions. CommandValidator parses numbers and ON/OFF words and marks bad input as
 * CommandError.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Parser;



using ZENDARO.PublicInterfaces;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.DebugTool;
using ZENDARO.VnaGui.View;
using ZENDARO.SCPI.Handler;
using ZENDARO.Configurable;
using System.Globalization;
using System.Linq;

using ZENDARO.Common;
using OptionManager;
using ModelEnum = ZENDARO.Configurable.ModelEnum;
using ZENDARO.SysServices;
using ZENDARO.Core.View;

namespace ZENDARO.SCPI.BaseCommands
{
	public partial class cBaseDeviceFunctions
	{
		private sealed partial class ReservedCommandHandler
		{
			/// <summary>
			/// Sets the clock from an argument in seconds, parsed with the invariant culture. The
			/// value -1 means copy the GPS UTC time instead. Any exception, including an unparsable
			/// number, becomes CommandError.
			/// </summary>
			public void SetSystemTime(cProgramData data)
			{
				try
				{
					double dseconds = Convert.ToDouble(data.DataString, NumberFormatInfo.InvariantInfo);

					// The argument is a double, so -1 is matched within a small tolerance rather
					// than with ==.
					if (Math.Abs(dseconds - (-1)) < 0.0001)
					{
						// GPS time is used only when a receiver is connected and reports current
						// data. Otherwise the clock is left as it is and ExecutionError is
						// reported.
						if (Owner.ViewSystemControl.GPSView.GPSState == GuiEnum.GPSState.NotConnected)
						{
							status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
						}
						else if (Owner.ViewSystemControl.GPSView.DataState == GuiEnum.DataState.CurrentData)
						{
							Owner.ViewSystemControl.SystemTime = Owner.ViewSystemControl.GPSView.CurrentInfo.UTC;
						}
						else
						{
							status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
						}
					}
					else
					{

						// The seconds count from Owner._refDate, so 86400 gives _refDate plus one
						// day. ToUniversalTime converts only if that DateTime is Local or
						// Unspecified in kind.
						DateTime timetobeset = Owner._refDate.AddDays(dseconds / 86400).ToUniversalTime();
						Owner.ViewSystemControl.SystemTime = timetobeset;
					}
				}
				catch (Exception)
				{
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
			}
		}

		private sealed class ColorModeCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetColorMode(cProgramData data)
			{
				// An unrecognised mode still assigns a value, Inverted, while ToColorMode sets
				// status to CommandError.
				Owner.ViewSystemControl.File.ScreenCaptureSetup.ColorMode = data.DataString.ToColorMode(ref status);
			}
		}

		private sealed class DebugMonitoringCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;

			/// <summary>
			/// Sets the static DebugOutput.Monitoring flag only when the argument is ON, OFF, 1 or
			/// 0.
			/// </summary>
			public void SetMonitoring(cProgramData data)
			{
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					DebugOutput.Monitoring = on;
				}
			}

			/// <summary>
			/// Performs the same steps as SetMonitoring.
			/// </summary>
			public void SetMonitoringEnabled(cProgramData data)
			{
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					DebugOutput.Monitoring = on;
				}
			}
		}

		private sealed class DebugCategoryCommand
		{
			/// <summary>
			/// Chosen by SetCategory and used by both toggle methods, so SetCategory must run
			/// before them.
			/// </summary>
			public CategoryEnum category;
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;

			public void SetCategory(cProgramData data)
			{
				// Convert.ToInt16 here uses the current culture. Values such as 8 or -1 set
				// CommandError and leave category unchanged.
				short tempCategory = Convert.ToInt16(data.DataString);

				if (tempCategory <= 7 && tempCategory >= 0)
				{
					category = (CategoryEnum)tempCategory;
				}
				else
				{
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
			}

			public void ToggleCategory(cProgramData data)
			{
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					// The ContainsKey guards keep a repeated ON from throwing in Add and keep the
					// running stopwatch. A repeated OFF is ignored.
					if (on && !DebugOutput.ActiveCategories.ContainsKey(category))
					{
						DebugOutput.ActiveCategories.Add(category, System.Diagnostics.Stopwatch.StartNew());
					}

					if (!on && DebugOutput.ActiveCategories.ContainsKey(category))
					{
						DebugOutput.ActiveCategories.Remove(category);
					}
				}
			}

			/// <summary>
			/// Performs the same add and remove on ActiveCategories as ToggleCategory.
			/// </summary>
			public void ToggleCategoryTimer(cProgramData data)
			{
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					if (on && !DebugOutput.ActiveCategories.ContainsKey(category))
					{
						DebugOutput.ActiveCategories.Add(category, System.Diagnostics.Stopwatch.StartNew());
					}

					if (!on && DebugOutput.ActiveCategories.ContainsKey(category))
					{
						DebugOutput.ActiveCategories.Remove(category);
					}
				}
			}
		}

		private sealed class StaticIpCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetStaticIpAddress(cProgramData data)
			{
				try
				{
					// Parse serves only as validation and its result is discarded. The original
					// text is stored, in whatever form IPAddress.Parse accepts, IPv6 included.
					System.Net.IPAddress.Parse(data.DataString);
					Owner.ViewSystemControl.NetworkConnectivity.StaticIPAddress = data.DataString;
					// Runs only after the property is assigned, so the new address is part of the
					// applied settings.
					Owner.ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
				}
				catch (System.FormatException)
				{
					// Only FormatException is caught, so bad text leaves the setting and the
					// network unchanged.
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
			}
		}

		private sealed class SubnetMaskCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetStaticSubnetMask(cProgramData data)
			{
				try
				{
					// The same validate, store, then apply sequence as SetStaticIpAddress, for the
					// mask.
					System.Net.IPAddress.Parse(data.DataString);
					Owner.ViewSystemControl.NetworkConnectivity.StaticSubnetMask = data.DataString;
					Owner.ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
				}
				catch (System.FormatException)
				{

					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
			}
		}

		private sealed class GatewayCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetStaticGateway(cProgramData data)
			{
				try
				{
					// The same validate, store, then apply sequence, for the gateway.
					System.Net.IPAddress.Parse(data.DataString);
					Owner.ViewSystemControl.NetworkConnectivity.StaticGateway = data.DataString;
					Owner.ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
				}
				catch (System.FormatException)
				{
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
			}
		}

		private sealed class IpAddressTypeCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetIpAddressType(cProgramData data)
			{
				// Upper-casing with the invariant culture makes "dhcp" and "Manual" match.
				string tempstr = data.DataString.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

				if (tempstr == "MAN" || tempstr == "MANUAL")
				{
					Owner.ViewSystemControl.NetworkConnectivity.IPAddressType = GuiEnum.IPAddressType.Static;
				}
				else if (tempstr == "DHCP")
				{
					Owner.ViewSystemControl.NetworkConnectivity.IPAddressType = GuiEnum.IPAddressType.Dynamic;
				}
				else
				{
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
				// Settings are applied only when the mode was recognised and no earlier error was
				// left in status.
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					Owner.ViewSystemControl.NetworkConnectivity.ApplyNetworkSetting();
				}
			}
		}

		private sealed class OptionEnableCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void EnableOption(cProgramData data)
			{
				// Options change only while debug mode is unlocked and status is clear.
				if (Owner.ViewSystemControl.DebugModeLocked == false && status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					var availableoption = OptionFactory.Instance().AvailableOptions;
					OptionManager.IOption setOption = null;
					var tempOptions = new ulong[4];
					// Preset to CommandError, so a DataString that matches no OptionNumber leaves
					// the options untouched.
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					// Loads the current option bits into four 64-bit words, so enabling one option
					// keeps all the others.
					availableoption.ToUInt64Array(tempOptions);
					foreach (var option in availableoption)
					{
						if (option.OptionNumber.Equals(data.DataString))
						{
							setOption = option;
							status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
							break;
						}

					}
					if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
					{
						// Sets the matched option's bit and writes back the whole four-word array.
						tempOptions.SetOn(setOption);
						Owner.ViewSystemConfig.Options = tempOptions;
					}

				}
			}
		}

		private sealed class OptionDisableCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void DisableOption(cProgramData data)
			{
				if (Owner.ViewSystemControl.DebugModeLocked == false && status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					var availableoption = OptionFactory.Instance().AvailableOptions;
					var tempOptions = new ulong[4];
					availableoption.ToUInt64Array(tempOptions);
					// The CLEARALL keyword is matched case-insensitively. It writes back
					// all-cleared words and returns before any option lookup.
					if (data.DataString.ToUpper() == "CLEARALL")
					{

						tempOptions.ClearAll();
						Owner.ViewSystemConfig.Options = tempOptions;
						return;
					}

					OptionManager.IOption setOption = null;
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;

					foreach (var option in availableoption)
					{
						if (option.OptionNumber.Equals(data.DataString))
						{
							setOption = option;
							status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
							break;
						}

					}

					if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
					{
						// Clears only the matched option's bit in the copy of the current words
						// before writing it back.
						tempOptions.SetOff(setOption);
						Owner.ViewSystemConfig.Options = tempOptions;
					}

				}
			}
		}

		private sealed class ShutdownCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void Shutdown(cProgramData data)
			{
				// The argument must be an integer with no suffix.
				int onPowerKey = data.CheckForInt(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					// Zero marks the settings save as complete with Idle as the shutdown source.
					// Any other integer, for example 1, powers the unit down.
					if (onPowerKey == 0)
					{
						Owner.ViewSystemControl.SetSaveSettingComplete(SSEnum.ShutDownSrc.Idle);
					}
					else
					{
						// In headless mode the unit goes to standby; otherwise it shuts down.
						if (RegistryHelper.IsHeadlessMode() == true)
						{
							Owner.ViewSystemControl.Standby(true);
						}
						else
						{
							Owner.ViewSystemControl.ShutDown(true);
						}
					}
				}
			}
		}

		private sealed class ModelCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public char[] QueryModel()
			{
				// Refreshes the configuration from EEPROM so the model string is current.
				Owner.ViewSystemConfig.QuerySysConfigFromEEPROM();
				string model = Owner.ViewSystemConfig.Model;
				int modelNumber = 0;

				// The model string must name a ModelEnum member. The reply is that member's
				// integer value as decimal text, or "0" with CommandError.
				if (!EnumExtension.Contains<ModelEnum>(model))
				{
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
				}
				else
				{
					modelNumber = (int)EnumExtension.ToEnum<ModelEnum>(Owner.ViewSystemConfig.Model);
				}
				return modelNumber.ToString().ToCharArray();
			}

			public void SetModel(cProgramData data)
			{
				////Negelect model set when debug mode is locked
				if (Owner.ViewSystemControl.DebugModeLocked == false)
				{
					// A value with a suffix is rejected before ParseModelNum runs.
					data.CheckForDataSuffix(ref status);

					if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
					{
						Owner.ViewSystemConfig.Model = Owner.ParseModelNum(data, ref status);
					}
				}
			}
		}

		private sealed class OptionArrayCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			/// <summary>
			/// Must hold at least four elements, one per SetOptionWord method.
			/// </summary>
			public ulong[] optionArray;
			public cBaseDeviceFunctions Owner;

			/// <summary>
			/// Each word setter fills one slot. Only SetOptionWord3 writes the array to the
			/// configuration, so words 0 to 2 must be sent first.
			/// </summary>
			public void SetOptionWord0(cProgramData data)
			{
				ulong option_ = data.CheckForUInt64(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					optionArray[0] = option_;
				}
			}

			public void SetOptionWord1(cProgramData data)
			{
				ulong option_ = data.CheckForUInt64(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					optionArray[1] = option_;
				}
			}

			public void SetOptionWord2(cProgramData data)
			{
				ulong option_ = data.CheckForUInt64(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					optionArray[2] = option_;
				}
			}

			public void SetOptionWord3(cProgramData data)
			{
				ulong option_ = data.CheckForUInt64(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					optionArray[3] = option_;
				}

				// This write depends only on DebugModeLocked and not on status. The array is
				// stored even when word 3 did not parse.
				if (Owner.ViewSystemControl.DebugModeLocked == false)
				{
					Owner.ViewSystemConfig.Options = optionArray;
				}
			}
		}

		private sealed class OptionListBuilder
		{
			public string optionStr;

			public void Append(ulong value)
			{
				// Each value is followed by a comma. Starting from null, appending 5 then 7 gives
				// "5,7,", because null concatenates as empty text.
				optionStr += value.ToString() + ",";
			}
		}

		private sealed class DeviceInfoCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public string deviceString;
			public cBaseDeviceFunctions Owner;

			public char[] GetDeviceString()
			{
				// Returns the text set by the last QueryDeviceInfo call, so that call must come
				// first.
				return deviceString.ToCharArray();
			}

			public void QueryDeviceInfo(cProgramData data)
			{
				Owner.ViewSystemConfig.QuerySysConfigFromEEPROM();
				// The argument is an exact numeric code string; for example "9" selects the
				// external serial number. Unlisted codes set CommandError and leave deviceString
				// unchanged.
				switch (data.DataString)
				{
					case "13":
						deviceString = Owner.ViewSystemControl.SystemLog.BoardID;
						break;
					case "9":
						deviceString = Owner.ViewSystemControl.SystemLog.ExternalSerialNumberProperty.ToString();
						break;
					case "0":
						deviceString = Owner.ViewSystemControl.SystemLog.UserFPGAVersionProperty;
						break;
					case "19":
						deviceString = Owner.ViewSystemControl.SystemLog.BSPVersionProperty;
						break;
					case "20":
						deviceString = Owner.ViewSystemControl.SystemLog.ApplicationVersionProperty;
						break;
					case "21":
						deviceString = Owner.ViewSystemControl.SystemLog.OptionBoardID;
						break;
					case "22":
						deviceString = Owner.ViewSystemControl.SystemLog.OptionBoardSerialNumber.ToString();
						break;
					case "23":
						deviceString = Owner.ViewSystemControl.SystemLog.KeypadBoardID;
						break;
					case "24":
						deviceString = Owner.ViewSystemControl.SystemLog.KeypadBoardMicroControllerVersion;
						break;
					case "25":
						deviceString = Owner.ViewSystemControl.SystemLog.CPLVersion;
						break;
					case "26":
						deviceString = Owner.ViewSystemControl.SystemLog.FactoryFPGAVersionProperty;
						break;

					default:
						status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
						break;
				}
			}
		}

		private sealed class FirmwareVersionCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public char[] GetFirmwareVersion()
			{
				// Minor and release stay separate only below 100, and build only below 10000. A
				// major of 22 or more exceeds the int range.
				int compositeVersion = 0;
				int majorV = 100000000;
				int minorV = 1000000;
				int release = 10000;
				int build = 1;
				int majorVersion = 0;
				int minorVersion = 0;
				int releaseVersion = 0;
				int buildVersion = 0;

				var packageInfo = Owner.ViewSystemControl.SystemLog.PackageInfoProperty;
				// A package string containing 'V' gets an extra ".0" component before parsing.
				if (packageInfo.Contains('V')) packageInfo += ".0";
				Owner.ParseVersionString(packageInfo, ref majorVersion, ref minorVersion, ref releaseVersion, ref buildVersion, ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					// A major version of -1 from the parser yields 0. A parse error also leaves
					// the result at 0.
					if (majorVersion == -1)
					{
						compositeVersion = 0;
					}
					else
					{
						compositeVersion =
							majorVersion * majorV + minorVersion * minorV +
							releaseVersion * release + buildVersion * build;
					}
				}
				return compositeVersion.ToString().ToCharArray();
			}
		}

		private sealed class PowerLedCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetPowerLed(cProgramData data)
			{
				// An unrecognised state still calls SetPowerLED with Off while status becomes
				// CommandError.
				Owner.ViewSystemControl.Debug.SetPowerLED(data.DataString.ToLEDState(ref status));
			}
		}

		private sealed class ChargingLedCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetChargingLed(cProgramData data)
			{
				// An unrecognised colour still calls SetChargingLED with Off while status becomes
				// CommandError.
				Owner.ViewSystemControl.Debug.SetChargingLED(data.DataString.ToLEDColor(ref status));
			}
		}

		private sealed class BacklightCommand
		{
			public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status;
			public cBaseDeviceFunctions Owner;

			public void SetBacklight(cProgramData data)
			{
				// Switches the backlight only for ON, OFF, 1 or 0.
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					Owner.ViewSystemControl.Debug.SetBackLight(on);
				}
			}

			/// <summary>
			/// Performs the same steps as SetBacklight.
			/// </summary>
			public void SetBacklightDuplicate(cProgramData data)
			{
				bool on = data.CheckForOnOff(ref status);
				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					Owner.ViewSystemControl.Debug.SetBackLight(on);
				}
			}
		}
	}


	internal static class CommandHelper
	{

		internal static string ToViewString(this string dataStr, string terminatorStr)
		{
			// Joins with a comma: "A" and "B" give "A,B".
			return dataStr + "," + terminatorStr;
		}


		internal static CoreGuiEnum.OnOffStatus ToOnOffStatus(this bool isOn)
		{
			// false becomes 0 and true becomes 1 before the cast to the enum.
			return (CoreGuiEnum.OnOffStatus)Convert.ToInt16(isOn);
		}
		
		internal static char[] ToQueryForm(this CoreGuiEnum.OnOffStatus onOffStatus)
		{
			// Replies with the enum's number as text, such as "1", not a word.
			return ((int)onOffStatus).ToString().ToCharArray();
		}


		internal static SSEnum.LEDColorEnum ToLEDColor(this string ledColor, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			// Accepts short and long forms, upper-cased with the current culture. Unknown text
			// sets CommandError and returns Off.
			switch (ledColor.ToUpper())
			{
				case "OFF":
					return SSEnum.LEDColorEnum.Off;
				case "YELL":
				case "YELLOW":
					return SSEnum.LEDColorEnum.Yellow;
				case "GRE":
				case "GREEN":
					return SSEnum.LEDColorEnum.Green;
				default:
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					break;
			}
			return SSEnum.LEDColorEnum.Off;
		}
		/// <summary>
		/// Replies with the short forms. Max and unlisted values give an empty array.
		/// </summary>
		internal static char[] ToQueryForm(this SSEnum.LEDColorEnum ledColor)
		{
			string returnstr = string.Empty;
			switch (ledColor)
			{
				case SSEnum.LEDColorEnum.Off:
					returnstr = "OFF";
					break;
				case SSEnum.LEDColorEnum.Yellow:
					returnstr = "YELL";
					break;
				case SSEnum.LEDColorEnum.Green:
					returnstr = "GRE";
					break;
				case SSEnum.LEDColorEnum.Max:
					break;
				default:
					break;
			}
			return returnstr.ToCharArray();
		}
		internal static SSEnum.LEDStateEnum ToLEDState(this string ledState, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			// INT and INTERMEDIATE both map to Blinking. Unknown text sets CommandError and
			// returns Off.
			switch (ledState.ToUpper())
			{
				case "OFF":
					return SSEnum.LEDStateEnum.Off;
				case "ON":
					return SSEnum.LEDStateEnum.On;
				case "INT":
				case "INTERMEDIATE":
					return SSEnum.LEDStateEnum.Blinking;
				default:
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					break;
			}
			return SSEnum.LEDStateEnum.Off;
		}
		/// <summary>
		/// Blinking is reported as INT, matching the short input form. Unlisted values give an
		/// empty array.
		/// </summary>
		internal static char[] ToQueryForm(this SSEnum.LEDStateEnum ledState)
		{
			string returnstr = string.Empty;

			switch (ledState)
			{
				case SSEnum.LEDStateEnum.Off:
					returnstr = "OFF";
					break;
				case SSEnum.LEDStateEnum.On:
					returnstr = "ON";
					break;
				case SSEnum.LEDStateEnum.Blinking:
					returnstr = "INT";
					break;
				default:
					break;
			}
			return returnstr.ToCharArray();
		}
		internal static GuiEnum.ColorMode ToColorMode(this string colorMode, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			// Unknown text sets CommandError and returns Inverted, not Normal.
			switch (colorMode.ToUpper())
			{
				case "STAN":
				case "STANDARD":
					return GuiEnum.ColorMode.Normal;
				case "INV":
				case "INVERTED":
					return GuiEnum.ColorMode.Inverted;
				default:
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					break;
			}

			return GuiEnum.ColorMode.Inverted;
		}
		/// <summary>
		/// Replies with the short forms STAN and INV. Other values give an empty array.
		/// </summary>
		internal static char[] ToQueryForm(this GuiEnum.ColorMode colorMode)
		{
			string returnstring = string.Empty;
			switch (colorMode)
			{
				case GuiEnum.ColorMode.Normal:
					returnstring = "STAN";

					break;
				case GuiEnum.ColorMode.Inverted:
					returnstring = "INV";
					break;
				default:
					break;
			}
			return returnstring.ToCharArray();
		}
	}
	internal static class CommandValidator
	{
		/// <summary>
		/// Rejects any suffix, then parses with Convert.ToInt32 in the current culture. A format or
		/// overflow exception becomes CommandError, and 0 is returned on any failure.
		/// </summary>
		internal static int CheckForInt(this ZENDARO.CommonApp.SCPI.Parser.cProgramData data, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			int retValue = 0;

			try
			{
				data.CheckForDataSuffix(ref status);

				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					retValue = Convert.ToInt32(data.DataString);
				}
			}
			catch
			{
				status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
			}
			return retValue;
		}
		/// <summary>
		/// Same sequence as CheckForInt for unsigned 64-bit values. A negative text such as "-1"
		/// overflows and becomes CommandError.
		/// </summary>
		internal static ulong CheckForUInt64(this ZENDARO.CommonApp.SCPI.Parser.cProgramData data, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			ulong retValue = 0;

			try
			{
				data.CheckForDataSuffix(ref status);

				if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
				{
					retValue = Convert.ToUInt64(data.DataString);
				}
			}
			catch
			{
				status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
			}
			return retValue;
		}
		/// <summary>
		/// Treats null and "" alike as no suffix. It only ever raises an error and never resets
		/// status to None.
		/// </summary>
		internal static void CheckForDataSuffix(this ZENDARO.CommonApp.SCPI.Parser.cProgramData data, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			if (data.DataSuffix != null && data.DataSuffix != "")
			{
				status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
			}
		}
		/// <summary>
		/// Case-insensitive. Unknown text sets CommandError and returns false.
		/// </summary>
		internal static bool CheckForOnOff(this ZENDARO.CommonApp.SCPI.Parser.cProgramData data, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			bool state = false;
			switch (data.DataString.ToUpper())
			{
				case "ON":
				case "1":
					state = true;
					break;
				case "OFF":
				case "0":
					state = false;
					break;
				default:
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					break;
			}
			return state;
		}
		/// <summary>
		/// CURRENT or CURR gives true and LAST gives false. Unknown text sets CommandError and
		/// still returns true.
		/// </summary>
		internal static bool CheckForGPSCurrentData(this ZENDARO.CommonApp.SCPI.Parser.cProgramData data, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
		{
			switch (data.DataString.ToUpper())
			{
				case "CURRENT":
				case "CURR":
					return true;
				case "LAST":
					return false;
				default:
					status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
					break;
			}
			return true;
		}
	}
}
