using ZENDARO.Common.Threading;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.DataQueues;
using ZENDARO.Gui.Common.Components.ParameterEntry;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.PowerMeter;
using ZENDARO.Gui.PowerMeter.Menus;
using ZENDARO.Ham.HiPM;
using ZENDARO.Ham.Pwr;
using ZENDARO.PowerMeter;
using ZENDARO.PowerMeter.App;
using ZENDARO.PowerMeter.View;
using ZENDARO.PowerMeterGui.Presenter;
using ZENDARO.PwrGui.View;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The power meter applications as PowerMeterAppFactory builds them on their hams (the
    /// internal detector's PowerMeasContainer, the USB sensor's HiPMHam, made as the ham factory
    /// makes them): readings run through each application's processing controller, and the
    /// settings are made on the application. The GUI's amplitude menu (036) on the power meter
    /// menu controller.
    /// </summary>
    public class PowerMeterTests
    {
        private static float Read(IApplication app, float dBm)
        {
            app.ProcessingController.Run(new ApplicationContext { Context = dBm });
            return ((IPowerMeasurement)app).FinalData.PowerValue;
        }

        [Fact]
        public void InternalPowerMeterAppliesOffsetRelativeAverageAndMaxHold()
        {
            var ham = new PowerMeasContainer(work => new SuspendableThread { WorkerAction = work });
            var app = PowerMeterAppFactory.GetInstance().GetPowerMeterApp("SonicPMR_APP1", null, ham);
            var pm = (IPowerMeasurement)app;

            Assert.Equal(-30f, Read(app, -30f));
            pm.OffsetValue = 3f;
            Assert.Equal(-33f, Read(app, -30f), 3);

            // Relative takes the last reading (less the offset) as its reference.
            pm.RelativeMode = true;
            Assert.Equal(-33f, pm.RelativeValue, 3);
            Assert.Equal(5f, Read(app, -25f), 3);
            pm.RelativeMode = false;
            pm.OffsetValue = 0f;

            // The running average (in dB) counts the readings it has so far.
            pm.RunningAverage = 4;
            Read(app, -10f);
            Assert.Equal(-15f, Read(app, -20f), 3);
            Assert.Equal(2, pm.FinalData.AveragingCount);

            // Max hold keeps the highest reading, also over a reading with no signal.
            pm.RunningAverage = 1;
            pm.MaxHold = true;
            Assert.Equal(-12f, Read(app, -12f), 3);
            Assert.Equal(-12f, Read(app, -20f), 3);
            Assert.Equal(-12f, Read(app, -120f), 3);
            Assert.False(pm.FinalData.IsNoSignalDetected);
            pm.MaxHold = false;
            Read(app, -120f);
            Assert.True(pm.FinalData.IsNoSignalDetected);
        }

        [Fact]
        public void HighAccuracyPowerMeterPostProcessesSensorReadings()
        {
            var app = PowerMeterAppFactory.GetInstance().GetPowerMeterApp("SonicHI_PM_APP1", null, new HiPMHam());
            var pm = (IPowerMeasurementInline)app;

            // The application starts relative to a zero reference.
            Assert.True(pm.RelativeMode);
            Assert.Equal(-10f, Read(app, -10f), 3);
            pm.RelativeMode = true;
            Assert.Equal(6f, Read(app, -4f), 3);
            pm.RelativeMode = false;

            // Offset, and a sliding average over the last RunningAverage readings.
            pm.OffsetValue = 2f;
            pm.RunningAverage = 2;
            Read(app, -10f);
            Read(app, -20f);
            Assert.Equal(-27f, Read(app, -30f), 3);
            Assert.Equal(2, pm.FinalData.AveragingCount);

            pm.RunningAverage = 1;
            pm.OffsetValue = 0f;
            pm.MaxHold = true;
            Assert.Equal(-5f, Read(app, -5f), 3);
            Assert.Equal(-5f, Read(app, -8f), 3);
        }

        [Fact]
        public void HighAccuracyMaxHoldOnFromTheStartHoldsTheFirstNegativeReading()
        {
            var processing = new HIPMPostProcessing { MaxHold = true };
            processing.PerformProcessing(new ApplicationContext { Context = -10f });
            Assert.Equal(-10f, processing.PowerValue, 3);
            processing.PerformProcessing(new ApplicationContext { Context = -15f });
            Assert.Equal(-10f, processing.PowerValue, 3);
        }

        [Fact]
        public void AReverseDisplayModesLimitsAndRelativeValueAreRecalledFromItsFile()
        {
            var mode = ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.ReturnLoss;
            var saved = new InlineSensorDisplayView(mode) { UpperLimit = "20,dB", LowerLimit = "5,dB", RelativeValue = "3,dB" };
            var recalled = new InlineSensorDisplayView(mode) { UpperLimit = "0,dB", LowerLimit = "0,dB", RelativeValue = "0,dB" };
            // A reverse display mode is stored without an Amplitude element.
            ZENDARO.PowerMeter.App.SaveRecall.HiPMSaveRecallExtension.ToSensorDisplayView(
                ZENDARO.PowerMeter.App.SaveRecall.HiPMSaveRecallExtension.ToXElement(saved, false, true, false), recalled);
            Assert.Equal(saved.UpperLimit, recalled.UpperLimit);
            Assert.Equal(saved.LowerLimit, recalled.LowerLimit);
            Assert.Equal(saved.RelativeValue, recalled.RelativeValue);
        }

        /// <summary>
        /// Shows one in-line sensor reading in the chosen display modes, as the high accuracy
        /// power meter's in-line presenter does, and gives the forward and reverse reading labels.
        /// </summary>
        private static string[] ShowInLineReadings(MeasurementModeEnum forward, MeasurementModeEnum reverse, InlineSensorMeasurements reading)
        {
            var app = PowerMeterAppFactory.GetInstance().GetPowerMeterApp("SonicHI_PM_APP1", null, new HiPMHam());
            var view = HiAccuracyPowerMeterDefaultView.GetNewInstance();
            using (var display = new ZENDARO.CommonGui.DisplayControl.PowerMeter { Display = TextDisplayEnum.InlineSensor })
            {
                var inline = new InlineSensorApplication(view, (IPresenterInLineSensor)view.InLineSensor,
                    (IPowerMeasurementInline)app, display, ZENDARO.Common.Parameters.ParameterFactory.GetParameters());
                try
                {
                    view.InLineSensor.ForwardDisplayMode = forward;
                    view.InLineSensor.ReverseDisplayMode = reverse;
                    var data = (IInLineSensorFinalData)((IPowerMeasurement)app).FinalData;
                    data.PostInLineData = reading;
                    inline.UpdateDisplayControlReadings(data);
                    // The forward and reverse readings are the layout's second and fourth labels.
                    var labels = ((ZENDARO.CommonGui.DisplayControl.TextLayout)display.SelectedLayout).Labels;
                    return new[] { labels[1].Text.Trim(), labels[3].Text.Trim() };
                }
                finally
                {
                    inline.Dispose();
                }
            }
        }

        [Fact]
        public void AnInLineSensorsReverseVswrReadingIsShownAsAPlainRatioWithoutAPercentSign()
        {
            var labels = ShowInLineReadings(MeasurementModeEnum.FwdAveragePower, MeasurementModeEnum.VSWR,
                new InlineSensorMeasurements { ForwardAveragePower = 10f, StandingWaveRatio = 1.5f });
            Assert.Equal("1.50", labels[1]);
        }

        [Fact]
        public void TheBurstAverageReflectionCoefficientAndReturnLossDisplayModesOfTheSensorMenusShowTheirReadings()
        {
            var reading = new InlineSensorMeasurements { BurstAverageManual = 10f, BurstAverageAuto = 12f, ReflectionCoefficient = 0.2f, ReturnLoss = 14f };
            Assert.Equal(new[] { "10.00 dBm", "0.20" }, ShowInLineReadings(MeasurementModeEnum.BurstAverageManual, MeasurementModeEnum.ReflectionCoeff, reading));
            Assert.Equal(new[] { "12.00 dBm", "14.00 dB" }, ShowInLineReadings(MeasurementModeEnum.BurstAverageAuto, MeasurementModeEnum.ReturnLoss, reading));
        }

        [Fact]
        public void AfterAnOffsetEntryRelativeOnSwitchesRelativeModeOn()
        {
            var view = PowerMeterDefaultView.GetNewInstance();
            var menus = new PowerMeterMenuController { ParameterEntryBox = new ParameterEntry(), SyncContext = new ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext() };
            // The entry box's power unit menu, as the application manager hands it on.
            var units = new CollapsiblePanel(Enumerations.SharedMenusString[(int)Enumerations.SharedMenusEnum.UnitPower]);
            units.AddCollapsibleMenu(new PowerUnitMenu());
            menus[units.KeyName] = units;
            var amplitude = new AmplitudeMenu();
            menus.ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString(), amplitude);
            amplitude.PowerMeterView = view;
            amplitude.BindingButtons(menus.SyncContext);
            try
            {
                // Offset pressed opens its entry box, which then closes.
                amplitude.OffsetButton.ActivateButtonClicked(0);
                Assert.True(menus.ParameterEntryBox.Visible);
                menus.DeActivateParameterEntryBox();
                amplitude.RelativeButton.ActivateButtonClicked(0);
                Assert.True(view.RelativeMode);
            }
            finally
            {
                amplitude.UnbindingButtons();
                menus.ParameterEntryBox.Dispose();
                menus.Dispose();
            }
        }
    }
}
