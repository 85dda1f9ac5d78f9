using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.TraceComputationLib;
using ZENDARO.VnaApp.TraceComputationLib.Classes;
using ZENDARO.VnaApp.TraceComputationLib.Enums;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Calibrations.Interface;
using ZENDARO.Common.Generic;
using ZENDARO.Core.Actions;
using IntMTConstants = ZENDARO.Core.IntMTConstants;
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
        private IActionItem CreateSubAction(IntMTConstants.ActionExeEnum flag, ref List<IActionItem> actions)
        {
            ActionObjectCreator.CurrentType = flag;
            actions.Add(ActionObjectCreator.CurrentObject);

            return ActionObjectCreator.CurrentObject;
        }

        /// <summary>
        /// Builds the list for the flag only once, then copies its items into the caller's list; a
        /// flag that is never built here would make the indexer lookup fail.
        /// </summary>
        private void CreateAction(IntMTConstants.ActionFlag flag, ref List<IActionItem> actions)
        {
            //check if the action computation has been made
            if (!PeekObject(flag))
                BuildObjects(flag);

            actions.AddRange(ObjectCollection[flag].Actions);
        }

        private void PendClearDataBuffer(ref List<IActionItem> actions)
        {
            CreateSubAction(IntMTConstants.ActionExeEnum.ClearSweepResultBuffer, ref actions);
        }

        private void PendReconfigDataBuffer(ref List<IActionItem> actions)
        {
            CreateSubAction(IntMTConstants.ActionExeEnum.HWConfig, ref actions);
        }

        /// <summary>
        /// Adds HWMarkSweepEnd, not HWMarkSweepBeg; the StartSwp flag is the one that uses
        /// HWMarkSweepBeg.
        /// </summary>
        private void PendStartSweep(ref List<IActionItem> actions)
        {
            CreateSubAction(IntMTConstants.ActionExeEnum.HWMarkSweepEnd, ref actions);
        }

        /// <summary>
        /// Adds WaitForMinTime; most lists open with it so the current sweep has had its minimum
        /// time before the work runs.
        /// </summary>
        private void PendStopSweep(ref List<IActionItem> actions)
        {
            CreateSubAction(IntMTConstants.ActionExeEnum.WaitForMinTime, ref actions);
        }

        /// <summary>
        /// Each flag maps to an ordered item list; the order within a case is the execution order,
        /// so moving a step changes what runs before the sweep restarts.
        /// </summary>
        public override IActionList BuildObjects(IntMTConstants.ActionFlag value)
        {
            List<IActionItem> actions = new List<IActionItem>();
            Action handleAbort = null;
            // Set only for the few flags whose list starts post work; it is passed to the list
            // only when there is no abort delegate.
            bool haveInitiatedPostWork = false;
            
            // A flag with no case here yields an empty list rather than an error.
            switch (value)
            {
                case IntMTConstants.ActionFlag.UpdateTraceComputation:
                    CreateSubAction(IntMTConstants.ActionExeEnum.HWMarkSweepEnd, ref actions);
                    break;
                case IntMTConstants.ActionFlag.ConfigureHW:
                    CreateSubAction(IntMTConstants.ActionExeEnum.HWConfig, ref actions);
                    break;
                case IntMTConstants.ActionFlag.SwitchToManualTrigger:
                    CreateSubAction(IntMTConstants.ActionExeEnum.OnHoldTriggerType, ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireCalData:
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireCalRes, ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplySingleSweepAndRefreshGUI:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshGUI, ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplySingleSweep:
                    CreateSubAction(IntMTConstants.ActionExeEnum.MarkIsPostReady, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplySingleSweepAndWaitforPostWork:
                    PendStopSweep(ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplyNextSweepRespectingResponseProcessing:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputations, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.SweepForStatus:
                    CreateSubAction(IntMTConstants.ActionExeEnum.WaitForMinTime, ref actions);
                    break;
                case IntMTConstants.ActionFlag.StartSwp:
                    CreateSubAction(IntMTConstants.ActionExeEnum.HWMarkSweepBeg, ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireDataFromCalResChA:
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireCalResChA, ref actions);
                    break;
                // The buffer is cleared and data restored before the hardware is reconfigured, and
                // raw data is acquired only after that reconfiguration.
                case IntMTConstants.ActionFlag.ReConfigApplyNextSweepAndRefreshGUI:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RestoreData, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    PendReconfigDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireRawData, ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case IntMTConstants.ActionFlag.ApplyNextSweep:
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputations, ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireLogMagAndPhaseFigures:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireCalResB, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.RetrieveSweepyCalFromChA:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireCalResChB, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.HWMarkSweepBeg, ref actions);
                    break;
                case IntMTConstants.ActionFlag.RestoreData:
                    CreateSubAction(IntMTConstants.ActionExeEnum.RestoreData, ref actions);
                    break;
                case IntMTConstants.ActionFlag.InvokeProgramRestart:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.InvokeAppRstart, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplySingleSweepAndStopProcedure:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.StopProcedure, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireComputeAndStoreChanges:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.ComputeAndStoreChanges, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireAlternateDataAndSweep:
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireAlternateData, ref actions);
                    break;
                case IntMTConstants.ActionFlag.SaveInternalDataAndSweep:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    PendStartSweep(ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case IntMTConstants.ActionFlag.MeasureTD:
                    PendStopSweep(ref actions);
                    // The returned item is kept so its abort delegate can be handed to the list.
                    IActionItem actionAbort = CreateSubAction(IntMTConstants.ActionExeEnum.MeasureTD, ref actions);
                    PendStartSweep(ref actions);
                    // When an abort delegate exists the list is built with it, and the post-work
                    // flag is then not passed at all.
                    if (actionAbort.AbortDelegate != null)
                        handleAbort = actionAbort.AbortDelegate;
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorLogMag:
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMag, ref actions);
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorRealPart:
                    // The imaginary part is computed before the real part within the same paused
                    // sweep.
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorImgPart, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorRealPart, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorLogMagRelative:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelative, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorImgPart:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorImgPart, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorLogMagRelativeReal:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelativeReal, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.DoMathDetectorLogMagRelativeImg:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelativeImg, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplyNextSweepAndSaveData:
                    PendStopSweep(ref actions);
                    PendClearDataBuffer(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.TraceComputations, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplySingleSweepAndChangeStatus:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.HWMarkSweepBeg, ref actions);
                    break;
                case IntMTConstants.ActionFlag.UpdateStatusBit:
                    CreateSubAction(IntMTConstants.ActionExeEnum.UpdateStatusBit, ref actions);
                    haveInitiatedPostWork = true;
                    break;
                case IntMTConstants.ActionFlag.AcquireComputeAndStore:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.RefreshCorrectionInputs, ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.ComputeAndStore, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.MeasureTDConditioning:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.MeasureTDConditioning, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.IndicateMixedModeSweepChange:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.IndicateMixedModeSweepChange, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.ApplyMixedModeChanges:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.ApplyMixedModeChanges, ref actions);
                    PendStartSweep(ref actions);
                    break;
                case IntMTConstants.ActionFlag.AcquireLogMagFiguresAndSwitchToNormalTrig:
                    PendStopSweep(ref actions);
                    CreateSubAction(IntMTConstants.ActionExeEnum.AcquireCalResChBSetNormalTrigger, ref actions);
                    PendStartSweep(ref actions);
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
            CurrentType = IntMTConstants.ActionFlag.Reserved53;            
            return BuildObjects(CurrentType);
        }
    }
}
