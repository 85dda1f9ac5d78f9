/*
 * A trace window is drawable and a display window. It lists its traces, a colour scheme, whether
 * traces overlay, a minimal layout flag, and its own active trace number with a change event.
 */
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayTraceWindow : IDrawable, IDisplayWindow
    {
        IColorScheme ColorScheme { get; }
        IEnumerable<IDisplayTrace> DisplayTraces { get; set; }
        TraceEnum WindowActiveTraceNum { get; }
        bool TraceOverlayed { get; }
        bool IsMinLayout { get; set; }

        event EventHandler WindowActiveTraceNumChangedEvent;
    }
}
