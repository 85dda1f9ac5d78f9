using System.Collections.Generic;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VIP.App;
using ZENDARO.VIP.Properties;

namespace ZENDARO.VIP.View
{
    /// <summary>
    /// PostSharp weaves change notification into the settable properties, so listeners hear about
    /// edits to Customer, Project, Operator, Notes, IncludeLogo and LogoPath without hand-written
    /// setters.
    /// </summary>
    [NotifyPropertyChanged]
    internal class Report : IReport
    {
        /// <summary>
        /// Create a Report instance.
        /// </summary>
        /// <param name="vipManager">VIP Manager reference</param>
        internal Report(IVipManager vipManager)
            : base()
        {
            // The manager is set only here, and the clone reuses the same manager reference, so
            // every copy of a report talks to the same manager.
            VipManager = vipManager;
        }

        #region Properties

        /// <summary>
        /// VIP Manager reference.
        /// </summary>
        internal IVipManager VipManager { get; private set; }

        /// <summary>
        /// Customer name.
        /// </summary>
        public string Customer { get; set; }

        /// <summary>
        /// Location of the VIP result.
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Operator name.
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// IsIncludeLogo.
        /// </summary>
        public bool IncludeLogo { get; set; }

        /// <summary>
        /// Logo path if the report need include Logo.
        /// </summary>
        public string LogoPath { get; set; }

        #endregion

        /// <summary>
        /// Generate VIP report.
        /// </summary>
        /// <param name="propIncludeAnalysisResults">Is include analyze result.</param>
        /// <param name="propIncludeAnalysisDetails">Is include analyze result detail.</param>
        /// <param name="includeCurrentResult">Is include current result.</param>
        /// <param name="pdfFilPath">Report file path.</param>
        /// <param name="vipFilePaths">Vip file path list.</param>
        /// <returns>MS_CODE return value</returns>
        public ZENDARO.VIP.MS_CODE GeneratePdfReport(
            bool propIncludeAnalysisResults,
            bool propIncludeAnalysisDetails,
            bool includeCurrentResult,
            string pdfFilPath,
            List<string> vipFilePaths)
        {
            // The current property values are copied into a fresh CustomerInfo on each call, so
            // later edits to this report do not change a request already handed over. Project is
            // passed as Location. The result code comes straight from the manager, and IncludeLogo
            // and LogoPath are passed as given, with no check that the path exists.
            return VipManager.GeneratePdfReport(
                propIncludeAnalysisResults,
                propIncludeAnalysisDetails,
                includeCurrentResult,
                new CustomerInfo()
                {
                    Notes = Notes,
                    Location = Project,
                    Customer = Customer,
                    Operator = Operator
                },
                IncludeLogo,
                LogoPath,
                pdfFilPath,
                vipFilePaths);
        }
    }
}
