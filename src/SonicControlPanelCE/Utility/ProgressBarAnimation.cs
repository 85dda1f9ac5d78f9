using System.Threading;
using System.Windows.Forms;

namespace SonicControlPanelCE.Utility
{
    /// <summary>
    /// Animates a progress bar from a background thread by marshalling each value change onto the
    /// UI thread.
    /// </summary>
    class ProgressBarAnimation
    {
        private ProgressBar _progBar;
        Thread progBarThread;

        /// <summary>
        /// Static, so the flag is shared by every instance: stopping one animation ends all running
        /// loops, and starting one re-arms them.
        /// </summary>
        private static bool _bAbortThread;

        public ProgressBarAnimation()
        {
            _progBar = null;
        }

        public ProgressBarAnimation(ProgressBar progBar)
        {
            _progBar = progBar;
        }

        public ProgressBar ProgBar
        {
            get { return _progBar; }
            set { _progBar = value; }
        }

        private ThreadPriority _priority = ThreadPriority.BelowNormal;

        public ThreadPriority Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Implements thread methods for uipdating progress bar control on a Windows from safely
        /// using the controls invoke methods.
        /// Prevents crashes because worker thread does not cross thread back to main thread
        /// to safely update GUI form elements.
        /// </summary>
        /// <param name="value"></param>
        delegate void UpdateProgressSafeDelegate(int value);

        /// <summary>
        /// Runs on the UI thread via Invoke; Update repaints at once so each step is visible.
        /// </summary>
        private void UpdateProgressSafe(int value)
        {
            if (_progBar != null)
            {
                ProgBar.Value = value;
                ProgBar.Update();
            }
        }

        /// <summary>
        /// Creates a new thread to animate the progress bar and starts thhe thread
        /// </summary>
        public void ProgressBarStartAnimation()
        {
            // Reset before starting, otherwise a previous stop would end the new loop immediately.
            _bAbortThread = false;
            progBarThread = new Thread(this.AnimateThread);
            progBarThread.IsBackground = true;
            progBarThread.Priority = _priority;
            // Throws if no progress bar was assigned, before any thread is started.
            _progBar.Visible = true;
            progBarThread.Start();
        }

        /// <summary>
        /// Stops the thread that animates the progress bar
        /// </summary>
        public void ProgressBarStopAnimation()
        {
            // Requires a prior start; progBarThread is null otherwise.
            _progBar.Visible = false;
            _bAbortThread = true;
            progBarThread.Abort();
            progBarThread = null;
        }

        /// <summary>
        /// Implements an animate loop so thread moves the progress bar on the control progress bar
        /// </summary>
        private void AnimateThread()
        {
            int value = 0;
            while (!_bAbortThread)
            {
                // Values run 0 to 99, then 1 to 99 repeatedly: after 99 is sent, value becomes 100
                // and resets to 1. The bar's range must cover 0 to 99 or setting Value throws.
                ProgBar.Invoke(new UpdateProgressSafeDelegate(UpdateProgressSafe), value++);

                if (value == 100)
                {
                    value = 1;
                }

                Thread.Sleep(1);
            }
        }
    }
}
