using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// Moves its marker to the peak or valley of the trace data, over the whole trace, over an
    /// index range, or between two bounding markers. Peak and valley are as shown on the graph:
    /// on graphs drawn with the larger value at the bottom (return loss, cable loss) the peak is
    /// the smallest value.
    /// </summary>
    internal class MarkerSearch : IIMarkerSearch
    {
        public IFinalData FinalData { get; set; }

        public IGraphType GraphObject { get; set; }

        /// <summary>
        /// The trace's present graph object; the search reads its orientation from it when set,
        /// since the graph type can change between the marker's creation and the search.
        /// </summary>
        internal Func<IGraphType> GraphObjectSource { get; set; }

        /// <summary>
        /// The marker that is moved to the search result.
        /// </summary>
        internal IIMarker Parent { get; set; }

        public MarkerSearchType SearchType { get; set; }

        public bool IsBounded { get; private set; }

        public IMarker MarkerStart { get; private set; }

        public IMarker MarkerStop { get; private set; }

        public void Search()
        {
            IsBounded = false;
            Search(0, FinalData.NumPoints - 1);
        }

        public void Search(int start, int stop)
        {
            if (SearchType == MarkerSearchType.Valley)
                SearchMin(start, stop);
            else
                SearchMax(start, stop);
        }

        public void Search(IMarker start, IMarker stop)
        {
            SetBounds(start, stop);
            Search(start.MarkerDataPointValue, stop.MarkerDataPointValue);
        }

        public void SearchMax()
        {
            IsBounded = false;
            SearchMax(0, FinalData.NumPoints - 1);
        }

        public void SearchMax(int start, int stop)
        {
            MoveTo(IsTopGreaterThanBottom ? MaxIndex(start, stop) : MinIndex(start, stop));
        }

        public void SearchMax(IMarker start, IMarker stop)
        {
            SetBounds(start, stop);
            SearchMax(start.MarkerDataPointValue, stop.MarkerDataPointValue);
        }

        public void SearchMin()
        {
            IsBounded = false;
            SearchMin(0, FinalData.NumPoints - 1);
        }

        public void SearchMin(int start, int stop)
        {
            MoveTo(IsTopGreaterThanBottom ? MinIndex(start, stop) : MaxIndex(start, stop));
        }

        public void SearchMin(IMarker start, IMarker stop)
        {
            SetBounds(start, stop);
            SearchMin(start.MarkerDataPointValue, stop.MarkerDataPointValue);
        }

        public void RecallSearchParams(MarkerSearchType searchType, IMarker markerStart, IMarker markerStop)
        {
            SearchType = searchType;
            MarkerStart = markerStart;
            MarkerStop = markerStop;
            IsBounded = markerStart != null && markerStop != null;
        }

        private bool IsTopGreaterThanBottom
        {
            get
            {
                var graphObject = (GraphObjectSource != null ? GraphObjectSource() : null) ?? GraphObject;
                return graphObject == null || graphObject.GraphTypeGroup != GraphTypeGroup.RectilinearBottomGreaterThanTop;
            }
        }

        private void SetBounds(IMarker start, IMarker stop)
        {
            MarkerStart = start;
            MarkerStop = stop;
            IsBounded = true;
        }

        private int MaxIndex(int start, int stop)
        {
            int index;
            lock (FinalData.SyncObject)
            {
                MarkerHelper.FindMaxIndex(Values, System.Math.Min(start, stop), System.Math.Max(start, stop), out index);
            }
            return index;
        }

        private int MinIndex(int start, int stop)
        {
            int index;
            lock (FinalData.SyncObject)
            {
                MarkerHelper.FindMinIndex(Values, System.Math.Min(start, stop), System.Math.Max(start, stop), out index);
            }
            return index;
        }

        /// <summary>
        /// Only the points of the present sweep are searched.
        /// </summary>
        private List<float> Values
        {
            get
            {
                var values = FinalData.RealValues;
                return values.Count > FinalData.NumPoints ? values.GetRange(0, FinalData.NumPoints) : values;
            }
        }

        private void MoveTo(int index)
        {
            Parent.MarkerDataPointValue = index;
            // The point found is on the present sweep. A marker that was already on it (and was
            // left out of range by an earlier sweep list) is not moved by the setter, so its state
            // is put right here.
            if (Parent.ValidState != MarkerValidState.Valid)
            {
                Parent.ValidState = MarkerValidState.Valid;
            }
        }
    }
}
