/*
 * Handlers for the power-meter remote commands. Query handlers read settings and readings from
 * PowerMeterView, its InLineSensor and PowerMeasurementView, and return them as char arrays of
 * reply text. Set handlers pass the parsed command data to the owner's CheckFor… validators and
 * write to the view only while status stays eStatus.None. Each nested command class holds a status
 * field, an owner back-reference to the outer instance, and sometimes a terminator type; the
 * caller fills these fields before dispatching to a handler. Error replies are eStatus member
 * names such as "CommandError". Measurement results take two calls: QueryResultFunction fills
 * rtnStr, and QueryMeasureFunction returns it.
 */
using System;
using System.Globalization;
using System.Threading;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.PowerMeter.View;
using eStatus = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using PowerMeterTerminatorType = ZENDARO.Common.PowerMeterTerminator.TerminatorType;
using Constants = ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.VnaApp.SCPI
{
  public partial class PwrDeviceFunctions
  {
    /// <summary>
    /// Maps the in-line sensor's VBW setting to a fixed reply token: Full gives "FULL", FourKHz
    /// gives "4KHz", TwoHundredsKHz gives "200KHz".
    /// </summary>
    private char[] QuerySensorTypeFunction()
    {
      // Without an in-line sensor, the reply is the enum name "CommandError" rather than a value,
      // so the caller must treat that text as an error reply.
      if (PowerMeterView.InLineSensor == null)
      {
        return eStatus.CommandError.ToString().ToCharArray();
      }

      string rtnStr;
      switch (PowerMeterView.InLineSensor.VBW)
      {
        case Constants.VBWEnum.Full:
          rtnStr = "FULL";
          break;
        case Constants.VBWEnum.FourKHz:
          rtnStr = "4KHz";
          break;
        case Constants.VBWEnum.TwoHundredsKHz:
          rtnStr = "200KHz";
          break;
        // Any VBW value outside the three mapped cases replies "ExecutionError" instead of
        // throwing.
        default:
          rtnStr = eStatus.ExecutionError.ToString();
          break;
      }

      return rtnStr.ToCharArray();
    }

    /// <summary>
    /// Same null-sensor guard as the VBW query; the stored duty cycle is converted with the Percent
    /// terminator type before formatting.
    /// </summary>
    private char[] QueryDutyCycleFunction()
    {
      if (PowerMeterView.InLineSensor == null)
      {
        return eStatus.CommandError.ToString().ToCharArray();
      }


      // The number from MSKParse is formatted with ToString() and no provider, so the current
      // culture decides the decimal separator. The measure query further down uses the invariant
      // culture instead.
      return TmUtilities.MSKParse(PowerMeterView.InLineSensor.DutyCycle, TerminatorType.Percent).ToString().ToCharArray();
    }

    private char[] QueryCCDFThresholdDataFunction()
    {
      if (PowerMeterView.InLineSensor == null)
      {
        return eStatus.CommandError.ToString().ToCharArray();
      }

      // CCDF threshold is read from the sensor and converted with AbsolutePowerUnit, then
      // formatted in the current culture like the duty cycle.
      return TmUtilities.MSKParse(PowerMeterView.InLineSensor.CCDFThreshold, TerminatorType.AbsolutePowerUnit).ToString().ToCharArray();
    }

    private char[] QueryZeroDoneFunction()
    {
      // The text form of sweepStatus must be an integer string. Convert.ToInt16 throws
      // FormatException for non-numeric text and OverflowException outside -32768 to 32767.
      // Round-tripping normalizes the text; for example "007" becomes "7".
      return Convert.ToInt16(sweepStatus.ToString()).ToString().ToCharArray();
    }

    private char[] PowerMeterUnitQueryFunction()
    {
      // The reply form of the unit comes from CommandHelper.ToQueryForm, the same helper the
      // boolean queries below use.
      return CommandHelper.ToQueryForm(PowerMeterView.Unit);
    }

    /// <summary>
    /// Both handlers write the value parsed from the argument, so the resulting RelativeMode
    /// follows the parameter, not which handler was dispatched.
    /// </summary>
    private sealed class RelativeModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void RelativeModeOnFunction(cProgramData d)
      {
        // CheckForOnOff reports parse errors through the ref status. This class has no early
        // guard, so whether an error left by an earlier call blocks the write depends on what
        // CheckForOnOff does with status.
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.RelativeMode = ifOn;
        }
      }

      public void RelativeModeOffFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.RelativeMode = ifOn;
        }
      }
    }

    /// <summary>
    /// Unlike RelativeModeCommand, every handler here first checks status, so once status is not
    /// None, setters do nothing and the query returns the status name. Nothing in this class clears
    /// status.
    /// </summary>
    private sealed class ForwardRelativeModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public char[] QueryFowardRelativeModeFunction()
      {
        // A non-None status is returned as its enum name; otherwise the forward relative flag is
        // rendered by CommandHelper.ToQueryForm.
        return status != eStatus.None ? status.ToString().ToCharArray() : CommandHelper.ToQueryForm(owner.PowerMeterView.InLineSensor.FowardRelativeMode);
      }

      public void SetFowardRelativeModeFunction(cProgramData d)
      {
        // Skipping here keeps an earlier error visible to the query instead of letting a later
        // valid argument overwrite the flag.
        if (eStatus.None != status)
        {
          return;
        }
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.FowardRelativeMode = ifOn;
        }
      }

      /// <summary>
      /// Identical to SetFowardRelativeModeFunction, so both command spellings reach the same flag.
      /// </summary>
      public void SetFowardRelativeModeAliasFunction(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.FowardRelativeMode = ifOn;
        }
      }
    }

    /// <summary>
    /// Mirror of ForwardRelativeModeCommand for the in-line sensor's ReverseRelativeMode, with the
    /// same sticky status guard on every handler.
    /// </summary>
    private sealed class ReverseRelativeModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public char[] QueryReverseRelativeModeFunction()
      {
        return status != eStatus.None ? status.ToString().ToCharArray() : CommandHelper.ToQueryForm(owner.PowerMeterView.InLineSensor.ReverseRelativeMode);
      }

      /// <summary>
      /// Writes ReverseRelativeMode only if status was None before the call and is still None after
      /// CheckForOnOff.
      /// </summary>
      public void SetReverseRelativeModeFunction(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.ReverseRelativeMode = ifOn;
        }
      }

      public void SetReverseRelativeModeAliasFunction(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.ReverseRelativeMode = ifOn;
        }
      }
    }

    /// <summary>
    /// offsetTerminator is used only for the query conversion; the setter takes its unit from
    /// CheckForOffsetTerminator instead.
    /// </summary>
    private sealed class OffsetCommand
    {
      public eStatus status;
      public TerminatorType offsetTerminator;
      public PwrDeviceFunctions owner;

      public char[] QueryOffsetFunction()
      {
        // The query has no status guard and always converts the current OffsetValue, even after a
        // failed set.
        return
          TmUtilities.MSKParse(owner.PowerMeterView.OffsetValue, offsetTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// CheckForOffsetTerminator returns the unit text and reports a bad terminator through
      /// status; the early return leaves OffsetValue unchanged on error.
      /// </summary>
      public void SetOffsetFunction(cProgramData d)
      {
        string unit = owner.CheckForOffsetTerminator(d, ref status);

        if (eStatus.None != status)
        {
          return;
        }

        // OffsetValue is stored as a view string built from the raw data and the unit, not as a
        // number.
        owner.PowerMeterView.OffsetValue = CommandHelper.ToViewString(d.DataString, unit);
      }
    }

    /// <summary>
    /// Both handlers store the parsed on/off value directly, so the argument, not the handler name,
    /// decides MaxHold.
    /// </summary>
    private sealed class MaxHoldCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void MaxHoldOffFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.MaxHold = ifOn;
        }
      }

      public void MaxHoldOnFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.MaxHold = ifOn;
        }
      }
    }

    /// <summary>
    /// Holds the last reference step values set by the caller; the query only formats them and
    /// touches no view.
    /// </summary>
    private sealed class ReferenceStepCommand
    {
      public double refFrequency;
      public double refLevel;
      public int isLastStep;

      public char[] QueryReferenceStepFunction()
      {
        // The "F1" strings go to debug output only. For example, refFrequency 1000000, refLevel
        // -10 and isLastStep 1 print "F = 1000000.0", "P = -10.0" and "Last Point = 1".
        string freq = refFrequency.ToString("F1", CultureInfo.InvariantCulture);
        string level = refLevel.ToString("F1", CultureInfo.InvariantCulture);
        string lastStep = isLastStep.ToString();
        // Each debug line passes a different second argument (0, 1, 2) to DebugStr.WriteString,
        // and the raw-power query uses 3.
        DebugStr.WriteString(string.Format("F = {0}", freq), 0);
        DebugStr.WriteString(string.Format("P = {0}", level), 1);
        DebugStr.WriteString(string.Format("Last Point = {0}", lastStep), 2);
        // The reply uses the invariant culture and default number formatting, like the REFerence
        // command, not the F1 strings written to the debug output.
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", refFrequency, refLevel, isLastStep).ToCharArray();
      }
    }

    /// <summary>
    /// result is a float filled by the caller; its default of 0 would reply "0 ".
    /// </summary>
    private sealed class RawPowerCommand
    {
      public float result;

      public char[] QueryRawPowerFunction()
      {
        // Blocks the calling thread for 500 ms on every query before reading result.
        Thread.Sleep(500);
        // The custom format "0.# " rounds to at most one decimal and appends a literal trailing
        // space, using the current culture. For example, -12.345f gives "-12.3 ".
        string rawValue = string.Format("{0:0.# }", result);
        DebugStr.WriteString("Raw P = " + rawValue + " dBm", 3);
        // rawValue is used as a format string with no arguments; a formatted number has no braces,
        // so the text comes back unchanged.
        return string.Format(rawValue).ToCharArray();
      }
    }

    /// <summary>
    /// The parsed on/off value goes straight into PowerMeterView.Zero, whichever handler runs.
    /// </summary>
    private sealed class ZeroCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void ZeroOnFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.Zero = ifOn;
        }
      }

      public void ZeroOffFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.Zero = ifOn;
        }
      }
    }

    /// <summary>
    /// The target depends on the active sensor: in-line sensors use
    /// ForwardDisplaySetup.MaxAmplitude, others use the top-level MaxAmplitude. Query and set use
    /// the same test, so they read and write the same field.
    /// </summary>
    private sealed class MaxAmplitudeCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      public char[] QueryMaxAmplitudeFunction()
      {
        // Query has no status guard; it always returns the converted stored value for the current
        // sensor type.
        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          var value =
          TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.MaxAmplitude, scaleTerminator);

          return value.ToString().ToCharArray();
        }


        return
          TmUtilities.MSKParse(owner.PowerMeterView.MaxAmplitude, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// CheckForScaleTerminator yields the unit text, and an error returns before anything is
      /// written.
      /// </summary>
      public void SetMaxAmplitudeFunction(cProgramData d)
      {
        string unit = owner.CheckForScaleTerminator(d, ref status);
        if (status != eStatus.None)
        {
          return;
        }
        // VerifyUnitsAndGetViewString combines the data, the parsed unit and this instance's
        // scaleTerminator into the string the view stores.
        var vs = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);

        // Sensor type is tested at write time, so a switch of sensor between set and query changes
        // which field the query reads.
        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.MaxAmplitude = vs;
        }
        else
        {
          owner.PowerMeterView.MaxAmplitude = vs;
        }
      }
    }

    /// <summary>
    /// Same sensor routing as MaxAmplitudeCommand, applied to MinAmplitude despite the
    /// reference-level method names.
    /// </summary>
    private sealed class MinAmplitudeCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      /// Returns ForwardDisplaySetup.MinAmplitude for an in-line sensor and the top-level
      /// MinAmplitude otherwise.
      /// </summary>
      public char[] QueryForwardReferenceLevelData()
      {
        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          var value =
          TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.MinAmplitude, scaleTerminator);

          return value.ToString().ToCharArray();
        }


        return
          TmUtilities.MSKParse(owner.PowerMeterView.MinAmplitude, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// Writes MinAmplitude through the same unit check and view-string building as the
      /// max-amplitude setter.
      /// </summary>
      public void SetForwardReferenceLevelData(cProgramData d)
      {
        string unit = owner.CheckForScaleTerminator(d, ref status);
        if (status != eStatus.None)
        {
          return;
        }
        var vs = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);

        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.MinAmplitude = vs;
        }
        else
        {
          owner.PowerMeterView.MinAmplitude = vs;
        }
      }
    }

    /// <summary>
    /// Translates the in-line sensor's forward measurement mode to and from short reply tokens;
    /// status is sticky as in the relative-mode classes.
    /// </summary>
    private sealed class ForwardDisplayModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public char[] QueryForwardDisplayModeFunction()
      {
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        string mode;
        // Forward tokens: FwdAveragePower is "AVGP", CrestFactor "CRES", BurstAverageAuto "AUTO",
        // BurstAverageManual "MAN", PeakEnvelopePower "PKEN", CCDF "CCDF".
        switch (owner.PowerMeterView.InLineSensor.ForwardDisplayMode)
        {
          case Constants.MeasurementModeEnum.FwdAveragePower:
            mode = "AVGP";
            break;
          case Constants.MeasurementModeEnum.CrestFactor:
            mode = "CRES";
            break;
          case Constants.MeasurementModeEnum.BurstAverageAuto:
            mode = "AUTO";
            break;
          case Constants.MeasurementModeEnum.BurstAverageManual:
            mode = "MAN";
            break;
          case Constants.MeasurementModeEnum.PeakEnvelopePower:
            mode = "PKEN";
            break;
          case Constants.MeasurementModeEnum.CCDF:
            mode = "CCDF";
            break;
          // A mode with no forward token (for example a reverse-only mode) replies
          // "ExecutionError".
          default:
            mode = eStatus.ExecutionError.ToString();
            break;
        }
        return mode.ToCharArray();
      }

      /// <summary>
      /// CheckForFwdDisplayMode parses the argument into a MeasurementModeEnum; the mode is stored
      /// only if parsing leaves status None.
      /// </summary>
      public void SetForwardDisplayModeFunction(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }
        Constants.MeasurementModeEnum mode = owner.CheckForFwdDisplayMode(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.ForwardDisplayMode = mode;
        }
      }
    }

    /// <summary>
    /// Reverse counterpart of ForwardDisplayModeCommand. "AVGP" here means RevAveragePower, so the
    /// same token maps to different enum values in the two directions.
    /// </summary>
    private sealed class ReverseDisplayModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public char[] QueryReverseDataModeData()
      {
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        string mode;
        // Reverse tokens: RevAveragePower is "AVGP", ReflectionCoeff "REFL", ReturnLoss "RET",
        // VSWR "VSWR"; anything else is "ExecutionError".
        switch (owner.PowerMeterView.InLineSensor.ReverseDisplayMode)
        {
          case Constants.MeasurementModeEnum.RevAveragePower:
            mode = "AVGP";
            break;
          case Constants.MeasurementModeEnum.ReflectionCoeff:
            mode = "REFL";
            break;
          case Constants.MeasurementModeEnum.ReturnLoss:
            mode = "RET";
            break;
          case Constants.MeasurementModeEnum.VSWR:
            mode = "VSWR";
            break;
          default:
            mode = eStatus.ExecutionError.ToString();
            break;
        }
        return mode.ToCharArray();
      }

      public void SetReverseDataModeData(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }
        Constants.MeasurementModeEnum mode = owner.CheckForRevDisplayMode(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.InLineSensor.ReverseDisplayMode = mode;
        }
      }
    }

    /// <summary>
    /// Writes to PowerMeasurementView rather than PowerMeterView, and has no query handler here.
    /// </summary>
    private sealed class ReferenceFrequencyCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void SetReferenceFrequency(cProgramData d)
      {
        // A bad frequency terminator sets status and returns before the target frequency changes.
        string unit = owner.CheckForFreqTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }

        // The data and unit are rebuilt into a view string and converted back to a number with the
        // FreqUnit terminator type.
        double value =
          TmUtilities.MSKParse(CommandHelper.ToViewString(d.DataString, unit), TerminatorType.FreqUnit);

        // The number is divided by 1E6 and stored as text with a ",MHz" suffix; for example, 2.4E9
        // becomes "2400,MHz". The double-to-string step uses the current culture.
        owner.PowerMeasurementView.TargetFrequency = value / 1E6 + ",MHz";
      }
    }

    /// <summary>
    /// Both handlers store the negation of the parsed value: an argument that parses as on sets
    /// SingleMode to false, and off sets it to true.
    /// </summary>
    private sealed class SingleModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void SingleModeOnFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.SingleMode = !ifOn;
        }
      }

      public void SingleModeOffFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.SingleMode = !ifOn;
        }
      }
    }

    /// <summary>
    /// As with SingleModeCommand, RunMode gets the inverse of the parsed value: a parsed on in
    /// either hold handler sets RunMode false.
    /// </summary>
    private sealed class RunModeCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void HoldOnFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.RunMode = !ifOn;
        }
      }

      public void HoldOffFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.RunMode = !ifOn;
        }
      }
    }

    /// <summary>
    /// LimitOn takes the parsed value directly, so the enable and disable handlers behave the same
    /// for the same argument.
    /// </summary>
    private sealed class LimitOnCommand
    {
      public eStatus status;
      public PwrDeviceFunctions owner;

      public void LimitEnableFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.LimitOn = ifOn;
        }
      }

      public void LimitDisableFunction(cProgramData d)
      {
        bool ifOn = owner.CheckForOnOff(d, ref status);
        if (eStatus.None == status)
        {
          owner.PowerMeterView.LimitOn = ifOn;
        }
      }
    }

    /// <summary>
    /// Top-level upper limit with no status guard, unlike the forward and reverse limit classes.
    /// </summary>
    private sealed class UpperLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      /// Converts the stored UpperLimit string with scaleTerminator and formats it in the current
      /// culture.
      /// </summary>
      public char[] QueryUpperLimitFunction()
      {
        return TmUtilities.MSKParse(owner.PowerMeterView.UpperLimit, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// The view string is built only after CheckForScaleTerminator succeeds; an error leaves
      /// UpperLimit untouched.
      /// </summary>
      public void SetUpperLimitFunction(cProgramData d)
      {
        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }

        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);

        owner.PowerMeterView.UpperLimit = str;
      }
    }

    /// <summary>
    /// Works on the in-line sensor's ForwardDisplaySetup whatever CurrentSensorType is, so
    /// InLineSensor must exist when these run.
    /// </summary>
    private sealed class ForwardUpperLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      /// A pending error is returned as its enum name in place of the limit value.
      /// </summary>
      public char[] QueryForwardUpperLimitFunction()
      {
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        return TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.UpperLimit, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// Two gates: an earlier error skips the call entirely, and a terminator error from this call
      /// stops before writing.
      /// </summary>
      public void SetForwardUpperLimitFunction(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }

        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }
        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);
        owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.UpperLimit = str;
      }
    }

    /// <summary>
    /// Same pattern as ForwardUpperLimitCommand, applied to ReverseDisplaySetup.UpperLimit.
    /// </summary>
    private sealed class ReverseUpperLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      public char[] QueryReverseUpperLimitData()
      {
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        // Reads the reverse setup's upper limit, converted with this instance's scaleTerminator.
        return TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ReverseDisplaySetup.UpperLimit, scaleTerminator).ToString().ToCharArray();
      }

      public void SetReverseUpperLimitData(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }

        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }
        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);
        owner.PowerMeterView.InLineSensor.ReverseDisplaySetup.UpperLimit = str;
      }
    }

    /// <summary>
    /// Lower-limit counterpart of UpperLimitCommand: no status guard, top-level
    /// PowerMeterView.LowerLimit.
    /// </summary>
    private sealed class LowerLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      public char[] QueryLowerLimitFunction()
      {
        return TmUtilities.MSKParse(owner.PowerMeterView.LowerLimit, scaleTerminator).ToString().ToCharArray();
      }

      public void SetLowerLimitFunction(cProgramData d)
      {
        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }

        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);

        owner.PowerMeterView.LowerLimit = str;
      }
    }

    /// <summary>
    /// Despite the receiver-startup method names, these handlers read and write
    /// ForwardDisplaySetup.LowerLimit with the same status gates as the forward upper limit.
    /// </summary>
    private sealed class ForwardLowerLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      ///   取对应正向的限制界面下限数值
      /// </summary>
      /// <returns></returns>
      public char[] QueryReceiverStartups()
      {
        // Sticky status takes precedence over the stored value.
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        return TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.LowerLimit, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// 设置 对应"正向"的限制界面下限数值
      /// </summary>
      /// <param name="d"></param>
      public void ResetReceiverStartupsData(cProgramData d)
      {
        // Skips the set entirely if an earlier handler left an error in status.
        if (eStatus.None != status)
        {
          return;
        }

        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }
        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);
        owner.PowerMeterView.InLineSensor.ForwardDisplaySetup.LowerLimit = str;
      }
    }

    /// <summary>
    /// Reverse lower limit, gated on status like the other in-line limit classes.
    /// </summary>
    private sealed class ReverseLowerLimitCommand
    {
      public eStatus status;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      ///   取对应"反射"的限制界面下限数值
      /// </summary>
      /// <returns></returns>
      public char[] QueryReverseDataLimitData()
      {
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        return TmUtilities.MSKParse(owner.PowerMeterView.InLineSensor.ReverseDisplaySetup.LowerLimit, scaleTerminator).ToString().ToCharArray();
      }

      /// <summary>
      /// 設置對應"反射"的限制界面下限數值
      /// </summary>
      /// <param name="d"></param>
      public void SetReverseDataLimitData(cProgramData d)
      {
        if (eStatus.None != status)
        {
          return;
        }

        string unit = owner.CheckForScaleTerminator(d, ref status);

        if (status != eStatus.None)
        {
          return;
        }
        string str = VerifyUnitsAndGetViewString(d.DataString, unit, scaleTerminator);
        owner.PowerMeterView.InLineSensor.ReverseDisplaySetup.LowerLimit = str;
      }
    }

    /// <summary>
    /// rtnStr carries the reply built by QueryResultFunction to QueryMeasureFunction, so the result
    /// call must run first for in-line sensors.
    /// </summary>
    private sealed class MeasureResultCommand
    {
      public eStatus status;
      public string rtnStr;
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;

      /// <summary>
      /// 測試界面的測試結果數值
      /// </summary>
      /// <returns></returns>
      public char[] QueryMeasureFunction()
      {
        // Any error, including CommandError from an unknown result argument, wins over the value.
        if (eStatus.None != status)
        {
          return status.ToString().ToCharArray();
        }
        // For in-line sensors the prepared rtnStr is returned. If QueryResultFunction has not run,
        // a null rtnStr formats as an empty reply, and a stale one repeats the previous result.
        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          return String.Format("{0}", rtnStr).ToCharArray();
        }

        // Other sensors reply with FinalPowerValue converted with scaleTerminator and formatted in
        // the invariant culture.
        return TmUtilities.MSKParse(owner.PowerMeasurementView.FinalPowerValue, scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
      }

      /// <summary>
      /// Prepares the reply text and only acts for in-line sensors; for other sensors the argument
      /// is ignored and neither rtnStr nor status changes.
      /// </summary>
      public void QueryResultFunction(cProgramData d)
      {
        // Upper-casing makes the match case-insensitive, so "forw" and "Forward" both match; other
        // abbreviations fall to the default case.
        string upCase = d.DataString.ToUpper();
        if (owner.PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
        {
          IInLineSensorView sensor = owner.PowerMeterView.InLineSensor;
          switch (upCase)
          {
            case "FORWARD":
            case "FORW":
              // Each direction is formatted with the terminator type derived from its own unit
              // setting (FwdUnitType or RevUnitType).
              rtnStr = owner.FormatReturn(sensor.FinalForwardReading, owner.GetTerminatorType(sensor.FwdUnitType));
              break;
            case "REVERSE":
            case "REV":
              rtnStr = owner.FormatReturn(sensor.FinalReverseReading, owner.GetTerminatorType(sensor.RevUnitType));
              break;
            case "SUMMARY":
            case "SUMM":
              // When the sensor is not in summary collection mode, GetInlineDataSummary is called
              // before the summary readings are used.
              if (!sensor.SummaryCollectionMode)
              {
                sensor.GetInlineDataSummary();
              }

              // Power-type fields use no terminator when the meter unit is Unitless and
              // AbsolutePowerUnit otherwise; the ratio fields below use fixed types.
              TerminatorType typeygg;
              if (owner.PowerMeterView.Unit == PowerMeterTerminatorType.Unitless)
              {
                typeygg = TerminatorType.None;
              }
              else
              {
                typeygg = TerminatorType.AbsolutePowerUnit;
              }

              // Builds ten comma-separated fields: forward average, crest factor, manual burst,
              // auto burst, peak envelope, CCDF; then reverse average, reflection coefficient,
              // return loss, VSWR.
              rtnStr = owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.FwdAveragePower], typeygg);
              rtnStr += "," + owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.CrestFactor], TerminatorType.FloatNone);
              rtnStr += "," + owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.BurstAverageManual], typeygg);
              rtnStr += "," + owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.BurstAverageAuto], typeygg);
              rtnStr += "," + owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.PeakEnvelopePower], typeygg);
              rtnStr += "," + owner.FormatReturn(sensor.ForwardReadings[Constants.MeasurementModeEnum.CCDF], TerminatorType.Percent);
              rtnStr += "," + owner.FormatReturn(sensor.ReverseReadings[Constants.MeasurementModeEnum.RevAveragePower], typeygg);
              rtnStr += "," + owner.FormatReturn(sensor.ReverseReadings[Constants.MeasurementModeEnum.ReflectionCoeff], TerminatorType.UnitLessUnit);
              rtnStr += "," + owner.FormatReturn(sensor.ReverseReadings[Constants.MeasurementModeEnum.ReturnLoss], TerminatorType.FloatNone);
              rtnStr += "," + owner.FormatReturn(sensor.ReverseReadings[Constants.MeasurementModeEnum.VSWR], TerminatorType.UnitLessUnit);
              break;
            // An unknown argument sets CommandError and leaves rtnStr unchanged, so the next
            // measure query replies "CommandError".
            default:
              status = eStatus.CommandError;
              break;
          }
        }
      }
    }

    private sealed partial class ScaleCommand
    {
      /// <summary>
      /// Holds a terminator type and owner back-reference, like the amplitude and limit command
      /// classes.
      /// </summary>
      public TerminatorType scaleTerminator;
      public PwrDeviceFunctions owner;
    }
  }
}
