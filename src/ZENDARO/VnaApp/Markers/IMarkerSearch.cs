using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.GraphTypeConversions;


namespace ZENDARO.VnaApp.Markers {
    /// <summary>
    /// This will be used by Client like MarkerSearchCollection
    /// And so on......
    /// </summary>
    public interface IMarkerSearch {
        /// <summary>
        /// Using callback, so that TRACE/IFinalData don't have to know about SearchType
        /// </summary>
        VnaEnum.MarkerSearchType SearchType { get; set; }
        /// <summary>
        /// The search kind depends on SearchType. The overloads search the whole trace, an index
        /// range, or the range between two markers.
        /// </summary>
        void Search();
        void Search(int start, int stop);
        void Search(IMarker start, IMarker stop);
        void SearchMax();
        void SearchMax(int start, int stop);
        void SearchMax(IMarker start, IMarker stop);
        void SearchMin();
        void SearchMin(int start, int stop);
        void SearchMin(IMarker start, IMarker stop);

        /// <summary>
        /// Restores a saved search type and its bounding markers.
        /// </summary>
        void RecallSearchParams(VnaEnum.MarkerSearchType searchType, IMarker markerStart, IMarker markerStop);
    }

}
