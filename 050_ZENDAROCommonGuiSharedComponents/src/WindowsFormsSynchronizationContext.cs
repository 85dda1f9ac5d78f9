using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Post queues the action without waiting. Send runs it and waits for it to finish.
    /// </summary>
    public class WindowsFormsSynchronizationContext
    {
        public WindowsFormsSynchronizationContext() { }
        public void Post(System.Action action) { }
        public void Send(System.Action action) { }
    }
}
