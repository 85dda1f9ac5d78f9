namespace ZENDARO.VIP.View
{
    /// <summary>
    /// Builds a new view whose measurement, setup, auto file name and report settings are new
    /// objects, while the manager reference is shared.
    /// </summary>
    public static class VIPViewClone
    {
        /// <summary>
        /// Clone function.
        /// </summary>
        /// <param name="vipView">VIP view to clone</param>
        /// <returns>new VIP view object</returns>
        public static IVIPView Clone(this IVIPView vipView)
        {
            return CreateVIPView(vipView);
        }

        /// <summary>
        /// Create new VIP view object.
        /// </summary>
        /// <param name="srcView">VIP view </param>
        /// <returns>new VIP view object</returns>
        private static IVIPView CreateVIPView(IVIPView srcView)
        {
            // Read from the source before building, so the nested AutoFileNameSetup gets its own
            // copy of each field instead of sharing the source object.
            IAutoFileNameSetup autoFileNameSetup = srcView.Setup.AutoFileNameSetup;
            IMeasurement msg = srcView.Measurement;
            // The source view, measurement and report are cast to their concrete types to reach
            // VipManager. Any other IVIPView implementation throws InvalidCastException. The clone
            // is always created as a VIP application view.
            VIPView clone = new VIPView(ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum.VIP, ((VIPView)srcView).VipManager)
            {
                Measurement = new Measurement(((Measurement)msg).VipManager)
                {
                    // Only these three measurement settings are copied, and any other measurement
                    // state starts at its constructor default.
                    DisplayTabularInspectionResult = msg.DisplayTabularInspectionResult,
                    OverlayStatus = msg.OverlayStatus,
                    AutoResultTable = msg.AutoResultTable,
                },

                Setup = new Setup()
                {
                    ProbeModel = srcView.Setup.ProbeModel,
                    TipType = srcView.Setup.TipType,
                    TestProfile = srcView.Setup.TestProfile,
                    AutoAnalyze = srcView.Setup.AutoAnalyze,
                    AutoFileName = srcView.Setup.AutoFileName,
                    AutoFileNameSetup = new AutoFileNameSetup()
                    {
                        IncludeDate = autoFileNameSetup.IncludeDate,
                        DirectoryPath = autoFileNameSetup.DirectoryPath,
                        StartNumber = autoFileNameSetup.StartNumber,
                        FileNamePrefix = autoFileNameSetup.FileNamePrefix
                    }
                },

                Report = new Report(((Report)srcView.Report).VipManager)
                {
                    // String values are assigned by reference, which is fine because strings are
                    // immutable.
                    Customer = srcView.Report.Customer,
                    Project = srcView.Report.Project,
                    Operator = srcView.Report.Operator,
                    Notes = srcView.Report.Notes,
                    IncludeLogo = srcView.Report.IncludeLogo,
                    LogoPath = srcView.Report.LogoPath
                }
            };

            return clone;
        }
    }
}
