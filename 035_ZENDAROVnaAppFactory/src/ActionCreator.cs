using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.TraceComputationLib;
using ZENDARO.VnaApp.TraceComputationLib.Classes;
using ZENDARO.VnaApp.TraceComputationLib.Enums;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Calibrations.Interface;
using ZENDARO.Common.Generic;
using ZENDARO.Core;
using ZENDARO.Core.Actions;
using IntMTConstants = ZENDARO.Core.IntMTConstants;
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
        /// Maps each action value to the action type stored on its item; any value not listed gets
        /// DefaultAction.
        /// </summary>
        private IntMTConstants.ActionType GetActionType(IntMTConstants.ActionExeEnum value)
        {
            IntMTConstants.ActionType type;
            switch (value)
            {
                case IntMTConstants.ActionExeEnum.AcquireCalRes:
                case IntMTConstants.ActionExeEnum.WaitForMinTime:
                    type = ZENDARO.Core.IntMTConstants.ActionType.UnPend;
                    break;
                case IntMTConstants.ActionExeEnum.ClearSweepResultBuffer:
                case IntMTConstants.ActionExeEnum.IndicateMixedModeSweepChange:
                    type = ZENDARO.Core.IntMTConstants.ActionType.AcquireSweep;
                    break;
                case IntMTConstants.ActionExeEnum.TraceComputations:
                case IntMTConstants.ActionExeEnum.RestoreData:
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelativeReal:
                    type = ZENDARO.Core.IntMTConstants.ActionType.TraceComputationLogMag;
                    break;
                case IntMTConstants.ActionExeEnum.HWConfig:
                    type = ZENDARO.Core.IntMTConstants.ActionType.HWConfig;
                    break;
                case IntMTConstants.ActionExeEnum.HWMarkSweepEnd:
                case IntMTConstants.ActionExeEnum.HWMarkSweepBeg:
                    type = ZENDARO.Core.IntMTConstants.ActionType.AcquireSingleSweep;
                    break;
                case IntMTConstants.ActionExeEnum.OnHoldTriggerType:
                    type = ZENDARO.Core.IntMTConstants.ActionType.TriggerControl;
                    break;
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMag:
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelative:
                    type = ZENDARO.Core.IntMTConstants.ActionType.TraceComputationLogMagDetector;
                    break;
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorImgPart:
                    type = ZENDARO.Core.IntMTConstants.ActionType.TraceComputationLogMagImagDetector;
                    break;
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorRealPart:
                    type = ZENDARO.Core.IntMTConstants.ActionType.TraceComputationLogMagRealDetector;
                    break;
                default:
                    type = ZENDARO.Core.IntMTConstants.ActionType.DefaultAction;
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
                case IntMTConstants.ActionExeEnum.HWConfig:
                    return 600000;
                case IntMTConstants.ActionExeEnum.AcquireCalResB:
                    return 216000;
                case IntMTConstants.ActionExeEnum.AcquireCalResChB:
                    return 216000;
                case IntMTConstants.ActionExeEnum.RefreshCorrectionInputs:
                    return 60000;
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorLogMagRelative:
                case IntMTConstants.ActionExeEnum.TraceComputationDoMathDetectorImgPart:
                    return 600000;
                case IntMTConstants.ActionExeEnum.MeasureTDConditioning:
                    return 150000;
                default:
                    return 30;
            }
        }

        /// <summary>
        /// Only MeasureTD gets an abort delegate, taken from the execution repository; every other
        /// action gets null and so cannot be aborted through its item.
        /// </summary>
        private Action GetAbortDelegate(IntMTConstants.ActionExeEnum value)
        {
            switch (value)
            {
                case IntMTConstants.ActionExeEnum.MeasureTD:
                    return ExeRepositry.GetAbortTDDelegate();                
                default:
                    return null;
            }
        }

        public override IActionItem BuildObjects(IntMTConstants.ActionExeEnum value)
        {                      
            Action action;
            // A missing entry is not an error: the item is still built and runs doNothing.
            bool exist = _executionDelegates.TryGetValue(value, out action);
            if (!exist)
                action = (Action)doNothing;
            
            IActionItem actionItem = new ActionItem<IntMTConstants.ActionExeEnum>(value, GetActionType(value), action, GetAbortDelegate(value));
            return actionItem;
        }

        /// <summary>
        /// Setting CurrentType before building keeps the creator's current key in step with the
        /// object it returns.
        /// </summary>
        public override IActionItem CreateDefaultObject()
        {
            CurrentType = IntMTConstants.ActionExeEnum.Reserved51;
            return BuildObjects(CurrentType);
        }
    }
}
