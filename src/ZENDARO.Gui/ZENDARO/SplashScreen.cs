using System;
using System.Threading;
using System.Windows.Forms;

using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui.Common;

namespace ZENDARO
{
    /// <summary>
    /// Provides an interface for managing the splash screen of an ZENDARO application
    /// </summary>
    public static class SplashScreen
    {
        #region members
        private static bool _done;
        private static long _percent;
        private static SplashForm _splashForm;
        private static bool _transientMessageShown;

        private static Thread _splashScreenThread;
        #endregion

        #region function
        /// <summary>
        /// Hides the host and runs the splash form on its own background thread with its own
        /// message loop. A second Start while a form exists only resets _done.
        /// </summary>
        public static void Start(Control host)
        {
            // Start with a clean state
            _done = false;

            // Only start it once
            if (_splashForm != null)
                return;

            host.Hide();

            // As a background thread, it does not keep the process alive once the main thread
            // ends.
            _splashScreenThread = new Thread(ShowForm);
            _splashScreenThread.IsBackground = true;
            _splashScreenThread.Start();

            // Poll every 10 ms until the splash thread has assigned the form, so callers can use
            // it as soon as Start returns.
            while (_splashForm == null)
                Thread.Sleep(10);
        }

        /// <summary>
        /// Thread function for the splash screen form
        /// </summary>
        private static void ShowForm()
        {
            _splashForm = new SplashForm();

            Application.Run(_splashForm);
        }

        public static void MaximizedSplashForm(FormWindowState state)
        {
            if (_splashForm != null && !_done && state == FormWindowState.Maximized)
            {
                // The form is maximized only when this is called from another thread. On the
                // splash thread itself nothing happens.
                if (_splashForm.InvokeRequired)
                    _splashForm.Invoke(new Action(Maximized));
            }
        }

        public static void Maximized()
        {
            _splashForm.WindowState = FormWindowState.Maximized;
            _splashForm.TopMost = true;
        }

        /// <summary>
        /// Updates the progress in the wait bar
        /// </summary>
        /// <param name="percent">
        /// Percentage complete.
        /// </param>
        public static void UpdateProgress(long percent)
        {
            _percent = percent;

            // Values above 95 are clamped, e.g. 120 shows as 95. Values below 0 pass through
            // unchanged.
            if (_percent > 95)
                _percent = 95;

            _splashForm.ShowProgress((int)_percent);
        }

        public static void UpdateImage()
        {
            _splashForm.UpdateImage();
        }

        /// <returns>
        /// TRUE if the splash screen is being displayed, FALSE otherwise.
        /// </returns>
        public static bool IsShowing
        {
            get
            {
                return !_done;
            }
        }

        public static Form SplashForm
        {
            get
            {
                return _splashForm;
            }
        }

        /// <summary>
        /// Stops the splash screen from displaying.
        /// </summary>
        /// <param name="host">
        /// The parent form
        /// </param>
        public static void Stop(Control host)
        {
            // IsShowing reads false from here on, before the host is shown and the form is closed.
            _done = true;

            host.Show();

            if (_splashForm != null)
                _splashForm.StopSplashScreen();

            // Both references are cleared so that a later Start creates a fresh thread and form.
            _splashScreenThread = null;
            _splashForm = null;
        }

        /// <summary>
        /// Stop the splash screen display and report a failure in the initialization
        /// of the application.
        /// </summary>
        /// <param name="message">
        /// The message to display.
        /// </param>
        /// <param name="autoCloseDelayInSec">
        /// The delay in seconds after which the failure message is cleared.
        /// </param>
        public static void StopWithFailureMessage(string message, int autoCloseDelayInSec)
        {
            _splashForm.DisplayApplicationErrorMessage(message, autoCloseDelayInSec);
        }

        /// <summary>
        /// Updates the progress in the wait bar using a message ID and displays
        /// the message associated with it.
        /// </summary>
        /// <param name="e">
        /// The message event arg.
        /// </param>
        /// <returns>
        /// True if the splash screen is currently being displayed, false if it has
        /// already been displaydd and faded out.
        /// </returns>
        public static bool UpdateProgressMessage(MessageEventArg e)
        {
            // Returns false once Stop has cleared the form, so callers can tell the splash is
            // gone.
            if(_splashForm == null)
                return false;
            // The flag is reset on every call, so only a Transient message is shown as transient.
            _transientMessageShown = false;
            
            if (e.DisplayMode == DisplayModeEnum.Transient)
                _transientMessageShown = true;

            _splashForm.ShowProgress(ResourceManager.Instance.GetString("SM_" + e.MessageID), _transientMessageShown);
            return true;
        }
        #endregion
    }
}
