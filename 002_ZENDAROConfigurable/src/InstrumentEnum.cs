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
        SonicUSB
    }
}
