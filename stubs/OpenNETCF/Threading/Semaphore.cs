// Stand-in for OpenNETCF.Threading.Semaphore (Smart Device Framework): wraps
// System.Threading.Semaphore. TryRelease answers false instead of throwing when the count is
// already at its maximum. Handle is a key that EventWaitHandle.WaitAny maps back to the semaphore,
// since Mono's wait handles are no native handles to pass around.
using System;
using System.Collections.Generic;
using System.Threading;

namespace OpenNETCF.Threading
{
    public class Semaphore
    {
        private static readonly Dictionary<IntPtr, WeakReference> Handles = new Dictionary<IntPtr, WeakReference>();
        private static int _lastHandle;
        private readonly System.Threading.Semaphore _semaphore;

        public Semaphore(int initialCount, int maximumCount)
        {
            _semaphore = new System.Threading.Semaphore(initialCount, maximumCount);
            Handle = (IntPtr)Interlocked.Increment(ref _lastHandle);
            lock (Handles) Handles[Handle] = new WeakReference(this);
        }

        public IntPtr Handle { get; private set; }

        public bool WaitOne()
        {
            return _semaphore.WaitOne();
        }

        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            return _semaphore.WaitOne(millisecondsTimeout, exitContext);
        }

        public bool TryRelease()
        {
            try
            {
                _semaphore.Release();
                return true;
            }
            catch (SemaphoreFullException)
            {
                return false;
            }
        }

        internal static WaitHandle FromHandle(IntPtr handle)
        {
            WeakReference reference;
            lock (Handles)
            {
                if (!Handles.TryGetValue(handle, out reference) || !(reference.Target is Semaphore))
                    throw new ArgumentException("No semaphore has this handle.", "handle");
            }
            return ((Semaphore)reference.Target)._semaphore;
        }
    }
}
