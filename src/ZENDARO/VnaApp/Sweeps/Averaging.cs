/*
 * Forwards averaging state to an inner IAveraging held in RatioParamProcessing and keeps its own
 * validated averaging factor, which starts at 1. IsAveragingOn, AveragingCount and
 * ResetAveragingCount all go straight to the inner object, so it must be assigned before any of
 * them is used. A factor change is validated and logged when it is not perfect. It is then pushed
 * to the inner object and to every response in ResponseCollection before the count is reset and
 * listeners are told. Count updates from the inner object are re-raised with this instance as
 * sender.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Actions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Responses;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class Averaging : IAveraging, INotifyAction
    {
        private IAveraging _ratioParamProcessing;
        private int _averagingFactor;

        internal Averaging(IValidator<int> averagingValidator)
        {
            AveragingValidator = averagingValidator;
            _averagingFactor = 1;
        }

        public bool IsAveragingOn
        {
            get { return RatioParamProcessing.IsAveragingOn; }
        }

        internal IValidator<int> AveragingValidator { get; set; }

        internal IAveraging RatioParamProcessing
        {
            get => _ratioParamProcessing;
            // Detaches from the previous inner object before attaching to the new one, so count
            // updates come from one source only; assigning null leaves nothing relayed.
            set
            {
                if (_ratioParamProcessing != null)
                {
                    _ratioParamProcessing.AveragingCountUpdatedEvent -= AveragingAveragingCountUpdatedEvent;
                }

                _ratioParamProcessing = value;
                if (_ratioParamProcessing != null)
                {
                    _ratioParamProcessing.AveragingCountUpdatedEvent += AveragingAveragingCountUpdatedEvent;
                }
            }
        }

        private void AveragingAveragingCountUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            AveragingCountUpdatedEvent.Fire(this, e.Arg1);
        }

        internal IObjectCollection<ResponseEnum, IResponse> ResponseCollection { get; set; }

        public int AveragingFactor
        {
            get => _averagingFactor;
            set
            {
                if (_averagingFactor == value) { return; }

                // validInt is the value the validator allows, and every later step uses it instead
                // of the requested value.
                var result = AveragingValidator.Validate(value, out int validInt);

                if (result != ValidationResult.Perfect)
                {
                    var msgEnum = result.ToMessage();
                    if (msgEnum != MessageEnum.None)
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.InvalidValue, msgEnum);
                    }

                    // When the request is not accepted and the factor stays as it is, listeners
                    // are still sent the kept factor; this is the only changed event raised in
                    // that case.
                    if (validInt == _averagingFactor)
                    {
                        AveragingFactorChangedEvent.Fire(this, _averagingFactor);
                    }
                }

                if (validInt == _averagingFactor) { return; }

                // Example: with factor 1, a value of 16 validated as Perfect is given to the inner
                // object and to each response. The count is then reset, and UpdateUI and a changed
                // event carrying 16 fire. ResponseCollection must be set by then.
                _averagingFactor = validInt;
                RatioParamProcessing.AveragingFactor = _averagingFactor;

                foreach (var response in ResponseCollection)
                {
                    response.AveragingFactor = _averagingFactor;
                }

                ResetAveragingCount();
                ActionNeededEvent.Fire(this, ActionFlag.UpdateUI);
                AveragingFactorChangedEvent.Fire(this, _averagingFactor);
            }
        }

        public int AveragingCount
        {
            get { return RatioParamProcessing.AveragingCount; }
        }

        public void ResetAveragingCount()
        {
            RatioParamProcessing.ResetAveragingCount();
        }

        public event EventHandler ActionNeededEvent;
        public event EventHandler<OneParamEventArg<int>> AveragingFactorChangedEvent;
        public event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;
    }
}
