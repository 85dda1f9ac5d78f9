namespace ZENDARO.SCPI.Handler.Aspects
{
    /// <summary>
    /// The parts of the SCPI standard version a command follows (SCPIRuleAttribute): 1993.0.0.
    /// </summary>
    public static class SCPIVersion
    {
        public const int Major_1993 = 1993;
        public const int Minor_0 = 0;
        public const int SubMinor_0 = 0;
    }

    /// <summary>
    /// The kind of parameter a command's syntax takes (SCPIRuleAttribute): a trace number, a
    /// real number (NRf), or any.
    /// </summary>
    public enum EParam
    {
        ALL,
        NRf,
        TraceNumber
    }
}
