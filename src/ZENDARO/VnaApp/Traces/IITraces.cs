using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;
using System;

namespace ZENDARO.VnaApp.Traces
{
    /// <summary>
    /// Interface store the data use to communicate between the Graph and the trace
    /// </summary>
    public interface ITraceContext
    {
        IGraphType GraphObject { get; }
        bool IsDisplay { get; }
        int NumPoints { get; set; }
        ZENDARO.Vna.App.TimeDomains.ITimeDomainTraceSetup TimeDomainTrace { get; }
        void RefreshTraceProcessingList();
    }

    public interface ITraceContextCollection
    {
        TraceEnum ActiveTraceNum { get; set; }
        int NumberOfDisplayTrace { get; set; }
        ChannelSubChannelLayoutEnum TraceLayout { get; set; }

        /// <summary>
        /// The key is typed as Object, so callers must pass the key type the collection uses.
        /// </summary>
        ITraceContext GetContext(Object key);
        IEnumerator<ITraceContext> GetEnumerator();

        void CollectAllResponses();
        void CollectResponsesPerDrivingPort();
        void CollectResponsePerTrace();
        void ProcessAllDisplayTraces();
        void ProcessDisplayTracesPerDrivingPort();
        void UpdateResponses();
    }


    /// <summary>
    /// Internal trace view that adds data buffers, processing controls and action queue events to
    /// ITrace.
    /// </summary>
    public interface IITrace : ITrace, ZENDARO.VnaApp.Actions.INotifyAction
    {
        /// <summary>
        /// Final data buffer
        /// </summary>
        List<IFinalData> FinalDataBuffers { get; }
        
        IFinalData ActiveFinalData { get; }

        /// <summary>
        /// Gets and sets the number of points per sweep
        /// </summary>
        int NumPoints {get;set;}

        /// <summary>
        /// Gets and sets the number of points to process
        /// </summary>
        int PointsToProcess { get; set; }

        /// <summary>
        /// Sets/gets the combination of trace and graph post processing controls.
        /// </summary>
        IPostProcessingControl TracePostProcessing { get; set; }

        /// <summary>
        /// When true, a trace in hold mode keeps its last processed data instead of reprocessing
        /// it.
        /// </summary>
        bool SkipDataReprocessInHoldMode { get; set; }

        ITraceProcessingController TraceProcessingController
        {
            get;
            set;
        }
      
        IGraphTypeController GraphTypeController { get; }


        ITraceDataBufferCollection TraceBuffers { get; }

        /// <summary>
        /// Keyed by processing step, so each TraceProcessingEnum value maps to at most one control.
        /// </summary>
        IDictionary<TraceProcessingEnum, IPostProcessingControl> TraceProcessingControls { get; }

        void UpdateTimeDomainTripPath();

        /// <summary>
        /// Event that is fired when a trace requests that an action be added to the Action queue
        /// </summary>
        new event EventHandler AddProcessingToActionQueue;

        /// <summary>
        /// Event that is fired when a trace requests that an action be removed from the Action queue
        /// </summary>
        new event EventHandler RemoveProcessingFromActionQueue;

        /// <summary>
        /// Event that is fired when a trace requests that the Action queue be cleared
        /// </summary>
        new event EventHandler ClearProcessingQueue;
    }
}
