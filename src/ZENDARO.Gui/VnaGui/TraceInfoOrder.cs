/*
 * Trace information fields numbered from zero, with Memory first.
 */
namespace ZENDARO.Gui.VnaGui
{
    public enum TraceInfoOrder    
    {
        Memory = 0,
        Trace,
        GraphType,
        Smoothing,
        CalStatus,
        Scale1,
        Scale2,
    }
}
