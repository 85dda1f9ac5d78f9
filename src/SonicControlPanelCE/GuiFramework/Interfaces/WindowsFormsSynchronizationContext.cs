/*
 * Runs callbacks on the thread that created it, using a hidden Control whose window handle is
 * created in the constructor. Post queues the callback with BeginInvoke and returns at once. Send
 * blocks in Invoke until the callback has run on that thread.
 */
using System;
using System.Windows.Forms;

namespace GuiFramework.Interfaces
{
    public class WindowsFormsSynchronizationContext : ISynchronizationContext
    {
        private readonly Control contextControl;

        public WindowsFormsSynchronizationContext()
        {
            this.contextControl = new Control();
            // Reading Handle forces the window handle to exist and binds it to the constructing
            // thread, which therefore needs a message loop. Without a handle, BeginInvoke and
            // Invoke throw.
            IntPtr tmp = this.contextControl.Handle;
        }

        public void Post(SendOrPostCallback d, object state)
        {
            if (contextControl != null)
            {
                contextControl.BeginInvoke(d, new object[] { state });
            }
        }

        public void Send(SendOrPostCallback d, object state)
        {
            if (contextControl != null)
            {
                contextControl.Invoke(d, new object[] { state });
            }
        }

    }
}
