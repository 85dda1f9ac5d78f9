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
        GainCompression,
        // Other instruments the GUI's dialogs tell apart.
        BT535,
        RI_Pro,
        J9,
        J9HC,
        ShockLine,
        ShockLineVNA,
        VNA,
        SpectrumAnalyzer,
        SINGLE_PORTS,
        // Instruments the GUI treats apart (FPGA image check, start key, battery window size).
        PowerMaster,
        KS300,
        // Instruments the VNA menus, status bars and calibration windows tell apart.
        Unknown,
        E5063A,
        E5071B,
        E5080A,
        VnaNA,
        CAVNA,
        S33000Series,
        A2300C,
        SiteMaster,
        XGen,
        PNA,
        PNABase,
        PNA_TypeKA,
        N993LE,
        N480LE,
        IPN400A,
        CAE3000,
        WindMax,
        USBSiteMaster,
        USBNoSoft,
        // A Sonic variant the VIP menus count as Sonic.
        Skunk,
        // Instruments whose file names and outputs the base SCPI commands (010) treat apart.
        NA123xA_N6830A,
        NA190A,
        // The cable and antenna analyzers the SCPI trace command tells apart (019).
        CAA,
        RRCAA
    }
}
