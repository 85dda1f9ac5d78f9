// Stand-in for OpenNETCF.Threading.EventWaitHandle.WaitAny (Smart Device Framework): waits on the
// handles of Semaphore stand-ins through WaitHandle.WaitAny, and so returns the index of the one
// signalled, or 258 (WaitHandle.WaitTimeout) when the time runs out.
using System;
using System.Linq;
using System.Threading;

namespace OpenNETCF.Threading
{
    public static class EventWaitHandle
    {
        public static int WaitAny(IntPtr[] waitHandles, int millisecondsTimeout, bool exitContext)
        {
            return WaitHandle.WaitAny(waitHandles.Select(Semaphore.FromHandle).ToArray(), millisecondsTimeout, exitContext);
        }
    }
}
