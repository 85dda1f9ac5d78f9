/*
 * Groups the power meter's menu-related enumerations with string tables whose entries line up
 * position by position with some of those enums. MenuPanels repeats the MenuKeys numbering for its
 * first six members and then adds the in-line panels. The display menu turns the names of two
 * MenuPanels members into active menu keys. Each table follows its enum's declaration order, so
 * reordering one without the other moves every later entry.
 */
using System;
using ZENDARO.Gui.Common;

namespace ZENDARO.Gui.PowerMeter
{
    public class PowerMeterMenuEnum
    {
        #region Enums

        /// <summary>
        /// Values 0 to 5 equal the MENU_* members of MenuPanels, so a cast between the two types
        /// keeps the same menu.
        /// </summary>
        public enum MenuKeys
        {
            Sensor = 0,
            Frequency = 1,
            Amplitude = 2,
            Calibration = 3,
            Sweep = 4,
            Limit = 5
        }

        public enum Units
        {
            DBm,
            Watts
        }

        public enum SweepType
        {
            Continuous,
            Single
        }

        public enum VideoBWType
        {
            Full,
            FourKHz,
            TwoHundredsKHz
        }

        public enum ModulationType
        {
            None,
            Gsm,
            WcdmaSc,
            WcdmaMc,
            IsdbT,
            Cdma
        }

        public enum RunHoldMode
        {
            Run,
            Hold,
        }

        public enum InLineFwdDisplayType
        {
            AvgPower,
            CrestFactor,
            BurstAvgManual,
            BurstAvgAuto,
            PeakEnvPower,
            CCDF
        }

        public enum InLineRevDisplayType
        {
            AvgPower,
            ReflectionCoef,
            ReturnLoss,
            VSWR
        }

        public enum MenuPanels
        {
            /// <summary>
            /// Members 0 to 5 mirror MenuKeys, and in-line panels take 6 to 10; the member names
            /// InLineForwardDisplayType and InLineRevDisplayType are used as menu key strings, so
            /// renaming them changes those keys.
            /// </summary>
            MENU_SENSOR		        = 0,
            MENU_FREQ		        = 1,
            MENU_AMPLITUDE	        = 2,
            MENU_CALIBRATION		= 3,
            MENU_SWEEP              = 4,
            MENU_LIMIT              = 5,
            InLineForwardDisplayType = 6,
            InLineRevDisplayType = 7,
            InLineScaleMenu = 8,
            InLineLimitMenu = 9,
            InLineCalibrationMenu = 10,
        }

        public enum OnOff
        {
            On,
            Off
        }
        #endregion


        /// <summary>
        /// Lines up with MenuKeys: Sensor (0) maps to an empty string, and Sweep (4) maps to
        /// "Average" rather than its own name.
        /// </summary>
        public static string[] MenuKeysString = new string[]
        {
            string.Empty,
            "Frequency",
            "Amplitude",
            "Calibration",
            "Average",
            "Limit"

        };
        /// <summary>
        /// Six entries in InLineFwdDisplayType order, for example PeakEnvPower (4) lines up with
        /// "PeakEnvelopePower".
        /// </summary>
        public static string[] FwdDisplayString = new string[]
        {
            "AvgPower",
            "CrestFactor",
            "BurstAvgManual",
            "BurstAvgAuto",
            "PeakEnvelopePower",
            "CCDF"
        };

        /// <summary>
        /// Four entries in InLineRevDisplayType order, for example ReturnLoss (2) lines up with
        /// "ReverseReturnLoss" and VSWR (3) with "ReverseVSWR".
        /// </summary>
        public static string[] ReverseDisplayString = new string[]
        {
            "AvgPower",
            "ReflectionCoef",
            "ReverseReturnLoss",
            "ReverseVSWR"
        };

        /// <summary>
        /// Display texts in ModulationType order, for example WcdmaMc (3) lines up with "WCDMA/HSPA
        /// (multi-carrier)".
        /// </summary>
        public static string[] ModulationTypeString = new string[]
        {
            "None",
            "GSM/GPRS/EDGE",
            "WCDMA/HSPA (single carrier)",
            "WCDMA/HSPA (multi-carrier)",
            "ISDB-T",
            "CDMA(IS95/2000/EVDO)"
        };

        /// <summary>
        /// Three entries in VideoBWType order, for example FourKHz (1) lines up with "4 kHz".
        /// </summary>
        public static string[] VideoBWTypeString = new string[]
        {
            "Full",
            "4 kHz",
            "200 kHz",
        };
    }
}
