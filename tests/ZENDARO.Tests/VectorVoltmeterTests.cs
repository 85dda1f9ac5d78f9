using System;
using System.Linq;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.Configurable;
using ZENDARO.Core;
using ZENDARO.Ham.Factory;
using ZENDARO.Ham.Vna;
using ZENDARO.ObjectContainer;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Vna.View.VVM;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The vector voltmeter, behind the check that keeps it from this instrument (see
    /// ApplicationSwitchTests): the application VVMFactory makes where it is offered, the
    /// KittyHawk's VNA application of channel 1 in VVM mode, on the hardware module and core the
    /// system factory hands the factory, over the instrument stand-in.
    /// </summary>
    [Collection(ProgramApplicationsLast.Afterwards)]
    public class VectorVoltmeterTests
    {
        /// <summary>The VVM application, as VVMFactory makes it on the system's module and core.</summary>
        private static ZENDARO.VnaApp.Channels.IVnaApplication VvmApp()
        {
            var factory = VVMFactory.GetInstance();
            factory.Ham = HamFactory.GetHardwareAbstrationModule(VnaAppFixture.InstrumentName);
            factory.SystemControl = ObjectRepository.GetAppObjectStoreContainer().TryResolveNamed<ISystemControl>("CORE_APP") ?? CoreFactory.Instance().GetCoreControl(null);
            factory.SysServices = new VnaAppFixture.SystemServices();
            return factory.GetApp(InstrumentEnum.KittyHawk.ToString(), 0, null);
        }

        [Fact]
        public void TheVectorVoltmeterReadsTheCableAtTheCwFrequencySet()
        {
            var factory = VVMFactory.GetInstance();
            var app = VvmApp();
            Assert.True(app.IsVVMMode);
            try
            {
                // Started as the VVM presenter and the system factory start it.
                app.InitApplication();
                factory.StartApplication();
                app.ExitIdleState();

                // As the VVM's frequency presenter sets its CW frequency: a one-point sweep.
                app.LinearFrequencySweep.AllowSinglePointSweep = true;
                app.LinearFrequencySweep.ValidateAndUpdateSweepRange(1e9, 1e9, 1);
                app.Commit();
                float[] reading = VnaApplicationTests.NextSweep((IITrace)app.TraceCollection[0], 2);

                // The stand-in's 75-ohm load (reflecting 0.2) seen through its 3 m cable, which
                // loses 0.40 + 0.02 dB/m at 1 GHz each way.
                Assert.Single(reading);
                Assert.Equal(-20 * Math.Log10(0.2) + 2 * 3 * (0.40 + 0.02), reading[0], 2);
            }
            finally
            {
                app.EnterIdleState();
                ((IVnaHamChannel)factory.Ham.ApplicationChannels[MTEnum.ApplicationEnum.VnaTR].HamChannels.First()).IHamExec.Stop(ZENDARO.VnaHam.ManagedDspTypes.DspConst.STOP_FUNCTION.DEFAULT_STOP);
            }
        }

        [Fact]
        public void AReadingStoredWithASignalIsShownInASlotFirstStoredWithout()
        {
            var app = VvmApp();
            // The VVM view's measurement and its presenter, as the presenter factory binds them.
            var view = (IMeasurementPresenter)VVMDefaultView.GetNewInstance().Measurement;
            new ZENDARO.Gui.Presenter.VVM.Measurement(view, app.LinearFrequencySweep, app.TraceCollection, () => { }, null);

            // Slot 1 stored with no signal, then again with one (StoreMeasurement).
            view.FinalData.SignalDetected = false;
            view.StoreMeasurement(1);
            view.FinalData.SignalDetected = true;
            view.StoreMeasurement(1);

            Assert.True(view.StoredMeasurements[0].SignalDetected);
            Assert.True(view.StoredMeasurements[0].Absolute.Real.HasValue);
        }

        [Fact]
        public void AReadingStoredInTheSmithFormatTheViewHadWhenItsPresenterWasMadeKeepsOnlyItsRealPart()
        {
            var app = VvmApp();
            // The view shows the Smith format and the table when its presenter is made.
            var view = (IMeasurementPresenter)VVMDefaultView.GetNewInstance().Measurement;
            view.MeasurementFormat = ZENDARO.VnaGui.View.GuiEnum.MeasurementFormat.Impedance;
            view.IsTableViewOn = true;
            new ZENDARO.Gui.Presenter.VVM.Measurement(view, app.LinearFrequencySweep, app.TraceCollection, () => { }, null);

            view.FinalData.SignalDetected = true;
            view.StoreMeasurement(1);

            Assert.True(view.StoredMeasurements[0].Absolute.Real.HasValue);
            Assert.False(view.StoredMeasurements[0].Absolute.Imag.HasValue);
        }

        [Fact]
        public void AClearRequestForASlotBeyondTheStoredListIsIgnored()
        {
            var app = VvmApp();
            var view = (IMeasurementPresenter)VVMDefaultView.GetNewInstance().Measurement;
            new ZENDARO.Gui.Presenter.VVM.Measurement(view, app.LinearFrequencySweep, app.TraceCollection, () => { }, null);

            Assert.Null(Record.Exception(() => view.ClearMeasurement(view.StoredMeasurements.Count + 1)));
        }
    }
}
