/*
 * Reads and changes user calibration kits over SCPI: the kit label, the open, short and thru model
 * parameters and the waveguide cutoff frequency, plus the Smith chart reference impedance. Each
 * kit handler turns the USER numeric suffix (1 when absent) into a connector through
 * GetConnectorIDForUser, fetches the matching kit from RFCal, and returns early when that lookup
 * set a status. It then builds a CommandWithParam whose query delegate formats the current value
 * and whose import delegates store a new one, calling RFCal.SaveUserCalKits after each kit change.
 * The status local is captured by the delegates and also passed by ref into Run, so both work on
 * the same variable.
 */
using System.Collections.Generic;
using System.Globalization; 


using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;

using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;

using ZENDARO.VnaGui.View;

using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaApp.SCPI
{
public partial class cVnaDeviceFunctions
{
	#region Public Methods

	/// <summary>
	/// Reads or sets the label of user kit USER# for the waveguide SSLT method.
	/// </summary>
	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SSLT:NAMe", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUidSSLTNAMe(cProgramMessageUnit messageUnit)
	{
		return HandleUserCalKitName(messageUnit, VnaEnum.LineType.Waveguide, VnaEnum.CalMethod.SSLT);
	}

	/// <summary>
	/// The query returns the kit's CalKit.Label as characters, and a string parameter replaces that
	/// label and then saves the user kits.
	/// </summary>
	private cParser.eStatus HandleUserCalKitName(cProgramMessageUnit messageUnit, VnaEnum.LineType lineType, VnaEnum.CalMethod calMethod)
	{
		cParser.eStatus status = cParser.eStatus.None;

		// A command with no numeric suffixes addresses user kit 1; otherwise the first suffix is
		// the one after USER.
		int index = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

		CalKitConst.ConnectorId connectorId = GetConnectorIDForUser(index, calMethod, lineType, ref status);

		IUserCalKit userCalKit = RFCal.GetUserCalKitInfo(connectorId, lineType, calMethod);

		// A failed connector lookup ends the command here with the status it set, before any
		// handler is built.
		if (status != cParser.eStatus.None)
		{
			return status;
		}

		return new CommandWithParam
		{
			QueryHandler = new QueryCommand
			{
				QueryDelegate = () => { return userCalKit.CalKit.Label.ToCharArray(); }
			},

			ParameterHandlers = new List<ParameterHandler>() 
			{
				new ParameterHandler
				{
					TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
					{
						{
							cProgramData.eType.String, new TypeHandler
							{
								ImportDelegate = d => 
								{
									userCalKit.CalKit.Label = d.DataString;
									RFCal.SaveUserCalKits();
								}
							}
						}
					}
				}
			}

		}.Run(messageUnit, ref status);
	}

	/// <summary>
	/// Serves the open, short and thru parameter commands for one model type. The first parameter,
	/// a character name, is checked by ValidateCalKitParameter against modelType, which fills
	/// parameterName and terminatorType for the closures below. A query then reads that parameter,
	/// and a set adds a decimal value written through SetCalKitParameter and saved.
	/// </summary>
	private cParser.eStatus HandleCalKitModelParams(cProgramMessageUnit messageUnit, VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType, CalKitConst.ModelType modelType)
	{
		cParser.eStatus status = cParser.eStatus.None;

		int index = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

		CalKitConst.ConnectorId connectorId = GetConnectorIDForUser(index, calMethod, lineType, ref status);

		// Stays empty until a character parameter passes validation; both the query and the
		// numeric import treat empty as an ExecutionError.
		string parameterName = string.Empty;

		// Filled together with parameterName and passed to MSKParse and SetCalKitParameter, so a
		// value is read and written with the same terminator.
		TerminatorType terminatorType = TerminatorType.None; 

		IUserCalKit userCalKit = RFCal.GetUserCalKitInfo(connectorId, lineType, calMethod);

		if (status != cParser.eStatus.None)
		{
			return status;
		}

		return new CommandWithParam
		{
			QueryHandler = new QueryCommandWithParam
			{
				QueryDelegate = () => 
				{

					string value = string.Empty;

					if (!string.IsNullOrEmpty(parameterName))
					{
						// An empty stored value is reported as ExecutionError while an empty reply
						// is still returned.
						string curValue = GetCalKitParameter(parameterName, userCalKit, modelType);

						if (!string.IsNullOrEmpty(curValue))
						{
							// Formatting with the invariant culture makes the reply use a dot as
							// decimal separator whatever the instrument's locale.
							value = TmUtilities.MSKParse(curValue, terminatorType).ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							status = cParser.eStatus.ExecutionError;
						}
					}
					else
					{
						status = cParser.eStatus.ExecutionError;
					}

					return value.ToCharArray();
				},

				ParameterHandlers = new List<ParameterHandler>() 
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{
								cProgramData.eType.Character, new TypeHandler
								{
									ImportDelegate = d => 
									{
										// The query delegate depends on this having filled
										// parameterName; with no valid name it reports
										// ExecutionError.
										status = ValidateCalKitParameter(d.DataString, out parameterName, out terminatorType, modelType);
									}
								}
							}
						}
					}
				}
			},

			ParameterHandlers = new List<ParameterHandler>() 
			{
				new ParameterHandler
				{
					// Set form: the numeric handler reads the name the character handler before it
					// validated, so the order of these two handlers matters.
					TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
					{
						{
							cProgramData.eType.Character, new TypeHandler
							{
								ImportDelegate = d => 
								{
									status = ValidateCalKitParameter(d.DataString, out parameterName, out terminatorType, modelType);
								}
							}
						}
					}
				},

				new ParameterHandler
				{
					TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
					{
						{
							cProgramData.eType.DecimalNumeric, new TypeHandler
							{
								ImportDelegate = d => 
								{
									// A set whose name was missing or failed validation stops
									// here, so nothing is written or saved.
									if (string.IsNullOrEmpty(parameterName))
									{
										status = cParser.eStatus.ExecutionError;
										return;
									}
									// double.Parse here uses the invariant culture, like the
									// invariant formatting used for the reply.
									SetCalKitParameter(parameterName, terminatorType, double.Parse(d.DataString, CultureInfo.InvariantCulture), userCalKit, modelType);

									RFCal.SaveUserCalKits();
								}
							}
						}
					}
				}
			}

		}.Run(messageUnit, ref status);
	}

	/// <summary>
	/// The SOLT open, short and thru commands below differ only in the line type and model type
	/// passed to the shared handler.
	/// </summary>
	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SOLT:OPEN", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUSOLTOPEN(cProgramMessageUnit messageUnit)
	{
		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SOLT, VnaEnum.LineType.Waveguide, CalKitConst.ModelType.Open);
	}

	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SOLT:OPEN", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERCOAXSOLTOPEN(cProgramMessageUnit messageUnit)
	{
		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SOLT, VnaEnum.LineType.Coaxial, CalKitConst.ModelType.Open);
	}

	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SOLT:THRU:OFFSet", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERCOAXSOLTTHRUOFFS(cProgramMessageUnit messageUnit)
	{
		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SOLT, VnaEnum.LineType.Coaxial, CalKitConst.ModelType.Thru);
	}

	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SOLT:SHORt", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUSOLTSHORT(cProgramMessageUnit messageUnit)
	{
		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SOLT, VnaEnum.LineType.Waveguide, CalKitConst.ModelType.Short);
	}
    
	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SOLT:SHORt", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERCOAXSOLTSHOR(cProgramMessageUnit messageUnit)
	{
		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SOLT, VnaEnum.LineType.Coaxial, CalKitConst.ModelType.Short);
	}

	/// <summary>
	/// A USER or SHORt with no suffix stands for 1, as USER does in the other user kit commands,
	/// so the missing suffix is put in its place and the list holds the user kit, then the short.
	/// </summary>
	private static void FillMissingUserAndShortSuffixes(cProgramMessageUnit messageUnit)
	{
		List<cMnemonic> headers = messageUnit.ProgramHeaderList;
		// Example: with a list of [2] from USER2 and a bare SHORt, 1 is added to give [2,1]; with
		// a bare USER and SHORt2 giving [2], nothing is added and 1 is inserted first to give
		// [1,2]; with neither suffix both steps run to give [1,1].
		if (!headers[headers.Count - 1].HasNumericSuffix)
			messageUnit.NumericSuffixList.Add(1);
		if (messageUnit.NumericSuffixList.Count < 2)
			messageUnit.NumericSuffixList.Insert(0, 1);
	}

	/// <summary>
	/// The SHORt suffix chooses the first or second short of a waveguide SSLT kit.
	/// </summary>
	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SSLT:SHORt#", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUSSLTSHOR(cProgramMessageUnit messageUnit)
	{
		cParser.eStatus status = cParser.eStatus.None;
		FillMissingUserAndShortSuffixes(messageUnit);
		// Index 1 is the short number, while index 0, read by HandleCalKitModelParams, stays the
		// user kit.
		int shortIndex = messageUnit.NumericSuffixList[1];

        CalKitConst.ModelType modelType = CalKitConst.ModelType.Short1;

		// Only SHORt1 and SHORt2 map to a model type; any other number fails before the kit is
		// looked up.
		switch (shortIndex)
		{
			case 1:
                modelType = CalKitConst.ModelType.Short1;
				break;
			case 2:
                modelType = CalKitConst.ModelType.Short2;
				break;
			default:
				status = cParser.eStatus.ExecutionError;
				break;
		}
		if (status != cParser.eStatus.None)
		{
			return status;
		}

		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SSLT, VnaEnum.LineType.Waveguide, modelType);
	}

	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SSLT:SHORt#", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERCOAXSSLTSHOR(cProgramMessageUnit messageUnit)
	{
		cParser.eStatus status = cParser.eStatus.None;
		FillMissingUserAndShortSuffixes(messageUnit);
		// Same short mapping as the waveguide handler, applied to coaxial SSLT kits.
		int shortIndex = messageUnit.NumericSuffixList[1];

        CalKitConst.ModelType modelType = CalKitConst.ModelType.Short1;

		switch (shortIndex)
		{
			case 1:
                modelType = CalKitConst.ModelType.Short1;
				break;
			case 2:
                modelType = CalKitConst.ModelType.Short2;
				break;
			default:
				status = cParser.eStatus.ExecutionError;
				break;
		}
		if (status != cParser.eStatus.None)
		{
			return status;
		}

		return HandleCalKitModelParams(messageUnit, VnaEnum.CalMethod.SSLT, VnaEnum.LineType.Coaxial, modelType);
	}

	#endregion Public Methods

	/// <summary>
	/// The FCUToff commands exist for waveguide kits only and differ just in calibration method.
	/// </summary>
	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SOLT:FCUToff", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUSOLTFCUT(cProgramMessageUnit messageUnit)
	{
		return HandleCutOffFreq(messageUnit, VnaEnum.LineType.Waveguide, VnaEnum.CalMethod.SOLT);
	}

	[cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SSLT:FCUToff", "CAA|Vna|VVM")]
	public cParser.eStatus SENSeCORRectionCKITUSERWGUSSLTFCUT(cProgramMessageUnit messageUnit)
	{
		return HandleCutOffFreq(messageUnit, VnaEnum.LineType.Waveguide, VnaEnum.CalMethod.SSLT);
	}

	#region Helper Methods

	/// <summary>
	/// The kit keeps the cutoff as text scaled by 1e9 against the SCPI value: the query divides by
	/// 1e9 and the set multiplies, so a stored value that parses to 6.5e9 is replied as 6.5.
	/// </summary>
	public cParser.eStatus HandleCutOffFreq(cProgramMessageUnit messageUnit, VnaEnum.LineType lineType, VnaEnum.CalMethod calMethod)
	{
		cParser.eStatus status = cParser.eStatus.None;
		int index = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

		CalKitConst.ConnectorId connectorId = GetConnectorIDForUser(index, calMethod, lineType, ref status);

		TerminatorType terminatorType = TerminatorType.None;

		IUserCalKit userCalKit = RFCal.GetUserCalKitInfo(connectorId, lineType, calMethod);

		if (status != cParser.eStatus.None)
		{
			return status;
		}

        return new CommandWithParam
		{
			QueryHandler = new QueryCommand
			{
				QueryDelegate = () =>
				{
					// The scaled number is turned into text with ToString, then passed through
					// MSKParse again and formatted with the invariant culture for the reply.
					string valueStr = (TmUtilities.MSKParse(userCalKit.CutoffFreq, terminatorType) / 1e9).ToString();

					string value = string.Empty;

					if (!string.IsNullOrEmpty(valueStr))
					{
						value = TmUtilities.MSKParse(valueStr, terminatorType).ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						status = cParser.eStatus.ExecutionError;
					}

					return value.ToCharArray();
				}
			},

			ParameterHandlers = new List<ParameterHandler>() 
			{
				new ParameterHandler
				{
					TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
					{
						{
							cProgramData.eType.DecimalNumeric, new TypeHandler
							{
								ImportDelegate = d => 
								{
									// A kit with no cutoff text keeps it empty: the new value is
									// dropped without an error and nothing is saved.
									if (string.IsNullOrEmpty(userCalKit.CutoffFreq))
									{
										return;
									}

									// double.Parse without a culture reads the number with the
									// current culture; for example 6.5 becomes 6.5e9, which
									// TmUtilities.Format turns into text with the same
									// terminatorType the query uses.
									double value = double.Parse(d.DataString) * 1e9;

									userCalKit.CutoffFreq = TmUtilities.Format(value, terminatorType);

									RFCal.SaveUserCalKits();
								}
							}
						}
					}
				}
			}

		}.Run(messageUnit, ref status);
	}


	/// <summary>
	/// Reads or sets VnaView.RefImpedance as a whole number; the view property is changed directly
	/// and is not saved with the user kits.
	/// </summary>
	[cCommandString("[:SENSe]:CORRection:IMPedance[:INPut][:MAGNitude]:SMCHart", "CAA|Vna")]
	public cParser.eStatus SENSeCORRectionIMPedanceINPutMAGNitudeSMCHart(cProgramMessageUnit messageUnit)
	{
		cParser.eStatus status = cParser.eStatus.None;

		return new CommandWithParam
		{
			QueryHandler = new QueryCommand
			{
				QueryDelegate = () => { return VnaView.RefImpedance.ToString().ToCharArray(); }
			},

			ParameterHandlers = new List<ParameterHandler>() 
			{
				new ParameterHandler
				{
					TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
					{
						{
							cProgramData.eType.DecimalNumeric, new TypeHandler
							{
								ImportDelegate = d => 
								{
									// ToInt reports a bad number through status, and the impedance
									// is assigned only while status stays None.
									int refImpedance = CommandHelper.ToInt(d.DataString, ref status);
									if (status == cParser.eStatus.None)
									{
										VnaView.RefImpedance = refImpedance;
									}
								}
							}
						}
					}
				}
			}
		}.Run(messageUnit, ref status);
	}

	#endregion Helper Methods

}

}
