/*
 * Lists four display actions with fixed codes. NoOperation, code 0, is the value
 * default(ActionEnum) gives.
 */
namespace ZENDARO.VnaGui.View
{
    public enum ActionEnum
    {
        NoOperation = 0,
        SetActiveTrace = 1,
        ZoomWindow = 2,
        UnZoomWindow = 3
    }
}
