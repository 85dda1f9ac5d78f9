namespace ZENDARO.Configurable
{
    /// <summary>
    /// Instrument name.
    /// </summary>
    public enum InstrumentEnum
    {
        /// <summary>
        /// Sonic Instrument
        /// </summary>
        Sonic,
        /// <summary>
        /// Portable Instrument
        /// </summary>
        KittyHawk,
        /// <summary>
        /// Portable Instrument USB version
        /// </summary>
        SonicUSB,
        /// <summary>
        /// Instruments that the SCPI command rules (SCPIRuleAttribute) tell apart
        /// </summary>
        Falcon,
        Black,
        Gold,
        // Other instruments and families the hams tell apart.
        NA,
        SPA,
        SCU,
        TTR,
        ME7808A,
        E5061B,
        // Instruments whose cable-and-antenna calibration the views restrict.
        HP8720,
        AV3629A,
        // Instruments the VNA application tells apart.
        SideArm,
        ZVA24,
        GainCompression
    }
}
