/*
 * Holds a flag for whether an external frequency reference is present, and raises an event on
 * request that carries a presence value.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// INotifyPropertyChanged implementation is injected here with PostSharp.
    /// </summary>
    [NotifyPropertyChanged]
    internal class ExernalReference : IPresenterExternalReference
    {
        public bool ExtFreqReferencePresent { get; set; }

        public event EventHandler<OneParamEventArg<bool>> ExtFreqReferencePresentEvent;

        public void FireExtFreqReferenceEvent(Boolean present)
        {
            // Sends present as the event's single argument; ExtFreqReferencePresent is not changed
            // here, so callers set it separately.
            ExtFreqReferencePresentEvent.Fire(this, present);
        }
    }
}
