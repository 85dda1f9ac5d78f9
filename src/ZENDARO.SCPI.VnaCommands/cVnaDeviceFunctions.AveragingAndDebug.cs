/*
 * Implements SCPI command handlers for a VNA device. They cover loading a waveguide list from a
 * file, reading and setting sweep averaging, running a power calibration, and debug queries for
 * sweep time, OSL characterization and detector calibration data. Each method builds a command
 * object (query, action, or one with parameter handlers) whose delegates read or change view
 * state, then runs it against the parsed message unit. Parameter delegates write errors into a
 * local status that they capture and share. Later steps check that status, so a failed check skips
 * the device action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ZENDARO.CommonApp.SCPI;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.Common;
using ZENDARO.Common.Utilities;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.SCPI
{
	public partial class cVnaDeviceFunctions
	{
		/// <summary>
		/// Handles two parameters: a decimal that must read exactly "1" and a file name. Text such
		/// as "1.0" or "01" fails the string comparison and sets ExecutionError. The query form
		/// always answers "1".
		/// </summary>
		[cCommandString(":MMEMory:LOAD:WAVeguidelist", "CAA|Vna")]
		public cParser.eStatus MMEMoryLOADWAVeguidelist(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;

			return (new QueryCommandWithParam
			{
				QueryDelegate = () => "1".ToCharArray(),
				ParameterHandlers = new List<ParameterHandler>
					{
						new ParameterHandler()
						{
							TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
							{
								{ 
									cProgramData.eType.DecimalNumeric, new TypeHandler
						            {
										ImportDelegate = d =>
											{
												if (d.DataString != "1")
												{
													status = cParser.eStatus.ExecutionError;
												}
											}
						            }
								}
							}
						},
						new ParameterHandler()
						{
							TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
							{
				                { 
									cProgramData.eType.String, new TypeHandler()
						            {
										ImportDelegate = d =>
						                {
						                    // Both delegates capture the same status, so an error
						                    // from the numeric check or from CheckFileName skips
						                    // the load.
						                    var filename = CheckFileName(d, ref status);
						                    if (status == cParser.eStatus.None)
						                    {
						                        WaveguideList.Instance.LoadWaveguideList(filename);
						                    }
						                }
						            }
								}
							}
						}
					}
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Maps "internal/x" or "/internal/x", in any letter case, to "/user/internal/x". For
		/// example "Internal/wg.xml" becomes "/user/internal/wg.xml", and other names pass through
		/// unchanged. A missing file sets ExecutionError, but the name is still returned. Status is
		/// never reset to None here, so an earlier error survives.
		/// </summary>
		string CheckFileName(cProgramData data, ref cParser.eStatus status)
		{
			var filename = data.DataString;

			// A name beginning with internal/ refers to the user internal directory.
			var m = Regex.Match(filename, "^/?internal/(.*)", RegexOptions.IgnoreCase);
			if (m.Success)
			{
				filename = "/user/internal/" + m.Groups[1].Value;
			}

			if (!File.Exists(filename))
			{
				status = cParser.eStatus.ExecutionError;
			}

			return filename;
		}

		/// <summary>
		/// The query returns the configured SweepAveraging with invariant formatting. The set form
		/// converts through CommandHelper.ToInt and assigns only when that conversion leaves status
		/// at None; no range limit is applied here.
		/// </summary>
		[cCommandString("[:SENSe]:AVERage:COUNt", "CAA|Vna|VVM")]
		public cParser.eStatus SENSeAVERageCOUNt(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;
			return (new CommandWithParam
			{
				QueryHandler = new QueryCommand
				{
					QueryDelegate = () => ViewSweep.SweepAveraging.ToString(CultureInfo.InvariantCulture).ToCharArray()
				},
				ParameterHandlers = new List<ParameterHandler>
					{
						new ParameterHandler()
						{
							TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
							{
								{ cProgramData.eType.DecimalNumeric, new TypeHandler { ImportDelegate = d =>
									{
										var count = CommandHelper.ToInt(d.DataString, ref status);						
										if (status == cParser.eStatus.None) 
										{
											ViewSweep.SweepAveraging = count;
										}
									}
								}}
							}
						}
					}
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Clears averaging by restarting the sweep; the command takes no parameter.
		/// </summary>
		[cCommandString("[:SENSe]:AVERage:CLEar", "CAA|Vna|VVM")]
		public cParser.eStatus AVERageCLEar(cProgramMessageUnit messageUnit)
		{
			return (new CommandBasic()
			{
				ActionHandler = new ActionHandler
				{
					ExecuteDelegate = () => ViewSweep.RestartSweep()
				}
			}).Run(messageUnit);
		}

		/// <summary>
		/// Query only: answers "1" when AveragingStatus is On and "0" for any other value.
		/// </summary>
		[cCommandString("[:SENSe]:AVERage:STATus", "CAA|Vna|VVM")]
		public cParser.eStatus AVERageSTATus(cProgramMessageUnit messageUnit)
		{
			return (new QueryCommand
			{
				QueryDelegate = () => ViewSweep.AveragingStatus == ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.On ? "1".ToCharArray() : "0".ToCharArray()
				
			}).Run(messageUnit);
		}

		/// <summary>
		/// Reports ViewSweep.AveragingCount, which is a different property from the SweepAveraging
		/// value that AVERage:COUNt sets.
		/// </summary>
		[cCommandString("[:SENSe]:AVERage:SWEep", "CAA|Vna|VVM")]
		public cParser.eStatus AVERageSWEep(cProgramMessageUnit messageUnit)
		{
			return (new QueryCommand
			{
				QueryDelegate = () => ViewSweep.AveragingCount.ToString(CultureInfo.InvariantCulture).ToCharArray()
			}).Run(messageUnit);
		}
		
		#region Power Sensor Commands;

		/// <summary>
		/// The port text is parsed with int.Parse and then passed through GetPortNumber, which can
		/// set status. Calibration starts only if status is still None afterwards.
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:PWRCal:STARt")]
		public cParser.eStatus SENSeDEBugPWRCalSTARt(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;
			return (new CommandWithParam
			{
				ParameterHandlers = new List<ParameterHandler>()
						{
							new ParameterHandler()
							{
								TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
								{
									{ cProgramData.eType.DecimalNumeric, new TypeHandler
										{
											ImportDelegate = d =>
												{
													var portNumber = GetPortNumber(int.Parse(d.DataString), ref status);
													if (status != ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
													{
														return;
													}
													ViewDiagnostics.PowerCal.StartCalibration(portNumber); 
												}
										}
									}
								}
							},
						}
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Returns the calibration status enum as its integer value.
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:PWRCal:STATus")]
		public cParser.eStatus SENSeDEBugPWRCalSTATus(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None; 
			return (new QueryCommand
			{
				QueryDelegate = () =>  ((int)ViewDiagnostics.PowerCal.GetCalStatus()).ToString(CultureInfo.InvariantCulture).ToCharArray(),
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Action with no parameters that aborts a running power calibration.
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:PWRCal:ABORt")]
		public cParser.eStatus SENSeDEBugPWRCalABORt(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;
			return (new CommandBasic
			{
				ActionHandler = new ActionHandler()
				{
					ExecuteDelegate = () => ViewDiagnostics.PowerCal.AbortCalibration(),
				}
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Action with no parameters that erases the stored power calibration.
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:PWRCal:ERASe")]
		public cParser.eStatus SENSeDEBugPWRCalERASe(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;
			return (new CommandBasic 
			{
				ActionHandler = new ActionHandler()
				{
					ExecuteDelegate = () => ViewDiagnostics.PowerCal.EraseCalibration(),
				}
			}).Run(messageUnit, ref status);
		}

		/// <summary>
		/// Returns the current power calibration step, formatted with invariant culture.
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:PWRCal:STEP")]
		public cParser.eStatus SENSeDEBugPWRCalSTEP(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;
			return (new QueryCommand
			{
				QueryDelegate = () => ViewDiagnostics.PowerCal.GetPowerCalStep().ToString(CultureInfo.InvariantCulture).ToCharArray(),
			}).Run(messageUnit, ref status);
		}

		#endregion

		#region Debug Commands;

		/// <summary>
		/// Averages the measured sweep time over 1 to 30 sweeps. The optional count defaults to
		/// "1".
		/// </summary>
		[cCommandString("[:SENSe]:DEBug:SWEep:TIME", "CAA|Vna")]
		public cParser.eStatus SENSeDEBugSWEepTIME(cProgramMessageUnit messageUnit)
		{
			var status = cParser.eStatus.None;

			// The parameter delegate writes this value and the query delegate reads it, so the
			// clamped count is what the loop uses.
			int sweepCount = 1;

			return (new QueryCommandWithOptionalParam
			{
				QueryDelegate = () =>
					{
						// The handler is attached only for the duration of this measurement and
						// detached afterwards, so repeated queries do not stack subscriptions.
						VnaView.SweepTimeInMilliSecondsUpdatedEvent += VnaView_SweepTimeInMilliSecondsUpdatedEvent;
						long totalTime= 0;
						for (int i = 0; i < sweepCount; i++)
						{
							// Each wait lasts at most 300000 ms. The return value is ignored, so a
							// timed-out wait still adds whatever GetSweepTimeInMilliSeconds
							// returns at that moment.
							_sweepComplete.WaitOne(300000, false);
							totalTime += VnaView.GetSweepTimeInMilliSeconds();
						}
						VnaView.SweepTimeInMilliSecondsUpdatedEvent -= VnaView_SweepTimeInMilliSecondsUpdatedEvent;
						// Resetting the wait handle keeps a signal left over from this query from
						// releasing the first wait of the next one.
						_sweepComplete.Reset();
						// Integer division: for sweeps of 100, 110 and 121 ms the total is 331,
						// and the answer is 110.
						totalTime /= sweepCount; // average for multi-sweeps
						return totalTime.ToString(CultureInfo.InvariantCulture).ToCharArray();
					},
				ParameterHandlers = new List<ParameterHandler>()
						{
							new ParameterHandler()
							{
								TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
								{
									{ cProgramData.eType.DecimalNumeric, new TypeHandler
										{
											ImportDelegate = d =>
												{
													// Clamps the count, for example "0" becomes 1 and
													// "50" becomes 30.
													sweepCount = int.Parse(d.DataString);
													if (sweepCount < 1)
													{
														sweepCount = 1;
													}
													else if (sweepCount > 30)
													{
														sweepCount = 30;
													}
												}
										}
									}
								},
								IsOptional = true,
								DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1")
							},
						}
			}).Run(messageUnit, ref status);
		}		

		/// <summary>
		/// Refreshes the OSL characterization, then answers
		/// "timestamp,mainTemp,optionTemp;freqs;open;short;load". Within each section values are
		/// comma separated, and Open, Short and Load are flattened as real,imag pairs.
		/// </summary>
		[cCommandString(":BASe:DEBug:OSLChacterization", "CAA")]
		public cParser.eStatus BaseDEBugOSLCharacterization(cProgramMessageUnit messageUnit)
		{
			return (new QueryCommand
			{
				QueryDelegate = () =>
				{
					ViewSystemControl.Debug.QueryOSLCharacterization();
					var oslObject = ViewSystemControl.Debug.OSLCharacterization;

					// String concatenation formats these numbers with the current culture, unlike
					// the invariant formatting used by the other queries.
					var dataString = oslObject.TimeStamp.ToString();
					dataString += "," + oslObject.MainBoardTemperature;
					dataString += "," + oslObject.OptionBoardTemperature;
					// Index 0 is read before each loop, so Frequencies, Open, Short and Load must
					// each hold at least one entry.
					dataString += ";" + oslObject.Frequencies[0];

					for (int i = 1; i < oslObject.Frequencies.Count; i++)
					{
						dataString += "," + oslObject.Frequencies[i];
					}
					// With two points the Open section reads ";r0,i0,r1,i1", and the Short and
					// Load sections follow the same pattern.
					dataString += ";" + oslObject.Open[0].Real + "," + oslObject.Open[0].Imag;

					for (int i = 1; i < oslObject.Open.Count; i++)
					{
						dataString += "," + oslObject.Open[i].Real + "," + oslObject.Open[i].Imag;
					}
					dataString += ";" + oslObject.Short[0].Real + "," + oslObject.Short[0].Imag;

					for (int i = 1; i < oslObject.Short.Count; i++)
					{
						dataString += "," + oslObject.Short[i].Real + "," + oslObject.Short[i].Imag;
					}
					dataString += ";" + oslObject.Load[0].Real + "," + oslObject.Load[0].Imag;

					for (int i = 1; i < oslObject.Load.Count; i++)
					{
						dataString += "," + oslObject.Load[i].Real + "," + oslObject.Load[i].Imag;
					}

					return dataString.ToCharArray();
				}
			}).Run(messageUnit);
		}

		/// <summary>
		/// Refreshes the detector calibration data and answers one record per entry, with records
		/// separated by ";". Each record has seven comma-separated fields: Index, Frequency, then
		/// PowerLevel1 to PowerLevel5.
		/// </summary>
		[cCommandString(":BASe:DEBug:DETCal", "CAA")]
		public cParser.eStatus BaseDEBugDETCal(cProgramMessageUnit messageUnit)
		{
			return (new QueryCommand
			{
				QueryDelegate = () =>
				{
					ViewSystemControl.Debug.QueryDetectorCal();
					var detObject = ViewSystemControl.Debug.DectectorCalData;

					// The first record is written before the loop without a leading separator, so
					// the list must hold at least one entry.
					var dataString = detObject[0].Index.ToString();
					dataString += "," + detObject[0].Frequency;
					dataString += "," + detObject[0].PowerLevel1;
					dataString += "," + detObject[0].PowerLevel2;
					dataString += "," + detObject[0].PowerLevel3;
					dataString += "," + detObject[0].PowerLevel4;
					dataString += "," + detObject[0].PowerLevel5;

					for (int i = 1; i < detObject.Count; i++)
					{
						dataString += ";" + detObject[i].Index;
						dataString += "," + detObject[i].Frequency;
						dataString += "," + detObject[i].PowerLevel1;
						dataString += "," + detObject[i].PowerLevel2;
						dataString += "," + detObject[i].PowerLevel3;
						dataString += "," + detObject[i].PowerLevel4;
						dataString += "," + detObject[i].PowerLevel5;
					}

					return dataString.ToCharArray();
				}
			}).Run(messageUnit);
		}

		/// <summary>
		/// Refreshes the OSL characterization before reading the validity flag, then answers "1" or
		/// "0".
		/// </summary>
		[cCommandString(":BASe:DEBug:OSLValid", "CAA")]
		public cParser.eStatus BaseOSLCharacterizationVALid(cProgramMessageUnit messageUnit)
		{
			return (new QueryCommand
			{
				QueryDelegate = () =>
				{
					ViewSystemControl.Debug.QueryOSLCharacterization();
					var oslValidFlag = ViewSystemControl.Debug.IsOSLCharacterizationValid;

					return oslValidFlag ? "1".ToCharArray() : "0".ToCharArray();
				}
			}).Run(messageUnit);
		}

		#endregion;
	}
}
