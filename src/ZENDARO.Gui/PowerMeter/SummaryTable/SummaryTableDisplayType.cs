namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    /// <summary>
    /// To specify what type of data or just setting to display.
    /// </summary>
    public enum SummaryTableDisplayType
    {
        /// <summary>
        /// MaxItem equals the display type count, 2.
        /// </summary>
        Measurement = 0,
        Settings,

        MaxItem
    }
}
