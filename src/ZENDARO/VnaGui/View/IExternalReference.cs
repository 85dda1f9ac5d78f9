/*
 * Reports whether an external frequency reference is present, with an event carrying the same
 * bool.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IExternalReference
    {
        bool ExtFreqReferencePresent { get; set; }

        event EventHandler<OneParamEventArg<bool>> ExtFreqReferencePresentEvent;
    }
}
