/*
 * Runs a callback on a thread-pool thread once the AutoResetEvent is signalled within timeout
 * milliseconds; if the timeout passes first, the callback never runs.
 */
using System.Threading;

namespace ZENDARO.Common.Extensions
{
    public static class ThreadingExtendsion   
    {
        public static void RegisterWaitForSingleObject(this AutoResetEvent source, WaitCallback callback, object state, int timeout)
        {
            ThreadPool.QueueUserWorkItem(args =>
                {
                    if (source.WaitOne(timeout, false))
                        callback(state);
                });
        }
    }
}
