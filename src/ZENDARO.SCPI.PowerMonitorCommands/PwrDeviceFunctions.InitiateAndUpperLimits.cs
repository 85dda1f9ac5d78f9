/*
 * Implements SCPI handlers for the power monitor: target frequency, continuous, hold and immediate
 * triggering, limit on/off, and the upper limit of the main, forward and reverse displays. Each
 * handler builds a CommandWithParam or CommandBasic whose query delegate formats a view property
 * and whose import delegates check the parameter and write the property, then passes the message
 * unit to Run. The local status is captured by the delegates and also passed by ref to Run, so
 * errors set by the checking helpers, or set before Run, land in the same variable.
 * INITiate:IMMediate and the PropertyChanged handler share the sweepStatus field: it is cleared
 * when a single measurement starts and set again when RunMode returns to false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Common.Utilities;
using static ZENDARO.Common.Terminator;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.VnaApp.SCPI
{
	public partial class PwrDeviceFunctions
	{
		#region SCPI Command Implementation section

		/// <summary>
		/// The query answers the target frequency parsed as hertz and formatted with the invariant
		/// culture. Setting accepts only a decimal number with an optional frequency suffix.
		/// </summary>
		[cCommandString("[:SENSe]:PMONitor:FREQuency")]
		public cParser.eStatus SENSePMONitorFREQuency(cProgramMessageUnit messageUnit)
		{
			// Because the delegates capture this local, the ref passed to Run and the writes made
			// inside the delegates refer to the same variable.
			cParser.eStatus status = cParser.eStatus.None;

			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						return TmUtilities.MSKParse(PowerMeasurementView.TargetFrequency, TerminatorType.Hz).ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										// An unknown suffix sets ExecutionError here, and the view
										// is then left unchanged.
										string terminator = CheckForFreqTerminator(d, ref status);
										if(status == cParser.eStatus.None)
										{
											// We set the center frequency in hertz. Therefore we need to 
											// convert this to megahertz and append the MHz to be able to 
											// import properly.
											const double K_HZ_TO_MHZ = 1e6;
											// For data 1.5 with suffix GHZ, the combined view text
											// parsed as hertz gives 1.5e9, so the next line stores
											// "1500,MHz".
											var freq = TmUtilities.MSKParse(CommandHelper.ToViewString(d.DataString, terminator), TerminatorType.Hz); // * in Hz
											PowerMeasurementView.TargetFrequency = (freq/K_HZ_TO_MHZ) + ",MHz";
										}
									}
								}
							}
						}
					}
				}
			};
			// Run's return value replaces status, so the caller gets whatever Run settles on,
			// including errors raised inside the delegates.
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <summary>
		/// The suffix is upper-cased, so matching ignores case. An empty suffix becomes HZ.
		/// Anything other than HZ, KHZ, MHZ or GHZ sets ExecutionError but is still returned. A
		/// passing check leaves status as it was rather than resetting it to None.
		/// </summary>
		private string CheckForFreqTerminator(cProgramData data, ref cParser.eStatus status)
		{
			string terminator = data.DataSuffix.ToUpper();
			if(terminator == "")
			{
				terminator = "HZ"; // Defaults to Hz if no suffix is given
			}
			else if(terminator != "HZ" && terminator != "KHZ" && terminator != "MHZ" && terminator != "GHZ")
			{
				status = cParser.eStatus.ExecutionError;			// Illegal parameter suffix
			}
			return terminator;
		}

		/// <remarks>Controls Power Meter continuous measurement mode</remarks>
		[cCommandString(":INITiate:CONTinuous")]
		public cParser.eStatus INITiateCONTinuous(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;

			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						// Continuous mode is reported as the inverse of SingleMode, matching the
						// import delegates, which store the negated value.
						return CommandHelper.ToInverseQueryForm(PowerMeterView.SingleMode);
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.Character,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										// The character form (ON/OFF) and the numeric form (1/0)
										// both go through CheckForOnOff and write the same
										// inverted value. Only the numeric branch carries the
										// explanation of the inversion.
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											PowerMeterView.SingleMode = !value;
										}
									}
								}
							},
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											// Set the single mode to the inverse
											// of the ON/OFF value. ON == continuous,
											// OFF == Hold/Single mode
											PowerMeterView.SingleMode = !value;
										}
									}
								}
							}
						}
					}
				}
			};
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <summary>
		/// HOLD works on PowerMeterView.RunMode, inverted both ways. HOLD ON stores RunMode false,
		/// and a RunMode of true is reported as HOLD off.
		/// </summary>
		[cCommandString(":INITiate:HOLD")]
		public cParser.eStatus INITiateHOLD(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;

			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						return CommandHelper.ToInverseQueryForm(PowerMeterView.RunMode);
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.Character,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											PowerMeterView.RunMode = !value;
										}
									}
								}
							},
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											// Make RunMode the inverse of value (HOLD). This
											// is because if value == true, HOLD == will be
											// off. Conversely if value == false then HOLD will
											// be on
											PowerMeterView.RunMode = !value;
										}
									}
								}
							}
						}
					}
				}
			};
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <remarks>Starts a single Power Meter measurement</remarks>
		[cCommandString(":INITiate[:IMMediate]")]
		public cParser.eStatus INITiateIMMediate(cProgramMessageUnit messageUnit)
		{
			// The action only has an effect in single mode. In continuous mode it does nothing: no
			// handler is attached and sweepStatus is not touched.
			CommandBasic command = new CommandBasic()
			{
				ActionHandler = new ActionHandler
				{
					ExecuteDelegate = delegate()
					{
						// If in SingleMode, set up to register for the PropertyChanged event to 
						// monitor when the measurement is finished
						// Then tell the PowerMeasurementView to run.
						// This is meant to match front panel behavior.
						if (PowerMeterView.SingleMode == true)
						{
							((INotifyPropertyChanged)PowerMeasurementView).PropertyChanged += this.PowerMeasurementView_PropertyChanged;

							this.sweepStatus = 0;	// Tell ZENDARO we are not done yet
							// The handler is attached before RunMode is set to true, so the change
							// back to false cannot be raised before anyone is listening. The
							// change to true that this line itself may raise is ignored by the
							// handler, because it checks for false.
							PowerMeasurementView.RunMode = true;
						}
					}
				}
			};
			
			// CommandBasic takes no parameters and no query, and it runs with its own status
			// rather than a shared local.
			return command.Run(messageUnit);
		}

		/// <summary>
		/// The handler reacts only to a RunMode change whose new value on the sender is false. It
		/// then sets sweepStatus and detaches itself, so each subscription made by
		/// INITiate:IMMediate is consumed by one completed run.
		/// </summary>
		private void PowerMeasurementView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ((e.PropertyName == "RunMode") && ((IPowerMeterView)sender).RunMode == false)
			{
				this.sweepStatus = 256;  // It is signaling that it is done
				((INotifyPropertyChanged)PowerMeasurementView).PropertyChanged -= this.PowerMeasurementView_PropertyChanged;	// Stop monitoring
			}
		}

		/// <remarks>Controls Power Meter LIMIT:STATE command</remarks>
		[cCommandString(":CALCulate:PMONitor:LIMit[:STATe]")]
		public cParser.eStatus CALCulatePMONitorLIMitSTATe(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;

			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						// Unlike the INITiate commands, the ON/OFF value maps straight onto
						// LimitOn, both for the query and for the import, with no inversion.
						return CommandHelper.ToQueryForm(PowerMeterView.LimitOn);
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.Character,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											PowerMeterView.LimitOn = value;
										}
									}
								}
							},
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										bool value = CheckForOnOff(d, ref status);
										if(status == cParser.eStatus.None)
										{
											PowerMeterView.LimitOn = value;
										}
									}
								}
							}
						}
					}
				}
			};
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <remarks>Controls Power Meter LIMIT:VALUE:UPPER command</remarks>
		[cCommandString(":CALCulate:PMONitor:LIMit:VALue:UPPer")]
		public cParser.eStatus CALCulatePMONitorLIMitVALueUPPer(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;
			// The scale terminator comes from the display unit at the moment the command is built,
			// and the query and the import reuse it. If the conversion fails, status already holds
			// the error when it is handed to Run. This command's delegates do not check that error
			// themselves.
			var scaleTerminator = CommandHelper.ToTerminatorType(PowerMeterView.Unit, ref status);
			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						// Like the frequency query, this ToString uses the invariant culture, so
						// the decimal separator is always a point whatever the system locale.
						return TmUtilities.MSKParse(PowerMeterView.UpperLimit, scaleTerminator).ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										// The suffix is checked first. Only while status is still
										// None is the value reconciled with the display unit's
										// terminator and turned into the view string stored as the
										// upper limit.
										string terminator = CheckForScaleTerminator(d, ref status);
										if(status == cParser.eStatus.None)
										{
											string value = VerifyUnitsAndGetViewString(d.DataString, terminator, scaleTerminator);
											PowerMeterView.UpperLimit = value;
										}
									}
								}
							}
						}
					}
				}
			};
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <remarks>Controls Power Meter FORWARD:LIMIT:VALUE:UPPER command</remarks>
		[cCommandString(":CALCulate:PMONitor:FORWard:LIMit:VALue:UPPer")]
		public cParser.eStatus CALCulatePMONitorFORWardLIMitVALueUPPer(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;
			// In this variant, both delegates honour a prior error, whether it comes from the unit
			// conversion or from the missing-sensor check further down.
			var scaleTerminator = CommandHelper.ToTerminatorType(PowerMeterView.Unit, ref status);
			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						// The delegate reads the captured status when it is called, so it also
						// sees an ExecutionError assigned after construction. In that case the
						// reply is the enum name, such as "ExecutionError", and InLineSensor is
						// never dereferenced.
						if(status == cParser.eStatus.None)
						{
							return TmUtilities.MSKParse(PowerMeterView.InLineSensor.ForwardDisplaySetup.UpperLimit, scaleTerminator).ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
						}
						else
						{
							return status.ToString().ToCharArray();
						}
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										// An earlier error makes the import return without
										// writing, which also prevents access through a null
										// InLineSensor.
										if(status != cParser.eStatus.None)
										{
											return;
										}
										string terminator = CheckForScaleTerminator(d, ref status);
										if(status == cParser.eStatus.None)
										{
											string value = VerifyUnitsAndGetViewString(d.DataString, terminator, scaleTerminator);
											PowerMeterView.InLineSensor.ForwardDisplaySetup.UpperLimit = value;
										}
									}
								}
							}
						}
					}
				}
			};
			// This check runs after the delegates are built but before Run. That order still works
			// because the delegates read status only when Run calls them. The assignment
			// overwrites any status left by ToTerminatorType.
			if(PowerMeterView.InLineSensor == null)
			{
				// This is: "Command execution error, Sensor setup error, no inLine sensor"
				status = cParser.eStatus.ExecutionError;
			}
			status = command.Run(messageUnit, ref status);
			return status;
		}

		/// <remarks>Controls Power Meter REVERSE:LIMIT:VALUE:UPPER command</remarks>
		[cCommandString(":CALCulate:PMONitor:REVerse:LIMit:VALue:UPPer")]
		public cParser.eStatus CALCulatePMONitorREVerseLIMitVALueUPPer(cProgramMessageUnit messageUnit)
		{
			cParser.eStatus status = cParser.eStatus.None;
			var scaleTerminator = CommandHelper.ToTerminatorType(PowerMeterView.Unit, ref status);
			// The flow matches the forward command, except that the query reads, and the import
			// writes, ReverseDisplaySetup.UpperLimit.
			CommandWithParam command = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = delegate()
					{
						if(status == cParser.eStatus.None)
						{
							return TmUtilities.MSKParse(PowerMeterView.InLineSensor.ReverseDisplaySetup.UpperLimit, scaleTerminator).ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
						}
						else
						{
							return status.ToString().ToCharArray();
						}
					}
				},

				ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
						{
							{ cProgramData.eType.DecimalNumeric,
								new TypeHandler
								{
									ImportDelegate = delegate(cProgramData d)
									{
										// As in the forward command, any prior error returns
										// early, before the suffix is checked or the sensor is
										// touched.
										if(status != cParser.eStatus.None)
										{
											return;
										}
										string terminator = CheckForScaleTerminator(d, ref status);
										if(status == cParser.eStatus.None)
										{
											string value = VerifyUnitsAndGetViewString(d.DataString, terminator, scaleTerminator);
											PowerMeterView.InLineSensor.ReverseDisplaySetup.UpperLimit = value;
										}
									}
								}
							}
						}
					}
				}
			};
			// The missing sensor is flagged before Run, so both delegates skip the
			// ReverseDisplaySetup access.
			if(PowerMeterView.InLineSensor == null)
			{
				// This is: "Command execution error, Sensor setup error, no inLine sensor"
				status = cParser.eStatus.ExecutionError;
			}
			status = command.Run(messageUnit, ref status);
			return status;
		}
		#endregion
	}
}
