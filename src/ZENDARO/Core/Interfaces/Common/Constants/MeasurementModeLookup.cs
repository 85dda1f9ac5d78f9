// ----------------------------------------------------------------
// MeasurementModeLookup.cs
//  data type of measData in MsqRspData
//     1 =  Fwd : average power <--> Rev : average power
//     2 =  Fwd : crest factor  <--> Rev : reflection coefficient
//     3 =  Fwd : Manual average power (CCDF : burst average manual) <--> Rev : return loss
//     4 =  Fwd : peak power <--> Rev : vswr
//     5 =  Fwd : auto burst average power (CCDF : burst average auto)
//     6 =  Fwd : CCDF
//-----------------------------------------------------------------
//
#region
using System;
#endregion

namespace ZENDARO.Core.Interfaces.Common.Constants
{
    /// <summary>
    /// Extension that converts measurement mode enum to string
    /// </summary>
    public static class MeasurementModeLookup
    {
        /// <summary>
        /// Converts the MeasurementModeEnum enumeration to its equivalent display string.
        /// </summary>
        /// <param name="mode">mode instance</param>
        /// <param name="relativeMode">if set to <c>true</c> [relative mode].</param>
        /// <returns></returns>
        public static string ToDisplayStringForward(this MeasurementModeEnum mode, bool relativeMode)
        {
            // Forward modes only; any reverse mode falls to the default and throws. Only the
            // average, burst and peak power labels take the " [REL]" suffix; crest factor and CCDF
            // ignore relativeMode.
            switch (mode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                    return "FWD Avg Power" + (relativeMode ? " [REL]" : String.Empty);
                case MeasurementModeEnum.CrestFactor:
                    return "Crest Factor";
                case MeasurementModeEnum.BurstAverageManual:
                    return "Burst Avg-Manual" + (relativeMode ? " [REL]" : String.Empty);
                case MeasurementModeEnum.PeakEnvelopePower:
                    return "Peak Env Power" + (relativeMode ? " [REL]" : String.Empty);
                case MeasurementModeEnum.BurstAverageAuto:
                    return "Burst Avg-Auto" + (relativeMode ? " [REL]" : String.Empty);
                case MeasurementModeEnum.CCDF:
                    return "CCDF";
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Converts the MeasurementModeEnum enumeration to its equivalent display string.
        /// </summary>
        /// <param name="mode">mode instance</param>
        /// <param name="relativeMode"></param>
        /// <returns></returns>
        public static string ToDisplayStringReverse(this MeasurementModeEnum mode, bool relativeMode)
        {
            // Reverse modes only; forward modes throw. Only reverse average power shows " [REL]",
            // since the other reverse values are ratios.
            switch (mode)
            {
                case MeasurementModeEnum.RevAveragePower:
                    return "REV Avg Power" + (relativeMode ? " [REL]" : String.Empty);
                case MeasurementModeEnum.ReflectionCoeff:
                    return "Reflection Coeff";
                case MeasurementModeEnum.ReturnLoss:
                    return "Return Loss";
                case MeasurementModeEnum.VSWR:
                    return "VSWR";
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// To the mode integer.
        /// </summary>
        /// <param name="measMode">The meas mode.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">measMode</exception>
        public static int ToModeInteger(this MeasurementModeEnum measMode)
        {
            // Forward and reverse modes share codes 1 to 4, so the code alone does not say the
            // direction. Codes 5 and 6 exist only for forward modes.
            switch (measMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                case MeasurementModeEnum.RevAveragePower:
                    return 1;
                case MeasurementModeEnum.CrestFactor:
                case MeasurementModeEnum.ReflectionCoeff:
                    return 2;
                case MeasurementModeEnum.BurstAverageManual:
                case MeasurementModeEnum.ReturnLoss:
                    return 3;
                case MeasurementModeEnum.PeakEnvelopePower:
                case MeasurementModeEnum.VSWR:
                    return 4;
                case MeasurementModeEnum.BurstAverageAuto:
                    return 5;
                case MeasurementModeEnum.CCDF:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException("measMode");
            }
        }

        /// <summary>
        /// Converts the string to mode.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="isForward">if set to <c>true</c> [is forward].</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Invalid Data</exception>
        public static MeasurementModeEnum StringToMode(string data, bool isForward)
        {
            // Inverse of ToModeInteger; the direction must come from isForward because the code is
            // shared. "5" and "6" are forward-only, so with isForward false they throw like an
            // unknown code. A null data falls to the default and throws ArgumentException too.
            switch (data)
            {
                case "1":
                    // For example "1" gives FwdAveragePower when forward and RevAveragePower when
                    // reverse.
                    return isForward
                        ? MeasurementModeEnum.FwdAveragePower
                        : MeasurementModeEnum.RevAveragePower;
                case "2":
                    return isForward
                        ? MeasurementModeEnum.CrestFactor
                        : MeasurementModeEnum.ReflectionCoeff;
                case "3":
                    return isForward
                        ? MeasurementModeEnum.BurstAverageManual
                        : MeasurementModeEnum.ReturnLoss;
                case "4":
                    return isForward
                        ? MeasurementModeEnum.PeakEnvelopePower
                        : MeasurementModeEnum.VSWR;
                case "5":
                    return isForward
                        ? MeasurementModeEnum.BurstAverageAuto
                        : throw new ArgumentException("Invalid Data", "data");
                case "6":
                    return isForward
                        ? MeasurementModeEnum.CCDF
                        : throw new ArgumentException("Invalid Data", "data");
                default:
                    throw new ArgumentException("Invalid Data", "data");
            }
        }
    }
}
