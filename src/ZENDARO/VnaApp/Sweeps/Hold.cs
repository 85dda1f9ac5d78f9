/*
 * Tracks a channel's hold function (continuous, single sweep and hold, or external trigger) and
 * its run or hold mode, and turns changes into action requests and state events. Single-sweep and
 * external-trigger modes watch the post-processing sweep-restart event. Each restart arms the
 * end-of-sweep watch, and a finished sweep whose averaging is complete reports Hold and calls
 * CommitDelegate. The two subscription flags keep each handler attached at most once. Public
 * methods set _actionFlag before changing Function or SweepMode, because those setters send that
 * flag with ActionNeededEvent.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Actions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class Hold : IHold, INotifyAction
    {
        #region Variables

        private readonly IVnaPostProcessingParam _postProcessingParam;

        private bool _endSubscribed;

        private HoldFunctionEnum _holdFunction;

        /// <summary>
        /// Sent by the Function and SweepMode setters; each public method assigns it before calling
        /// the setter, so the request matches the operation that caused it.
        /// </summary>
        private ActionFlag _actionFlag = ActionFlag.Continue;

        private bool _startSubscribed;

        #endregion //Variables

        #region .Ctor

        internal Hold(IVnaPostProcessingParam postProcessingParam)
        {
            _postProcessingParam = postProcessingParam;
        }

        #endregion //.Ctor

        #region Properties

        internal Action CommitDelegate { get; set; }

        internal IAveraging Averaging { get; set; }

        public bool IsRFOnInHold
        {
            get => _isRFOnInHold;
            set
            {
                // Always requests RFInHold, whatever _actionFlag currently holds.
                if (value == _isRFOnInHold) { return; }

                _isRFOnInHold = value;
                ActionNeededEvent.Fire(this, ActionFlag.RFInHold);
                RFInHoldChangedEvent.Fire(this, _isRFOnInHold);
            }
        }

        public HoldFunctionEnum Function
        {
            get => _holdFunction;
            private set
            {
                // An unchanged function raises nothing, so calling ContinueChannel while already
                // continuous only clears the sweep watches.
                if (value == _holdFunction) { return; }

                _holdFunction = value;
                ActionNeededEvent.Fire(this, _actionFlag);
                HoldFunctionEvent.Fire(this, _holdFunction);
            }
        }

        /// <summary>
        /// Under external trigger the state reads Run whatever mode is stored.
        /// </summary>
        public HoldStateEnum SweepState =>
            Function == HoldFunctionEnum.ExternalTrigger
                ? HoldStateEnum.Run
                : _sweepMode;

        public HoldStateEnum SweepMode
        {
            get => _sweepMode;
            private set
            {
                // An unchanged mode sends no action request, but HoldChannel and UnHoldChannel
                // still raise SweepStateEvent afterwards.
                if (value == _sweepMode) { return; }

                _sweepMode = value;
                ActionNeededEvent.Fire(this, _actionFlag);
            }
        }

        #endregion //Properties

        #region Methods

        public void ContinueChannel()
        {
            _actionFlag = ActionFlag.Commit;
            UnSubscribStartOfSweepEvent();
            UnSubscribEndOfSweepEvent();

            Function = HoldFunctionEnum.Continuous;
        }

        private bool _isRFOnInHold;
        private HoldStateEnum _sweepMode;

        public void SingleSweepHoldChannel()
        {
            // Sweep start is watched; the end-of-sweep watch is added only once a sweep restarts.
            // The action flags are not bit flags: HoldNext's action list also sends the RF-in-hold
            // setting.
            _actionFlag = ActionFlag.HoldNext;
            UnSubscribStartOfSweepEvent();
            UnSubscribEndOfSweepEvent();

            SubscribeStartOfSweepEvent();

            Function = HoldFunctionEnum.SingleSweepAndHold;
        }

        public void ExternalTrigger()
        {
            _actionFlag = ActionFlag.Commit;
            UnSubscribStartOfSweepEvent();
            UnSubscribEndOfSweepEvent();

            SubscribeStartOfSweepEvent();

            Function = HoldFunctionEnum.ExternalTrigger;
        }

        public void HoldChannel()
        {
            // Under external trigger the restart watch stays attached while held, so later
            // triggers are still seen.
            if (Function != HoldFunctionEnum.ExternalTrigger)
            {
                UnSubscribStartOfSweepEvent();
            }

            UnSubscribEndOfSweepEvent();

            // Single sweep and hold asks for UnHoldNext; continuous and external trigger both ask
            // for Pause.
            _actionFlag = _holdFunction == HoldFunctionEnum.SingleSweepAndHold
                ? ActionFlag.UnHoldNext
                : ActionFlag.Pause;

            SweepMode = HoldStateEnum.Hold;
            SweepStateEvent.Fire(this, SweepMode);
        }

        public void UnHoldChannel()
        {
            // Only these two functions rely on the restart watch, so it is re-armed here; the
            // unsubscribe-then-subscribe pair leaves exactly one attachment.
            if (Function == HoldFunctionEnum.SingleSweepAndHold
                || Function == HoldFunctionEnum.ExternalTrigger)
            {
                UnSubscribStartOfSweepEvent();
                UnSubscribEndOfSweepEvent();

                SubscribeStartOfSweepEvent();
            }

            _actionFlag = ActionFlag.Resume;

            SweepMode = HoldStateEnum.Run;
            SweepStateEvent.Fire(this, SweepMode);
        }

        public event EventHandler HoldFunctionEvent;
        public event EventHandler SweepStateEvent;
        public event EventHandler RFInHoldChangedEvent;
        public event EventHandler ActionNeededEvent;


        private void SubscribeEndOfSweepEvent()
        {
            if (_endSubscribed) { return; }

            _postProcessingParam.FinalDataEndSweepEvent += PostProcessingParamFinalDataEndSweepEvent;
            _endSubscribed = true;
        }

        private void PostProcessingParamFinalDataEndSweepEvent(object sender, EventArgs e)
        {
            // Example: with averaging on, factor 8 and count 3, the average is incomplete and
            // nothing is reported; at count 8 Hold is reported. With no Averaging set, every sweep
            // end reports Hold.
            if (Averaging != null
                && Averaging.IsAveragingOn
                && Averaging.AveragingCount != Averaging.AveragingFactor)
            {
                return;
            }

            FireAsyncSweepStateEvent(HoldStateEnum.Hold);
        }

        [Async]
        private void FireAsyncSweepStateEvent(HoldStateEnum sweepState)
        {
            try
            {
                // Writes the field rather than the SweepMode setter, so no ActionNeededEvent is
                // raised here. Exceptions from listeners or CommitDelegate are logged as debug
                // messages instead of reaching the event source.
                _sweepMode = sweepState;
                SweepStateEvent.Fire(this, _sweepMode);

                if (CommitDelegate != null)
                {
                    CommitDelegate();
                }
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        private void SubscribeStartOfSweepEvent()
        {
            if (_startSubscribed) { return; }

            _postProcessingParam.SweepRestartEvent += SweepRestartEvent;
            _startSubscribed = true;
        }

        private void SweepRestartEvent(object sender, EventArgs e)
        {
            // Single sweep and hold reacts only to the first restart after being armed;
            // UnHoldChannel or SingleSweepHoldChannel arms it again.
            if (Function == HoldFunctionEnum.SingleSweepAndHold)
            {
                UnSubscribStartOfSweepEvent();
            }

            SubscribeEndOfSweepEvent();

            // A completed average, for example count 4 of factor 4, is cleared so the restarted
            // sweep begins a new average.
            if (Averaging != null && Averaging.IsAveragingOn
                && Averaging.AveragingCount == Averaging.AveragingFactor)
            {
                Averaging.ResetAveragingCount();
            }

            // External trigger reports Run on each restart, which pairs with the Hold reported at
            // that sweep's end.
            if (Function == HoldFunctionEnum.ExternalTrigger)
            {
                FireAsyncSweepStateEvent(HoldStateEnum.Run);
            }
        }

        private void UnSubscribEndOfSweepEvent()
        {
            if (!_endSubscribed) { return; }

            _postProcessingParam.FinalDataEndSweepEvent -= PostProcessingParamFinalDataEndSweepEvent;
            _endSubscribed = false;
        }

        private void UnSubscribStartOfSweepEvent()
        {
            if (!_startSubscribed) { return; }

            _postProcessingParam.SweepRestartEvent -= SweepRestartEvent;
            _startSubscribed = false;
        }
        #endregion //Methods
    }
}
