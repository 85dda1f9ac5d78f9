namespace ZENDARO.Gui.VIP.ReportGenerator
{
    // Provides the different row template types to support within this
    // list widget
    public enum VIPReportListRowTypes
    {
        /// <summary>
        /// NormalRow = 0 is the only template.
        /// </summary>
        NormalRow = 0,
    }
}
