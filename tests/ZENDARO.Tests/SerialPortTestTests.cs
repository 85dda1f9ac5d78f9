/*
 * Starts socat to link two pseudo-terminals, then reads the peer end on a background thread into a
 * StringBuilder shared under a lock. The SerialPortTest form is driven through its private fields
 * via reflection. WaitFor polls while pumping Windows Forms messages, which lets the form's timer
 * tick and write to the port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The serial port test program (044): its form lists the ports and, once started, writes its
    /// test line on the chosen port at each timer tick. A pseudo-terminal pair from socat stands for
    /// the cable: the form opens one end, the test reads the other.
    /// </summary>
    public class SerialPortTestTests
    {
        private const string PortLink = "/dev/ttySZT0";
        private const string PeerLink = "/tmp/zendaro-serial-peer";

        [Fact]
        public void StartedTestWritesItsLineToTheChosenPort()
        {
            // Links left by an earlier run are removed so that the wait below sees only this
            // socat's links.
            File.Delete(PortLink);
            File.Delete(PeerLink);
            using (var socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={PortLink} pty,raw,echo=0,link={PeerLink}") { UseShellExecute = false }))
            {
                try
                {
                    // socat creates the links after it starts, so the test waits up to five
                    // seconds for both to exist.
                    WaitFor(() => File.Exists(PortLink) && File.Exists(PeerLink), 5000);
                    var received = new StringBuilder();
                    var reader = new Thread(() =>
                    {
                        using (var peer = new FileStream(PeerLink, FileMode.Open, FileAccess.Read))
                        {
                            var buffer = new byte[64];
                            int n;
                            // Read returns 0 only at end of stream. The thread is a background
                            // thread, so a blocked read does not keep the process alive.
                            while ((n = peer.Read(buffer, 0, buffer.Length)) > 0)
                                lock (received) received.Append(Encoding.ASCII.GetString(buffer, 0, n));
                        }
                    }) { IsBackground = true };
                    reader.Start();

                    using (var form = new SerialPortTest.MainForm())
                    {
                        form.Show();
                        var ports = Field<ComboBox>(form, "serialPortComboBox");
                        // The cast assumes the combo box is bound to a string array of port names.
                        var names = (string[])ports.DataSource;
                        Assert.Contains(PortLink, names);
                        ports.SelectedIndex = Array.IndexOf(names, PortLink);

                        // The port is opened before the test starts, since the test writes on the
                        // open port.
                        Field<MenuItem>(form, "OpenPortMenuItem").PerformClick();
                        Field<Button>(form, "startTestButton").PerformClick();

                        WaitFor(() => { lock (received) return received.ToString().Contains("SERIAL TEST!\n"); }, 10000);
                        Field<Button>(form, "stopTestButton").PerformClick();
                        Field<MenuItem>(form, "ClosePortMenuItem").PerformClick();
                        Assert.Contains("START:", Field<TextBox>(form, "reportBox").Text);
                    }
                }
                finally
                {
                    // Kills socat only if it is still running, because disposing the Process
                    // object does not end it.
                    if (!socat.HasExited) socat.Kill();
                    File.Delete(PortLink);
                    File.Delete(PeerLink);
                }
            }
        }

        /// <summary>
        /// If the named field is missing, GetField returns null and the call fails with a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static void WaitFor(Func<bool> condition, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The condition is checked before each wait, and the test fails with "timed out"
                // once the elapsed time reaches the limit.
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
