using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Actions;
using ZENDARO.Common.Generic;
using ZENDARO.Core;
using ZENDARO.Core.Actions;
using IntMTConstants = ZENDARO.VnaApp.IntMTConstants;
using ActionType = ZENDARO.Core.IntMTConstants.ActionType;
using ZENDARO.Common;

namespace ZENDARO.VnaApp.Factory
{
    internal partial class ActionCreator : LazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem>
    {
        /// <summary>
        /// a dictionary that holds the execution delegate of each action, used when the action items are created
        /// </summary>
        private Dictionary<IntMTConstants.ActionExeEnum, Action> _executionDelegates;

        /// <summary>
        /// The execution table is built here so every later BuildObjects call can look up a
        /// delegate; building items before this would fail on a null dictionary.
        /// </summary>
        public ActionCreator(IExecutionRepositry exeRep)
        {
            ExeRepositry = exeRep;
            CreateExecutionTable();
        }

        public ActionCreator(IExecutionRepositry exeRep, IObjectCollection<IntMTConstants.ActionExeEnum, IActionItem> actions)
            : base(actions)
        {
            ExeRepositry = exeRep;
            CreateExecutionTable();
        }

        private IExecutionRepositry ExeRepositry { get; set; }

        private void doNothing()
        {

        }       

        /// <summary>
        /// Maps each action to the phase it runs in. The action controller runs the phases in the
        /// order of ActionType (PreLocal, StopAction, PreAction, Action, PostAction, CalAction,
        /// PostCalAction1, PostCalAction2, StartAction, PostLocal, Render), whatever order the
        /// lists name them in: the sweep is stopped first, the data buffers are cleared, the
        /// hardware is configured, the frequency list is read back and the buffers sized to it,
        /// the post-processing and calibration are refreshed, and the sweep is started last. Any
        /// value not listed gets Action.
        /// </summary>
        private ActionType GetActionType(IntMTConstants.ActionExeEnum value)
        {
            ActionType type;
            switch (value)
            {
                case IntMTConstants.ActionExeEnum.SendStopSweep:
                case IntMTConstants.ActionExeEnum.SendHoldSweep:
                case IntMTConstants.ActionExeEnum.SendStopFunction:
                    type = ActionType.StopAction;
                    break;
                case IntMTConstants.ActionExeEnum.ResetChannelSync:
                case IntMTConstants.ActionExeEnum.ClearDataBuffer:
                case IntMTConstants.ActionExeEnum.RegeneratePCFromZero:
                    type = ActionType.PreAction;
                    break;
                case IntMTConstants.ActionExeEnum.SendSweepConfig:
                case IntMTConstants.ActionExeEnum.SendNonFreqConfig:
                case IntMTConstants.ActionExeEnum.ChanMeasConfig:
                case IntMTConstants.ActionExeEnum.SendFreqRefDAC:
                    type = ActionType.Action;
                    break;
                // The frequency list is read back from the hardware once the sweep configuration
                // has been sent, and the buffers are sized to it.
                case IntMTConstants.ActionExeEnum.UpdateFreqList:
                case IntMTConstants.ActionExeEnum.UpdateFreqIndex:
                case IntMTConstants.ActionExeEnum.ReconfigureDataBuffer:
                case IntMTConstants.ActionExeEnum.UpdateTimeList:
                case IntMTConstants.ActionExeEnum.SendTimeDomainConfig:
                case IntMTConstants.ActionExeEnum.RefreshTraceProcessingList:
                case IntMTConstants.ActionExeEnum.UpdateSweepAveraging:
                case IntMTConstants.ActionExeEnum.UpdateResponses:
                case IntMTConstants.ActionExeEnum.CalculateRotation:
                case IntMTConstants.ActionExeEnum.RotateClear:
                    type = ActionType.PostAction;
                    break;
                case IntMTConstants.ActionExeEnum.InitializeCal:
                case IntMTConstants.ActionExeEnum.PerformCal:
                case IntMTConstants.ActionExeEnum.RecallBaseCal:
                case IntMTConstants.ActionExeEnum.ZeroSensor:
                case IntMTConstants.ActionExeEnum.StartFactoryIFCal:
                case IntMTConstants.ActionExeEnum.StartPowerLevelCal:
                case IntMTConstants.ActionExeEnum.StartSelfTest:
                case IntMTConstants.ActionExeEnum.StartPowerOnSelfTest:
                case IntMTConstants.ActionExeEnum.StartExtendedSelfTest:
                    type = ActionType.CalAction;
                    break;
                case IntMTConstants.ActionExeEnum.PerformInterpCal:
                    type = ActionType.PostCalAction1;
                    break;
                case IntMTConstants.ActionExeEnum.AppFreqChange:
                    type = ActionType.PostCalAction2;
                    break;
                case IntMTConstants.ActionExeEnum.SendStartSweep:
                case IntMTConstants.ActionExeEnum.SendUnHoldSweep:
                case IntMTConstants.ActionExeEnum.SendStartFunction:
                    type = ActionType.StartAction;
                    break;
                case IntMTConstants.ActionExeEnum.None:
                    type = ActionType.PostLocal;
                    break;
                default:
                    type = ActionType.Action;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Values are returned as listed per action; anything not listed gets 30, so long-running
        /// actions must be added here explicitly.
        /// </summary>
        private int GetTimeOutValueInSec(IntMTConstants.ActionExeEnum value)
        {
            switch (value)
            {
                case IntMTConstants.ActionExeEnum.StartFactoryIFCal:
                    return 600000;
                case IntMTConstants.ActionExeEnum.StartPowerLevelCal:
                    return 216000;
                case IntMTConstants.ActionExeEnum.ZeroSensor:
                    return 216000;
                case IntMTConstants.ActionExeEnum.PerformCal:
                    return 60000;
                case IntMTConstants.ActionExeEnum.StartSelfTest:
                case IntMTConstants.ActionExeEnum.StartExtendedSelfTest:
                    return 600000;
                case IntMTConstants.ActionExeEnum.SendTimeDomainConfig:
                    return 150000;
                default:
                    return 30;
            }
        }

        /// <summary>
        /// Only the time domain set-up gets an abort delegate, taken from the execution
        /// repository: a new time-domain set-up aborts a transform still running. Every other
        /// action gets null and so cannot be aborted through its item.
        /// </summary>
        private Action GetAbortDelegate(IntMTConstants.ActionExeEnum value)
        {
            switch (value)
            {
                case IntMTConstants.ActionExeEnum.SendTimeDomainConfig:
                    return ExeRepositry.GetAbortTDDelegate();                
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each action runs the execution repository's step of the same meaning. Actions with no
        /// step here (the self tests and start/stop function commands, which this VNA sends
        /// through its own paths) run doNothing.
        /// </summary>
        private void CreateExecutionTable()
        {
            var rep = ExeRepositry;
            _executionDelegates = new Dictionary<IntMTConstants.ActionExeEnum, Action>
            {
                { IntMTConstants.ActionExeEnum.UpdateFreqList, rep.UpdateFreqList },
                { IntMTConstants.ActionExeEnum.SendHoldSweep, rep.SendHoldSweep },
                { IntMTConstants.ActionExeEnum.SendStopSweep, rep.SendStopSweep },
                { IntMTConstants.ActionExeEnum.ClearDataBuffer, rep.ClearDataBuffer },
                { IntMTConstants.ActionExeEnum.ResetChannelSync, rep.ResetChannelSync },
                { IntMTConstants.ActionExeEnum.ReconfigureDataBuffer, rep.ReconfigureDataBuffer },
                { IntMTConstants.ActionExeEnum.UpdateTimeList, rep.UpdateTimeList },
                { IntMTConstants.ActionExeEnum.SendStartSweep, rep.SendStartSweep },
                { IntMTConstants.ActionExeEnum.SendUnHoldSweep, rep.SendUnHoldSweep },
                { IntMTConstants.ActionExeEnum.RegeneratePCFromZero, rep.RegeneratePCFromZero },
                { IntMTConstants.ActionExeEnum.SendSweepConfig, rep.SendSweepConfig },
                { IntMTConstants.ActionExeEnum.StartFactoryIFCal, rep.StartFactoryIFCal },
                { IntMTConstants.ActionExeEnum.StartPowerLevelCal, rep.StartPowerLevelCal },
                { IntMTConstants.ActionExeEnum.UpdateFreqIndex, rep.UpdateFreqIndex },
                { IntMTConstants.ActionExeEnum.SendFreqRefDAC, rep.SetFreqRefDACValue },
                { IntMTConstants.ActionExeEnum.SendNonFreqConfig, rep.SendNonFreqConfig },
                { IntMTConstants.ActionExeEnum.SendTimeDomainConfig, rep.SendTimeDomainConfig },
                { IntMTConstants.ActionExeEnum.InitializeCal, rep.InitializeBaseCal },
                { IntMTConstants.ActionExeEnum.PerformCal, rep.PerformCal },
                { IntMTConstants.ActionExeEnum.ChanMeasConfig, rep.SendMeasConfig },
                { IntMTConstants.ActionExeEnum.AppFreqChange, rep.AppFreqChange },
                { IntMTConstants.ActionExeEnum.PerformInterpCal, rep.PerformInterpCal },
                { IntMTConstants.ActionExeEnum.RecallBaseCal, rep.RecallBaseCal },
                { IntMTConstants.ActionExeEnum.RefreshTraceProcessingList, rep.RefreshTraceProcessingList },
                { IntMTConstants.ActionExeEnum.UpdateSweepAveraging, rep.UpdateSweepAveraging },
                { IntMTConstants.ActionExeEnum.ZeroSensor, rep.ZeroSensor },
                { IntMTConstants.ActionExeEnum.UpdateResponses, rep.UpdateResponses },
                { IntMTConstants.ActionExeEnum.CalculateRotation, rep.CalculateRotation },
                { IntMTConstants.ActionExeEnum.RotateClear, rep.ReferencePlaneDispose },
            };
        }

        public override IActionItem BuildObjects(IntMTConstants.ActionExeEnum value)
        {                      
            Action action;
            // A missing entry is not an error: the item is still built and runs doNothing.
            bool exist = _executionDelegates.TryGetValue(value, out action);
            if (!exist)
                action = doNothing;
            
            return new ActionItem<IntMTConstants.ActionExeEnum>(value, GetActionType(value), action, GetAbortDelegate(value));
        }

        /// <summary>
        /// Setting CurrentType before building keeps the creator's current key in step with the
        /// object it returns.
        /// </summary>
        public override IActionItem CreateDefaultObject()
        {
            CurrentType = IntMTConstants.ActionExeEnum.None;
            return BuildObjects(CurrentType);
        }
    }
}
