/*
 * Trace smoothing: a percentage with a settable validator, an on flag, suspend and resume calls,
 * and events for percentage and on-state changes.
 */
using ZENDARO.Common.Validations;
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.VnaApp.Traces
{
    public interface ISmoothing : ZENDARO.VnaApp.Actions.INotifyAction
    {
        float SmoothingPercentage { get; set; }
        Boolean SmoothingOn { get; set; }
        IValidator<float> SmoothingValidator { get; set; }

        void SuspendSmoothing();
        void ResumeSmoothing();

        event EventHandler<OneParamEventArg<float>> SmoothingChangedEvent;
        event EventHandler SmoothingOnEvent;
    }
}
