using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// ZENDARO.Gui.exe as Program.Main starts it, in a process of its own (its singletons, message
    /// loop and the telnet console on TCP 1234 are the program's, not the test host's), on the
    /// instrument stand-in: the main window comes up in the VNA (cable and antenna) application,
    /// which sweeps, and the console serves SCPI.
    /// </summary>
    public class GuiStartTests
    {
        [Fact]
        public void TheGuiSweepsTheVnaTraceAndItsConsoleIdentifiesTheInstrument()
        {
            var dir = Path.GetDirectoryName(new Uri(typeof(GuiStartTests).Assembly.CodeBase).LocalPath);
            var gui = Process.Start(new ProcessStartInfo("mono", "ZENDARO.Gui.exe") { WorkingDirectory = dir, UseShellExecute = false });
            try
            {
                using (var client = Connect(gui, 1234, out var reader, out var writer))
                {
                    // The active trace's data (real and imaginary values, each followed by a comma,
                    // after the block header "#<digits><length>"): one constant before the first
                    // sweep, the measured cable after it.
                    var until = DateTime.Now.AddSeconds(30);
                    double[] values;
                    do
                    {
                        writer.WriteLine("-w :TRAC:DATA?");
                        var block = ReadUntil(reader, l => l.StartsWith(" #") || l.Contains("Error")).Trim();
                        values = block.StartsWith("#")
                            ? block.Substring(2 + block[1] - '0').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()
                            : new double[0];
                    }
                    while (values.Distinct().Count() <= 2 && DateTime.Now < until && Sleep());
                    Assert.Equal(2 * 517, values.Length);
                    Assert.True(values.Distinct().Count() > 2);

                    // Started, the program identifies the instrument.
                    writer.WriteLine("-w *IDN?");
                    Assert.Equal("Rendalor,S331L,0,V0.0.0", ReadUntil(reader, l => l.StartsWith(" Rendalor,")).Trim());
                }
                Assert.False(gui.HasExited);
            }
            finally
            {
                if (!gui.HasExited)
                    gui.Kill();
                gui.WaitForExit(10000);
            }
        }

        private static bool Sleep()
        {
            Thread.Sleep(200);
            return true;
        }

        /// <summary>
        /// The console opens once the program has built its system services. Other programs may
        /// hold the fixed port at times, so the test waits for the GUI's own listening socket.
        /// </summary>
        private static TcpClient Connect(Process gui, int port, out StreamReader reader, out StreamWriter writer)
        {
            var until = DateTime.Now.AddSeconds(90);
            while (!ListensOn(gui, port) && DateTime.Now < until && !gui.HasExited)
                Thread.Sleep(250);
            Assert.False(gui.HasExited);
            var client = new TcpClient("localhost", port) { ReceiveTimeout = 10000 };
            reader = new StreamReader(client.GetStream());
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            writer.WriteLine();
            writer.WriteLine("-t-");
            return client;
        }

        /// <summary>True when a socket of the process listens on the port (Linux /proc).</summary>
        private static bool ListensOn(Process process, int port)
        {
            var sockets = File.ReadAllLines("/proc/net/tcp").Concat(File.ReadAllLines("/proc/net/tcp6"))
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length > 9 && f[3] == "0A" && f[1].EndsWith(":" + port.ToString("X4")))
                .Select(f => "socket:[" + f[9] + "]").ToList();
            var link = new byte[256];
            return Directory.GetFiles("/proc/" + process.Id + "/fd").Any(fd =>
            {
                var length = (int)readlink(fd, link, (IntPtr)link.Length);
                return length > 0 && sockets.Contains(Encoding.ASCII.GetString(link, 0, length));
            });
        }

        [DllImport("libc")]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        private static string ReadUntil(StreamReader reader, Func<string, bool> match)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (match(line))
                    return line;
            }
            return null;
        }
    }
}
