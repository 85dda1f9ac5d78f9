using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using ZENDARO.VIP;
using ZENDARO.VIP.App;
using ZENDARO.VIP.Wrappers;
using ZENDARO.Gui.VIP.AutoFilenameSettings;
using ZENDARO.Gui.VIP.ReportGenerator;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The fibre inspection application's manager as the system factory gets it: live view, a
    /// still image captured from the probe (the camera stand-in's plain frame), its analysis
    /// against the default test profile and the PDF report of the result; and its auto file name
    /// dialog, which keeps the start number it opened with when the number's field is cleared, and
    /// its report dialog, whose added files stay checked after its header box was ticked.
    /// </summary>
    public class VipTests
    {
        private class CustomerInfo : ICustomerInfo
        {
            public string Customer { get; set; }
            public string Location { get; set; }
            public string Operator { get; set; }
            public string Notes { get; set; }
        }

        [Fact]
        public void CapturedFrameIsAnalyzedAndReported()
        {
            var vip = VipManager.GetInstance();
            // As the display control does with each captured frame: it becomes the still image.
            vip.ImageCapturedEvent += (s, e) => vip.StillImage = vip.CapturedImage;
            vip.Live();

            Assert.Equal(MS_CODE.MSVIP_SUCCESS, vip.Capture());
            Assert.True(vip.ImageCaptured);
            Assert.Equal(640, vip.CapturedImage.Width);

            Assert.Equal(MS_CODE.MSVIP_SUCCESS, vip.Analyze());
            Assert.True(vip.IsAnalyzed);
            Assert.Equal(VIPEnum.PassFail.Pass, vip.InspectionResult.OverallResult);
            Assert.Equal(new[] { "Core", "Cladding", "Adhesive", "Contact" },
                vip.InspectionResult.ZoneResults.ConvertAll(z => z.ZoneName));

            var pdf = Path.Combine(Path.GetTempPath(), "VipTests-report.pdf");
            File.Delete(pdf);
            var customer = new CustomerInfo { Customer = "ACME", Location = "Site 4", Operator = "J. Doe", Notes = "after cleaning" };
            Assert.Equal(MS_CODE.MSVIP_SUCCESS,
                vip.GeneratePdfReport(true, true, true, customer, false, null, pdf, new List<string>()));
            var report = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            Assert.StartsWith("%PDF-1.4", report);
            Assert.EndsWith("%%EOF\n", report);
            foreach (var line in new[] { "(Customer: ACME)", "(Operator: J. Doe)", "(File: ActiveImage.vipi)", "(  Result: PASS)", "(  Profile: SM PC > 45" })
                Assert.Contains(line, report);
        }

        [Fact]
        public void TheProbesFramesStillReachTheManagerAfterAGarbageCollectionWhileLiveAndAfterACapture()
        {
            var vip = (VipManager)VipManager.GetInstance();
            var captured = (AutoResetEvent)typeof(VipManager).GetField("_imageCaptured", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vip);

            // As starting the live view does.
            vip.RegisterCallback();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // As the probe does with each frame while live.
            CameraCaptureNative.TriggerStillImage();
            Assert.True(captured.WaitOne(0));

            vip.Live();
            Assert.Equal(MS_CODE.MSVIP_SUCCESS, vip.Capture());
            GC.Collect();
            GC.WaitForPendingFinalizers();
            CameraCaptureNative.TriggerStillImage();
            Assert.True(captured.WaitOne(0));
        }

        [Fact]
        public void AClearedStartNumberKeepsTheNumberTheAutoFilenameDialogOpenedWith()
        {
            var setup = new ZENDARO.VIP.View.Setup { AutoFileNameSetup = new ZENDARO.VIP.View.AutoFileNameSetup { DirectoryPath = @"\User\Internal\", FileNamePrefix = "Vip", StartNumber = 7 } };
            using (var window = new AutoSaveSettingsWindow { ViewSetup = setup })
            {
                window.OnActivation();
                var fields = GuiScreenTests.Descendants(window).OfType<AutoSaveSettingsControl>().Single();
                // As the start number editor does when its last digit is deleted.
                fields.FileStartNumber = "";
                fields.OnSettingChangedEvent(null);
                window.HandleUpdates();
                Assert.Equal(7, setup.AutoFileNameSetup.StartNumber);
            }
        }

        [Fact]
        public void FilesAddedToTheReportAfterItsHeaderBoxWasTickedStayChecked()
        {
            using (var control = new ReportGenerateControl(null))
            {
                control.ClearList();
                GuiScreenTests.Descendants(control).OfType<EvreRex.TransparentControls.TCheckBox>().Single(c => c.Name == "HeaderCheckBox").Checked = true;
                // As the file browser's Enter does with the files chosen.
                typeof(ReportGenerateControl).GetMethod("CreateItemList", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new List<string> { @"\User\Internal\a.vipi", @"\User\Internal\b.vipi" } });
                Assert.Equal(2, control.CheckedItemList.Count);
            }
        }
    }
}
