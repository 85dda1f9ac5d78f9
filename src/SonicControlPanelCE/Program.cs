using System;
using System.Windows.Forms;

namespace SonicControlPanelCE
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Any exception escaping either form's message loop lands in the catch below, so the
            // process shows one message and exits instead of crashing.
            try
            {
                // If we are executing frmMain for the first time, then we must use
                // frmBootstrap to see if we need to modify our computer name.
                if (Settings.Settings.Exists && Settings.Settings.AppMainForm == "Bootstrap")
				{
                    Application.Run(new frmBootstrap());
                }
                else
                {
                    // frmMain also runs when no settings exist at all.
                    Application.Run(new frmMain());
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                "frmMain has found itself in an unrecoverable condition!" + "\r\n" +
                ex.Message,
                "Your mission has failed!");
            }
        }
    }
}
