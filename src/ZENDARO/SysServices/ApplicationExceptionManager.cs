/*
 * Responds to an unhandled exception by logging it and then either restarting the application or
 * shutting the system down. A failure outside start-up always shows an error dialog and restarts.
 * A failure during start-up is first reported to the launcher, and then the static FailureCounter
 * picks the recovery step. At 0 the step moves the saved last setup aside and restarts, or waits
 * for a shutdown if there is no setup file. At 1 it waits for a shutdown, and any other count
 * restarts after a dialog. Each step is protected virtual, so a subclass can replace the dialogs,
 * file handling or launcher calls.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENDARO.Common.Exceptions;
using ZENDARO.Common.Threading;
using ZENDARO.Common.Utilities;

namespace ZENDARO.SysServices
{
    public class ApplicationExceptionManager
    {
        private static ApplicationExceptionManager _instance;


        /// <summary>
        /// ReportException reads this to choose the start-up recovery step, but nothing in this
        /// class assigns it, so its value comes from outside code.
        /// </summary>
        public static int FailureCounter { get; set; }
        /// <summary>
        /// WaitForPowerReset calls this after its dialog closes. If it is left null, that path
        /// shows the dialog and then returns without shutting down or restarting.
        /// </summary>
        public static Action Shutdown { get; set; }

        public static ApplicationExceptionManager Instance
        {
            get { return _instance ?? (_instance = new ApplicationExceptionManager()); }
        }

        public void ReportException(object sender, UnhandledExceptionEventArgs e, bool mainInStartUp,
                                    Action<string, int> displayAppErrorDelegate)
        {
            WriteExceptionToLog(e);

            //If we faulted in the loading etup, we need to handle it.
            if (mainInStartUp)
            {
                // This reports the failure to the launcher only. It does not change
                // FailureCounter, which the switch below reads as already set.
                IncrementFailCounter();

                switch (FailureCounter)
                {
                    // Example: with FailureCounter at 0 and LastSetup.stp present, the file is
                    // moved aside, the delegate shows its message, and the app restarts. With no
                    // such file, control goes to WaitForPowerReset instead.
                    case 0:

                        if (RemoveLastSetup())
                        {
                            if (displayAppErrorDelegate!=null)
                            {

                                displayAppErrorDelegate("An unexpected error has occurred. Application will attempt to restart with default settings.", 5);
                            }
                            ReLaunchAndExit();
                        }
                        else
                        {
                            WaitForPowerReset(displayAppErrorDelegate);
                        }
                        break;

                    case 1:
                        WaitForPowerReset(displayAppErrorDelegate);
                        break;

                    // Any count other than 0 or 1, negative values included, restarts after the
                    // error dialog.
                    default:
                        NotifyError();
                        ReLaunchAndExit();
                        break;
                }
            }
            else //if we builded instrument program already, just close the app.
            {
                NotifyError();
                ReLaunchAndExit();
            }
        }

        protected virtual void NotifyError()
        {
            var msg = "An unexpected error has occurred. Application will attempt to restart. To force a system shutdown, " +
                    "hold the power button down for more than 10 seconds then restart the instrument." + Environment.NewLine
                    + "Please contact Rendalor if this problem recurs.";

            var dialog = MessageBox.Show(msg, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        protected virtual void WaitForPowerReset(Action<string, int> displayAppErrorDelegate)
        {
            var msg = "An unexpected error has occurred. System will attempt to shutdown. To force a system shutdown, hold the power button down for more than 10 seconds then restart the instrument."
                               + Environment.NewLine + "Please contact Rendalor if this problem recurs.";

            var dialog = MessageBox.Show(msg, "Application Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

            if (Shutdown != null)
            {
              Shutdown();  
            }
        }

        /// <summary>
        /// Moves LastSetup.stp from the settings directory into the debug directory, overwriting
        /// any earlier copy there. It returns true only when the file existed. If the copy throws,
        /// the delete is skipped and the exception reaches ReportException.
        /// </summary>
        public virtual bool RemoveLastSetup()
        {
            var retFlag = false;

            if (File.Exists(Constants.SaveSettingDirectory + "LastSetup.stp"))
            {
                File.Copy(Constants.SaveSettingDirectory + "LastSetup.stp", Constants.DebugDirectory + "LastSetup.stp", true);
                File.Delete(Constants.SaveSettingDirectory + @"LastSetup.stp");
                retFlag = true;
            }

            return retFlag;
        }

        protected virtual void WriteExceptionToLog(UnhandledExceptionEventArgs e)
        {
            ExceptionHelper.WriteExceptionToFile(e.ExceptionObject.ToString());
        }

        protected virtual void ReLaunchAndExit()
        {
            LauncherProxy.NotifyWarmRestart();
            Application.Exit();
        }

        protected virtual void IncrementFailCounter()
        {
            LauncherProxy.IncrementStartUpFailCounter();
        }
    }
}
