/*
 * Read-only scaling and data point count shared by trace elements.
 */
namespace GuiFramework.Interfaces
{
    public interface ITraceContext
    {
        IScaling Scaling { get; }
        int NumberOfDataPoint { get; }
    }
}
