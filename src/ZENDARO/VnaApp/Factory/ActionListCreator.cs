using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Actions;
using ZENDARO.Common.Generic;
using ZENDARO.Core.Actions;
using IntMTConstants = ZENDARO.VnaApp.IntMTConstants;
using Exe = ZENDARO.VnaApp.IntMTConstants.ActionExeEnum;
using Flag = ZENDARO.VnaApp.IntMTConstants.ActionFlag;
using ZENDARO.Common;

namespace ZENDARO.VnaApp.Factory
{
    internal class ActionListCreator : LazyObjectCreator<IntMTConstants.ActionFlag, IActionList>
    {
        public ActionListCreator(ILazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem> actionObjectCreator)
        {
            ActionObjectCreator = actionObjectCreator;
        }

        public ActionListCreator(ILazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem> actionObjectCreator, IObjectCollection<IntMTConstants.ActionFlag, IActionList> actionLists)
            : base(actionLists)
        {
            ActionObjectCreator = actionObjectCreator;
        }

        private ILazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem> ActionObjectCreator { get; set; }

        /// <summary>
        /// Setting CurrentType makes the item creator build or reuse the item for this value, so
        /// the same action value yields the same cached item across lists.
        /// </summary>
        private IActionItem CreateSubAction(IntMTConstants.ActionExeEnum actionValue, ref List<IActionItem> actions)
        {
            ActionObjectCreator.CurrentType = actionValue;
            actions.Add(ActionObjectCreator.CurrentObject);

            return ActionObjectCreator.CurrentObject;
        }

        /// <summary>
        /// Builds the list for the flag only once, then copies its items into the caller's list; a
        /// flag that is never built here would make the indexer lookup fail.
        /// </summary>
        private void CreateAction(IntMTConstants.ActionFlag actionFlag, ref List<IActionItem> actions)
        {
            //check if the action computation has been made
            if (!PeekObject(actionFlag))
                BuildObjects(actionFlag);

            actions.AddRange(ObjectCollection[actionFlag].Actions);
        }

        private void PendClearDataBuffer(ref List<IActionItem> actions)
        {
            CreateSubAction(Exe.ClearDataBuffer, ref actions);
        }

        private void PendReconfigDataBuffer(ref List<IActionItem> actions)
        {
            CreateSubAction(Exe.ReconfigureDataBuffer, ref actions);
        }

        /// <summary>
        /// Adds SendStartSweep; the action controller runs it after every other phase, so it may
        /// be named anywhere in a list.
        /// </summary>
        private void PendStartSweep(ref List<IActionItem> actions)
        {
            CreateSubAction(Exe.SendStartSweep, ref actions);
        }

        /// <summary>
        /// Adds SendStopSweep; the action controller runs it before every other phase, so the
        /// hardware is quiet while the work runs.
        /// </summary>
        private void PendStopSweep(ref List<IActionItem> actions)
        {
            CreateSubAction(Exe.SendStopSweep, ref actions);
        }

        /// <summary>
        /// The new frequency list reaches the hardware: the sweep configuration (start, stop,
        /// points) is sent, the frequency list the hardware made of it is read back and the
        /// sweep's point indexes are rebuilt for it (SweepContext.UpdateFreqIndexDelegate), the
        /// channel's data buffers are resized to the new point count, the time axis follows, and
        /// the calibration is interpolated onto the new frequencies.
        /// </summary>
        private void PendFrequencyChange(ref List<IActionItem> actions)
        {
            PendStopSweep(ref actions);
            PendClearDataBuffer(ref actions);
            CreateSubAction(Exe.SendSweepConfig, ref actions);
            CreateSubAction(Exe.UpdateFreqList, ref actions);
            CreateSubAction(Exe.UpdateFreqIndex, ref actions);
            PendReconfigDataBuffer(ref actions);
            CreateSubAction(Exe.UpdateTimeList, ref actions);
            CreateSubAction(Exe.SendTimeDomainConfig, ref actions);
            CreateSubAction(Exe.AppFreqChange, ref actions);
            CreateSubAction(Exe.PerformInterpCal, ref actions);
            PendStartSweep(ref actions);
        }

        /// <summary>
        /// Everything the channel sends to the hardware and sets up for processing, as at start-up.
        /// </summary>
        private void PendChannelInitialization(ref List<IActionItem> actions)
        {
            CreateSubAction(Exe.ResetChannelSync, ref actions);
            PendFrequencyChange(ref actions);
            CreateSubAction(Exe.ChanMeasConfig, ref actions);
            CreateSubAction(Exe.UpdateResponses, ref actions);
            CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
            CreateSubAction(Exe.UpdateSweepAveraging, ref actions);
        }

        /// <summary>
        /// Each flag maps to its item list; the action controller runs the items by phase (see
        /// ActionCreator.GetActionType), and within a phase in the order named here.
        /// </summary>
        public override IActionList BuildObjects(IntMTConstants.ActionFlag value)
        {
            List<IActionItem> actions = new List<IActionItem>();
            Action handleAbort = null;
            // Set for the flags whose list restarts the post work (the data already queued for
            // processing is dropped); it is passed to the list only when there is no abort
            // delegate.
            bool haveInitiatedPostWork = false;
            
            // A flag with no case here yields an empty list rather than an error (NoAction,
            // NeedToDequeueProcessing: the state machine then only dequeues the processing).
            switch (value)
            {
                // The single steps: a flag named as an action runs that action.
                case Flag.UpdateFreqList:
                case Flag.SendHoldSweep:
                case Flag.SendStopSweep:
                case Flag.ClearDataBuffer:
                case Flag.ResetChannelSync:
                case Flag.SendSweepConfig:
                case Flag.ReconfigureDataBuffer:
                case Flag.UpdateTimeList:
                case Flag.SendStopFunction:
                case Flag.SendStartFunction:
                case Flag.SendStartSweep:
                case Flag.SendUnHoldSweep:
                case Flag.RegeneratePCFromZero:
                case Flag.StartFactoryIFCal:
                case Flag.StartPowerLevelCal:
                case Flag.UpdateFreqIndex:
                case Flag.StartSelfTest:
                case Flag.StartPowerOnSelfTest:
                case Flag.StartExtendedSelfTest:
                case Flag.SendFreqRefDAC:
                case Flag.SendNonFreqConfig:
                case Flag.InitializeCal:
                case Flag.PerformCal:
                case Flag.AppFreqChange:
                case Flag.PerformInterpCal:
                case Flag.RecallBaseCal:
                case Flag.RefreshTraceProcessingList:
                case Flag.UpdateSweepAveraging:
                case Flag.ZeroSensor:
                case Flag.UpdateResponses:
                case Flag.CalculateRotation:
                    // The two enums number these differently; they are matched by name.
                    CreateSubAction((Exe)Enum.Parse(typeof(Exe), value.ToString()), ref actions);
                    break;
                case Flag.SendTimeDomainConfig:
                    IActionItem tdItem = CreateSubAction(Exe.SendTimeDomainConfig, ref actions);
                    handleAbort = tdItem.AbortDelegate;
                    break;
                case Flag.SendChanMeasConfig:
                case Flag.UpdHardwarePower:
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    break;
                case Flag.SendStopStartSweep:
                case Flag.RESTART_SWEEP:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(Exe.UpdateSweepAveraging, ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.SendRestartSweep:
                case Flag.SendSingleSweepAndHold:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.SendContinueSweep:
                case Flag.Resume:
                case Flag.Continue:
                    CreateSubAction(Exe.SendUnHoldSweep, ref actions);
                    break;
                case Flag.Pause:
                    CreateSubAction(Exe.SendHoldSweep, ref actions);
                    break;
                case Flag.StopSweep:
                    PendStopSweep(ref actions);
                    break;
                case Flag.ChannelInitialized:
                case Flag.UpdAll:
                case Flag.SweepSettingsChanged:
                    PendChannelInitialization(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.FrequcneyListChanged:
                case Flag.UpdSweep:
                    PendFrequencyChange(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.ContinuousSweepSettingChanged:
                case Flag.UpdateHardwareRange:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.SendNonFreqConfig, ref actions);
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                // RF in hold is part of the measurement configuration. Single-sweep hold arms
                // the hold for the end of the next sweep (HoldNext) and holding in that mode
                // keeps the RF setting (UnHoldNext); both also send the RF-in-hold setting.
                case Flag.RFInHold:
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    break;
                case Flag.HoldNext:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    PendClearDataBuffer(ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.UnHoldNext:
                    CreateSubAction(Exe.SendHoldSweep, ref actions);
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    break;
                case Flag.Commit:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.ChanMeasConfig, ref actions);
                    PendStartSweep(ref actions);
                    break;
                // The time-domain set-up changed: its new parameters go to every trace, and a
                // transform still running is aborted.
                case Flag.SweepChanged:
                case Flag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT:
                    CreateSubAction(Exe.UpdateTimeList, ref actions);
                    IActionItem tdSetup = CreateSubAction(Exe.SendTimeDomainConfig, ref actions);
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    handleAbort = tdSetup.AbortDelegate;
                    break;
                case Flag.TraceDisplayChanged:
                    CreateSubAction(Exe.UpdateResponses, ref actions);
                    CreateSubAction(Exe.SendTimeDomainConfig, ref actions);
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.ConfigureTracePostProcessingList:
                case Flag.RefreshTracePostProcessingList:
                // The responses collected anew, with the cal on or off (also as a cal starts,
                // before any standard is measured): the traces' processing is refreshed, no cal
                // is computed.
                case Flag.RefreshDot1PortCal:
                case Flag.Smoothing:
                case Flag.PortExtChanged:
                case Flag.GroupDelayWGChanged:
                case Flag.CKModeChanged:
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    break;
                case Flag.UpdateResponseAndAttenuatorDisplay:
                    CreateSubAction(Exe.UpdateResponses, ref actions);
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    break;
                case Flag.ResetAveragingCount:
                case Flag.UpdateUI:
                    CreateSubAction(Exe.UpdateSweepAveraging, ref actions);
                    break;
                case Flag.Rotation:
                    CreateSubAction(Exe.CalculateRotation, ref actions);
                    break;
                // RotateClear shares its value with LastComplexAction, so its name is not
                // looked up.
                case Flag.RotateClear:
                case Flag.RotationEnd:
                    CreateSubAction(Exe.RotateClear, ref actions);
                    break;
                // Calibration: a started cal stops the sweep for the standards to be measured; a
                // finished, recovered or changed cal is computed and interpolated onto the sweep,
                // and the traces are processed again with it.
                case Flag.CalStarted:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.InitializeCal, ref actions);
                    PendClearDataBuffer(ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.CalCompleted:
                case Flag.CalRecovered:
                case Flag.InfoCalParamUpdated:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.PerformCal, ref actions);
                    CreateSubAction(Exe.PerformInterpCal, ref actions);
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    PendClearDataBuffer(ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case Flag.CalInvalidated:
                case Flag.CalOffRequired:
                    CreateSubAction(Exe.RecallBaseCal, ref actions);
                    CreateSubAction(Exe.RefreshTraceProcessingList, ref actions);
                    break;
                case Flag.SetStartPowerCal:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.StartPowerLevelCal, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case Flag.StartSweepView:
                    PendStopSweep(ref actions);
                    CreateSubAction(Exe.StartFactoryIFCal, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case Flag.SaveLockValueInFactoryCal:
                    CreateSubAction(Exe.SendFreqRefDAC, ref actions);
                    break;
            }
            
            // Two list constructors: one carries the abort delegate, the other the post-work flag;
            // a list never receives both.
            IActionList actionList = handleAbort != null ? new ActionList<IntMTConstants.ActionFlag>(value, actions, handleAbort) 
                                                         : new ActionList<IntMTConstants.ActionFlag>(value, actions, haveInitiatedPostWork);
            return actionList;
        }

        public override IActionList CreateDefaultObject()
        {
            // Setting CurrentType first keeps the creator's current key in step with the returned
            // list.
            CurrentType = IntMTConstants.ActionFlag.NoAction;            
            return BuildObjects(CurrentType);
        }
    }
}
