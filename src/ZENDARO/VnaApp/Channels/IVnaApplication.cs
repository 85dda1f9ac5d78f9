using System;
using System.Collections.Generic;

using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Diagnostics;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Core.Channels;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaHam.ManagedDspTypes;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.PowerCalibration;
using ZENDARO.Vna.App.Datas;

namespace ZENDARO.VnaApp.Channels {
    /// <summary>
    /// Feature Workspace is from Application level, the iApplication is from the driver 
    /// </summary>
    public interface IVnaApplication : IApplication {
        /// <summary>
        /// Implemented at VNA Channel level
        /// </summary>
        VnaEnum.SweepTypeEnum SweepType { get; set; }
        /// <summary>
        /// Number of points;
        /// </summary>
        int NumOfPoints { get; }
        /// <summary>
        /// The frequency sweep that sets the stimulus points for this channel.
        /// </summary>
        IFrequencySweep LinearFrequencySweep {get;}
        IVnaMarkerControl Markers { get; }
        ZENDARO.Vna.App.LimitLines.IVnaLimitLineControl LimitLines { get; }
        IRFInstaCal InstaCal { get; }
        IPowerCalController PowerLevelCalibrator { get; }
        IRFCalibrator RFCalibrator { get; }
        /// <summary>
        /// S-parameter ratio buffers keyed by response. AssignResponseToInOutBuffer reads from
        /// these.
        /// </summary>
        ISParamDataCollection SparamBuffer { get; }

        /// <summary>
        /// Space
        /// </summary>
        ZENDARO.Vna.App.LineMediaSetup.ILineMediaSetup LineMediaSetup {  get; }
        ZENDARO.Vna.App.TimeDomains.ITimeDomainSetup TimeDomainSetup { get; }
        ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePlane RefPlane {  get; }
        ITraceCollection TraceCollection { get; }

        //event processing control
        IDictionary<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl> ChannelProcessingControls { get; set; }
        /// <summary>
        /// use state pattern, 
        /// </summary>
        VnaEnum.ChannelStateEnum ApplicationState { get; set; }
        /// <summary>
        /// Raised when ApplicationState changes, so listeners can follow the state pattern without
        /// polling.
        /// </summary>
        event EventHandler<OneParamEventArg<VnaEnum.ChannelStateEnum>> ApplicationStateChangeEvent;

        IDiagnostics Diagnostics { get; }
        IHold Hold { get; }
        IAveraging Averaging { get; }

        /// <summary>
        /// Changing this value raises ReferenceImpedanceChangedEvent.
        /// </summary>
        double ReferenceImpedance { get; set; }
        event EventHandler<OneParamEventArg<double>> ReferenceImpedanceChangedEvent;

        /// <summary>
        /// VVM mode
        /// </summary>
        bool IsVVMMode { get; set; }

        #region Silver Methods
        void SaveDisplaySetup();
        void RecoverDisplaySetup();

        event EventHandler<OneParamEventArg<long>> SweepTimeInMilliSecondsUpdatedEvent;
        #endregion

        //for updating the Hardware
        /// <summary>
        /// channel processing manager is listening to this event
        /// </summary>
        event EventHandler AddProcessingToActionQueue;
        /// <summary>
        /// channel processing manager is listening to this event
        /// </summary>
        event EventHandler RemoveProcessingFromActionQueue;

        #region channel processing related, the clients of the channel make this call to enforce channel processing
        /// <summary>
        /// Copies the response for the index range startIndex..stopIndex into the in/out buffer. It
        /// must run before AssignTraceInOutBuffer for the same range.
        /// </summary>
        void AssignResponseToInOutBuffer(int startIndex, int stopIndex );
        /// <summary>
        /// IMPORTANT : AssignTraceInOutBuffer must be AFTER = AssignResponseToInOutBuffer
        /// Assign the ratioData to traceIndex's InOut buffer
        /// </summary>
        /// <param name="ratioData">i.e. Sxx ratio data Ax/Bx</param>
        /// <param name="traceIndex"></param>
        void AssignTraceInOutBuffer(IRatioData ratioData, int traceIndex, int startIndex, int stopIndex);
        #endregion


        /// <summary>
        /// Replaces the calibrator and the InstaCal object as one pair, so the two always refer to
        /// the same calibration.
        /// </summary>
        void SetRFCalibrator(IRFCalibrator rfCalibrator, IRFInstaCal rfInstaCal);
        void SettingChanges();
        /// <summary>
        /// Sets a flag that tells channel processing which action to perform next.
        /// </summary>
        void SetActionFlag(IntMTConstants.ActionFlag actionFlag);

        /// <summary>
        /// Synchronous of event for updating filter bandwidth upon change using filter bandwidth dialog or trace view setup
        /// </summary>
        void NotifySweepTimeUpdated(long timeInMilliSeconds);

        /// <summary>
        /// Leaves calibration mode. RestartSweep then begins a new sweep from the first point.
        /// </summary>
        void ExitCal();
        void RestartSweep();
    }
}
