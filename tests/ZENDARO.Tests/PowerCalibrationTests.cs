using System;
using System.Linq;
using System.Threading;
using Xunit;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.Ham.Factory;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.PowerCalibration;
using ZENDARO.VnaGui.Presenter;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA application's service calibrations (debug & service windows), as their menus start
    /// them through the diagnostics view and its presenter (001) on the instrument stand-in. The
    /// source power calibration has a controller only on the KittyHawk model (PowerCalFactory);
    /// the program runs as the Sonic model, so the IF gain calibration is the one run here, and the
    /// frequency reference DAC is set and recalled.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class PowerCalibrationTests
    {
        private readonly ProgramGui _gui;

        public PowerCalibrationTests(ProgramGui gui)
        {
            _gui = gui;
        }

        [Fact]
        public void TheFactoryIFGainCalibrationRunsBetweenSweepsAndItsPassReachesTheMenu()
        {
            var view = _gui.View.Diagnostics;
            var done = new ManualResetEvent(false);
            var status = CalStatus.CalNotExist;
            EventHandler handler = (s, e) => { status = ((OneParamEventArg<CalStatus>)e).Arg1; done.Set(); };
            view.FactoryIFCalCompletedEvent += handler;
            try
            {
                // As the IF gain calibration menu does (IFGainCalMenu.PerformFactoryIFGainCal).
                view.StartFactoryIFCal();
                Assert.True(done.WaitOne(20000), "the calibration did not complete");
                Assert.Equal(CalStatus.CalPass, status);
                Assert.Equal(CalStatus.CalPass, _gui.App.Diagnostics.FactoryIFCal.ExistingCalInfo.CalStatus);
                // The action stops the sweep for the calibration and starts it again after.
                VnaApplicationTests.NextSweep(_gui.AppTrace);
            }
            finally
            {
                view.FactoryIFCalCompletedEvent -= handler;
            }
        }

        [Fact]
        public void ThePowerCalibrationInfoShowsAStoredPortAsPassedAndAPortWithoutOneAsNone()
        {
            // The program's model has no power calibration controller, so one is made here over
            // the instrument's module, with a valid stamp read for port 1 only.
            var powerCal = ((IVnaHamChannel)HamFactory.GetHardwareAbstrationModule(VnaAppFixture.InstrumentName).ApplicationChannels[MTEnum.ApplicationEnum.VnaTR].HamChannels.Single()).VnaControl.PowerCal;
            powerCal.CalStamps[1] = new PowerCalStamp { CalValidFlag = true, Date = new DateTime(2020, 1, 2) };
            try
            {
                var view = new ZENDARO.VnaGui.View.PowerCal();
                new PowerCalPresenter(view, new PowerCalController(powerCal), null, () => { });
                // As the power calibration menu refreshes its table (PowerCalMenu).
                view.GetPowerCalInfo();
                Assert.Equal("Passed", view.PowerCalInfo.Port1Status);
                Assert.Equal("None", view.PowerCalInfo.Port2Status);
                Assert.Equal("N/A", view.PowerCalInfo.Port2TimeStamp);
            }
            finally
            {
                powerCal.CalStamps.Remove(1);
            }
        }

        [Fact]
        public void AReferenceDacValueEnteredReachesTheInstrumentAndIsRecalledFromIt()
        {
            var view = _gui.View.Diagnostics;
            var app = _gui.App.Diagnostics;
            int old = view.FreqRefDACValue;
            try
            {
                // As the DAC settings menu's entry box does (bound to FreqRefDACValue).
                view.FreqRefDACValue = old + 100;
                Assert.Equal(old + 100, app.FreqRefDACValue);
                // The recall reads the value the instrument saved. The write is an action of the
                // application's queue, run by its task thread before it sweeps again; a recall
                // before then reads the instrument's old value back into the application, and the
                // write then sends that old value.
                VnaApplicationTests.NextSweep(_gui.AppTrace);
                var deadline = DateTime.Now.AddSeconds(10);
                do
                {
                    Thread.Sleep(50);
                    view.RecallFreqRefDACValue();
                } while (app.FreqRefDACValue != old + 100 && DateTime.Now < deadline);
                Assert.Equal(old + 100, app.FreqRefDACValue);
            }
            finally
            {
                view.FreqRefDACValue = old;
            }
        }
    }
}
