namespace ZENDARO.Gui.VectorVoltMeter.TableDisplay
{
    // Provides the different row template types to support within this
    // list widget
    public enum VVMTableRowTypes
    {
        /// <summary>
        /// Title = 0 is the default row.
        /// </summary>
        Title = 0,
        Stored,
        Actived,
        Lived,
    }
}
