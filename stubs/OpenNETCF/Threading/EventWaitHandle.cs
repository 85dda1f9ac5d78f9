// Stand-in for OpenNETCF.Threading.EventWaitHandle (Smart Device Framework).
// The static WaitAny waits on the handles of Semaphore stand-ins through WaitHandle.WaitAny, and
// so returns the index of the one signalled, or 258 (WaitHandle.WaitTimeout) when the time runs
// out.
// An instance is an auto- or manual-reset event kept with System.Threading.Monitor. Handles
// created under the same name share one event inside the process (a named Windows CE event
// is shared between processes; here only one process uses each name). Set, Reset and WaitOne
// work as on any event; Pulse releases the threads waiting at that moment (one of them for an
// auto-reset event, all of them for a manual-reset one) and leaves the event reset, as
// PulseEvent does, so a pulse with no thread waiting is lost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace OpenNETCF.Threading
{
    public enum EventResetMode
    {
        AutoReset,
        ManualReset
    }

    public class EventWaitHandle
    {
        private static readonly Dictionary<string, Shared> Named = new Dictionary<string, Shared>();
        private readonly Shared _event;
        private readonly string _name;
        private bool _closed;

        public EventWaitHandle(bool initialState, EventResetMode mode, string name)
        {
            _name = name;
            if (name == null)
            {
                _event = new Shared(initialState, mode == EventResetMode.AutoReset);
                return;
            }
            lock (Named)
            {
                if (Named.TryGetValue(name, out _event))
                {
                    _event.References++;
                }
                else
                {
                    _event = new Shared(initialState, mode == EventResetMode.AutoReset);
                    Named.Add(name, _event);
                }
            }
        }

        public static int WaitAny(IntPtr[] waitHandles, int millisecondsTimeout, bool exitContext)
        {
            return WaitHandle.WaitAny(waitHandles.Select(Semaphore.FromHandle).ToArray(), millisecondsTimeout, exitContext);
        }

        public bool Set()
        {
            lock (_event)
            {
                _event.Signaled = true;
                Monitor.PulseAll(_event);
            }
            return true;
        }

        public bool Reset()
        {
            lock (_event)
            {
                _event.Signaled = false;
            }
            return true;
        }

        public bool Pulse()
        {
            lock (_event)
            {
                int waiting = _event.Waiting - _event.Released;
                if (waiting > 0)
                {
                    _event.Released += _event.AutoReset ? 1 : waiting;
                    Monitor.PulseAll(_event);
                }
                _event.Signaled = false;
            }
            return true;
        }

        public bool WaitOne()
        {
            return WaitOne(Timeout.Infinite, false);
        }

        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            lock (_event)
            {
                if (_event.Take())
                {
                    return true;
                }
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(Math.Max(0, millisecondsTimeout));
                _event.Waiting++;
                try
                {
                    while (true)
                    {
                        int remaining = millisecondsTimeout == Timeout.Infinite
                            ? Timeout.Infinite
                            : (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                        bool woken = remaining != 0 && Monitor.Wait(_event, remaining);
                        if (_event.Released > 0)
                        {
                            _event.Released--;
                            return true;
                        }
                        if (_event.Take())
                        {
                            return true;
                        }
                        if (!woken)
                        {
                            return false;
                        }
                    }
                }
                finally
                {
                    _event.Waiting--;
                    _event.Released = Math.Min(_event.Released, _event.Waiting);
                }
            }
        }

        /// <summary>
        /// A named event lives until the last handle with its name is closed.
        /// </summary>
        public void Close()
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
            if (_name == null)
            {
                return;
            }
            lock (Named)
            {
                if (--_event.References == 0)
                {
                    Named.Remove(_name);
                }
            }
        }

        private sealed class Shared
        {
            public readonly bool AutoReset;
            public bool Signaled;
            public int Waiting;
            public int Released;
            public int References = 1;

            public Shared(bool initialState, bool autoReset)
            {
                Signaled = initialState;
                AutoReset = autoReset;
            }

            /// <summary>
            /// Takes the signal if it is set; an auto-reset event resets as it releases.
            /// </summary>
            public bool Take()
            {
                if (!Signaled)
                {
                    return false;
                }
                if (AutoReset)
                {
                    Signaled = false;
                }
                return true;
            }
        }
    }
}
