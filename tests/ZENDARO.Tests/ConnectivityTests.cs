/*
 * Drives the running program's USB, folder and network paths from outside and checks what reaches
 * its views, hams and SCPI replies. The GPS and power sensor tests each start socat for a
 * pseudo-terminal, write a local-machine registry driver entry naming it, and signal a named
 * attach event. Their finally blocks undo this in order: delete the entry, signal detach, wait up
 * to ten seconds for the program to let go, stop socat and remove the links. The folder and
 * Ethernet tests change state and restore it afterwards. WaitFor polls a condition and fails on
 * timeout; Nmea frames one sentence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using File = System.IO.File;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.Tests.Scpi;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The program's connectivity: a GPS receiver plugged into its USB port (a pseudo-terminal from
    /// socat, named in the registry's active drivers as on the instrument) reaches the GPS view
    /// through the system ham, the GPS monitor and the presenter, and SCPI reads its fix; a USB
    /// power sensor (the stand-in sensor program behind socat) is read by the program's
    /// high-accuracy power meter ham; the USB stick is the \USB folder; the Ethernet settings
    /// answer this machine's interface, and those entered are read back.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class ConnectivityTests
    {
        /// <summary>
        /// The program opens this link as the receiver's port; the test writes to the linked peer,
        /// and socat carries the bytes across.
        /// </summary>
        private const string PortLink = "/tmp/zendaro-gps";
        private const string PeerLink = "/tmp/zendaro-gps-peer";
        /// <summary>
        /// Separate subkeys for the GPS and sensor entries, so each test's finally deletes only its
        /// own entry.
        /// </summary>
        private const string ActiveDriver = @"Drivers\Active\99";
        private const string SensorDriver = @"Drivers\Active\98";

        /// <summary>
        /// Taking the collection's ProgramGui fixture makes xUnit build it before these tests run;
        /// the body keeps nothing.
        /// </summary>
        public ConnectivityTests(ProgramGui gui)
        {
        }

        [Fact]
        public void AnAttachedGpsReceiversFixIsShownAndReadBySCPI()
        {
            var gps = ((IISystemControl)ViewController.GetController().CurrentView.SystemControl).GPSView;
            // Stale links from an earlier run are removed first, so the wait below sees the ones
            // this socat makes.
            File.Delete(PortLink);
            File.Delete(PeerLink);
            using (var socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={PortLink} pty,raw,echo=0,link={PeerLink}") { UseShellExecute = false }))
            {
                // Shared with the writer thread, which checks it once per burst; receiver stays
                // null if the test fails before the thread exists, and the finally's ?.Join then
                // skips it.
                bool sending = true;
                Thread receiver = null;
                try
                {
                    // Opening the peer before socat has made it would throw, so both links must
                    // exist first.
                    WaitFor(() => File.Exists(PortLink) && File.Exists(PeerLink));
                    // The receiver sends its fix once a second, as at 4800 baud.
                    var burst = Encoding.ASCII.GetBytes(
                        Nmea("GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,") +
                        Nmea("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,150624,003.1,W"));
                    // A background thread, so a writer still blocked on the pseudo-terminal cannot
                    // keep the test process alive.
                    receiver = new Thread(() =>
                    {
                        using (var peer = new FileStream(PeerLink, FileMode.Open, FileAccess.Write))
                            while (sending)
                            {
                                peer.Write(burst, 0, burst.Length);
                                peer.Flush();
                                Thread.Sleep(1000);
                            }
                    }) { IsBackground = true };
                    receiver.Start();

                    // The USB driver lists the receiver's port and signals its attach event.
                    using (var entry = Registry.LocalMachine.CreateSubKey(ActiveDriver))
                    {
                        entry.SetValue("Key", @"Drivers\USB\ClientDrivers\GPS");
                        entry.SetValue("Name", PortLink);
                    }
                    // CreateEvent's two false arguments make an auto-reset event that starts
                    // unsignalled; the named handle is what the attach is announced through.
                    PInvoke.cPInvoke.SetCoreEvent(PInvoke.cPInvoke.CreateEvent(IntPtr.Zero, false, false, "GPS-ATTACHED"));

                    // The altitude check waits until a GGA sentence has been parsed, not only
                    // until the port is connected.
                    WaitFor(() => gps.GPSState == GuiEnum.GPSState.Connected && gps.DataState == GuiEnum.DataState.CurrentData && gps.CurrentInfo.Altitude != 0);
                    Assert.Equal(545.4f, gps.CurrentInfo.Altitude);

                    var fix = Ask(":FETC:GPS?").Split(',');
                    Assert.Equal("GOOD FIX", fix[0]);
                    // The RMC sentence's date and time fields, formatted as the SCPI reply gives
                    // them.
                    Assert.Equal(new DateTime(2024, 6, 15, 12, 35, 19).ToString("ddd MMM dd HH:mm:ss yyyy"), fix[1]);
                    // Latitude 4807.038 means 48 degrees and 7.038 minutes; 0.038 minutes is 2.28
                    // seconds, so the reply is 48 + 7.038/60 degrees in radians, compared to six
                    // decimals.
                    Assert.Equal((48 + 7 / 60.0 + 0.038 * 60 / 3600) * Math.PI / 180, double.Parse(fix[2]), 6);
                    Assert.Equal((11 + 31 / 60.0) * Math.PI / 180, double.Parse(fix[3]), 6);

                    // The receiver's dot-decimal fields read the same under a locale whose
                    // decimal separator is a comma.
                    var culture = Thread.CurrentThread.CurrentCulture;
                    // Under de-DE a culture-sensitive parse would read 545.4 as 5454, which the
                    // asserts below would catch.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    try
                    {
                        ZENDARO.Core.Interfaces.Common.Events.IGPSInfo info = null;
                        // The receiver singleton is polled directly, under this thread's changed
                        // culture, rather than through the GUI's copy.
                        WaitFor(() => (info = ((ZENDARO.Core.Ham.IGPSDataRetriever)ZENDARO.Ham.USBDevices.GPSReceiver.Instance).GetGPSInfo()).IsValid
                                      && info.Altitude != 0);
                        Assert.Equal(545.4f, info.Altitude);
                        Assert.Equal(48, info.Latitude.Degrees);
                        Assert.Equal(7, info.Latitude.Minutes);
                        // The seconds field holds the minutes' fraction times 60: 0.038 × 60 =
                        // 2.28, checked to three decimals.
                        Assert.Equal(0.038 * 60, info.Latitude.Seconds, 3);
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = culture;
                    }
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKey(ActiveDriver, false);
                    PInvoke.cPInvoke.SetCoreEvent(PInvoke.cPInvoke.CreateEvent(IntPtr.Zero, false, false, "GPS-DETACHED"));
                    // The wait's result is ignored, so cleanup goes on even if the view never
                    // reports the detach.
                    SpinWait.SpinUntil(() => gps.GPSState == GuiEnum.GPSState.NotConnected, 10000);
                    gps.ResetGPSInfo();
                    // The writer is stopped after the detach so the program is not reading a
                    // closing port; Join can wait up to one sleep of a second.
                    sending = false;
                    receiver?.Join();
                    if (!socat.HasExited) socat.Kill();
                    File.Delete(PortLink);
                    File.Delete(PeerLink);
                }
            }
        }

        [Fact]
        public void AnAttachedUsbPowerSensorIsReadByTheHighAccuracyPowerMeter()
        {
            const string sensorLink = "/tmp/zendaro-psensor";
            // Channel 0 of the high-accuracy power meter hams is the one the sensor attaches to.
            var ham = (ZENDARO.Ham.HiPM.HiPMHam)ZENDARO.Ham.Factory.PowerMeterHamFactory.Instance.HiPowerMeterHamChannels[0];
            string sensor = Path.Combine(Path.GetDirectoryName(typeof(ConnectivityTests).Assembly.Location), "PowerSensor.exe");
            bool attached = false;
            // The flag set here is what the 60-second wait below polls; the handler is removed in
            // finally.
            EventHandler onAttached = (o, e) => attached = true;
            ham.DeviceAttachedEvent += onAttached;
            File.Delete(sensorLink);
            // The stand-in sensor behind a pseudo-terminal, with -12.5 dBm applied to it.
            using (var socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={sensorLink} \"EXEC:mono {sensor} MA24106A -12.5 4711\"") { UseShellExecute = false }))
            {
                try
                {
                    WaitFor(() => File.Exists(sensorLink));
                    using (var entry = Registry.LocalMachine.CreateSubKey(SensorDriver))
                    {
                        entry.SetValue("Key", @"Drivers\USB\ClientDrivers\PowerSensor");
                        entry.SetValue("Name", sensorLink);
                        entry.SetValue("DeviceID", "MA24106A");
                    }
                    PInvoke.cPInvoke.SetCoreEvent(PInvoke.cPInvoke.CreateEvent(IntPtr.Zero, false, false, "PSENSOR-ATTACHED"));

                    WaitFor(() => attached, 60000);
                    Assert.Equal("MA24106A", ham.SensorModelNumber);
                    Assert.Equal("4711", ham.SensorSerialNumber);
                    Assert.Equal(-12.5f, ham.GetReading());
                    // Setting and reading back the frequency checks the ham keeps the value while
                    // a sensor is attached.
                    ham.TargetFrequency = 2.5e9;
                    Assert.Equal(2.5e9, ham.TargetFrequency);
                }
                finally
                {
                    ham.DeviceAttachedEvent -= onAttached;
                    Registry.LocalMachine.DeleteSubKey(SensorDriver, false);
                    PInvoke.cPInvoke.SetCoreEvent(PInvoke.cPInvoke.CreateEvent(IntPtr.Zero, false, false, "PSENSOR-DETACHED"));
                    // An emptied model number is taken as the sign the ham has dropped the sensor.
                    SpinWait.SpinUntil(() => ham.SensorModelNumber == string.Empty, 10000);
                    if (!socat.HasExited) socat.Kill();
                    File.Delete(sensorLink);
                }
            }
        }

        [Fact]
        public void TheUsbFolderIsTheStickWhereverItExists()
        {
            // The folder is deleted afterwards only if this test created it.
            bool made = !Directory.Exists("/USB");
            Directory.CreateDirectory("/USB");
            try
            {
                List<string> folders;
                ZENDARO.Common.Utilities.FileManager.IsUsbDriveConnected(out folders);
                // The program's backslash path for the USB stick is reported for the Unix /USB
                // folder.
                Assert.Contains(@"\USB", folders);
            }
            finally
            {
                if (made) Directory.Delete("/USB");
            }
        }

        [Fact]
        public void TheIPAndMACAddressesAreThoseOfThisMachinesInterface()
        {
            var adapters = NetworkInterface.GetAllNetworkInterfaces().Where(a => a.NetworkInterfaceType != NetworkInterfaceType.Loopback).ToArray();
            // The first interface that is up, else the first non-loopback one; First throws when
            // there is none.
            var adapter = adapters.FirstOrDefault(a => a.OperationalStatus == OperationalStatus.Up) ?? adapters.First();
            var address = adapter.GetIPProperties().UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address;

            // The IPv4 bytes a.b.c.d are folded big-endian into ((a×256+b)×256+c)×256+d, the
            // decimal form the SCPI reply uses.
            Assert.Equal(address.GetAddressBytes().Aggregate(0L, (n, b) => n * 256 + b).ToString(), Ask(":SENS:BAS:IP?"));
            // The MAC as the Ethernet dialog shows it (its SCPI query is for other models).
            var network = ((IISystemControl)ViewController.GetController().CurrentView.SystemControl).NetworkConnectivity;
            // Each MAC byte as two uppercase hex digits, joined by colons.
            Assert.Equal(string.Join(":", adapters[0].GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))), network.MacAddress);
        }

        [Fact]
        public void EthernetSettingsEnteredAreReadBackOnReopening()
        {
            var network = ((IISystemControl)ViewController.GetController().CurrentView.SystemControl).NetworkConnectivity;
            try
            {
                // As the Ethernet window applies a static address, then DHCP, and reads them back.
                network.IPAddressType = GuiEnum.IPAddressType.Static;
                network.StaticIPAddress = "192.0.2.50";
                network.ApplyNetworkSetting();
                // Reading the interface back after applying shows the values survive a reload, not
                // just the in-memory fields.
                network.UpdateNetworkInterface();
                Assert.Equal(GuiEnum.IPAddressType.Static, network.IPAddressType);
                Assert.Equal("192.0.2.50", network.StaticIPAddress);

                network.IPAddressType = GuiEnum.IPAddressType.Dynamic;
                network.ApplyNetworkSetting();
                network.UpdateNetworkInterface();
                Assert.Equal(GuiEnum.IPAddressType.Dynamic, network.IPAddressType);
            }
            finally
            {
                // Removes the Comm registry subtree whether or not the asserts passed.
                Registry.LocalMachine.DeleteSubKeyTree("Comm", false);
            }
        }

        private static string Nmea(string body)
        {
            // NMEA framing: the checksum is the XOR of every character between $ and *, written as
            // two hex digits, and the line ends in CR LF.
            return "$" + body + "*" + body.Aggregate(0, (sum, c) => sum ^ c).ToString("X2") + "\r\n";
        }

        private static void WaitFor(Func<bool> condition, int milliseconds = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Polls every 20 ms, by default for 30 seconds, then fails the test with "timed
                // out".
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out");
                Thread.Sleep(20);
            }
        }
    }
}
