/*
 * Declares a channel's traces in the same shape as the channel list. The active trace is chosen by
 * TraceEnum and read back as an object, and there is a layout, a trace count setting, int indexing
 * and an event when the active trace changes.
 */
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayTraceCollection
    {
        TraceEnum ActiveTraceNumber { get; set; }

        IDisplayTrace ActiveTrace { get; }

        Enums.WindowLayoutEnum TraceLayout { get; set; }

        int NumOfDisplayTraces { get; set; }

        /// <summary>
        /// IEnumerable is not declared, so foreach works through this method but LINQ does not.
        /// </summary>
        IEnumerator<IDisplayTrace> GetEnumerator();

        int Count { get; }

        void Add(IDisplayTrace trace);

        IDisplayTrace this[int index] { get; set; }

        event EventHandler ActiveTraceChangedEvent;
    }
}
