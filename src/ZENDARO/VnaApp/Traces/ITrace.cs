/*
 * One measurement trace. Raw, pre-post-processing, in/out and memory data are held as complex
 * float lists, with separate data and memory-buffer sync objects. It also holds the final data and
 * the settings that shape it: graph type, sweep domain, response, scaling, smoothing, time domain,
 * trace math, group delay, markers and limit lines. Methods broadcast final data for an index
 * range, autoscale, store, clear and recall memory, set a user-defined ratio response and set the
 * trace type. Changes are announced through typed events.
 */
using static ZENDARO.Core.MTEnum;
using ZENDARO.Vna.App.Datas;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Events;
using System;
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.Vna.App.TraceMath;
using System.Drawing;

namespace ZENDARO.VnaApp.Traces
{
    public interface ITrace
    {
        List<FloatComplex> DataBeforePostProcessing { get; }
        /// <summary>
        /// Two sync objects, one for trace data and one for the memory buffer, so each can be
        /// locked on its own.
        /// </summary>
        Object DataSyncObject { get; }
        Object MemoryBuffSyncObject { get; }
        Boolean DisplayAnnotation { get; set; }
        IFinalData FinalData { get; }
        VnaEnum.GraphTypeEnum GraphType { get; set; }
        VnaEnum.SweepDomainEnum SweepDomain { get; set; }
        IGraphType GraphObject { get; }
        List<FloatComplex> InOutData { get; }
        Boolean IsActive { get; }
        Boolean IsDisplay { get; }
        ILimitLineMediator LimitLineMediator { get; }
        IMarkerCollection MarkerCollection { get; }
        ITraceDisplayMode DisplayMode { get; }
        IMemoryBuffer MemoryBuffer { get; }
        List<FloatComplex> RawData { get; }
        List<FloatComplex> MemoryRawBuf { get; }

        int NumPoints { get; }
        IResponse Response { get; }
        IObjectCollection<VnaEnum.ResponseEnum, IResponse> ResponseCollection { get; }
        VnaEnum.ResponseEnum ResponseType { get; set; }
        IScaling Scaling { get; }
        VnaEnum.ScaleTypeEnum ScaleType { get; }

        ITimeDomainTraceSetup TimeDomainTrace { get; }
        ITraceMathOperation TraceMath { get; }
        String TraceName { get; set; }
        VnaEnum.TraceEnum TraceNum { get; }
        Boolean InHoldState { get; }
        ITraceDataBufferCollection TracePostProcessingDataBuffers { get; }
        IGroupDelay GroupDelay { get; }
        ISmoothing Smoothing { get; }
        float SmoothingPercentage { get; set; }
        Boolean SmoothingOn { get; }
        Boolean TraceTypeChange { get; set; }   
    
    /// <summary>
    /// Start and stop indices let final data be announced for only part of the sweep.
    /// </summary>
    void BroadcastFinalDataEvent(int start, int stop);

    void Autoscale();

    /// <summary>
    /// Stored memory is passed as separate real and imaginary float lists rather than complex
    /// values.
    /// </summary>
    void StoreTraceToMemory(List<float> realRawMemory, List<float> imagRawMemory, bool captureData);

    void ClearMemoryBuffer();

    /// <summary>
    /// Recall takes the same split real and imaginary lists, plus the start and stop points, point
    /// count and response type they belong to.
    /// </summary>
    void RecallMemoryBuffer(List<float> realRawMemory, List<float> imagRawMemory, double startPoint, double stopPoint, int datapoints, VnaEnum.ResponseEnum responseTyp);
    
    void NotifyScaleTypeChange(VnaEnum.ScaleTypeEnum scaleType, IScaleValidator scaleValidator);

    /// <summary>
    /// A user-defined response is given as a numerator and a denominator parameter for one driving
    /// port.
    /// </summary>
    void SetUserDefineResponse(VnaEnum.ResponseEnum responseType, PortNumberEnum drivingPort, VnaEnum.ParamDefEnum numerator, VnaEnum.ParamDefEnum denominator);

    /// <summary>
    /// Gives back a single complex sample through an out parameter.
    /// </summary>
    void CaptureRawDataAsReference(out FloatComplex data);

    /// <summary>
    /// Sets graph type, sweep domain and response type in one call.
    /// </summary>
    void SetTraceType(VnaEnum.GraphTypeEnum graphType, VnaEnum.SweepDomainEnum sweepDomain, VnaEnum.ResponseEnum responseType);

    event EventHandler SmoothingOnChangedEvent;
    event EventHandler<OneParamEventArg<float>> SmoothingPercentageChangedEvent;
    event EventHandler<OneParamEventArg<VnaEnum.GraphTypeEnum>> GraphTypeEvent;
    event EventHandler<OneParamEventArg<VnaEnum.ResponseEnum>> ResponseEvent;
    event EventHandler<OneParamEventArg<VnaEnum.SweepDomainEnum>> SweepDomainEvent;
    event EventHandler<OneParamEventArg<Color>> TraceColorChangeEvent;
    event EventHandler<OneParamEventArg<float>> TraceImpedanceChangeEvent;
    event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;
    event EventHandler<ZENDARO.VnaApp.Traces.TraceTypeEventArgs> ChangeTraceTypeEvent;
    event EventHandler<OneParamEventArg<int>> NumberOfPointsChangedEvent;
    }
}
