/*
 * Implements the SCPI command handlers for time-domain transform settings and for VVM
 * measurements. Each handler builds a command object from the shared command framework: a query
 * delegate for the read form, and/or a per-data-type import delegate for the write form, and an
 * action delegate for plain commands. It then calls Run with the parsed message unit. A local
 * status value is captured by the delegates and passed to Run by ref, so a validation failure
 * inside a delegate both blocks the state change and becomes the handler's result. Time-domain
 * commands check the TimeDomain_2 option first and return CommandError when it is absent; state is
 * read and written through TimeDomainView and VVMView.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Globalization;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Vna.View.VVM;
using static ZENDARO.Common.Terminator;

namespace ZENDARO.VnaApp.SCPI
{
	public partial class cVnaDeviceFunctions
	{
		/// <summary>
		/// Reads or sets the low-pass response type of one trace. The write path accepts only
		/// character data, which CommandHelper.ToLowPassResponseType converts.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString(":CALCulate#:TRANsform:TIME:LPASs:STIMulus", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMELPASsSTIMulus(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
			{
				return CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
			}
			// The trace comes from the first numeric suffix of the header, so CALCulate2 targets
			// trace 2 and a bare CALCulate targets trace 1.
			int traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
			return new CommonApp.SCPI.Commands.CommandWithParam
			{
				QueryHandler = new CommonApp.SCPI.Commands.QueryCommand
				{
					QueryDelegate = delegate
					{
						CheckTraceNumber(traceNum, ref status);
						// When CheckTraceNumber flags the trace, the reply is the status enum's
						// name as text rather than a response type, so a client sees an error word
						// instead of a value.
						return (status != CommonApp.SCPI.Parser.cParser.eStatus.None) ? status.ToString().ToCharArray() : CommandHelper.ToQueryForm(GetTrace(traceNum).TimeDomainTraceSetup.ResponseType);
					}
				},
				ParameterHandlers = new List<CommonApp.SCPI.Commands.ParameterHandler>
				{
					new CommonApp.SCPI.Commands.ParameterHandler
					{
						TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, CommonApp.SCPI.Commands.TypeHandler>
						{
							{
								CommonApp.SCPI.Parser.cProgramData.eType.Character,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										// The trace check and the conversion both write to the
										// same captured status.
										CheckTraceNumber(traceNum, ref status);
										VnaEnum.TDResponseType stimulus = CommandHelper.ToLowPassResponseType(d.DataString, ref status);
										// ResponseType is assigned only if status is still None
										// after both calls, so a bad trace or an unknown stimulus
										// word leaves the trace setup unchanged.
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											GetTrace(traceNum).TimeDomainTraceSetup.ResponseType = stimulus;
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
		/// Queries or toggles the time-domain auto flag, which is global rather than per trace, so
		/// no numeric suffix is read.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString(":CALCulate:TRANsform:TIME:TYPE:AUTO", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMETYPEAUTO(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
			{
				return CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
			}
			return new CommonApp.SCPI.Commands.CommandWithParam
			{
				QueryHandler = new CommonApp.SCPI.Commands.QueryCommand
				{
					QueryDelegate = () => CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(TimeDomainView.AutoOn)
				},
				ParameterHandlers = new List<CommonApp.SCPI.Commands.ParameterHandler>
				{
					new CommonApp.SCPI.Commands.ParameterHandler
					{
						TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, CommonApp.SCPI.Commands.TypeHandler>
						{
							{
								CommonApp.SCPI.Parser.cProgramData.eType.Character,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										// Character and decimal numeric data go through the same
										// CheckForOnOff conversion, so both forms follow one parse
										// rule. AutoOn changes only when that conversion leaves
										// status at None.
										bool autoOn = CheckForOnOff(d, ref status);
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											TimeDomainView.AutoOn = autoOn;
										}
									}
								}
							},
							{
								CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										bool autoOn = CheckForOnOff(d, ref status);
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											TimeDomainView.AutoOn = autoOn;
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
		/// Query-only command that returns every time point of TimeDomainView.TimeList as one
		/// comma-separated list.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString(":CALCulate:TRANsform:TIME:DATA", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMEDATA(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			return (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)) ? CommonApp.SCPI.Parser.cParser.eStatus.CommandError : new CommonApp.SCPI.Commands.QueryCommand
			{
				QueryDelegate = delegate
				{
					StringBuilder msg = new StringBuilder();
					// Each point is multiplied by 1e9 and printed with at most four decimals, no
					// trailing zeros and a dot separator whatever the culture. For example, 1.5e-9
					// becomes "1.5" and 2.00001e-9 becomes "2".
					foreach (double timePt in TimeDomainView.TimeList)
					{
						msg.Append((timePt * 1000000000.0).ToString("0.####", CultureInfo.InvariantCulture) + ",");
					}
					string text = msg.ToString();
					// Removes the comma left after the last value. An empty TimeList yields an
					// empty string, which is passed on unchanged.
					if (!string.IsNullOrEmpty(text))
					{
						text = text.Remove(text.Length - 1, 1);
					}
					// AddHeaderToFormattedData wraps the joined values before they are returned.
					return AddHeaderToFormattedData(text).ToCharArray();
				}
			}.Run(messageUnit, ref status);
		}

		[CommonApp.SCPI.Parser.cCommandString(":CALCulate:TRANsform:TIME:WINDow", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMEWINDow(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			// After the option check, the time-domain window command is served by the same handler
			// as the distance window command, so the two share one parameter set and behaviour.
			return (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)) ? CommonApp.SCPI.Parser.cParser.eStatus.CommandError : CALCulateTRANsformDISTanceWINDow(messageUnit);
		}

		[CommonApp.SCPI.Parser.cCommandString(":CALCulate:TRANsform:TIME:TMAX", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMETMAX(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			// Query-only command. Run is called without a status, so any validation is left to the
			// framework.
			return (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)) ? CommonApp.SCPI.Parser.cParser.eStatus.CommandError : new CommonApp.SCPI.Commands.QueryCommand
			{
				QueryDelegate = delegate
				{
					// GetDTFAidInfo is called on every query before TMax is read. The same call
					// order is used for TResolution, so both readings follow that call.
					TimeDomainView.GetDTFAidInfo();
					return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.TMax).ToCharArray();
				}
			}.Run(messageUnit);
		}

		[CommonApp.SCPI.Parser.cCommandString(":CALCulate:TRANsform:TIME:RESolution", "Vna")]
		public CommonApp.SCPI.Parser.cParser.eStatus CALCulateTRANsformTIMERESolution(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			return (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)) ? CommonApp.SCPI.Parser.cParser.eStatus.CommandError : new CommonApp.SCPI.Commands.QueryCommand
			{
				QueryDelegate = delegate
				{
					TimeDomainView.GetDTFAidInfo();
					return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.TResolution).ToCharArray();
				}
			}.Run(messageUnit);
		}

		/// <summary>
		/// Evaluated on each access, so every handler works on whatever VnaView.TimeDomain returns
		/// at that moment rather than a cached instance.
		/// </summary>
		private ITimeDomain TimeDomainView => VnaView.TimeDomain;

		/// <summary>
		/// Reads or sets the VVM CW frequency. The query converts the stored CWFreq with
		/// freqTerminator and formats the number with invariant culture. Only decimal numeric data
		/// is accepted for writing.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString("[:SENSe]:VVM:FREQuency:CW", "VVM")]
		public CommonApp.SCPI.Parser.cParser.eStatus SENSeVVMFREQuencyCW(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			return new CommonApp.SCPI.Commands.CommandWithParam
			{
				QueryHandler = new CommonApp.SCPI.Commands.QueryCommand
				{
					QueryDelegate = () => TmUtilities.MSKParse(VVMView.Frequency.CWFreq, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray()
				},
				ParameterHandlers = new List<CommonApp.SCPI.Commands.ParameterHandler>
				{
					new CommonApp.SCPI.Commands.ParameterHandler
					{
						TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, CommonApp.SCPI.Commands.TypeHandler>
						{
							{
								CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										// CheckForFreqTerminator works out the unit terminator.
										// CommandHelper.ToViewString then combines it with the raw
										// data string to form the value the view expects, and
										// nothing is written if the terminator check sets an
										// error.
										string terminator = CheckForFreqTerminator(d, ref status);
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											VVMView.Frequency.CWFreq = CommandHelper.ToViewString(d.DataString, terminator);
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
		/// Maps the VVM measurement format to the short mnemonics LMP, LNMP, VSWR and IMP in both
		/// directions.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString("[:SENSe]:VVM:FORMat", "VVM")]
		public CommonApp.SCPI.Parser.cParser.eStatus SetVvmFormat(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			return new CommonApp.SCPI.Commands.CommandWithParam
			{
				QueryHandler = new CommonApp.SCPI.Commands.QueryCommand
				{
					QueryDelegate = delegate
					{
						switch (VVMView.Measurement.MeasurementFormat)
						{
						case MeasurementFormat.LogMagAndPhase:
							return "LMP".ToCharArray();
						case MeasurementFormat.LinMagAndPhase:
							return "LNMP".ToCharArray();
						case MeasurementFormat.VSWR:
							return "VSWR".ToCharArray();
						case MeasurementFormat.Impedance:
							return "IMP".ToCharArray();
						default:
							// A format outside the four mapped values is answered with the text of
							// ExecutionError rather than a mnemonic.
							return CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError.ToString().ToCharArray();
						}
					}
				},
				ParameterHandlers = new List<CommonApp.SCPI.Commands.ParameterHandler>
				{
					new CommonApp.SCPI.Commands.ParameterHandler
					{
						TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, CommonApp.SCPI.Commands.TypeHandler>
						{
							{
								CommonApp.SCPI.Parser.cProgramData.eType.Character,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										// This starting value is never stored for unknown input,
										// because the default branch sets an error and the
										// assignment below is skipped.
										MeasurementFormat measurementFormat = MeasurementFormat.LogMagAndPhase;
										// Matching is case-insensitive through ToUpper, so "lmp"
										// and "LMP" are equal. IMPEDANCE is accepted as a long
										// form of IMP, although the query always answers IMP.
										switch (d.DataString.ToUpper())
										{
										case "LMP":
											measurementFormat = MeasurementFormat.LogMagAndPhase;
											break;
										case "LNMP":
											measurementFormat = MeasurementFormat.LinMagAndPhase;
											break;
										case "VSWR":
											measurementFormat = MeasurementFormat.VSWR;
											break;
										case "IMP":
										case "IMPEDANCE":
											measurementFormat = MeasurementFormat.Impedance;
											break;
										default:
											status = CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
											break;
										}
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											VVMView.Measurement.MeasurementFormat = measurementFormat;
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
		/// Maps the VVM measurement type to REFL, TRAN, A/B and B/A. The set form also accepts
		/// REFLECTION and TRANSMISSION, but the query always answers with the short form.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString("[:SENSe]:VVM:TYPe", "VVM")]
		public CommonApp.SCPI.Parser.cParser.eStatus SetVvmMeasurementType(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			CommonApp.SCPI.Parser.cParser.eStatus status = CommonApp.SCPI.Parser.cParser.eStatus.None;
			return new CommonApp.SCPI.Commands.CommandWithParam
			{
				QueryHandler = new CommonApp.SCPI.Commands.QueryCommand
				{
					QueryDelegate = delegate
					{
						switch (VVMView.Measurement.MeasurementType)
						{
						case VVMMeasurementType.Reflection:
							return "REFL".ToCharArray();
						case VVMMeasurementType.Transmission:
							return "TRAN".ToCharArray();
						case VVMMeasurementType.AOverB:
							return "A/B".ToCharArray();
						case VVMMeasurementType.BOverA:
							return "B/A".ToCharArray();
						default:
							return CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError.ToString().ToCharArray();
						}
					}
				},
				ParameterHandlers = new List<CommonApp.SCPI.Commands.ParameterHandler>
				{
					new CommonApp.SCPI.Commands.ParameterHandler
					{
						TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, CommonApp.SCPI.Commands.TypeHandler>
						{
							{
								CommonApp.SCPI.Parser.cProgramData.eType.Character,
								new CommonApp.SCPI.Commands.TypeHandler
								{
									ImportDelegate = delegate(CommonApp.SCPI.Parser.cProgramData d)
									{
										// Same pattern as the format handler: an unknown word sets
										// CommandError, and MeasurementType keeps its previous
										// value.
										VVMMeasurementType measurementType = VVMMeasurementType.Reflection;
										switch (d.DataString.ToUpper())
										{
										case "REFL":
										case "REFLECTION":
											measurementType = VVMMeasurementType.Reflection;
											break;
										case "TRAN":
										case "TRANSMISSION":
											measurementType = VVMMeasurementType.Transmission;
											break;
										case "A/B":
											measurementType = VVMMeasurementType.AOverB;
											break;
										case "B/A":
											measurementType = VVMMeasurementType.BOverA;
											break;
										default:
											status = CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
											break;
										}
										if (status == CommonApp.SCPI.Parser.cParser.eStatus.None)
										{
											VVMView.Measurement.MeasurementType = measurementType;
										}
										// The 500 ms pause runs after every import of this
										// parameter, even when the word was rejected, and it
										// blocks the thread running the command for that time.
										Thread.Sleep(500);
									}
								}
							}
						}
					}
				}
			}.Run(messageUnit, ref status);
		}

		/// <summary>
		/// Action-only command with no parameters and no query form: it asks the VVM measurement to
		/// store the current reading as its reference.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString("[:SENSe]:VVM:REFerence:MEMorize", "VVM")]
		public CommonApp.SCPI.Parser.cParser.eStatus SENSeVVMREFerenceMEMorize(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			return new CommonApp.SCPI.Commands.CommandBasic
			{
				ActionHandler = new CommonApp.SCPI.Commands.ActionHandler
				{
					ExecuteDelegate = delegate
					{
						VVMView.Measurement.SaveReference();
					}
				}
			}.Run(messageUnit);
		}

		/// <summary>
		/// Counterpart of the memorize command: it asks the VVM measurement to drop the stored
		/// reference, again with no parameters or query form.
		/// </summary>
		[CommonApp.SCPI.Parser.cCommandString("[:SENSe]:VVM:REFerence:CLEar", "VVM")]
		public CommonApp.SCPI.Parser.cParser.eStatus SENSeVVMREFerenceCLEar(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
		{
			return new CommonApp.SCPI.Commands.CommandBasic
			{
				ActionHandler = new CommonApp.SCPI.Commands.ActionHandler
				{
					ExecuteDelegate = delegate
					{
						VVMView.Measurement.ClearReference();
					}
				}
			}.Run(messageUnit);
		}
	}
}
