using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.CommonGui.DisplayControl;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.VIP.App;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VnaGui.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.SysServices.SSEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The program as Main_Gui builds it, without its form: SystemFactory (006) builds the
    /// hardware modules, the core, the system services and the SCPI parser, takes the display
    /// control (037) and starts the application, whose presenters (001) PresenterFactory joins to
    /// the default views (015/033) and to the VNA application (005/013) sweeping the instrument
    /// stand-in. The tests work the views as the menus do and read the application and the display.
    /// </summary>
    public sealed class ProgramGui : IDisposable
    {
        public ProgramGui()
        {
            // The factory registers the application views' defaults as at the program's start
            // (another test class registers the power meter's on the same view controller).
            ((ZENDARO.Core.View.ViewController)ZENDARO.Core.View.ViewController.GetController()).ApplicationDefaults.Clear();
            var factory = SystemFactory.GetInstance();
            factory.BuildSystemServices();
            factory.BuildMessageCenter();
            Display = DisplayControlFactory.GetGraphWindow();
            factory.WithDisplayControl(Display).WithRenderControl(new ZENDARO.Gui.RenderControl { StopRender = () => { }, StartRender = () => { } }).Build();
            factory.StartApplication();
            App = (IVnaApplication)factory.CoreControl.ChannelCollection.ActiveChannel.ActiveApplication;
            // Where the VNA application tests made the application first (on a core of their own,
            // idle when they end), the program's core finds it made and does not list it among
            // the channel's applications it takes out of idle.
            App.ExitIdleState();
        }

        internal MainWindow Display { get; private set; }
        // The program's view: a recalled setup takes its place.
        internal IVnaView View
        {
            get { return (IVnaView)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication; }
        }
        internal IVnaApplication App { get; private set; }

        internal ZENDARO.VnaApp.Traces.IITrace AppTrace
        {
            get { return (ZENDARO.VnaApp.Traces.IITrace)App.TraceCollection[0]; }
        }

        internal IDisplayTrace DisplayTrace
        {
            get { return ((IDisplayControlView)Display).ChannelCollection[0].LiveTrace[0]; }
        }

        public void Dispose()
        {
            App.EnterIdleState();
        }
    }

    /// <summary>The one program the classes of the collection share.</summary>
    [CollectionDefinition(ProgramApplicationsLast.Collection)]
    public class ProgramCollection : ICollectionFixture<ProgramGui>
    {
    }

    [Collection(ProgramApplicationsLast.Collection)]
    public class PresenterTests
    {
        private readonly ProgramGui _gui;

        public PresenterTests(ProgramGui gui)
        {
            _gui = gui;
        }

        private string Label(PlacementEnum placement)
        {
            return _gui.DisplayTrace.TraceLabelManager.TraceLabels.Single(l => l.Placement == placement).Text;
        }

        [Fact]
        public void AStopFrequencyEnteredReachesTheSweepAndOneAboveTheInstrumentsRangeIsHeldAtItsMaximum()
        {
            var frequency = _gui.View.Frequency;
            var sweep = _gui.App.LinearFrequencySweep;

            frequency.StopFrequency = "3,GHz";
            Assert.Equal(3e9, sweep.Stop);

            frequency.StopFrequency = "90,GHz";
            Assert.Equal(SystemConfigurable.MaxSystemFreq, sweep.Stop);
            Assert.Equal(4e9, sweep.Stop);
            // The view shows the value the sweep kept.
            Assert.Equal("4000000000,Hz", frequency.StopFrequency);
        }

        [Fact]
        public void EntriesInARowThroughTheSharedEntryHandlerEachSetOnlyTheirOwnSetting()
        {
            // As the menu controller binds its one entry handler anew for each item pressed:
            // Start Freq 300 MHz, then Stop Freq 3000 MHz.
            using (var box = new Gui.Common.Components.ParameterEntry.ParameterEntry { MenuCtrl = new Gui.Common.Menus.BaseMenuController(), MenuKeyName = " " })
            {
                var handler = new Gui.Common.Components.ParameterEntry.ParameterHandler(box, new CommonGui.SharedComponents.WindowsFormsSynchronizationContext());
                handler.DataBinding = new System.Windows.Forms.Binding("DataValue", _gui.View.Frequency, "StartFrequency");
                handler.CurrentValue = "300,MHz";
                handler.DataBinding = new System.Windows.Forms.Binding("DataValue", _gui.View.Frequency, "StopFrequency");
                handler.CurrentValue = "3000,MHz";
            }
            Assert.Equal(300e6, _gui.App.LinearFrequencySweep.Start);
            Assert.Equal(3e9, _gui.App.LinearFrequencySweep.Stop);
        }

        [Fact]
        public void AMarkerMovedInTheViewReadsTheTraceAtItsNewFrequency()
        {
            var marker = _gui.View.LiveTraces.Traces.First().FreqMarkers.Markers.Single(m => m.MarkerNum == MarkerEnum.Mkr1);
            marker.MarkerState = OnOffStatus.On;
            marker.MarkerPosition = "1,GHz";

            var appMarker = _gui.AppTrace.MarkerCollection[MarkerEnum.Mkr1];
            Assert.True(appMarker.IsOn);
            float[] values = VnaApplicationTests.NextSweep(_gui.AppTrace, 2);
            int index = appMarker.MarkerDataPointValue;
            var frequencies = _gui.AppTrace.DisplayMode.ActiveSweepList;
            double step = frequencies[1] - frequencies[0];
            Assert.InRange(frequencies[index], 1e9 - step / 2, 1e9 + step / 2);

            // The view's readouts and the display's marker take the trace's value at that point.
            float value = values[index];
            Assert.Equal("1000.000,MHz", marker.PositionReadout);
            Assert.Equal(value.ToString("0.00") + ",dB", marker.ValueReadout);
            var shown = _gui.DisplayTrace.MarkerCollection[MarkerEnum.Mkr1];
            Assert.True(shown.IsOn);
            Assert.Equal(value, shown.MarkerRealValue, 2);
            Assert.Equal("M1 1000.000 MHz " + value.ToString("0.00") + " dB", shown.ReadoutString);
        }

        [Fact]
        public void TheTraceLabelsNameTheSweepRangeTheMeasurementAndTheCalibration()
        {
            // The span is kept about the center and the center about the span.
            _gui.View.Frequency.SpanFrequency = "2,GHz";
            _gui.View.Frequency.CenterFrequency = "1.5,GHz";
            Assert.Equal("500 MHz", Label(PlacementEnum.BottomLeft));
            Assert.Equal("2500 MHz", Label(PlacementEnum.BottomRight));
            Assert.Equal("Return Loss", Label(PlacementEnum.TopRight));
            Assert.Equal("CALIBRATION OFF", Label(PlacementEnum.TopLeft));

            _gui.View.LiveTraces.Traces.First().GraphType = GraphTypeEnum.SWR;
            Assert.Equal("VSWR", Label(PlacementEnum.TopRight));
            _gui.View.LiveTraces.Traces.First().GraphType = GraphTypeEnum.ReturnLoss;
            Assert.Equal("Return Loss", Label(PlacementEnum.TopRight));
        }

        [Fact]
        public void TheDisplayFormatChosenInTheMenuReachesTheApplicationAndOneSetByScpiReachesTheMenu()
        {
            // The measurement menu's display format toggle, bound by the menu to the trace view and
            // pressed as a shortcut presses it (by its key name).
            var menu = new ZENDARO.Gui.VnaGui.Components.Menus.DisplayMenu(ZENDARO.Configurable.InstrumentEnum.Sonic) { TraceView = _gui.View.LiveTraces };
            var button = menu.GetMenuButton("DisplayMenu#DisplayFormat#0");
            try
            {
                menu.BindingButtons(new ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext());
                Assert.Equal(0, button.IValue);
                button.ActivateButtonClicked(1);
                Assert.Equal("DUAL", Scpi.Ask(":CONF:MEAS:DISP?"));
                Scpi.Ask(":CONF:MEAS:DISP SING");
                Assert.Equal(0, button.IValue);
            }
            finally
            {
                _gui.View.LiveTraces.DisplayFormat = GuiEnum.DisplayFormat.Single;
                menu.UnbindingButtons();
                menu.Dispose();
            }
        }

        [Fact]
        public void TheSetupSavedWithTheVnaViewRecallsItsSweep()
        {
            var handler = SystemFactory.GetInstance().SystemServices.SaveRecallHandler;
            var path = Constants.SaveSettingDirectory + "VnaSetup";
            var stop = _gui.View.Frequency.StopFrequency;
            _gui.View.Frequency.StopFrequency = "3.5,GHz";
            Assert.True(handler.Save(path + ".txt", FileType.AllSetup));
            _gui.View.Frequency.StopFrequency = stop;

            SaveRecallMessage message;
            var recalled = (ISystemView)handler.Recall(path + ".stp", FileType.AllSetup, out message);
            Assert.Equal(SaveRecallMessage.None, message);
            var apps = recalled.ChannelCollection.ActiveChannel.ApplicationCollection;
            Assert.Equal(ApplicationEnum.TransmissionReflection, apps.ActiveApplicationType);
            var vna = (IVnaView)apps.Applications.Single();
            Assert.Equal("3500000000,Hz", vna.Frequency.StopFrequency);
        }

        [Fact]
        public void TheVipShowsTheProbePluggedInAtStartAndItsMeasurementMenuCapturesAFrameToAnalyze()
        {
            // As the system factory switches channel 1 to the VIP.
            var core = (Core.Channels.Channel)SystemFactory.GetInstance().CoreControl.ChannelCollection[Core.MTEnum.ChannelEnum.Ch1];
            var viewApps = (IIApplicationViewCollection)ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;
            _gui.App.HoldSweep();
            core.ActiveApplication = VIPFactory.GetInstance().GetApp(VnaAppFixture.InstrumentName, 0);
            viewApps.ActiveApplicationType = ApplicationEnum.VIP;
            var view = VIPFactory.GetInstance().GetView(ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel);
            viewApps.NotifyActiveApplicationChanged(ApplicationEnum.VIP);
            // As the display control does with each captured frame: it becomes the still image.
            EventHandler<Common.Events.OneParamEventArg<bool>> still = (o, e) => { if (!e.Arg1) view.Measurement.StillImage = view.Measurement.CapturedImage; };
            view.Measurement.ImageReadyEvent += still;
            try
            {
                Assert.True(PresenterFactory.Instance.BindVIPApplication(0));
                Assert.True(view.DeviceConnected);
                Assert.Equal(VIPEnum.VideoStatus.Live, view.VideoStatus);

                // The save dialog opened on live video freezes a frame to save, and goes back to
                // live when it closes.
                var menu = new Gui.VIP.VIPApplicationMenu(new Gui.Common.Menus.MenuKeyControl());
                Assert.True(menu.AppHandleOnDialogActivate(Gui.Common.Menus.Enumerations.DialogType.SaveFile));
                Assert.Equal(VIPEnum.VideoStatus.Captured, view.VideoStatus);
                menu.AppHandleOnDialogDeactivate(Gui.Common.Menus.Enumerations.DialogType.SaveFile);
                Assert.Equal(VIPEnum.VideoStatus.Live, view.VideoStatus);

                // The measurement menu's button, bound as the VIP menu binds it (its value parsed
                // as the measurement type), selects Captured.
                var binding = new System.Windows.Forms.Binding("SelectedValue", view.Measurement, "MeasurementType");
                binding.Parse += (o, e) => e.Value = (VIPEnum.MeasurementType)e.Value;
                using (var button = new Gui.Common.BindingHandler { DataBinding = binding })
                    button.CurrentValue = (int)VIPEnum.MeasurementType.Captured;
                Assert.Equal(VIPEnum.VideoStatus.Captured, view.VideoStatus);

                view.Measurement.Analyze();
                Assert.Equal(VIPEnum.VideoStatus.Analyzed, view.VideoStatus);
                Assert.Equal(VIPEnum.PassFail.Pass, view.Measurement.InspectionResult.OverallResult);
                Assert.True(view.Measurement.DisplayTabularInspectionResult);

                // Saved by the VIP's handlers for measurements (the image) and setups (the .vipi,
                // under the file type the VIP's save dialog lists it with), which the system
                // factory hands the save/recall handler while VIP is active, and reported as the
                // report window asks, with the logo the header settings write when opened.
                var path = Constants.InternalDirectory + "VipTest";
                var handler = new SaveRecallHandler(new Dictionary<FileType, ISaveRecall> { { FileType.Measurement, null }, { FileType.ActiveAppSetup, null } });
                VIPFactory.GetInstance().UpdateVIPSaveRecallHandler(handler);
                var vipi = menu.SaveRecallInfoList.Single(i => i.FileExtension == ".vipi");
                Assert.True(handler.Save(path + ".png", FileType.Measurement));
                Assert.True(handler.Save(path + ".vipi", vipi.FileType));
                using (var header = new Gui.VIP.ReportGenerator.HeaderSettingsWindow { ViewReportSettings = view.Report })
                    header.OnActivation();
                Assert.Equal(VIP.MS_CODE.MSVIP_SUCCESS, view.Report.GeneratePdfReport(true, true, true, path + ".pdf", new System.Collections.Generic.List<string>()));
                Assert.All(new[] { ".png", ".vipi", ".pdf" }, extension => Assert.True(System.IO.File.Exists(path + extension)));
            }
            finally
            {
                view.Measurement.ImageReadyEvent -= still;
                ((ApplicationCollection)viewApps).Applications = viewApps.Applications.Where(a => a.ApplicationType != ApplicationEnum.VIP).ToList();
                core.ActiveApplication.HoldSweep();
                core.ActiveApplication = _gui.App;
                viewApps.ActiveApplicationType = ApplicationEnum.TransmissionReflection;
                viewApps.NotifyActiveApplicationChanged(ApplicationEnum.TransmissionReflection);
                PresenterFactory.Instance.BindVnaApplication(0, true);
                _gui.App.ResumeSweep();
            }
        }

        [Fact]
        public void ASetupRecalledInExternalTriggerHoldsTheChannelAsItsRunHoldFieldShows()
        {
            var hold = (ZENDARO.VnaApp.Sweeps.Hold)_gui.App.Hold;
            try
            {
                // Saved in external trigger (which holds the channel), then recalled while the
                // channel runs continuously again.
                Assert.Null(Scpi.Ask(":SENS:SWE:TYPE EXT;:MMEM:STOR:STAT 0,\"internal/extSetup\";:SENS:SWE:TYPE CONT"));
                Assert.Equal(HoldStateEnum.Run, hold.SweepMode);
                Assert.Null(Scpi.Ask(":MMEM:LOAD:STAT 1,\"internal/extSetup.stp\""));
                // The recalled setup is the program's view now, whose change starts the
                // application on it (Main_Gui).
                SystemFactory.GetInstance().StartApplication();
                _gui.App.ExitIdleState();

                Assert.Equal(GuiEnum.SweepType.ExternalTrigger, _gui.View.Sweep.SweepType);
                Assert.Equal(GuiEnum.SweepState.Hold, _gui.View.Sweep.SweepState);
                Assert.Equal(HoldFunctionEnum.ExternalTrigger, hold.Function);
                Assert.Equal(HoldStateEnum.Hold, hold.SweepMode);
            }
            finally
            {
                Scpi.Ask(":SENS:SWE:TYPE CONT");
                // The instrument waits for an external trigger until a sweep configuration is sent
                // again, as a frequency change does; the later tests start on a running sweep.
                var stop = _gui.View.Frequency.StopFrequency;
                _gui.View.Frequency.StopFrequency = "3,GHz";
                _gui.View.Frequency.StopFrequency = stop;
                VnaApplicationTests.NextSweep(_gui.AppTrace);
            }
        }

        [Fact]
        public void TheTextExportHoldsTheSweepsPointsForTheSetFrequencies()
        {
            // The sweep the trace label test leaves (the SCPI tests run afterwards on it).
            _gui.View.Frequency.StartFrequency = "500,MHz";
            _gui.View.Frequency.StopFrequency = "2500,MHz";
            float[] values = VnaApplicationTests.NextSweep(_gui.AppTrace, 2);
            var path = Constants.SaveSettingDirectory + "VnaText";
            Assert.True(SystemFactory.GetInstance().SystemServices.SaveRecallHandler.Save(path + ".dat", FileType.Text));

            var lines = System.IO.File.ReadAllLines(path + ".txt");
            Assert.Contains("! START FREQ:\t500 MHz\t--", lines);
            Assert.Contains("! STOP FREQ:\t2500 MHz\t--", lines);
            var rows = lines.SkipWhile(l => !l.StartsWith("PNT")).Skip(1).Select(l => l.Split('\t')).ToArray();
            Assert.Equal(values.Length, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                Assert.Equal((i + 1).ToString(), rows[i][0]);
                // The trace's x column (FREQ.GHZ) comes before its data column.
                Assert.Equal(0.5 + 2.0 * i / (rows.Length - 1), double.Parse(rows[i][1], CultureInfo.InvariantCulture), 6);
                Assert.Equal(values[i], double.Parse(rows[i][2], CultureInfo.InvariantCulture), 1e-4);
            }
        }
    }
}
