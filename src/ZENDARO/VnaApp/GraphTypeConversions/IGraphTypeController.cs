using ZENDARO.Common.Generic;

namespace ZENDARO.VnaApp.GraphTypeConversions {
    /// <summary>
    /// Keeps one graph object per graph type. SetGraphType switches CurrentGraphObject to the
    /// stored object for that type.
    /// </summary>
    public interface IGraphTypeController {
        IGraphType CurrentGraphObject { get; }
        VnaEnum.GraphTypeEnum CurrentGraphType { get; }

        /// <summary>
        /// GraphObjectCollection has two purposes
        /// 1. Act like a Command Pattern, so the ChannelTypeController is like an ovservable
        /// 2. This is a storage for GraphObjects that Domain Expert feeds to Business Object
        ///    -- This is to satisfy clients need, PeakSearch, ShowDataTypeMax ....needs to 
        ///    access GraphObject, IGraphType.
        /// this is based on best practice
        /// </summary>
        IObjectCollection<VnaEnum.GraphTypeEnum, IGraphType> GraphObjectCollection { get; }


        void SetGraphType(VnaEnum.GraphTypeEnum graphType);
    }
}
