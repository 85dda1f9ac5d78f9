/*
 * Contract that ties together a marker's IDisplayMarker context, its EnumMarkerState and the
 * DrawableMarker assigned to it.
 */
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IMarker
    {
        IDisplayMarker MarkerContext { get; set; }
        EnumMarkerState MarkerState { get; set; }
        DrawableMarker MarkerPainter { get; set; }
    }
}
