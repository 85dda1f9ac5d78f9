/*
 * A channel is both drawable and a display window. It holds its trace windows and two trace
 * collections, live and memory, all replaceable through setters.
 */
using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayChannel : IDrawable, IDisplayWindow
    {
        IEnumerable<IDisplayTraceWindow> DisplayTraceWindows { get; set; }
        IDisplayTraceCollection LiveTrace { get; set; }
        IDisplayTraceCollection MemoryTrace { get; set; }
    }
}
