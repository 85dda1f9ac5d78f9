using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// PowerMeterTerminator  
    /// </summary>
    public static class PowerMeterTerminator
    {
        /// <summary>
        /// Terminator Type
        /// </summary>
        public enum TerminatorType
        {
            /// <summary>
            /// AbsolutePower
            /// </summary>
            AbsolutePower,

            /// <summary>
            /// Watts
            /// </summary>
            Watts,

            /// <summary>
            /// Power
            /// </summary>
            Power,

            /// <summary>
            /// percent
            /// </summary>
            Percent,

            /// <summary>
            /// unitless
            /// </summary>
            Unitless,

            /// <summary>
            /// no unit chosen (a view's unit override that is not set)
            /// </summary>
            None,
        }

        /// <summary>
        /// Terminator Type String
        /// </summary>
        public static string[] TerminatorTypeString = new string[]{
             "dBm",
             "W",
             "dB",
             "%",
             "",
             "",
        };

        /// <summary>
        /// To Terminator Type
        /// </summary>
        /// <param name="termType"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">termType</exception>
        public static Terminator.TerminatorType ToTerminatorType(this PowerMeterTerminator.TerminatorType termType)
        {
            // Converts to the shared Terminator enum, whose entries sit in a different order, so
            // match by name, never by numeric cast.
            switch (termType)
            {
                // TerminatorTypeString above is indexed by this enum's order: AbsolutePower is
                // "dBm" and Unitless is the empty string. Adding a member needs a matching string.
                case PowerMeterTerminator.TerminatorType.AbsolutePower:
                    return Terminator.TerminatorType.AbsolutePowerUnit;
                case PowerMeterTerminator.TerminatorType.Watts:
                    return Terminator.TerminatorType.WattUnit;
                case PowerMeterTerminator.TerminatorType.Power:
                    return Terminator.TerminatorType.PowerUnit;
                case PowerMeterTerminator.TerminatorType.Percent:
                    return Terminator.TerminatorType.Percent;
                case PowerMeterTerminator.TerminatorType.Unitless:
                    return Terminator.TerminatorType.UnitLessUnit;
                default:
                    throw new ArgumentOutOfRangeException("termType");
            }
        }
    }
}
