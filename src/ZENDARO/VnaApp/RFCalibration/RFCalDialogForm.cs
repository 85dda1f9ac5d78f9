/*
 * Gives the RF calibration procedure one object through which it reads and drives a channel.
 * RFCalInput holds the channel context, the port count, the trace wrappers and the services handed
 * to its constructor: temperature monitor, external sensor, message queue, system log and hardware
 * query. Its channel-backed properties read from or write to the context on every access. Its
 * methods forward display save and recover, commit, send, idle-state changes, response collection
 * and trace processing to the context or its trace contexts. RFCalTraceInput wraps one ITrace so
 * calibration code can check scalar mode, set the trace type and reset its scale.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFCalInput : IRFCalInput
    {
        readonly IVnaAppContext _channelContext;
        readonly int _maxPortAvailable;

        #region Constructor
        internal RFCalInput(IVnaAppContext channelContext,
                            List<IRFCalTraceInput> traces,
                            int maxPortAvailable,
                            SysServices.TemperatureMonitors.ITemperatureMonitor temperaureAccess,
            Core.Interfaces.SysServices.ExternalSensor.IExternalSensor extSensor,
            Core.MessageQueues.IRawMessageQueue messageQueue,
                            SysServices.SystemLogs.ISystemLog systemLog,
                                Ham.Vna.IHamQuery hamQuery)
        {
            _channelContext = channelContext;

            // The caller's list is wrapped in an ObjectCollection and exposed as Traces, which
            // only this class can assign.
            this.Traces = new ObjectCollection<IRFCalTraceInput>(traces);
            _maxPortAvailable = maxPortAvailable;

            this.TemperatureAccess = temperaureAccess;
            this.SystemLog  = systemLog;
            this.ExtSensor = extSensor;

            this.MessageQueue = messageQueue;

            this.HwQuery = hamQuery;
        }
        #endregion
        #region IRFCalInput members

        #region Properties
        /// <summary>
        /// Nothing from the context is cached: each get goes back through _channelContext, so the
        /// value reflects the context at the time of the call.
        /// </summary>
        public IVnaPostProcessingParam PostProcessingParam
        {
            get
            {
                return _channelContext.PostProcessingContext.PostProcessingParam;
            }
        }

        public ISParamDataCollection SParamData
        {
            get
            {
                return _channelContext.PostProcessingContext.SparamData;
            }
        }

        public ISweepContext SweepContext
        {
            get
            {
                return _channelContext.SweepContext;
            }
        }

        public IAveraging Averaging
        {
            get
            {
                return _channelContext.Averaging;
            }
        }

        public int MaxPortAvailable
        {
            get
            {
                return _maxPortAvailable;
            }
        }

        /// <summary>
        /// Setting this writes straight into the channel's trace contexts, with no copy kept here,
        /// so the change is visible to everything else using that context.
        /// </summary>
        public int NumberOfDisplayTrace
        {
            get
            {
                return _channelContext.TraceContexts.NumberOfDisplayTrace;
            }
            set
            {
                _channelContext.TraceContexts.NumberOfDisplayTrace = value;
            }
        }

        public ZENDARO.Core.MTEnum.ChannelSubChannelLayoutEnum TraceLayout
        {
            get
            {
                return _channelContext.TraceContexts.TraceLayout;
            }
            set
            {
                _channelContext.TraceContexts.TraceLayout = value;
            }
        }

        public TraceEnum ActiveTraceNum
        {
            get
            {
                return _channelContext.TraceContexts.ActiveTraceNum;
            }
            set
            {
                _channelContext.TraceContexts.ActiveTraceNum = value;
            }
        }

        public Boolean SynchronizeGlobally
        {
            get
            {
                return _channelContext.SynchronizeGlobally;
            }
            set
            {
                _channelContext.SynchronizeGlobally = value;
            }
        }
        public IObjectCollection<IRFCalTraceInput> Traces
        {
            get;
            private set;
        }

        public double ReferenceImpedance
        {
            get
            {
                return _channelContext.RefImpedance;
            }
        }

        /// <summary>
        /// TemperatureAccess, ExtSensor and SystemLog can be replaced only from within the
        /// assembly. MessageQueue has a public setter, and HwQuery is fixed after construction.
        /// </summary>
        public SysServices.TemperatureMonitors.ITemperatureMonitor TemperatureAccess
        {
            get;
            internal set;
        }

        public Ham.Vna.IHamQuery HwQuery
        {
            get;
            private set;
        }

        public Core.Interfaces.SysServices.ExternalSensor.IExternalSensor ExtSensor
        {
            get;
            internal set;
        }

        public Core.MessageQueues.IRawMessageQueue MessageQueue
        {
            get;
            set;
        }

        public SysServices.SystemLogs.ISystemLog SystemLog
        {
            get;
            internal set;
        }
        #endregion

        /// <summary>
        /// This class keeps no display state of its own, so saving and later restoring the display
        /// setup both happen inside the channel context.
        /// </summary>
        public void SaveDisplaySetup()
        {
            _channelContext.SaveDisplaySetup();
        }

        public void RecoverDisplaySetup()
        {
            _channelContext.RecoverDisplaySetup();
        }

        public void AssignResponseToInOutBuffer(int start, int stop)
        {
            _channelContext.AssignResponseToInOutBuffer(start, stop);
        }

        public void Commit()
        {
            _channelContext.Commit();
        }

        public void Send()
        {
            _channelContext.Send();
        }

        /// <summary>
        /// Idle-state entry and exit are forwarded unchanged. This wrapper does not track which
        /// state the channel is in, so pairing the calls is left to the caller.
        /// </summary>
        public void EnterIdleState()
        {
            _channelContext.EnterIdleState();
        }

        public void ExitIdleState()
        {
            _channelContext.ExitIdleState();
        }

        public void CollectAllResponses()
        {
            _channelContext.TraceContexts.CollectAllResponses();
        }

        public void CollectResponsePerDrivingPort()
        {
            _channelContext.TraceContexts.CollectResponsesPerDrivingPort();
        }

        public void CollectResponsePerTrace()
        {
            _channelContext.TraceContexts.CollectResponsePerTrace();
        }

        public void ProcessAllDisplayTraces()
        {
            _channelContext.TraceContexts.ProcessAllDisplayTraces();
        }

        public void ProcessDisplayTracesPerDrivingPort()
        {
            _channelContext.TraceContexts.ProcessDisplayTracesPerDrivingPort();
        }
        #endregion // IRFCalInput members
    }

    #region RFCalTraceInput class
    internal class RFCalTraceInput : IRFCalTraceInput
    {
        #region Constructor

        internal RFCalTraceInput(ITrace trace)
        {
            this.trace = trace;
        }

        #endregion

        #region IRFCalTraceInput members

        /// <summary>
        /// Scalar mode means exactly the ScalarS21 response type; every other response, including
        /// plain S21, returns false.
        /// </summary>
        public bool IsInScalerMode()
        {
            return trace.ResponseType == ResponseEnum.ScalarS21;
        }

        #endregion
        #region ITraceCalibrationOperations interface members

        public void CommitTraceSettings(GraphTypeEnum graphType, ResponseEnum responseType, bool isTimeDomain)
        {
            // The boolean picks Time or Frequency domain. The arguments are then passed on in the
            // trace's order: graph type, domain, then response type.
            SweepDomainEnum domain = isTimeDomain ? SweepDomainEnum.Time : SweepDomainEnum.Frequency;
            trace.SetTraceType(graphType, domain, responseType);
        }

        public void DefaultTraceScale()
        {
            // Resets the wrapped trace's scaling through its Scaling object rather than applying
            // any calibration-specific scale.
            trace.Scaling.Resetscale();
        }

        #endregion
        #region private members

        ITrace trace;
        #endregion
    }
    #endregion // RFCalTraceInput
}
