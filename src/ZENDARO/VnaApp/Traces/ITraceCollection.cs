/*
 * All traces with an active one, which can be chosen by number or moved by next and previous. It
 * tracks display count, layout, an annotation flag, the displayed-trace subset and a queue of
 * traces with pending actions. Events cover active trace, trace count, annotation, layout and
 * display-trace changes.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Common.Events;
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Traces
{ 
    public interface ITraceCollection : ZENDARO.VnaApp.Actions.INotifyAction 
    {
        ITrace ActiveTrace { get; }
        VnaEnum.TraceEnum ActiveTraceNum { get; set; }
        int Count { get; }
        int NumberOfDisplayTrace { get; set; }
        ChannelSubChannelLayoutEnum TraceLayout { get; set; }
        Queue<ITrace> PendingActionTraces { get; }
        /// <summary>
        /// The key is typed as object, so the signature doesn't fix which key kind is used.
        /// </summary>
        ITrace this[object key] { get; }
        Boolean TraceAnnotations { get; set; }

        /// <summary>
        /// Declared directly instead of through IEnumerable, so foreach works via this method.
        /// </summary>
        IEnumerator<ITrace> GetEnumerator();
        ITrace DisplayTrace { get; set; }
        IDisplayTraceCollection DisplayedTraceCollection { get; }

        void NextTraceActive();
        void PrevTraceActive();

        event EventHandler ActiveTraceChangeEvent;
        event EventHandler NumberOfTraceEvent;
        event EventHandler TraceAnnotationsEvent;
        event EventHandler TraceLayoutChangedEvent;
        event EventHandler DisplayTraceChangedEvent;
    }
}
