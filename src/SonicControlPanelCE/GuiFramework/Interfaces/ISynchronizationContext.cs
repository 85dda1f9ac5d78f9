/*
 * A callback delegate, and a context that runs such callbacks through Post or Send.
 */
using System;

namespace GuiFramework.Interfaces
{
    public delegate void SendOrPostCallback(Object state);
    public interface ISynchronizationContext
    {
        void Post(SendOrPostCallback d, object state);

        void Send(SendOrPostCallback d, object state);
    }
}
