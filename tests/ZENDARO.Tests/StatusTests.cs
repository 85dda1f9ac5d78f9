/*
 * Checks that the status pages show what the hardware reports. The first test reads board
 * temperature and power monitor values straight from the FPGA instance. It has the system log
 * query its page and compares the presenters' strings with those values, then sets and restores
 * the fan and checks that a SCPI query is refused. The second test builds a system log presenter
 * over a test device implementing IVnaDevice and raises its connect event. Both run in the
 * collection that shares one ProgramGui.
 */
using System;
using System.Globalization;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.Tests.Scpi;

namespace ZENDARO.Tests
{
    /// <summary>
    /// Instrument status and health as the program shows them: the system info page and the
    /// battery the presenters (001 SystemLog, Battery, SystemControl) fill from the system
    /// services reading the instrument stand-in.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class StatusTests
    {
        /// <summary>
        /// The collection's shared program, received through the constructor.
        /// </summary>
        private readonly ProgramGui _gui;

        public StatusTests(ProgramGui gui)
        {
            _gui = gui;
        }

        [Fact]
        public void TheSystemInfoShowsTheInstrumentsTemperatureBatteryAndFan()
        {
            // Reference values come from the hardware before the page is queried, so both sides
            // read the same instrument.
            var sys = (IISystemControl)ViewController.GetController().CurrentView.SystemControl;
            var hw = SonicFpga.Instance;
            float boardTemperature = 0;
            hw.GetTemperatureReading(TemperatureMonitorLocation.MainBoard, ref boardTemperature);
            var power = new PowerMonitorStruct();
            hw.GetPowerMonitorStatus(ref power);

            // As the status window queries its page.
            sys.SystemLog.QuerySystemLog();
            // The temperature text is comma-separated. Its first field is parsed with the
            // invariant culture so the decimal point parses on any machine locale.
            Assert.Equal(boardTemperature, float.Parse(sys.SystemLog.TemperatureProperty.Split(',')[0], CultureInfo.InvariantCulture));
            // The same charge appears twice in different formats: the log puts a space before the
            // percent sign, the battery status does not.
            Assert.Equal(power.PercentChargeRemaining1 + " %", sys.SystemLog.BatteryStatusProperty);
            Assert.Equal(power.PercentChargeRemaining1 + "%", sys.BatteryStatus.BatteryLevel);
            Assert.Equal(power.ExtSupplyPresent != 0, sys.BatteryStatus.PowerConnected);

            // The fan takes the speed it is set to and, answering, is not faulted.
            var speed = sys.FanControl.Speed;
            try
            {
                // The original speed string is restored in finally, so a failed assertion does not
                // leave the fan at 50.
                sys.FanControl.SetFanSpeed(50);
                Assert.Equal("50", sys.FanControl.Speed);
                Assert.False(sys.FanControl.IsFaulted);
            }
            finally
            {
                sys.FanControl.SetFanSpeed(int.Parse(speed));
            }

            // The board temperature query names only the field service model: refused here.
            Assert.Equal("CommandError", Ask(":SYST:MBT?"));
        }

        [Fact]
        public void TheSystemInfoShowsAUsbVnaDeviceThatConnects()
        {
            var device = new UsbVna();
            var view = new ZENDARO.VnaGui.View.SystemLog();
            var presenter = new ZENDARO.VnaGui.Presenter.SystemLog(view, SystemFactory.GetInstance().SystemServices.SystemLog, device);
            try
            {
                // Connected is set before the event, so the device already reports itself
                // connected when the presenter handles it.
                device.Connected = true;
                // The public delegate field holds the handlers added through the interface event,
                // so invoking it reaches the presenter.
                device.DeviceConnectedEvent(device, EventArgs.Empty);
                Assert.True(view.IsUSBVnaDeviceConnected);
            }
            finally
            {
                // Disposed in finally, also when the assertion fails.
                presenter.Dispose();
            }
        }

        /// <summary>
        /// DeviceConnectedEvent is implemented explicitly over a public field so the test can raise
        /// it. The disconnect event drops any handler, and model, option and serial number are
        /// fixed empty or zero.
        /// </summary>
        private class UsbVna : IVnaDevice
        {
            public bool Connected;
            public EventHandler DeviceConnectedEvent;
            event EventHandler IVnaDevice.DeviceConnectedEvent { add { DeviceConnectedEvent += value; } remove { DeviceConnectedEvent -= value; } }
            event EventHandler IVnaDevice.DeviceDisconnectedEvent { add { } remove { } }
            public bool IsConnected() { return Connected; }
            public string DeviceModel { get { return string.Empty; } }
            public string DeviceOption { get { return string.Empty; } }
            public uint SerialNumber { get { return 0; } }
        }
    }
}
