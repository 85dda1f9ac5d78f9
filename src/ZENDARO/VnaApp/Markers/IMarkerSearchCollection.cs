using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.GraphTypeConversions;

namespace ZENDARO.VnaApp.Markers {
    /// <summary>
    /// as the IMarkerCollection, the MarkerSearchCollection is also at the level
    /// of client, it needs to know things like finalData, graphType and markerCollection
    /// to perform search algorithm
    /// </summary>
    public interface IMarkerSearchCollection 
    {
        /// <summary>
        /// One search object per marker.
        /// </summary>
        IMarkerSearch this[VnaEnum.MarkerEnum key]{get;}
        IEnumerator<IMarkerSearch> GetEnumerator();
    }
}
