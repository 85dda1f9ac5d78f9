using System;
using System.Collections.Generic;

namespace ZENDARO.Common
{
    /// <summary>
    /// Terminator is one class defined for Instrumentation to use.
    /// </summary>
    public class Terminator
    {
        /// <summary>
        /// Modified to go through special unit cases in KH and Sonic.
        /// The resolution values are used for specific unit cases for specific instruments.
        /// </summary>
        public static double[] KHTerminatorResolution = {1.0, 0.01, 1e-15, 0.001, 0.01, // Default order - HZ,dBm, Sec, M, db
          0.01, 0.001, 0.001, 1, 0.001, 
          0.001, 0.01, 0.001, 0.1, 0.1, 
          0.001, 0.01, 0.001, 0.001, 0.01,
          0.01, 0.01, 0.001, 0.001, 0.001,
          0.001
    };
        /// <summary>
        /// Terminators for Sonic
        /// </summary>
        public static double[] SonicTerminatorResolution = {1e+03, 0.01, 0.001, 0.001, 0.01, // Default order - HZ,dBm, Sec, M, db
          0.01, 0.001, 0.001, 1, 0.001, 
          0.001, 0.01, 0.001, 0.1, 0.1, 
          0.001, 0.01, 0.001, 0.001, 0.01,
          0.01, 1, 0.001, 0.001, 1.0E-6,
          0.001
    };

        /// <summary>
        /// The value for One.
        /// </summary>
        public const Double Unity = 1.0;
        /// <summary>
        /// The value that constructs one Milli
        /// </summary>
        public const Double milliMagnitude = 1.0e-3;
        /// <summary>
        /// The value that constructs one Micro
        /// </summary>
        public const Double microMagnitude = 1.0e-6;
        /// <summary>
        /// The value that constructs one Nano
        /// </summary>
        public const Double nanoMagnitude = 1.0e-9;
        /// <summary>
        /// The value that constructs one Pico
        /// </summary>
        public const Double picoMagnitude = 1.0e-12;
        /// <summary>
        /// The value that constructs one Femto
        /// </summary>
        public const Double femtoMagnitude = 1.0e-15;
        /// <summary>
        /// The value that constructs one Atto
        /// </summary>
        public const Double attoMagnitude = 1.0e-18;
        /// <summary>
        /// The value that constructs one Centi
        /// </summary>
        public const Double centiMagnitude = 1.0e-2;
        /// <summary>
        /// The value that constructs one Kilo
        /// </summary>
        public const Double kiloMagnitude = 1.0e+3;
        /// <summary>
        /// The value that constructs one Mega
        /// </summary>
        public const Double MegaMagnitude = 1.0e+6;
        /// <summary>
        /// The value that constructs one Giga
        /// </summary>
        public const Double GigaMagnitude = 1.0e+9;
        /// <summary>
        /// The value that constructs one Tera
        /// </summary>
        public const Double TeraMagnitude = 1.0e+12;
        /// <summary>
        /// The value that constructs one Peta
        /// </summary>
        public const Double PetaMagnitude = 1.0e+15;
        /// <summary>
        /// The value that constructs one Exa
        /// </summary>
        public const Double ExaMagnitude = 1.0e+18;

        /// <summary>
        /// Terminator Types that are used in Business Logic
        /// </summary>
        public enum TerminatorType
        {
            /// <summary>
            /// TerminatorTypeString and both resolution tables are indexed by these values, 26
            /// entries from 0 to 25. Insert or reorder only with all three arrays in step.
            /// </summary>
            FreqUnit,
            AbsolutePowerUnit,
            TimeUnit,
            DistanceMeterUnit,
            PowerUnit,
            AngleUnit,
            UnitLessUnit,
            VoltUnit,
            /// <summary>
            /// None maps to a single space rather than an empty string, which keeps the displayed
            /// width.
            /// </summary>
            None,
            OhmUnit,
            SiemensUnit,
            dBDiv,
            /// <summary>
            /// FloatNone, like None, shows a space but marks a plain float value.
            /// </summary>
            FloatNone,
            TemperatureCelcuis,
            TemperatureFarenheit,
            WattUnit,
            DistanceFtUnit,
            LossPerMeter,
            LossPerFt,
            dBGain,
            dBLoss,
            Percent,
            Farad,
            Henry,
            /// <summary>
            /// Shares "s" with TimeUnit. Its KH resolution is 0.001 against 1e-15 for TimeUnit, and
            /// its Sonic resolution is 1.0E-6.
            /// </summary>
            HighResolutionTimeUnit,
            Radians,
            FrequencyMHz,

            // Other names the code uses for the units above.
            Hz = FreqUnit,
            Hertz = FreqUnit,
            Second = TimeUnit,
            PSeconds = HighResolutionTimeUnit,
            Metre = DistanceMeterUnit,
            Foot = DistanceFtUnit,
            InverseMetre = LossPerMeter,
            InverseFoot = LossPerFt,
            Degree = AngleUnit,
            DegreeCelsius = TemperatureCelcuis,
            Ohm = OhmUnit,
            Volt = VoltUnit,
            Watt = WattUnit,
            W = WattUnit,
            dBm = AbsolutePowerUnit,
            dB = PowerUnit,
            SeparateByComma = None,
            Sample = UnitLessUnit,
            NoUnits = None,
            String = None,
            Amp_dBm = PowerUnit,
            Celcius = TemperatureCelcuis,
            DistanceInFt = DistanceFtUnit,
            Feet = DistanceFtUnit,
            DistanceMeters = DistanceMeterUnit,
            Meter = DistanceMeterUnit,
            FrequencyGHz = FreqUnit,
            GHz = FreqUnit,
            TimeInSecs = TimeUnit,
            Seconds = TimeUnit,
            PhaseDeg = AngleUnit,
            SmithOhms = OhmUnit,
            Simens = SiemensUnit,
            Num = UnitLessUnit,
            RoundUp = TemperatureFarenheit,
            IsValid = None,
            H = Henry,
            F = Farad,
            PICO = HighResolutionTimeUnit,
            NONE = None,
            // Names the SCPI VNA commands use (019).
            Frequency = FreqUnit,
            TIME = TimeUnit,
            TIME_S = TimeUnit,
            Time = TimeUnit,
            s = TimeUnit,
            DISTANCE = DistanceMeterUnit,
            DISTANCE_M = DistanceMeterUnit,
            DistanceMeter = DistanceMeterUnit,
            FOOT = DistanceFtUnit,
            DB_PER_METER = LossPerMeter,
            DB_PER_FOOT = LossPerFt,
            DB = PowerUnit,
            PERC = Percent,
            Percentage = Percent,
            Points = UnitLessUnit,
            CAPACITANCE_F = Farad,
            CoeffC1_F_Hz = Farad,
            CoeffC2_F_Hz2 = Farad,
            CoeffC3_F_Hz3 = Farad,
            INDUCTANCE_H = Henry,
            CoeffL0_H = Henry,
            CoeffL1_H_Hz = Henry,
            CoeffL2_H_Hz2 = Henry,
            CoeffL3_H_Hz3 = Henry
        };

        /// <summary>
        /// Terminator String
        /// </summary>
        public static string[] TerminatorTypeString =
            {     "Hz"           // 0
              , "dBm"          // 1
              , "s"            // 2
              , "m"            // 3
              , "dB"           // 4
              , Symbol.Degree  // 5
              , "U"            // 6
              , "V"            // 7
              , " "            // 8
              , Symbol.GreekOmega // 9
              , "S"            // 10
              , "dB"           // 11 (db/div)
              , " "            // 12 (Plain float)
              , (Symbol.Degree + "C")  //13  C
              , (Symbol.Degree + "F")  //14  F
              , "W"            //15
              , "ft"           //16    
              , "dB/m"         //17
              , "dB/ft"        //18
              , "dB Gain"	   //19 (dB Gain)
              , "dB Loss"	   //20 (dB Loss)
              , "%" 		   //21 (Percent)
               , "F"         //22 (Farad)
                , "H" //23 Henry
                , "s"  //24 high resolution s          
                , "rad" //25 Radians
                , "Hz" //26 frequency shown in MHz
            };

        /// <summary>
        /// Frequency Terminators that are mainly used in ETT
        /// </summary>
        public enum FrequencyTerminator
        {
            /// <summary>
            /// Values start at 1 and rise with magnitude; they are not indexes into the prefix
            /// arrays.
            /// </summary>
            GigaHertz = 4,
            MegaHertz = 3,
            KiloHertz = 2,
            Hertz = 1
        };

        /// <summary>
        /// TerminatorPrefix that is being used in Business Logic
        /// </summary>
        public enum TerminatorPrefix
        {
            /// <summary>
            /// TerminatorPrefixString and TerminatorPrefixValue are indexed by these values, so all
            /// three keep the same order. For example milli = 7 gives "m" and 1.0e-3.
            /// </summary>
            Exa = 0,
            Peta = 1,
            Tera = 2,
            Giga = 3,
            Mega = 4,
            kilo = 5,
            centi = 6,
            milli = 7,
            micro = 8,
            nano = 9,
            pico = 10,
            femto = 11,
            atto = 12,
            /// <summary>
            /// none maps to a space string and Unity (1.0), so an unprefixed value keeps its scale.
            /// </summary>
            none = 13,

            // Other names the code uses for no prefix.
            None = none,
            Base = none,
            Default = none,
            E00 = none,
            NoPreUnit = none
        };

        /// <summary>
        /// Terminator Prefix String that is used for prefix of measurement units
        /// </summary>
        public static string[] TerminatorPrefixString =
            { "E" //Exa
              , "P" //Pea
              , "T" //Tera
              , "G" //Giga
              , "M" //Mega
              , "k" //kilo
              , "c" //centi
              , "m" //milli
              , "u" //micro
              , "n" //nano
              , "p" //pico
              , "f" //femto
              , "a" //atto
              , ' '.ToString()  //Null 
            };

        /// <summary>
        /// Terminator Magnitude numbers which provide the log value of the terminator
        /// </summary>
        public static double[] TerminatorPrefixValue = { ExaMagnitude
              , PetaMagnitude
              , TeraMagnitude
              , GigaMagnitude
              , MegaMagnitude
              , kiloMagnitude
              , centiMagnitude
              , milliMagnitude
              , microMagnitude
              , nanoMagnitude
              , picoMagnitude
              , femtoMagnitude
              , attoMagnitude
              , Unity
            };

        /// <summary>
        /// Ohm polarity for options
        /// </summary>
        public static List<TerminatorPrefix> OhmPrefix = new List<TerminatorPrefix>(7)
            {
                     TerminatorPrefix.Mega, 
                     TerminatorPrefix.kilo, 
                     TerminatorPrefix.none, 
                     TerminatorPrefix.milli, 
                     TerminatorPrefix.micro,
                     TerminatorPrefix.nano, 
                     TerminatorPrefix.pico
            };

        /// <summary>
        /// Meter polarity for options
        /// </summary>
        public static List<TerminatorPrefix> MeterPrefix = new List<TerminatorPrefix>(3)
            {
                     TerminatorPrefix.none, 
                     TerminatorPrefix.centi, 
                     TerminatorPrefix.milli 
            };

        /// <summary>
        /// Hertz polarity for options
        /// </summary>
        public static List<TerminatorPrefix> HertzPrefix = new List<TerminatorPrefix>(1)
            {
                     TerminatorPrefix.Mega
            };

        /// <summary>
        /// Feet polarity for options
        /// </summary>
        public static List<TerminatorPrefix> FeetPrefix = new List<TerminatorPrefix>(1)
            {
                     TerminatorPrefix.none
               
            };
        /// <summary>
        /// db polarity for options
        /// </summary>
        public static List<TerminatorPrefix> DbPrefix = new List<TerminatorPrefix>(1)
            {
                     TerminatorPrefix.none
            };
        /// <summary>
        /// Degree prefix for options
        /// </summary>
        public static List<TerminatorPrefix> DegreePrefix = new List<TerminatorPrefix>(1)
            {
                     TerminatorPrefix.none
            };

        /// <summary>
        /// Common polarity for options
        /// </summary>
        public static List<TerminatorPrefix> CommonPrefix = new List<TerminatorPrefix>(6)
            {
                     TerminatorPrefix.kilo,
                     TerminatorPrefix.none,
                     TerminatorPrefix.milli, 
                     TerminatorPrefix.micro,
                     TerminatorPrefix.nano, 
                     TerminatorPrefix.pico
            };
    }
}
