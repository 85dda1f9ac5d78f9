/*
 * Holds report header text and logo options, and writes a PDF from include flags, a target path
 * and a list of VIP files, returning an MS_CODE status.
 */
using System.Collections.Generic;

namespace ZENDARO.VIP.View
{
    public interface IReport
    {
        string Customer { get; set; }
        string Project { get; set; }
        string Operator { get; set; }
        string Notes { get; set; }
        
        bool IncludeLogo { get; set; }
        string LogoPath { get; set; }

        MS_CODE GeneratePdfReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, bool includeCurrentResult, string pdfFilPath, List<string> vipFilePaths);
    }
}
