using System;
using System.Linq;
using System.Threading;
using Avago.ATF.Logger;
using ZENDARO.Common.InstrumentControl;
using ZENDARO.CommonApp.SCPI.Parser;
using PostSharp.Extensibility;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Common.Terminator;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.Common.SCPI.Applicable;
using ZENDARO.Core.Unity.ObjectContainer;
using Microsoft.Practices.Unity;
using ZENDARO.Core.DataTypes;
using ZENDARO.PublicInterfaces;
using ZENDARO.Common.FanControl;
using ZENDARO.Core.ADCSDK;
using ZENDARO.Core.Interfaces.INtAap.LEDStatus;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.DataManager;
using System.Globalization;
using ZENDARO.Common.IEEE488Constants;

namespace ZENDARO.VnaApp.SCPI
{
	/// <summary>
	/// Provides essential low level functions required for Huygen SCPI commands to work 
	/// </summary><remarks>
	/// Functions provides mainly: IO functions with instrument, error management, thread syncronisation for SCPI commands handling.
	/// </remarks>
	public partial class PwrDeviceFunctions
	{


		#region Inline Power Methods

        /// <summary>
        /// This is a NOOP command for a 16430 Power meter emulation that exploits a OPC system that assures
        /// that all previos commands sent to the emulation has completed before replying to this.
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] CALCulatePMONitorRELativeSTATe(cProgramMessageUnit data)
        {
            // The reply is always '1' and nothing is changed; the value comes only from the
            // ordering described above.
            return new[] { '1' };
        }

        /// <summary>
        /// This is a NOOP command for the 16430 emulation that exploits a system internal OPC that assures
        /// all previously sent commands are compeleted before it replies to this meaning that it itself
        /// is virtually a NOOP.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorRELativeFORWardSTATe(cProgramMessageUnit data)
		{
            return new[] { '1' };
		}

        /// <summary>
        /// This is a NOOP command for a 16430 Power meter emulation that exploits a OPC system that assures
        /// that all previos commands sent to the emulation has completed before replying to this.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorRELativeREVerseSTATe(cProgramMessageUnit data)
		{
            return new[] { '1' };
		}

        /// <summary>
        /// This is a feature of the 16430 Power meter emulaion that will apply a fixed dB offset value
        /// to the reported measurement result.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorOFFSet(cProgramMessageUnit data)
		{
			// double.Parse uses the current culture, so a value such as "1.5" may be read
			// differently on a locale that uses ',' as the decimal separator. Empty or non-numeric
			// text throws.
			PowerMeterView.OffsetValue = TmUtilities.Format(double.Parse(data.DataString), TerminatorType.dB);
            return new[] { '1' };
		}

		/// <summary>
		/// This is a feream-line feature for a 16430 inline power meter emulation.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorAVERageCOUNt(cProgramMessageUnit data)
		{
			// The count is stored as a double without a range check, so zero, negative or
			// fractional values are accepted as given.
			PowerMeterView.Average = double.Parse(data.DataString);
            return new[] { '1' };
        }

		/// <summary>
		/// This SCPI command controls the State of the "Max Hold" state on the 
		/// Power meter. When in the Max Hold state, the meter will return the maximum 
		/// value that has been sampled since the function was enabled including the 
		/// current sample or when max hold is toggled off.
		/// </summary>
		/// <param name="data">
		/// Specifies the maximum hold status. If OFF, FALSe, 0 is selected, normal mode is specified.
		/// </param>
		/// <returns>
		/// A value of 0 (OFF) is returned if normal.
		/// A value of 1 (ON) is returned if maximum hold.
		/// If current display is stopped this function will return an error in accordance 
		/// with the 16430 emulation.
		/// </returns>
		[SCPIRule(Models.Pwr)]
        public char[] CALCulatePMONitorMAXHoldSTATe(cProgramMessageUnit data)
        {
            eStatus status = eStatus.Success;

            // Every program data item is checked in turn. Once status becomes Failure, either from
            // CheckForOnOff or because there is no inline sensor, no later item is applied,
            // since status is never reset inside the loop.
            foreach (cProgramData d in data.ProgramData)
            {
                bool ifOn = CheckForOnOff(d, ref status);
				// Without a sensor max hold is not changed, and the reply shows the state kept.
				if (PowerMeterView.InLineSensor == null)
				{
					status = eStatus.Failure;
				}
				if (status == eStatus.Success)
				{
					PowerMeterView.MaxHold = ifOn;
				}
            }

            // The reply is the max hold state now in effect.
            return new[] { PowerMeterView.MaxHold ? '1' : '0' };
        }

        /// <summary>
        /// This SCPI command Commences the 16430A power meter's Correction data collection. 
        /// The sensor being used by the power meter in emulation mode does not have 
        /// and cal factors and will not accept the 16430A power meter's corrections 
        /// that are stored in the meter of this emulation. The correction array data 
        /// is cleared from this emulation of the 16430A PM. The user is still able to 
        /// read back the correction data from the power meter even though it has been cleared.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORRectionCOLLectPMONitorREFerence(cProgramMessageUnit data)
		{
			char[] response = { '0', 'S', 'T', 'A', 'R', 'T', '\n' };

			return response;
		}

        /// <summary>
        /// This SCPI command called on a 16430A power meter emulation will abort the correction
        /// array "collection" process if one was already under way. This may be issued during a valid transition
        /// capture during which it will be highly probable that the system will lose synch.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORRectionCOLLectPMONitorABORt(cProgramMessageUnit data)
		{
			char[] response = { '0', 'A', 'B', 'O', 'R', 'T', '\n' };

			return response;
		}

        /// <summary>
        /// This SCPI command returns the completion status of the "Correction Data 
        /// Collect Command". This function is used in conjunction with the completion 
        /// status of the collect process. When dynamic correction is used the 
        /// CONFigure:PMONitor:SENSor must not return DONE until all measurements properly 
        /// appear in each acooociated step.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORRectionCOLLectPMONitorCOMPlete(cProgramMessageUnit data)
		{
			// Only the first character of the enum name POWERSENSORState.Reset is sent, followed
			// by a newline. Renaming that enum member would change the reply the remote side
			// receives.
			char[] response = { POWERSENSORState.Reset.ToString().ToCharArray()[0], '\n' };

            // The whole char array is passed as the single format argument, so the log shows the
            // array's value rather than the reply's characters laid out one by one.
            Logger.LogDebug("The current state of the sensor collection process is {0}.", response);

			return response;
		}

		/// <summary>
		/// This SCPI command performs the initial calibration done by the 16430A power meter before
		/// Correction data collection takes place.
		/// </summary>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORRectionCOLLectPMONitorPRECaldone(cProgramMessageUnit data)
		{
			eStatus status;
			double min;
			double max;
			double ave;
			// InLineSensor is not null-checked here, so this throws if no inline sensor is
			// attached. Other handlers in this region check for null first and report a failure
			// instead.
			ReturnStatus returnStatus = PowerMeterView.InLineSensor.TrySetPreCaldone(out min, out max, out ave, out status);
			// 48 is the ASCII code of '0', so the reply is the digit for the numeric value of
			// returnStatus followed by a newline. For example, a value of 2 gives "2\n". The min,
			// max and average values filled in by TrySetPreCaldone are not returned.
			return new[] { Convert.ToChar(48 + (int)returnStatus), '\n' };

		}

        /// <summary>
        /// This SCPI command is used to start the transition capture. At this point
        /// the 16430A black-box emulation is only able to state that the capture
        /// is active.
        /// </summary>
		/// <param name="data"></param>
		/// <remarks>
        /// Perform any required set up before making a call to the function that starts things. There
        /// will be no way to pause or abort this operation until it reaches all the way to
        /// a termination condition.
        /// </remarks>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORRectionCOLLectPMONitorSTARt(cProgramMessageUnit data)
		{
			eStatus status;
			// As in PRECaldone, InLineSensor is used without a null check. The reply is the ASCII
			// digit for returnStatus followed by a newline.
			ReturnStatus returnStatus = PowerMeterView.InLineSensor.TryCollectPMONitorSTARt(out status);
			return new[] { Convert.ToChar(48 + (int)returnStatus), '\n' };
		}

        /// <summary>
        /// This SCPI command is an implementation of the Zeroing function for the 16430A inline power
        /// meter. The zeroing function may be performed after the full calibration of the mated unit.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Vna)]
        public char[] SENSeCORRectionPMONitorZERO(cProgramMessageUnit data)
        {
            var zeroResult = PowerMeterView.RFInLineSensorData.Zero();
            return new[] { Convert.ToChar(48+(int)zeroResult.Result), '\n' };
        }

        /// <summary>
        /// Sets the maximum value for the emulated 16430A power meter
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] DISPlayPMONitorWINDowSCALeMAX(cProgramMessageUnit data)
        {
			// The maximum and minimum are set separately and are not compared, so a minimum above
			// the maximum is accepted.
			PowerMeterView.WindowMax=TmUtilities.Format(double.Parse(data.DataString), TerminatorType.dBm);
            return new[] { '1' };
        }

        /// <summary>
        /// Sets the minimum value for the emulated 16430A power meter
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] DISPlayPMONitorWINDowSCALeMIN(cProgramMessageUnit data)
        {
            PowerMeterView.WindowMin=TmUtilities.Format(double.Parse(data.DataString), TerminatorType.dBm);
         
            return new[] { '1' };
        }

		/// <summary>
		/// This function executes a black-box autoscale operation that take the current max and min
		/// based on the previous settings and expands it to the next magnitude, int the case of the 
		/// "min", and contracts it to the next smaller magnitude, in the case of the "max".
		/// to accommodate the current measurements.   
		/// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
		[SCPIRule(Models.Pwr)]
		public char[] DISPlayPMONitorWINDowSCALeAUTOscale(cProgramMessageUnit data)
		{
			PowerMeterView.AutoScale();

			return new[] { '1' };
		}

        /// <summary>
        /// Set the display to Forward coupler arm measurement mode
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] DISPlayPMONitorWINDowFORWardMODe(cProgramMessageUnit data)
        {
            return new[] { '1' };
        }

        /// <summary>
        /// Set the display to Reverse coupler arm measurement mode
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] DISPlayPMONitorWINDowREVerseMODe(cProgramMessageUnit data)
        {
            return new[] { '1' };
        }

        /// <summary>
        /// This SCPI comand sets the power monitoring meter's sampling frequency in Hertz.
        /// </summary>
        /// <param name="data">The frequncy to be used for sampling in the model</param>
		[SCPIRule(Models.Pwr)]
        public char[] SENSePMONitorFREQuency(cProgramMessageUnit data)
        {
			// The frequency is stored as given in hertz, with no range check.
			PowerMeterView.FrequencyValue = double.Parse(data.DataString);
            return new[] { '1' };
        }

        /// <summary>
        /// This SCPI command controls the inline functionality of the 16430A inline power meter
        /// emulation. Monitor mode expects all reported power levels to approach the specified
        /// target specified by the user prior to "triggering" )while triggered) the capture of the peak power.
        /// The peak power value is then returned upon "READ" until the "Abort" is sent to return the 
        /// emulator to monitor mode.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] INITiateCONTinuous(cProgramMessageUnit data)
		{
			// Continuous mode is set only on a change, and single mode is cleared at the same
			// time. When continuous mode is already on, SingleMode is left as it is.
			if (!PowerMeterView.ContinuousMode)
			{
				PowerMeterView.ContinuousMode = true;
				PowerMeterView.SingleMode = false;
			}
			return new[] { '1' };
		}

        /// <summary>
        /// This SCPI command will hold the 16430A inline power meter emulator out of Continuous mode
        /// in an inert manner until the hold conditions are expired.
        /// </summary>
        /// <param name="data"></param>
		/// <remarks>
		/// The existing emulation model does not have a inert mode so this command
		/// will return a failure. The COMS NIU cannot send the command expecting an
		/// error unless it is diifrentiable from a standard error.
		/// </remarks>
		[SCPIRule(Models.Pwr)]
		public char[] INITiateHOLD(cProgramMessageUnit data)
		{
			// The reply is only a newline with no status digit, which sets it apart from the '0'
			// and '1' replies of the other handlers.
			char[] terminator = { '\n' };
			return terminator;
		}

        /// <summary>
        /// This SRCP command forces the 16430A inline power meter emulation into "single capture"
        /// mode. 
        /// The system uses the continuous mode immediately following this command with the instrument
        /// in continuous mode where it captures the root power level and returns the average power.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] INITiateIMMediate(cProgramMessageUnit data)
		{
			// Entering single mode is done only on a change. ContinuousMode is cleared on every
			// call, even when the meter was already in single mode.
			if (!PowerMeterView.SingleMode)
			{
				PowerMeterView.SingleMode = true;
			}
			// The 30 ms pause lies between entering single mode and clearing continuous mode.
			// Removing it or swapping the order changes how long both flags are true together.
			Thread.Sleep(30);
			PowerMeterView.ContinuousMode = false;
			DebugStr.WriteString("Triggered Pwr Measurement", 0);
			// The power value is formatted with InvariantCulture so the debug text always uses '.'
			// as the decimal separator, whatever the machine's locale.
			DebugStr.WriteString(string.Format("Power = {0}dBm", TmUtilities.MSKParse(PowerMeterView.FinalPowerValue, TerminatorType.dBm).ToString(CultureInfo.InvariantCulture)), 1);
			char[] response = string.Format("1").ToCharArray();
			return response;
		}

        /// <summary>
        /// This SCPI command enables the 16430A inline power meter emulation reported results
        /// to be limit tested by the instrument returning a 1 indicating that the instrument
        /// has passed or a 0 to indicate that the instrument has failed.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
        public char[] CALCulatePMONitorLIMitSTATe(cProgramMessageUnit data)
        {
            return new[] {'0'};
        }

        /// <summary>
        /// This SCPI command defines the Upper limit value used when the "Limit" state is 
        /// enabled in the 16430A inline power meter emulation.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorLIMitVALueUPPer(cProgramMessageUnit data)
		{
			eStatus status = eStatus.Success;

			// The first pass applies character forms of VBW and the second pass applies numeric
			// forms. Both use the same status, so a failure in the first pass stops every update
			// in the second. When both passes succeed, the second pass's value is the one that
			// remains.
			foreach (cProgramData d in data.ProgramData)
			{
				VBWEnum type = CheckForVBWChar(d, ref status);
				if (PowerMeterView.InLineSensor == null)
				{
					status = eStatus.Failure;
				}
				if (status == eStatus.Success)
				{
					PowerMeterView.InLineSensor.VBW = type;
				}
			}
			// This second pass overwrites any VBW set by the first pass when its check succeeds.
			foreach (cProgramData d in data.ProgramData)
			{
				VBWEnum type = CheckForVBWNumeric(d, ref status);
				if (PowerMeterView.InLineSensor == null)
				{
					status = eStatus.Failure;
				}
				if (status == eStatus.Success)
				{
					PowerMeterView.InLineSensor.VBW = type;
				}
			}
			return new[] { '1' };
		}

        /// <summary>
        /// This SCPI command defines the DUTY cycle used when the "Duty cycle" scale Type is 
        /// enabled in the 16430A inline power meter emulation. This function is exclusive of
        /// the "ccdf" Limit definition.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorFORWardLIMitVALueUPPer(cProgramMessageUnit data)
		{
			eStatus status = eStatus.Success;
			// A missing sensor ends the handler with '0' before any parse, so an unparsable value
			// is never read in that case.
			if (PowerMeterView.InLineSensor == null)
			{
				status = eStatus.Failure;
				return new[] { '0' };
			}
			// double.Parse uses the current culture and throws on text that is empty or not a
			// number. The value is stored as a percent, and the lower limit handler writes to the
			// same DutyCycle property.
			PowerMeterView.InLineSensor.DutyCycle = TmUtilities.Format(double.Parse(data.DataString), TerminatorType.percent);
			return new[] { '1' };
		}

        /// <summary>
        /// This SCPI command defines the Upper limit value used when the "Limit" state is 
        /// enabled in the 16430A inline power meter emulation in accordance with the
        /// current setting of the "Forward/Reflected" setting regardless of the Enabled
        /// "scale" setting.
        /// This function is exclusive of the "Duty Cycle" Limit definition.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorREVerseLIMitVALueUPPer(cProgramMessageUnit data)
		{
			eStatus status = eStatus.Success;
			if (PowerMeterView.InLineSensor == null)
			{
				status = eStatus.Failure;
				return new[] { '0' };
			}
			// The upper and lower REVerse limit handlers both write CCDFThreshold, so whichever
			// runs last takes effect.
			PowerMeterView.InLineSensor.CCDFThreshold = TmUtilities.Format(double.Parse(data.DataString), TerminatorType.PEPNormalized);
			return new[] { '1' };
		}

        /// <summary>
        /// This SCPI command defines the Lower limit value used when the "Limit" state is 
        /// enabled in the 16430A inline power meter emulation.
        /// </summary>
		/// <param name="data"></param>
		/// <seealso cref="CALCulatePMONitorLIMitVALueUPPer"/>
		[SCPIRule(Models.Pwr)]
        public char[] CALCulatePMONitorLIMitVALueLOWer(cProgramMessageUnit data)
        {
			eStatus status = eStatus.Success;
			// This is the same two-pass VBW update as the upper limit handler, but it replies '0'
			// instead of '1'.
			foreach (cProgramData d in data.ProgramData)
			{
				VBWEnum type = CheckForVBWChar(d, ref status);
				if (PowerMeterView.InLineSensor == null)
				{
					status = eStatus.Failure;
				}
				if (status == eStatus.Success)
				{
					PowerMeterView.InLineSensor.VBW = type;
				}
			}
			// A failure from the character pass carries over here and blocks the numeric pass.
			foreach (cProgramData d in data.ProgramData)
			{
				VBWEnum type = CheckForVBWNumeric(d, ref status);
				if (PowerMeterView.InLineSensor == null)
				{
					status = eStatus.Failure;
				}
				if (status == eStatus.Success)
				{
					PowerMeterView.InLineSensor.VBW = type;
				}
			}
			return new[] { '0' };
        }

		/// <summary>
		/// This SCPI command defines the Low limit value used when the "Limit" state is enabled.
		/// </summary>
		/// <param name="data"></param>
		/// <seealso cref="CALCulatePMONitorFORWardLIMitVALueUPPer"/>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorFORWardLIMitVALueLOWer(cProgramMessageUnit data)
		{
			eStatus status = eStatus.Success;
			if (PowerMeterView.InLineSensor == null)
			{
				status = eStatus.Failure;
				return new[] { '0' };
			}
			PowerMeterView.InLineSensor.DutyCycle = TmUtilities.Format(double.Parse(data.DataString), TerminatorType.percent);
			return new[] { '1' };
		}

		/// <summary>
		/// This SCPI command defines the Lower limit value used when the "Limit" state is enabled.
		/// </summary>
		/// <param name="data"></param>
		/// <seealso cref="CALCulatePMONitorREVerseLIMitVALueUPPer"/>
		[SCPIRule(Models.Pwr)]
		public char[] CALCulatePMONitorREVerseLIMitVALueLOWer(cProgramMessageUnit data)
		{
			// Unlike the upper handler, there is no null check on InLineSensor, so a missing
			// sensor throws here instead of replying '0'.
			PowerMeterView.InLineSensor.CCDFThreshold=TmUtilities.Format(double.Parse(data.DataString), TerminatorType.PEPNormalized);
			return new[] { '1' };
		}

        /// <summary>
        /// This SCPI command retrieves the reported power level from the 16430A emulated
        /// power meter in dBM
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] SENSePMONitorDATA(cProgramMessageUnit data)
        {
            var response = PowerMeterView.RFInLineSensorData.GetPwrMeasurementResponse();
            // A null response means there is no measurement, and the remote side gets the single
            // character '0'.
            if (response==null)
            {
                return new[]{'0'};
            }
            //Terminator is second character, actual power value string is at least four characters
            var powerString = response[2] + response[3] + response[4] + response[5];
            return powerString.ToCharArray();
        }

        /// <summary>
        /// This SCPI command initializes a "TRIGGER" prior to a "READ?" assuring the
        /// sequential establishment and release of the measurement as pertains to 
        /// the HVT data snap. Currently the 16430A power meter emulation implements this
        /// function to return the last measured Result.
        /// </summary>
		[SCPIRule(Models.Pwr)]
        public char[] SENSeINITiatePMONitorMEASurement(cProgramMessageUnit data)
        {
			// The reading is fetched but not used. The reply is always "0\n", since 48 is the
			// ASCII code of '0'.
			var powerReading = PowerMeterView.RFInLineSensorData.GetPwrMeasurementResponse();
			return new[] { Convert.ToChar(48), '\n' };
        }

        /// <summary>
        /// This SCPI command configures the Inline 16430A Power meter to use a specific
        /// model 8487D sensor. When the HVT is adding a module to the system it must
        /// issue the complete name of the actual sensor being used which is the alphanumeric
        /// string following the ":SENS" element.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
        public char[] CONFigPMONitorSENSor(cProgramMessageUnit data)
        {
            return new[] { '0' };
        }

        /// <summary>
        /// This SCPI command selects the currently installed "sensor"'s measurement capability in the
        /// 16430A power meter emulation.
        /// The new sensor will have had the same settings as the previous sensor with respect to modulation
        /// and VBW.
        /// </summary>
        /// <param name="data">The name of the specific 16430A sensor being replicated</param>
		[SCPIRule(Models.Pwr)]
		public char[] CONFigPMONitorILSensorMODulation(cProgramMessageUnit data)
		{
			
			// This returns the command data as received, so the reply echoes the request and no
			// sensor setting is changed here.
			return _deviceData.CommandData;
		}

        /// <summary>
        /// This SCPI command selects the Video Band Width (vbw) applicable to the measurement 
        /// capability settings of the currently "attached" 16430A inline type power sensor.
        ///Changing this setting changes the capacity of the measurement and averaging functions.
        ///Decreasing the vbw settings generally slows down the measurement process in favor of noise reduction
        ///and improved measurement precision based on it (computed from the bandwidth). This may
        ///also decrease the maximum power that the 16430A sensor may measure without damage. 
        ///VBW is defined for a given sensor's inline port as the reciprocal of a RC time constant,
        ///T, of the sensor's detector, usually expressed as "VBW = 1/(2*pi*RC)". This is considered
        ///a standard that baseband modulation intervals based on the expected waveform. This may or 
        ///or may not be accurate with respect to a given measurement environment.
		/// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CONFigPMONitorILSensorVBW(cProgramMessageUnit data)
		{
			return _deviceData.CommandData;
		}

        /// <summary>
        /// This SCPI command sets the the duty cycle percentage for the male line mounted sensor.
        /// The user solely specifies a percentage and we use that to make a "pseudo" duty cycle condition
        /// since we don't know the LDC issues. Other instruments, such as the E4416 would require more specificity
        /// however, in the case of this sensor, the duty cycle is described in as a normalized
        /// percent.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CONFigPMONitorILSensorDUTYcycle(cProgramMessageUnit data)
		{
			return _deviceData.CommandData;
		}

        /// <summary>
        /// This command defines the Normalized Complementary Cumulative Distribution Function percentage threshold
        /// for the 16430A "In-line" sensor. CCDF and Duty are not able to be set simultaneously and setting the
        /// other will deactivate the one that was in effect. The "threshold" specified by the user exceeds the
        /// power reading of the sensor and reports that all post "trigger" power readings exceeding the PEP is consider
        /// Correct. This creates thresholding situation used to calibrate the entire inline network.
        /// </summary>
        /// <param name="data"></param>
		[SCPIRule(Models.Pwr)]
		public char[] CONFigPMONitorILSensorCCDFThreshold(cProgramMessageUnit data)
		{
			return _deviceData.CommandData;
		}

		/// <summary>
		/// This function equates to the 16430a inline function SENSe:CORRection:COLLect:PMONitor:REFerence
		/// was replaced in SCPI with the new command to in order not to confuse it with non-inline function.
		/// </summary>
		/// <param name="data"></param>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORREectionCOLLectPMONitorREFerence(cProgramMessageUnit data)
		{
			char[] response = { '0', 'S', 'T', 'A', 'R', 'T', '\n' };

			return response;
		}

		/// <summary>
		/// This function equates to the 16430a inline function SENSe:CORRection:COLLect:PMONitor:ABORt
		/// and was eplaced in SCPI with the new command to in order not to confuse it with non-inline function.
		/// </summary>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORREectionCOLLectPMONitorABORt(cProgramMessageUnit data)
		{
			char[] response = { '0', 'A', 'B', 'O', 'R', 'T', '\n' };

			return response;
		}

		/// <summary>
		/// This command returns the completion status of the "Correction Data 
		/// Collect Command". This function is used in conjunction with the completion 
		/// status of the collect process. When dynamic correction is used the 
		/// CONFigure:PMONitor:SENSor must not return DONE until all measurements properly 
		/// appear in each acooociated step. This function is a duplicate of the 
		/// command SENSe:CORRection:COLLect:PMONitor:COMPlete and is being
		/// switched over to the new name in accordance with the SCPI spec.
		/// </summary>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORREectionCOLLectPMONitorCOMPlete(cProgramMessageUnit data)
		{
			// This matches the COMPlete handler under the older name. The reply is the first
			// character of the Reset enum name followed by a newline.
			char[] response = { POWERSENSORState.Reset.ToString().ToCharArray()[0], '\n' };

            Logger.LogDebug("The current state of the sensor collection process is {0}.", response);

			return response;
		}

		/// <summary>
		/// This function equates to the 16430a inline function SENSe:CORRection:COLLect:PMONitor:PRECaldone
		/// was replaced in SCPI with the new command to in order not to confuse it with non-inline function.
		/// </summary>
		/// <remarks>
		/// This is apparently a historical artifact that was missed and the command works the same way about
		/// the collect method that is the new revision.
		/// </remarks>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORREectionCOLLectPMONitorPRECaldone(cProgramMessageUnit data)
		{
			eStatus status;
			double min;
			double max;
			double ave;
			// This is the same call and reply format as the older PRECaldone handler, with no null
			// check on InLineSensor.
			ReturnStatus returnStatus = PowerMeterView.InLineSensor.TrySetPreCaldone(out min, out max, out ave, out status);
			return new[] { Convert.ToChar(48 + (int)returnStatus), '\n' };

		}

		/// <summary>
		/// This function equates to the 16430a inline function SENSe:CORRection:COLLect:PMONitor:STARt
		/// was replaced in SCPI with the new command to in order not to confuse it with non-inline function.
		/// This function is a duplicate of the old SENSe command but is updated to the revised SCPI standard.
		/// </summary>
		[SCPIRule(Models.Vna)]
		public char[] SENSeCORREectionCOLLectPMONitorSTARt(cProgramMessageUnit data)
		{
			eStatus status;
			ReturnStatus returnStatus = PowerMeterView.InLineSensor.TryCollectPMONitorSTARt(out status);
			return new[] { Convert.ToChar(48 + (int)returnStatus), '\n' };
		}

        /// <summary>
        /// This command duplicates the old SENSe:CORRection:PMONitor command but is a duplicate
        /// of the SENS:CORR:AZERO:PMON command which was added to the reviced SCPI command set.
        /// </summary>
        [SCPIRule(Models.Vna)]
        public char[] SENSeCORREectionPMONitorZERO(cProgramMessageUnit data)
        {
            // The reply is the ASCII digit for the zero result followed by a newline, the same as
            // the older ZERO handler.
            var zeroResult = PowerMeterView.RFInLineSensorData.Zero();
            return new[] { Convert.ToChar(48 + (int)zeroResult.Result), '\n' };
        }

        /// <summary>
        /// This command duplicates the old STATus:OPERation command but in this case
        /// is duplicated as a tag for the SCPI "OPCquery command.
        /// </summary>
        [SCPIRule(Models.Pwr)]
        public char[] STATusOPERation(cProgramMessageUnit data)
        {
            // The first character of the Measuring enum name is always sent followed by a newline,
            // so the reported state never changes.
            return new[] {POWERSENSORState.Measuring.ToString().ToCharArray()[0], '\n'};
        }

		internal enum SweepStatusFlag : ulong
		{
			/// <summary>
			/// 0x100 is bit 8. Restarted is zero, so it can only be detected as the absence of the
			/// Completed bit, not by testing flags.
			/// </summary>
			Completed = 0x100U,
			Restarted = 0x00U
		}

		/// <summary>
		/// This SCPI command sets the amplitude unit used by the power meter to report its results.
		/// </summary>
		/// <param name="data">
		/// The name of the amplitude unit to be used.
		/// </param>
		[SCPIRule(Models.Pwr)]
		public char[] UNITPMONitorPOWer(cProgramMessageUnit data)
		{
			eStatus status = eStatus.Success;

			// An unknown unit name reaches CommandHelper with status passed by reference, but the
			// reply is '0' whatever status comes back.
			PowerMeterView.Unit = CommandHelper.ToAmplitudeUnit(data.DataString, ref status);
			
			return new[] { '0' };
		}

		#endregion
	}
}
