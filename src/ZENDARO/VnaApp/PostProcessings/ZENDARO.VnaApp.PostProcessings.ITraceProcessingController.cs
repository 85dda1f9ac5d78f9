#region Using Directives

using System;
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum; 

#endregion

namespace ZENDARO.VnaApp.PostProcessings
{
    /// <summary>
    /// Provides a covenient way for creating and managing an ordered manner for a collection
    /// of post processings. Currently the ordered manner is specified by the index enum
    /// table <see cref="TraceProcessingEnum"/>.
    /// <para>This class also expose a interface method for refresing post processing list
    /// and applying all new post processing onto the measurements.</para>
    /// </summary>
    public interface ITraceProcessingController
    {
        #region Properties

        /// <summary>
        /// Properties for accessing trace post processing collections.
        /// </summary>
        ILazyObjectCreator<TraceProcessingEnum, IPostProcessingControl> Creator { get; }

        /// <summary>
        /// Post processing controller.
        /// </summary>
        IPostProcessingController PostProcessingController { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Call when first time application run.
        /// </summary>
        void SetProcessingList();

        /// <summary>
        /// Refresh post processing list.
        /// </summary>
        void RefreshingProcessingList();

        #endregion

        #region Events

        /// <summary>
        /// Refreshing needed event, similar to <see cref="INotifyRefreshingNeeded"/>
        /// </summary>
        event EventHandler RefreshingProcessingListNeededEvent;

        #endregion
    }
}
