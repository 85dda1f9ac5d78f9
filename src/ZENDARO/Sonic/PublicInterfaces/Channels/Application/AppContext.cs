/*
 * Abstract per-run context holding integer input and output buffers, a FinalData result and a raw
 * start/stop index range.
 */
using System.Collections.Generic;

namespace Sonic.PublicInterfaces.Channels.Application
{
    public abstract class AppContext
    {
        public abstract List<int> InBuffer { get; }
        public abstract List<int> OutBuffer { get; }
        public FinalData finalData;
        
        public int rawStartIndex;
        public int rawStopIndex;
    }
}
