/*
 * Holds one characterization snapshot as plain properties: header values such as the timestamp,
 * board temperatures, identity strings and sweep bounds, plus per-point frequency and open, short
 * and load complex lists. The setters are internal, so only code in the same assembly, such as the
 * EEPROM query in InstaCalCharacterization, fills an instance.
 */
namespace ZENDARO.VnaApp.RFCalibration.Characterization
{
    using System;
    using System.Collections.Generic;

    using ZENDARO.VnaApp.CMath;

    public class Characterization : ICharacterization
    {
        #region Implement ICharacterization interface members

        public DateTime TimeStamp { get; internal set; }

        public float MainBoardTemperature { get; internal set; }

        public float OptionBoardTemperature { get; internal set; }

        public string Version { get; internal set; }

        public string SerialNum { get; internal set; }

        public string ModuleType { get; internal set; }

        public double StartFreq { get; internal set; }

        public double StopFreq { get; internal set; }

        public double DeltaFreq { get; internal set; }

        public int NumPoints { get; internal set; }

        public List<double> Frequencies { get; internal set; }

        /// <summary>
        /// As filled from EEPROM, Load, Open and Short hold one entry per point, index-aligned with
        /// Frequencies.
        /// </summary>
        public List<DoubleComplex> Load { get; internal set; }

        public List<DoubleComplex> Open { get; internal set; }

        public List<DoubleComplex> Short { get; internal set; }

        #endregion
    }
}
