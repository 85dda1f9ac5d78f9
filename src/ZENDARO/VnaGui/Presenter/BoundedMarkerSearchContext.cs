/*
 * Holds three marker selections (a lower bound, a target and an upper bound) as plain settable
 * properties with no logic of their own.
 */
using ZENDARO.Core.Presenter;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Presenter
{
    public class BoundedMarkerSearchContext
    {
        public MarkerEnum LowerBoundMarker { get; set; }
        public MarkerEnum TargetMarker { get; set; }
        public MarkerEnum UpperBoundMarker { get; set; }
    }
}
