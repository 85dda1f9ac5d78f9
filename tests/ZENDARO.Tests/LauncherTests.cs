using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using WELRETIX.Launcher;
using ZENDARO.Common.Threading;
using ZENDARO.Remoting;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The launcher (026) as Program.Main joins it: its state machine over the message window that
    /// the GUI's LauncherProxy reaches, the proxy that starts ZENDARO.Gui.exe, and its console.
    /// </summary>
    public class LauncherTests
    {
        [Fact]
        public void TheGuiIsStartedAgainWithTheFailCountOnlyAfterItAnnouncedAWarmRestart()
        {
            new StateMachine(new RemoteApplicationStub("ZENDARO_LAUNCHER"), false);
            Program.MainForm = new Form1();

            // The GUI exits unannounced: it is not started again.
            RemoteApplicationProxy.FireApplicatonExitEvent(EventArgs.Empty);
            Assert.Equal("Form1", Program.MainForm.Text);

            // It counts two failed starts, announces a warm restart and exits: the launcher starts
            // ZENDARO.Gui.exe beside its own exe with the count, which here (beside the test host)
            // is not there.
            Assert.True(LauncherProxy.IncrementStartUpFailCounter());
            Assert.True(LauncherProxy.IncrementStartUpFailCounter());
            Assert.True(LauncherProxy.NotifyWarmRestart());
            Assert.Throws<Win32Exception>(() => RemoteApplicationProxy.FireApplicatonExitEvent(EventArgs.Empty));
            Assert.Equal("Starting Application ...", Program.MainForm.Text);
            Assert.Equal(2, RemoteApplicationProxy.StartupFailCounter);
        }

        [Fact]
        public void TheConsoleListsTheLauncherOptions()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TelnetServer.Instance.BeginListen(port, s => s, OptionHelper.GetLauncherOptionsFactory());

            var until = DateTime.Now.AddSeconds(10);
            TcpClient client = null;
            while (client == null)
            {
                try { client = new TcpClient("localhost", port); }
                catch (SocketException) when (DateTime.Now < until) { System.Threading.Thread.Sleep(100); }
            }
            using (client)
            {
                client.ReceiveTimeout = 10000;
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                writer.WriteLine();
                writer.WriteLine("-h");
                var lines = new System.Collections.Generic.List<string> { reader.ReadLine() };
                while (!lines.Last().Contains("--Help")) lines.Add(reader.ReadLine());
                Assert.Contains(lines, l => l.Contains("-t, -T") && l.Contains("Trace On or Off"));
                Assert.Contains("-h, -H, --Help", lines.Last());
                Assert.DoesNotContain(lines, l => l.Contains("Heartbeatoff"));
            }
        }
    }
}
