/*
 * Handles SCPI commands for the power monitor: lower limits for the main view and for the in-line
 * sensor's forward and reverse displays, reading the power value, triggering a measurement, sensor
 * identity, and in-line sensor modulation. Most handlers build a command object from a query
 * delegate and parameter handlers, then call Run with a local status passed by reference. The
 * delegates capture that same local, so an error set before Run or while importing a value stops
 * later steps from writing to the view. Numeric values are read and written in the view's current
 * unit, taken from PowerMeterView. Incoming numbers go through CheckForScaleTerminator and
 * VerifyUnitsAndGetViewString, which convert them into that unit.
 */
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using ZENDARO.PowerMeter.View;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.Interfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core;
using System.Globalization;
using System.Threading;
using ZENDARO.Core.View;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using TerminatorPrefix = ZENDARO.Common.Terminator.TerminatorPrefix;
using Constants = ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.VnaApp.SCPI
{
	public partial class PwrDeviceFunctions
	{
		#region limits

		/// <summary>
		/// Queries or sets the main power meter view's LowerLimit. The query parses the stored
		/// string in the view's unit. A set accepts a decimal value with an optional unit suffix
		/// and converts it to the view's unit before storing it.
		/// </summary>
		[cCommandString(":CALCulate:PMONitor:LIMit:VALue:LOWer")]
		public cParser.eStatus CALCulatePMONitorLIMitVALueLOWer( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;
			// The view's unit is resolved once per invocation. ToTerminatorType can set status,
			// and that value is then seen by the delegates and by Run.
			var scaleTerminator = CommandHelper.ToTerminatorType( this.PowerMeterView.Unit, ref status );

			var lowProtectionLimitsCommand = new CommandWithParam
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = () =>
					{
						// InvariantCulture keeps '.' as the decimal separator in the reply
						// whatever the host locale is.
						return TmUtilities.MSKParse( PowerMeterView.LowerLimit, scaleTerminator ).ToString( CultureInfo.InvariantCulture ).ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>()
				{
					new ParameterHandler()
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
						{
							{ 
								cProgramData.eType.DecimalNumeric, new TypeHandler()
								{
									ImportDelegate = ( d ) =>
									{
										// An unrecognised suffix sets ExecutionError here, and the
										// limit is left unchanged.
										var terminator = this.CheckForScaleTerminator( d, ref status );
										if ( status == cParser.eStatus.None )
										{
											// Example: "10" with suffix MW while the view is in
											// dBm gives the milliwatt terminator and parameter
											// units of Watt. The value is converted with ToDBm and
											// formatted as dBm.
											var returnValue = VerifyUnitsAndGetViewString( d.DataString, terminator, scaleTerminator );
											PowerMeterView.LowerLimit = returnValue;
										}
									}
								}
							}
						}
					}
				}
			};

			// The delegates close over status, so the reference passed here is the same variable
			// they read and write.
			return lowProtectionLimitsCommand.Run( messageUnit, ref status );
		}

		/// <summary>
		/// Same pattern as the main lower limit, but it targets the in-line sensor's
		/// ForwardDisplaySetup and guards against a missing sensor.
		/// </summary>
		[cCommandString( ":CALCulate:PMONitor:FORWard:LIMit:VALue:LOWer" )]
		public cParser.eStatus CALCulatePMONitorFORWardLIMitVALueLOWer( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;
			var scaleTerminator = CommandHelper.ToTerminatorType( this.PowerMeterView.Unit, ref status );

			var fwdThresholdCommand = new CommandWithParam
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = () =>
					{
						// When status already holds an error, such as a missing in-line sensor,
						// the reply is the status name instead of a number.
						if ( status == cParser.eStatus.None )
						{
							return TmUtilities.MSKParse( PowerMeterView.InLineSensor.ForwardDisplaySetup.LowerLimit, scaleTerminator ).ToString( CultureInfo.InvariantCulture ).ToCharArray();
						}
						return status.ToString().ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>()
				{
					new ParameterHandler()
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
						{
							{ 
								cProgramData.eType.DecimalNumeric, new TypeHandler()
								{
									ImportDelegate = ( d ) =>
									{
										// Returning early keeps an earlier error from being
										// overwritten and avoids reaching a null InLineSensor.
										if ( status != cParser.eStatus.None )
										{
											return;
										}
										var terminator = this.CheckForScaleTerminator( d, ref status );
										if ( status == cParser.eStatus.None )
										{
											var returnValue = VerifyUnitsAndGetViewString( d.DataString, terminator, scaleTerminator );
											PowerMeterView.InLineSensor.ForwardDisplaySetup.LowerLimit = returnValue;
										}
									}
								}
							}
						}
					}
				}
			};

			// This check runs after the command is built but before Run. It still takes effect
			// because the delegates read status only when they are invoked.
			if ( this.PowerMeterView.InLineSensor == null )
			{
				status = cParser.eStatus.ExecutionError;
			}

			return fwdThresholdCommand.Run( messageUnit, ref status );
		}

		/// <summary>
		/// Mirrors the forward handler but reads and writes ReverseDisplaySetup.LowerLimit.
		/// </summary>
		[cCommandString( ":CALCulate:PMONitor:REVerse:LIMit:VALue:LOWer" )]
		public cParser.eStatus CALCulatePMONitorREVerseLIMitVALueLOWer( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;
			var scaleTerminator = CommandHelper.ToTerminatorType( this.PowerMeterView.Unit, ref status );

			var revThresholdCommand = new CommandWithParam
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = () =>
					{
						if ( status == cParser.eStatus.None )
						{
							return TmUtilities.MSKParse( PowerMeterView.InLineSensor.ReverseDisplaySetup.LowerLimit, scaleTerminator ).ToString( CultureInfo.InvariantCulture ).ToCharArray();
						}
						return status.ToString().ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>()
				{
					new ParameterHandler()
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
						{
							{ 
								cProgramData.eType.DecimalNumeric, new TypeHandler()
								{
									ImportDelegate = ( d ) =>
									{
										if ( status != cParser.eStatus.None )
										{
											return;
										}
										var terminator = this.CheckForScaleTerminator( d, ref status );
										if ( status == cParser.eStatus.None )
										{
											var returnValue = VerifyUnitsAndGetViewString( d.DataString, terminator, scaleTerminator );
											PowerMeterView.InLineSensor.ReverseDisplaySetup.LowerLimit = returnValue;
										}
									}
								}
							}
						}
					}
				}
			};

			// Same late null check as the forward handler; the delegates see it through the shared
			// status.
			if ( this.PowerMeterView.InLineSensor == null )
			{
				status = cParser.eStatus.ExecutionError;
			}

			return revThresholdCommand.Run( messageUnit, ref status );
		}

		/// <summary>
		/// Matching is case-insensitive because of ToUpper. ON or 1 gives true, and OFF or 0 gives
		/// false. Any other text sets ExecutionError and returns false, so a caller must check
		/// status, not the returned value.
		/// </summary>
		private bool CheckForOnOff( cProgramData data, ref cParser.eStatus status )
		{
			bool value = false;
			switch ( data.DataString.ToUpper() )
			{
				case "ON":
				case "1":
					{
						value = true;
						break;
					}
				case "OFF":
				case "0":
					{
						value = false;
						break;
					}
				default:
					{
						status = cParser.eStatus.ExecutionError;
						break;
					}
			}

			return value;
		}

		/// <summary>
		/// The suffix is compared exactly against the uppercase forms listed. An empty suffix
		/// defaults to dBm. Here MW means milliwatt, and an unknown suffix sets ExecutionError and
		/// returns an empty string.
		/// </summary>
		private string CheckForScaleTerminator( cProgramData data, ref cParser.eStatus status )
		{
			TerminatorType type = TerminatorType.dBm;
			TerminatorPrefix pfx = TerminatorPrefix.none;
			var units = data.DataSuffix;

			switch ( units )
			{
				case "DBM":
				case "":
					{
						type = TerminatorType.dBm;
						break;
					}
				case "W":
					{
						type = TerminatorType.Watt;
						break;
					}
				case "KW":
					{
						pfx = TerminatorPrefix.kilo;
						type = TerminatorType.Watt;
						break;
					}
				case "MW":
					{
						pfx = TerminatorPrefix.milli;
						type = TerminatorType.Watt;
						break;
					}
				case "UW":
					{
						pfx = TerminatorPrefix.micro;
						type = TerminatorType.Watt;
						break;
					}
				case "NW":
					{
						pfx = TerminatorPrefix.nano;
						type = TerminatorType.Watt;
						break;
					}
				case "PW":
					{
						pfx = TerminatorPrefix.pico;
						type = TerminatorType.Watt;
						break;
					}
				case "FW":
					{
						pfx = TerminatorPrefix.femto;
						type = TerminatorType.Watt;
						break;
					}
				default:
					{
						status = cParser.eStatus.ExecutionError;
						return string.Empty;
					}
			}

			// Prefix and type strings are joined and trimmed so that TerminatorPrefix.none yields
			// the bare type string, e.g. "W" rather than a padded value, while MILLI with WATT
			// yields the milliwatt form.
			return ( Terminator.TerminatorPrefixString[ (int)pfx ] + Terminator.TerminatorTypeString[ (int)type ] ).Trim();
		}

		/// <summary>
		/// Any terminator containing DBM counts as dBm and everything else counts as watts. A
		/// conversion happens only when the parameter's unit differs from the view's unit. The
		/// result is formatted for the view's unit.
		/// </summary>
		private static string VerifyUnitsAndGetViewString( string parameter, string terminator, TerminatorType scaleTerminator )
		{
			TerminatorType parameterUnits;
			if ( terminator.ToUpper().Contains( "DBM" ) )
			{
				parameterUnits = TerminatorType.dBm;
			}
			else
			{
				parameterUnits = TerminatorType.Watt;
			}

			// ToViewString joins the number and terminator into display form. MSKParse then reads
			// it back as a double in the parameter's units, applying any prefix.
			var val = TmUtilities.MSKParse( CommandHelper.ToViewString( parameter, terminator ), parameterUnits );

			double returnValue;
			if ( scaleTerminator == TerminatorType.dBm )
			{
				if ( parameterUnits == TerminatorType.dBm )
				{
					returnValue = val;
				}
				else
				{
					// The value is narrowed to float before ToDBm, so the converted result carries
					// only float precision. The same holds for ToWatt below.
					returnValue = ( (float)val ).ToDBm();
				}
			}
			else
			{
				if ( parameterUnits == TerminatorType.dBm )
				{
					returnValue = ( (float)val ).ToWatt();
				}
				else
				{
					returnValue = val;
				}
			}

			// This formatted string is what the limit setters store in the view.
			return returnValue.Format( scaleTerminator );
		}

		#endregion

		/// <summary>
		/// Resolved again on every access from the active channel. It returns the active
		/// application when that is a PowerMeter or HiAccuracyPM. Otherwise it takes the one
		/// PowerMeter application in the collection; Single throws if there is none or more than
		/// one, and the as-cast yields null for a non-matching type.
		/// </summary>
		private IPowerMeterView PowerMeterView
		{
			get
			{
				var view = ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;
				if ( view.ActiveApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.PowerMeter ||
					view.ActiveApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.HiAccuracyPM )
				{
					return view.ActiveApplication as IPowerMeterView;
				}

				return view.Applications.Single( ( a ) => a.ApplicationType == CoreGuiEnum.ApplicationEnum.PowerMeter ) as IPowerMeterView;
			}
		}

		/// <summary>
		/// The direct cast throws InvalidCastException if the resolved view does not implement
		/// IPowerMeterCal.
		/// </summary>
		private IPowerMeterCal PowerCal
		{
			get
			{
				return (IPowerMeterCal)this.PowerMeterView;
			}
		}

		private IPowerMeterView PowerMeasurementView
		{
			get
			{
				return this.PowerMeterView;
			}
		}

		/// <summary>
		/// Returns FinalPowerValue parsed in the view's unit. The optional string parameter
		/// defaults to FORWard, but its import delegate is empty, so the argument does not change
		/// the reply.
		/// </summary>
		[cCommandString( "[:SENSe]:PMONitor:DATA" )]
		public cParser.eStatus SENSePMONitorDATA( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;
			string rtnStr = string.Empty;
			var scaleTerminator = CommandHelper.ToTerminatorType( this.PowerMeterView.Unit, ref status );

			var queryPowerOnlyCommand = new QueryCommandWithOptionalParam
			{
				QueryDelegate = () =>
				{
					// rtnStr is captured by the delegate and holds the last formatted reply.
					rtnStr = FormatReturn( PowerMeterView.FinalPowerValue, scaleTerminator );

					return rtnStr.ToCharArray();
				},

				ParameterHandlers = new List<ParameterHandler>()
            { 
               new ParameterHandler()
               {
                  IsOptional = true,
                     DefaultValue = new cProgramData(cProgramData.eType.String,"FORWard"),
                     TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>(){{ cProgramData.eType.String, new TypeHandler(){ImportDelegate =(d)=>{}}}}
               }
            }
			};

			return queryPowerOnlyCommand.Run( messageUnit, ref status );
		}

		/// <summary>
		/// Parses a view string in the given unit and reprints it as a plain invariant-culture
		/// number.
		/// </summary>
		private string FormatReturn( string viewData, TerminatorType tm )
		{
			return TmUtilities.MSKParse( viewData, tm ).ToString( CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Any power-meter unit not listed maps to TerminatorType.None instead of throwing.
		/// </summary>
		private TerminatorType GetTerminatorType( ZENDARO.Common.PowerMeterTerminator.TerminatorType pmTermType )
		{
			switch ( pmTermType )
			{
				case ( PowerMeterTerminator.TerminatorType.AbsolutePower ):
					return TerminatorType.dBm;
				case ( PowerMeterTerminator.TerminatorType.Watts ):
					return TerminatorType.Watt;
				default:
					return TerminatorType.None;
			}
		}

		/// <summary>
		/// SingleSweepAndHold runs before Run, so every call to this command starts a sweep, not
		/// only the query. The query forces SingleMode on, pauses, logs the power, and always
		/// replies "1".
		/// </summary>
		[cCommandString( "[:SENSe]:INITiate:PMONitor:MEASurement" )]
		public cParser.eStatus SENSeINITiatePMONitorMEASurement( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;
			var scaleTerminator = CommandHelper.ToTerminatorType( this.PowerMeterView.Unit, ref status );

			PowerMeasurementView.SingleSweepAndHold();

			var trigPowerCommand = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = () =>
					{
						if ( PowerMeasurementView.SingleMode == false )
						{
							PowerMeasurementView.SingleMode = true;
						}

						// A fixed 30 ms pause comes before FinalPowerValue is read for the log
						// line.
						Thread.Sleep( 30 );
						DebugStr.WriteString( "Triggered Pwr Measurement", DebugStr.OutputType.Console );
						var PwrStr = string.Format( "Power = {0}dBm", FormatReturn( PowerMeasurementView.FinalPowerValue, scaleTerminator ) );
						DebugStr.WriteString( PwrStr, DebugStr.OutputType.Debug );
						// The measured power goes only to debug output; the caller receives the
						// constant "1".
						return string.Format( "1" ).ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>(),
			};

			return trigPowerCommand.Run( messageUnit, ref status );
		}

		#region SensorInfo

		/// <summary>
		/// Replies with model, serial number and firmware version joined by commas. It replies
		/// "n/a" for a DEMO sensor or when SensorInfo is null.
		/// </summary>
		[cCommandString( ":CONFig:PMONitor:SENSor" )]
		public cParser.eStatus CONFigPMONitorSENSor( cProgramMessageUnit messageUnit )
		{
			var sensorData = new QueryCommand
			{
				QueryDelegate = () =>
				{
					if ( PowerMeterView.CurrentSensorType == SensorType.DEMO || PowerMeterView.SensorInfo == null )
					{
						return "n/a".ToCharArray();
					}
					string returnString = PowerMeterView.SensorInfo.Model + ","
						+ PowerMeterView.SensorInfo.SerialNumber + ","
						+ PowerMeterView.SensorInfo.FirmwareVersion;
					return returnString.ToCharArray();
				}
			};

			// This handler uses no status variable, so nothing here reports an execution error for
			// it.
			return sensorData.Run( messageUnit );
		}
		#endregion

		#region ILSensor

		/// <summary>
		/// The query maps the in-line sensor's modulation to a short name. A set parses a string
		/// argument and writes it only if both the parse and the sensor check leave status at None.
		/// </summary>
		[cCommandString( ":CONFig:PMONitor:ILSensor:MODulation" )]
		public cParser.eStatus CONFigPMONitorILSensorMODulation( cProgramMessageUnit messageUnit )
		{
			cParser.eStatus status = cParser.eStatus.None;

			var modulationCommand = new CommandWithParam()
			{
				QueryHandler = new QueryCommand()
				{
					QueryDelegate = () =>
					{
						if ( this.PowerMeterView.InLineSensor == null )
						{
							// With no in-line sensor, the query replies with the ExecutionError
							// status name instead of a modulation name.
							return cParser.eStatus.ExecutionError.ToString().ToCharArray();
						}

						string returnValue;
						switch ( this.PowerMeterView.InLineSensor.ModulationType )
						{
							case Constants.ModulationEnum.None:
								returnValue = "NONE";
								break;
							case Constants.ModulationEnum.GsmGprsEdge:
								returnValue = "GSM";
								break;
							case Constants.ModulationEnum.WcdmaHspa_mc:
								returnValue = "MCWC";
								break;
							case Constants.ModulationEnum.WcdmaHspa_sc:
								returnValue = "SCWC";
								break;
							case Constants.ModulationEnum.Isdb_t:
								returnValue = "ISDB";
								break;
							case Constants.ModulationEnum.Cdma:
								returnValue = "CDMA";
								break;
							default:
								// Any modulation value not listed replies with the QueryError
								// status name.
								returnValue = cParser.eStatus.QueryError.ToString();
								break;
						}

						return returnValue.ToCharArray();
					}
				},
				ParameterHandlers = new List<ParameterHandler>()
				{
					new ParameterHandler()
					{
						TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
						{
							{ 
								cProgramData.eType.String, new TypeHandler()
								{
									ImportDelegate = ( d ) =>
									{
										var modulationtype = this.CheckForModulation( d, ref status );
										// The sensor check comes after parsing, so whichever error
										// is set last wins. Either error blocks the write below.
										if ( this.PowerMeterView.InLineSensor == null )
										{
											status = cParser.eStatus.ExecutionError;
										}
										if ( status == cParser.eStatus.None )
										{
											this.PowerMeterView.InLineSensor.ModulationType = modulationtype;
										}
									}
								}
							}
						}
					}
				}
			};

			return modulationCommand.Run( messageUnit, ref status );
		}
		#endregion
	}
}
