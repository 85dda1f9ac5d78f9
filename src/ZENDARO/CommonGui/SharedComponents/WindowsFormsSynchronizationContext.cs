using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Post queues the action without waiting. Send runs it and waits for it to finish.
    /// </summary>
    public class WindowsFormsSynchronizationContext
    {
        /// <summary>
        /// A hidden control made on the thread that builds this context; its handle is made at
        /// once, so calls can be marshalled to that thread.
        /// </summary>
        private readonly Control _control;

        public WindowsFormsSynchronizationContext()
        {
            _control = new Control();
            var handle = _control.Handle;
        }

        public void Post(System.Action action) { _control.BeginInvoke(action); }
        public void Send(System.Action action) { _control.Invoke(action); }
    }
}
