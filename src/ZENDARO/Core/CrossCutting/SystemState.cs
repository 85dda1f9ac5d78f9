/*
 * A process-wide flag for a dropped call. SignalDropCallEvent sets it, and CallDropped reports it
 * once, resetting it so later checks return false until it is signalled again.
 */
using System.Threading;

namespace ZENDARO.Core.CrossCutting
{
    public sealed class SystemState
    {
        private static readonly ManualResetEvent IsDropCallPending = new ManualResetEvent(false);

        public static void RestDropCallEvent()
        {
            IsDropCallPending.Reset();
        }
        public static void SignalDropCallEvent()
        {
            IsDropCallPending.Set();
        }
        public static bool CallDropped()
        {
            // A zero timeout polls the event without blocking.
            if (IsDropCallPending.WaitOne(0, false))
            {
                IsDropCallPending.Reset();
                return true;
            }
            else
                return false;
        }
    }
}
