/*
 * Builds a fresh VIP view filled with the default measurement, setup and report values for a new
 * session. The one manager passed in is given to the view, its Measurement and its Report, so all
 * three share the same manager instance.
 */
using ZENDARO.Common.Utilities;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.VIP.App;
using static ZENDARO.VIP.App.VIPEnum;

namespace ZENDARO.VIP.View
{
    /// <summary>
    /// ZENDARO VIP App default values for each Session.
    /// </summary>
    internal static class VIPDefaultView
    {
        /// <summary>
        /// Get a new instance of <see cref="IVIPView"/> with default values.
        /// </summary>
        public static IVIPView GetNewInstance(IVipManager vipManager)
        {
            // MeasurementType Live matches the value ToIApplication forces on recall, and
            // IncludeLogo true means that saving these defaults writes the logo's FilePath
            // attribute.
            var applicationView = new VIPView(ApplicationEnum.VIP, vipManager)
            {
                Measurement = new Measurement(vipManager)
                {
                    MeasurementType = MeasurementType.Live,
                    DisplayTabularInspectionResult = false,
                    OverlayStatus = OnOffStatus.On,
                    AutoResultTable = OnOffStatus.On
                },
                Setup = new Setup
                {
                    ProbeModel = ProbeModel.G0306A,
                    TipType = TipType.SC_APC_F,
                    TestProfile = TestProfile.SM_PC_GreaterThan45,
                    AutoAnalyze = OnOffStatus.Off,
                    AutoFileName = OnOffStatus.Off,
                    AutoFileNameSetup = new AutoFileNameSetup()
                    {
                        IncludeDate = true,
                        DirectoryPath = "\\User\\Internal\\",
                        StartNumber = 1,
                        FileNamePrefix = "VIP"
                    }
                },
                Report = new Report(vipManager)
                {
                    Customer = "",
                    Project = "",
                    Operator = "",
                    Notes = "",
                    LogoPath = Constants.InternalDirectory + "rendalor_logo.png",
                    IncludeLogo = true,
                },
            };
            return applicationView;
        }
    }
}
