/*
 * Internal view of a marker search that exposes its data and graph object, plus a bounded flag
 * with start and stop markers.
 */
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;

namespace ZENDARO.VnaApp.Markers
{
    internal interface IIMarkerSearch : IMarkerSearch
    {
        IFinalData FinalData { get; set; }

        IGraphType GraphObject { get; set; }

        bool IsBounded { get; }

        IMarker MarkerStart { get; }

        IMarker MarkerStop { get; }
    }
}
