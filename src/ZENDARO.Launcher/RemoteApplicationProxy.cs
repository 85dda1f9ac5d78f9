/*
 * Launches and kills the ZENDARO.Gui.exe process for the state machine, and shares its handle
 * through Program.Process. Start kills any running copy by name, updates the main form's caption
 * and color, and launches a new process with the startup fail counter as its argument. The process
 * exit is reported through ApplicatonExitEvent. ShutDown kills the tracked process and clears the
 * handle.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using OpenNETCF.ToolHelp;
using OpenNETCF.Windows.Forms;

using Application = OpenNETCF.Windows.Forms.Application2;

namespace WELRETIX.Launcher
{
    /// <summary>
    /// Start and Stop ZENDARO.gui.exe as an application (not a process)
    /// </summary>
    internal class RemoteApplicationProxy
    {
        static RemoteApplicationProxy()
        {
            StartupFailCounter = 0;
        }

        /// <summary>
        /// Get/Set how many time ZENDARO.Gui.exe is restarted
        /// </summary>
        public static int StartupFailCounter { get; set; }

        public static event EventHandler ApplicatonExitEvent; 
        public static void FireApplicatonExitEvent(EventArgs e)
        {
            // The handle is cleared before the event is raised. That way a Start called from a
            // handler launches a new process instead of skipping it.
            Program.Process = null;
            var handler = ApplicatonExitEvent;
            if (handler != null) handler(null, e);
            
        }

        public static void Start()
        {
            // Any instance found by process name is killed first, whether or not it is the tracked
            // one.
            var processes = ProcessEntry.GetProcesses();
            var p = processes.FirstOrDefault(c => c.ToString() == "ZENDARO.Gui.exe");
            if (p != null) p.Kill();
            
            IndicateStart();
            // While Program.Process is still set, nothing is launched. It is cleared only by the
            // exit event or by ShutDown.
            if (Program.Process == null)
            {
                Trace.WriteLine("Loading up ZENDARO.Gui.exe");
                // The counter is formatted with the invariant culture, so a value of 3 becomes the
                // single argument "3".
                Program.Process = Process.Start(System.IO.Path.Combine(Application.StartupPath, "ZENDARO.Gui.exe"), StartupFailCounter.ToString(CultureInfo.InvariantCulture));
                Program.Process.EnableRaisingEvents = true;
                Program.Process.Exited += ProcessExited;
            }
        }
        private static void ProcessExited(object sender, EventArgs e)
        {
            Trace.WriteLine("Received Application Exited Event");
            FireApplicatonExitEvent(EventArgs.Empty);
        }

        public static void ShutDown()
        {
            IndicateStop();
            try
            {
                // If Kill throws, the empty catch swallows the exception and Program.Process keeps
                // its value.
                if (Program.Process != null)
                {
                    Program.Process.Kill();
                    Program.Process = null;
                }
            }
            catch (Exception)
            { }
        }


        #region mocked feedback on gui result
        private static void IndicateStart()
        {
            // Off the UI thread, the update is marshalled through Invoke and shows a re-starting
            // caption. On the UI thread, as at form load, the caption reads Starting.
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new MethodInvoker(() =>
                {
                    Program.MainForm.Text = "re-starting Application ...";
                    Program.MainForm.BackColor = System.Drawing.Color.OliveDrab;
                }));
            }
            else
            {
                Program.MainForm.Text = "Starting Application ...";
                Program.MainForm.BackColor = System.Drawing.Color.OliveDrab;
            }
        }

        private static void IndicateStop()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new MethodInvoker(() =>
                {
                    Program.MainForm.Text = "Application Closed";
                    Program.MainForm.BackColor = System.Drawing.Color.DarkGray;
                }));
            }
            else
            {
                Program.MainForm.Text = "Application Closed";
                Program.MainForm.BackColor = System.Drawing.Color.DarkGray;
            }
        }
        #endregion
    }
}
