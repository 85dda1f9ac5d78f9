/*
 * Supplies SI prefix multipliers and unit symbols for labelling values. The constants give each
 * prefix's multiplier. The static constructor builds three lookup arrays whose positions line up
 * with the nested enums. TerminatorPrefixString and TerminatorPrefixValue follow TerminatorPrefix
 * entry for entry, 14 each, and TerminatorTypeString follows TerminatorType, 15 each. The omega
 * and degree strings are created first because the unit table reads them.
 */
namespace ZENDARO.Common
{
    public class Terminator
    {
        public const double attoMagnitude = 0.000000000000000001;

        public const double centiMagnitude = 0.01;

        public const double ExaMagnitude = 1000000000000000000;

        public const double femtoMagnitude = 0.000000000000001;

        public const double GigaMagnitude = 1000000000;

        public const double kiloMagnitude = 1000;

        public const double MegaMagnitude = 1000000;

        public const double microMagnitude = 0.000001;

        public const double milliMagnitude = 0.001;

        public const double nanoMagnitude = 0.000000001;

        public const double PetaMagnitude = 1000000000000000;

        public const double picoMagnitude = 0.000000000001;

        public const double TeraMagnitude = 1000000000000;

        public const double Unity = 1.0;

        public static string GreekOmega;
        
        public static string[] TerminatorTypeString;

        public static string[] TerminatorPrefixString;

        public static double[] TerminatorPrefixValue;

        public static string Degree;

        static Terminator()
        {
            // Builds a one-character string from index 2 of the char array, so GreekOmega holds a
            // single omega sign.
            Terminator.GreekOmega = new string(new char[] { '\x03A9', '\x03A9', '\x03A9' }, 2, 1);
            Terminator.Degree = new string(new char[] {'\x00B0'});
            // Must run after GreekOmega and Degree are set, because the array copies their current
            // values; run earlier, those two entries would be null. None and FloatNone both map to
            // a blank, and PowerUnit and dBDiv both map to dB.
            Terminator.TerminatorTypeString = new string[] {
            "Hz", 
            "dBm", 
            "s", 
            "m", 
            "dB", 
            Terminator.Degree, 
            "U", 
            "V", 
            " ", 
            Terminator.GreekOmega, 
            "S", 
            "dB", 
            " ", 
            Terminator.Degree + "C",
            "F"
        };
            Terminator.TerminatorPrefixString = new string[] {
            "E", 
            "P", 
            "T", 
            "G", 
            "M", 
            "k", 
            "c", 
            "m", 
            "u", 
            "n", 
            "p", 
            "f", 
            "a", 
            " "
        };
            // Matches the Magnitude constants in TerminatorPrefix order, and the last entry, for
            // none, equals Unity. For example, milli has value 7, which selects "m" and 0.001.
            Terminator.TerminatorPrefixValue = new double[] { 
            1000000000000000000.0, 
            1000000000000000.0, 
            1000000000000.0, 
            1000000000.0, 
            1000000.0, 
            1000.0, 
            0.01, 
            0.001, 
            0.000001, 
            0.000000001, 
            0.000000000001, 
            0.000000000000001, 
            0.000000000000000001, 
            1.0
        };
        }

        public Terminator()
        {
        }

        #region terminaltor enums
        /// <summary>
        /// Numbered 1 to 4 and separate from TerminatorPrefix, where Giga is 3 rather than 4.
        /// </summary>
        public enum FrequencyTerminator
        {
            GigaHertz = 4,
            MegaHertz = 3,
            KiloHertz = 2,
            Hertz = 1
        }

        public enum TerminatorPrefix
        {
            Exa,
            Peta,
            Tera,
            Giga,
            Mega,
            kilo,
            centi,
            milli,
            micro,
            nano,
            pico,
            femto,
            atto,
            none
        }

        public enum TerminatorType
        {
            FreqUnit,
            AbsolutePowerUnit,
            TimeUnit,
            DistanceUnit,
            PowerUnit,
            AngleUnit,
            UnitLessUnit,
            VoltUnit,
            None,
            OhmUnit,
            SiemensUnit,
            dBDiv,
            FloatNone,
            TemperatureCelcuis,
            TemperatureFarenheit
        }
        #endregion
    }
}
