/*
 * Holds the responses keyed by response type, along with the active one. It runs response
 * collection and display-trace processing at all, per-driving-port or per-trace scope. The
 * forward, reverse and process lists divide the responses, and UpdateResponseCollections is the
 * call that refreshes them.
 */
using System;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Responses;
using System.Collections.Generic;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public interface IResponseController
    {        
        /// <summary>
        /// Plain object exposed for synchronization on shared response state.
        /// </summary>
        Object SyncObject { get; }
        IObjectCollection<VnaEnum.ResponseEnum, IResponse> ResponseCollection { get; }
        IResponse ActiveResponse { get; }
        bool UpdateAllTraces { get; }

        void SetResponse(VnaEnum.ResponseEnum responseType);
        void CollectAllResponses();
        void CollectResponsesPerDrivingPort();
        void CollectResponsePerTrace();
        void ProcessAllDisplayTraces();
        void ProcessDisplayTracesPerDrivingPort();

        List<IResponse> ForwardResponseCollection { get; }
        List<IResponse> ReverseResponseCollection { get; }
        List<IResponse> ProcessResponseCollection { get; set; }
        IDisplayTraceCollection DisplayedTraceCollection { get; }

    void UpdateResponseCollections();
    }
}
