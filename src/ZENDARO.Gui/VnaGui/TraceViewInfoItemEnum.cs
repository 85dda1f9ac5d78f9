namespace ZENDARO.Gui.VnaGui
{
    /// <summary>
    /// Lines of a trace's status panel, as VnaTraceStatusInfo adds them to the panel: the memory
    /// line (M1), the trace line (TR1), the graph type, the smoothing, the calibration status and
    /// the two scale lines (resolution per division, then the reference value).
    /// </summary>
    public enum TraceViewInfoItemEnum
    {
        MemoryResponse = 0,
        TraceResponse,
        GraphType,
        Smoothing,
        Cal,
        Resolution,
        RefVal
    }
}
