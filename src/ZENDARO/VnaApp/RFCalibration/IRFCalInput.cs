/*
 * Gathers what an RF calibration needs from the rest of the app. This covers the sweep context,
 * post-processing parameters, S-parameter data, averaging, traces, display layout, and system
 * services such as temperature, external sensor, message queue, log and hardware query. The
 * methods let the calibrator save and recover the display setup, commit and send settings, and
 * enter or leave idle state. They also collect responses and process display traces at three
 * scopes: all at once, per driving port, or per trace.
 */
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.Common.Generic;
namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFCalInput
    {
        IVnaPostProcessingParam PostProcessingParam { get; }
        ISParamDataCollection SParamData { get; }
        ISweepContext SweepContext { get; }
        IAveraging Averaging { get; }
        int MaxPortAvailable { get; }
        int NumberOfDisplayTrace { get; set; }
        ChannelSubChannelLayoutEnum TraceLayout { get; set; }
        VnaEnum.TraceEnum ActiveTraceNum { get; set; }
        bool SynchronizeGlobally { get; set; }
        double ReferenceImpedance { get; }
        IObjectCollection<IRFCalTraceInput> Traces { get; }
        ZENDARO.SysServices.TemperatureMonitors.ITemperatureMonitor TemperatureAccess { get; }
        ZENDARO.Core.Interfaces.SysServices.ExternalSensor.IExternalSensor ExtSensor { get; }
        ZENDARO.Core.MessageQueues.IRawMessageQueue MessageQueue { get; }
        ZENDARO.SysServices.SystemLogs.ISystemLog SystemLog { get; }
        ZENDARO.Ham.Vna.IHamQuery HwQuery { get; }


        void SaveDisplaySetup();
        void RecoverDisplaySetup();
        /// <summary>
        /// Takes a start and a stop index, so the buffers can be assigned for a sub-range of
        /// points.
        /// </summary>
        void AssignResponseToInOutBuffer(int start, int stop);
        void Commit();
        void Send();
        void EnterIdleState();
        void ExitIdleState();
        void CollectAllResponses();
        void CollectResponsePerDrivingPort();
        void CollectResponsePerTrace();
        void ProcessAllDisplayTraces();
        void ProcessDisplayTracesPerDrivingPort();
    }
}
