namespace SonicControlPanelCE
{
    /// <summary>
    /// The lock-fail bits of a measured point (MeasBase.LockFail), which a failed sweep self test
    /// reports as its measured value: the RF (PLL1), LO (PLL2) and offset (PLL3) synthesizers,
    /// the VR loop and the IF. The low four bits are the PLLs that light the lock indicator.
    /// </summary>
    [System.Flags]
    public enum StatusFail_PLL1 : uint
    {
        RF_FAIL = 0x01,
        LO_FAIL = 0x02,
        OS_FAIL = 0x04,
        VR_FAIL = 0x08,
        IF_FAIL = 0x10
    }
}
