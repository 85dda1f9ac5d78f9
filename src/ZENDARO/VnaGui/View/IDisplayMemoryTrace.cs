/*
 * Declares a stored trace for display: its final data, visibility, a pending-update flag and a
 * settable limit line controller.
 */
namespace ZENDARO.VnaGui.View
{
    public interface IDisplayMemoryTrace
    {
        IFinalData ViewFinalData { get; set; }
        bool Visible { get; set; }

        // limit line
        bool IsPendingUpdate { get; set; }
        IDisplayLimitLineController LimitLineController { get; set; }
    }
}
