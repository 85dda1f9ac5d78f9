namespace SonicHWLib.SonicVnaCommon
{
    /// <summary>
    /// Bits of the status word IsExternalReferenceConnected reports: an external reference
    /// frequency is detected and valid, and the reference PLL is locked to it.
    /// </summary>
    [System.Flags]
    public enum StatusWord
    {
        refFreqValid = 0x04,
        refPllLocked = 0x100
    }
}
