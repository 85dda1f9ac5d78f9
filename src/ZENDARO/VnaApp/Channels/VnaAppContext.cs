/*
 * Gives one channel a view of the application and forwards most reads and commands straight to it.
 * Hold, calibration, averaging and display state are read live on each access, not stored. Two
 * application events are bridged. Reference impedance changes go to a replaceable delegate that
 * starts as a no-op. Final-data end-of-sweep events from the current post-processing parameters
 * are reported to the application as a sweep time.
 */
using ZENDARO.Common.Events;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using System;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Generic;
using ZENDARO.Core.Channels;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.Channels
{
    internal class VnaAppContext : IVnaAppContext 
    {
        private IPostProcessingContext _postProcessingContext;

        /// <summary>
        /// Installing the no-op delegate before subscribing means an impedance event that arrives
        /// before anyone assigns a handler does nothing.
        /// </summary>
        public VnaAppContext(IVnaApplication vnaApp, ZENDARO.Core.MTEnum.ChannelEnum chanNum)
        {
            ChannelNumber = chanNum;
            VnaApp = vnaApp;
            InformRefImpedanceChangeDelegate = DoNothing;
            vnaApp.ReferenceImpedanceChangedEvent += ChannelReferenceImpedanceChangedEvent;
        }

        private void ChannelReferenceImpedanceChangedEvent(object sender, OneParamEventArg<double> e)
        {
            InformRefImpedanceChangeDelegate(e.Arg1);
        }

        private IVnaApplication VnaApp { get; set; }

        public ChannelEnum ChannelNumber { get; private set; }

        public ApplicationEnum AppName
        {
            get { return VnaApp.ApplicationType; }
        }

        public IPostProcessingContext PostProcessingContext
        {
            get { return _postProcessingContext; }
            // The handler is removed from the old parameters before it is attached to the new
            // ones, so replacing the context never leaves two subscriptions. A null context, or
            // one with null parameters, is skipped on either side.
            set
            { 
                if (_postProcessingContext != null && _postProcessingContext.PostProcessingParam != null)
                {
                    _postProcessingContext.PostProcessingParam.FinalDataEndSweepEvent -= PostProcessingParamFinalDataEndSweepEvent;
                }
                _postProcessingContext = value;
                if (_postProcessingContext != null && _postProcessingContext.PostProcessingParam != null)
                {
                    _postProcessingContext.PostProcessingParam.FinalDataEndSweepEvent += PostProcessingParamFinalDataEndSweepEvent;
                }
            }
        }
  
        private void PostProcessingParamFinalDataEndSweepEvent(object sender, EventArgs e)
        {
            // The event arguments are expected to carry an Int64 sweep time, and the cast throws
            // if they do not.
            VnaApp.NotifySweepTimeUpdated(((OneParamEventArg<Int64>)e).Arg1);  
        }

        public IAveraging Averaging
        {
            get
            {
                // This can be null, and callers such as ResetAveragingCount and
                // UpdateLocalVariables check for that.
                return VnaApp.Averaging;
            }
        }

        public ISweepContext SweepContext { get; set; }

        public ITraceContextCollection TraceContexts { get; set; }

        public bool SynchronizeGlobally
        {
            get { return VnaApp.SynchronizeGlobally; }

            set { VnaApp.SynchronizeGlobally = value; }
        }

        public IDisplayTraceCollection DisplayedTraceCollection
        {
            get { return VnaApp.TraceCollection.DisplayedTraceCollection; }
        }

        public ITimeDomainSetup TimeDomainSetup
        {
            get { return VnaApp.TimeDomainSetup; }
        }

        public ILineMediaSetup LineMediaSetup
        {
            get { return VnaApp.LineMediaSetup; }
        }

        public double RefImpedance
        {
            get { return VnaApp.ReferenceImpedance; }
        }

        public Boolean IsSingleSweep
        {
            get { return VnaApp.Hold.Function == ZENDARO.VnaApp.VnaEnum.HoldFunctionEnum.SingleSweepAndHold; }
        }

        public Boolean IsExternalTrigger
        {
            get { return VnaApp.Hold.Function == ZENDARO.VnaApp.VnaEnum.HoldFunctionEnum.ExternalTrigger; }
        }

        public Boolean InHoldState
        {
            get { return VnaApp.Hold.SweepState == ZENDARO.VnaApp.VnaEnum.HoldStateEnum.Hold; }

        }

        public Boolean IsFlexCal
        {
            get { return VnaApp.RFCalibrator.CalSetting.FlexCal; }
        }

        public Boolean IsInterpolated
        {
            get { return VnaApp.RFCalibrator.Interpolation; }
        }

        public Boolean IsRFOnInHold
        {
            get { return VnaApp.Hold.IsRFOnInHold; }
        }

        public Int32 FreqRefDACValue
        {
            get { return VnaApp.Diagnostics.FreqRefDACValue; }
        }

        public bool IsVVMMode
        {
            get { return VnaApp.IsVVMMode; }
        }

        public IObjectCollection<ResponseEnum, IResponse> ResponseCollection
        {
            // Reads the responses of the first trace collection entry only.
            get { return VnaApp.TraceCollection[0].ResponseCollection; }
        }

        /// <summary>
        /// Receives each new reference impedance. Assigning a handler replaces the no-op, and only
        /// one handler is held at a time.
        /// </summary>
        public Action<double> InformRefImpedanceChangeDelegate { get; set; }

        #region Methods

        private void DoNothing(double val)
        {
            
        }

        public void SaveDisplaySetup()
        {
            VnaApp.SaveDisplaySetup();
        }

        public void RecoverDisplaySetup()
        {
            VnaApp.RecoverDisplaySetup();
        }

        public void AssignResponseToInOutBuffer(int start, int stop)
        {
            VnaApp.AssignResponseToInOutBuffer(start, stop);
        }

        public void AssignTraceInOutBuffer(IRatioData ratioData, int traceIndex, int startIndex, int stopIndex)
        {
            VnaApp.AssignTraceInOutBuffer(ratioData, traceIndex, startIndex, stopIndex);
        }

        public void SetRFCalStateBit(Boolean inCalState)
        {
            // Any value other than true puts the application back in measure state.
            VnaApp.ApplicationState = inCalState ? ChannelStateEnum.RFCalState : ChannelStateEnum.MeasureState;
        }

        public void Commit()
        {
            VnaApp.Commit();
        }

        public void Send()
        {
            VnaApp.Send();
        }

        public void EnterIdleState()
        {
            VnaApp.EnterIdleState();
        }

        public void ExitIdleState()
        {
            VnaApp.ExitIdleState();
        }

        public void StopSweep()
        {
            VnaApp.StopSweep();
        }

        public void StartSweep()
        {
            VnaApp.StartSweep();
        }

        public void ResetAveragingCount()
        {
            if (VnaApp.Averaging == null) return;
            VnaApp.Averaging.ResetAveragingCount();
        }

        public void CalculateRefPlaneRotation()
        {
            VnaApp.RefPlane.CalculateRotation();
        }

        public void RefPlaneDispose()
        {
            VnaApp.RefPlane.RotateClear();
        }

        public void AbortCal()
        {
            VnaApp.RFCalibrator.AbortCal();
        }

        public void UpdateFactoryCal()
        {
            // Without a calibrator the call does nothing.
            if (VnaApp.RFCalibrator != null)
                VnaApp.RFCalibrator.FactoryCalStatus = true;
        }

        /// <summary>
        /// The status flag is cleared before the stored factory calibration is cleared. Without a
        /// calibrator the call returns at once.
        /// </summary>
        public void ForceFactoryCalOff()
        {
            if (VnaApp.RFCalibrator == null)
                return;
            VnaApp.RFCalibrator.FactoryCalStatus = false;
            VnaApp.RFCalibrator.ClearFactoryCal();
        }
        
        #endregion
    }
}
