#region Using Directives

using System;
using ZENDARO.Common.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

#endregion

namespace ZENDARO.VnaApp.Channels
{
     /// <summary>
    /// Provides general properties and methods for Vna application.
    /// </summary>
    public interface IVnaAppContext
    {
        #region Properties

        /// <summary>
        /// Gets the number of channel.
        /// </summary>
        ChannelEnum ChannelNumber { get; }

        /// <summary>
        /// Identifies the application that owns this channel context.
        /// </summary>
        ApplicationEnum AppName { get; }

        IAveraging Averaging { get; }

        IPostProcessingContext PostProcessingContext { get; set; }

        /// <summary>
        /// Gets or sets sweep context.
        /// </summary>
        ISweepContext SweepContext { get; set; }

        /// <summary>
        /// Gets or sets trace context.
        /// </summary>
        ITraceContextCollection TraceContexts { get; set; }

        /// <summary>
        /// When true, settings are meant to apply to all channels instead of this one.
        /// </summary>
        Boolean SynchronizeGlobally { get; set; }

        /// <summary>
        /// Collection of traces that are currently displayed.
        /// </summary>
        IDisplayTraceCollection DisplayedTraceCollection { get; }

        /// <summary>
        /// Contains time domain related setups.
        /// </summary>
        ITimeDomainSetup TimeDomainSetup { get; }

        /// <summary>
        /// Line media setup.
        /// </summary>
        ILineMediaSetup LineMediaSetup { get; }

        /// <summary>
        /// Collection of responses.
        /// </summary>
        IObjectCollection<ResponseEnum, IResponse> ResponseCollection { get; }

        /// <summary>
        /// Reference impedance used when converting measured data.
        /// </summary>
        Double RefImpedance { get; }

        /// <summary>
        /// Returns true if the application is currently on single sweep mode.
        /// </summary>
        Boolean IsSingleSweep { get; }

        /// <summary>
        /// Returns true if the application is currently on external triger mode.
        /// </summary>
        Boolean IsExternalTrigger { get; }

        /// <summary>
        /// Returns true if the application is currently hold sweeping.
        /// </summary>
        Boolean InHoldState { get; }

        /// <summary>
        /// Value of the frequency reference DAC.
        /// </summary>
        Int32 FreqRefDACValue { get; }

        /// <summary>
        /// Gets a value indicating <see cref="DspConst.CORRECTION_MODE.FlexCal"/>
        /// </summary>
        Boolean IsFlexCal { get; }

        /// <summary>
        /// Gets a value indicating <see cref="DspConst.CORRECTION_MODE.InterpCal"/>
        /// </summary>
        Boolean IsInterpolated { get; }

        /// <summary>
        /// Whether RF stays on while the sweep is held.
        /// </summary>
        Boolean IsRFOnInHold { get; }

        Boolean IsVVMMode { get; }

        #endregion

        #region Plots setup

        /// <summary>
        /// Save display setups. Should perform ful sweep after this call.
        /// </summary>
        void SaveDisplaySetup();

        /// <summary>
        /// Should restore corresponding trace/response to display after calling
        /// <see cref="IVnaAppContext.SaveDisplaySetup"/>.
        /// </summary>
        void RecoverDisplaySetup();

        /// <summary>
        /// Indices select a range of responses to assign to the input and output buffers.
        /// </summary>
        void AssignResponseToInOutBuffer(Int32 start, Int32 stop);

        /// <summary>
        /// Links one trace to the ratio data over the index range given.
        /// </summary>
        void AssignTraceInOutBuffer(IRatioData ratioData, Int32 traceIndex, Int32 startIndex, Int32 stopIndex);

        #endregion

        /// <summary>
        /// Sets the state of RF Cal operation to be in progress. Used by factory RF cal.
        /// </summary>
        /// <param name="inCalState"></param>
        void SetRFCalStateBit(Boolean inCalState);

        /// <summary>
        /// Executes all the queue commands in the violate state. Doesn't start local IO operation.
        /// </summary>
        void Commit();

        /// <summary>
        /// Similar to <see cref="IVnaAppContext.Commit"/>, it starts LO IO operation.
        /// </summary>
        void Send();

        /// <summary>
        /// Instructs hardware to stop next sweep.
        /// </summary>
        void EnterIdleState();

        /// <summary>
        /// Reverses EnterIdleState so sweeping goes on.
        /// </summary>
        void ExitIdleState();

        /// <summary>
        /// Suspend data queue and stop sweep.
        /// </summary>
        void StopSweep();

        /// <summary>
        /// Resume data queue and start sweep.
        /// </summary>
        void StartSweep();

        /// <summary>
        /// Restarts sweep averaging from zero, as after a display change that affects time domain
        /// traces.
        /// </summary>
        void ResetAveragingCount();

        /// <summary>
        /// Recomputes the phase rotation for the reference plane.
        /// </summary>
        void CalculateRefPlaneRotation();

        void RefPlaneDispose();

        /// <summary>
        /// Cancel calibration procedure, similar to <see cref="UpdateFactoryCal"/>.
        /// </summary>
        void AbortCal();

        /// <summary>
        /// Updates factory cal by sending new frequency list to DSP and sets factory correction if 
        /// needed.
        /// </summary>
        void UpdateFactoryCal();

        /// <summary>
        /// Turns factory correction off whatever its current state.
        /// </summary>
        void ForceFactoryCalOff();
    }
}
