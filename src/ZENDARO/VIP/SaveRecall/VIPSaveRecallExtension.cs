/*
 * Converts a VIP view's measurement, setup and PDF report settings to and from XML for save and
 * recall. Saving builds an Application element with one child per setting, then nests an
 * AutoFileNameSetup element and a PDFReport element made by the narrower ToXElement overloads.
 * Recall walks the same tree the other way: ToIApplication writes values into an existing view
 * object, then hands the two nested elements to ToIAutoFileNameSetup and ToIReport. Each reader
 * returns the object it was given and leaves it untouched when its element is null, so a file
 * missing a section keeps the view's current values for that section.
 */
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;

namespace ZENDARO.VIP.SaveRecall
{
    /// <summary>
    /// Extension Class for VIP to save recall for multiple application class.
    /// </summary>
    /// <CreateDate>2024/04/17</CreateDate>
    /// <UpdateDate>2024/05/17</UpdateDate>
    internal static class VIPSaveRecallExtension
    {
        #region Constant
        /// <summary>
        /// Element and attribute names shared by the writers and the readers; renaming one changes
        /// the file format, and files saved under the old name no longer match on recall.
        /// </summary>
        private const string OverlayStatusTag = "OverlayStatus";
        private const string AutoResultTableTag = "AutoResultTable";
        private const string ProbeModelTag = "ProbeModel";
        private const string TipTypeTag = "TipType";
        private const string TestProfileTag = "TestProfile";
        private const string AutoAnalyzeTag = "AutoAnalyze";
        private const string AutoFileNameTag = "AutoFileName";
        private const string AutoFileNameSetupTag = "AutoFileNameSetup";
        private const string DirectoryPathTag = "DirectoryPath";
        private const string FileNamePrefixTag = "Prefix";
        private const string FileNameStartNumberTag = "StartNumber";
        private const string IncludeDateTag = "IncludeDate";
        private const string PDFReportTag = "PDFReport";
        private const string CustomerTag = "Customer";
        private const string ProjectTag = "Project";
        private const string OperatorTag = "Operator";
        private const string NotesTag = "Notes";
        private const string IncludeLogoTag = "IncludeLogo";
        private const string FilePathTag = "FilePath";
        #endregion

        public static XElement ToXElement(this IVIPView source)
        {
            // ApplicationType and MeasurementType are written here but never read back by
            // ToIApplication, which sets MeasurementType to Live instead.
            var element = new XElement("Application",
                new XElement("ApplicationType", source.ApplicationType.ToString()),
                new XElement("MeasurementType", source.Measurement.MeasurementType),
                new XElement(ProbeModelTag, source.Setup.ProbeModel),
                new XElement(TipTypeTag, source.Setup.TipType),
                new XElement(TestProfileTag, source.Setup.TestProfile),
                new XElement(OverlayStatusTag, source.Measurement.OverlayStatus),
                new XElement(AutoResultTableTag, source.Measurement.AutoResultTable),
                new XElement(AutoAnalyzeTag, source.Setup.AutoAnalyze),
                new XElement(AutoFileNameTag, source.Setup.AutoFileName));
            element.Add(source.Setup.AutoFileNameSetup.ToXElement());
            element.Add(source.Report.ToXElement());
            return element;
        }

        public static XElement ToXElement(this IAutoFileNameSetup source)
        {
            var element = new XElement(AutoFileNameSetupTag,
                new XElement(DirectoryPathTag, source.DirectoryPath),
                new XElement(FileNamePrefixTag, source.FileNamePrefix),
                new XElement(FileNameStartNumberTag, source.StartNumber),
                new XElement(IncludeDateTag, source.IncludeDate));
            return element;
        }

        public static XElement ToXElement(this IReport source)
        {
            // The FilePath attribute is written only when the logo is included; with IncludeLogo
            // false the element is just <IncludeLogo>false</IncludeLogo>, so the logo path is not
            // saved.
            var logoElement = source.IncludeLogo
                                  ? new XElement(IncludeLogoTag, new XAttribute(FilePathTag, source.LogoPath), source.IncludeLogo)
                                  : new XElement(IncludeLogoTag, source.IncludeLogo);

            var reportElement = new XElement(PDFReportTag,
                new XElement(CustomerTag, source.Customer),
                new XElement(ProjectTag, source.Project),
                new XElement(OperatorTag, source.Operator),
                new XElement(NotesTag, source.Notes));

            reportElement.Add(logoElement);

            return reportElement;
        }

        /// <summary>
        /// Fills obj in place and returns it; each property is looked up by tag with its current
        /// value passed to the helper, and children are found by name, so element order in the file
        /// does not matter.
        /// </summary>
        public static IVIPView ToIApplication(this XElement source, IVIPView obj)
        {
            if (source == null)
                return obj;

            // MeasurementType is always set to Live here rather than taken from the file.
            obj.Measurement.MeasurementType = App.VIPEnum.MeasurementType.Live;
            obj.Setup.ProbeModel = source.ElementToEnum(ProbeModelTag, obj.Setup.ProbeModel);
            obj.Setup.TipType = source.ElementToEnum(TipTypeTag, obj.Setup.TipType);
            obj.Setup.TestProfile = source.ElementToEnum(TestProfileTag, obj.Setup.TestProfile);
            obj.Measurement.OverlayStatus = source.ElementToEnum(OverlayStatusTag, obj.Measurement.OverlayStatus);
            obj.Measurement.AutoResultTable = source.ElementToEnum(AutoResultTableTag, obj.Measurement.AutoResultTable);
            obj.Setup.AutoAnalyze = source.ElementToEnum(AutoAnalyzeTag, obj.Setup.AutoAnalyze);
            obj.Setup.AutoFileName = source.ElementToEnum(AutoFileNameTag, obj.Setup.AutoFileName);
            // XElement.Element returns null when the child is absent, which the nested reader
            // treats as nothing to apply.
            source.Element(AutoFileNameSetupTag).ToIAutoFileNameSetup(obj.Setup.AutoFileNameSetup);
            source.Element(PDFReportTag).ToIReport(obj.Report);
            return obj;
        }

        public static IAutoFileNameSetup ToIAutoFileNameSetup(this XElement source, IAutoFileNameSetup obj)
        {
            if (source == null)
                return obj;

            obj.DirectoryPath = source.ElementToString(DirectoryPathTag, obj.DirectoryPath);
            obj.FileNamePrefix = source.ElementToString(FileNamePrefixTag, obj.FileNamePrefix);
            // StartNumber is read as an int and IncludeDate as a boolean, matching the values the
            // IAutoFileNameSetup overload writes.
            obj.StartNumber = source.ElementToInt(FileNameStartNumberTag, obj.StartNumber);
            obj.IncludeDate = source.ElementToBoolean(IncludeDateTag, obj.IncludeDate);
            return obj;
        }

        public static IReport ToIReport(this XElement source, IReport obj)
        {
            if (source == null)
                return obj;
            obj.Customer = source.ElementToString(CustomerTag, obj.Customer);
            obj.Project = source.ElementToString(ProjectTag, obj.Project);
            obj.Operator = source.ElementToString(OperatorTag, obj.Operator);
            obj.Notes = source.ElementToString(NotesTag, obj.Notes);

            // IncludeLogo and LogoPath change only when the IncludeLogo element exists; a file
            // saved with IncludeLogo false has no FilePath attribute, so LogoPath is then read
            // with only its current value to go on.
            var logoElement = source.Element(IncludeLogoTag);
            if (logoElement != null)
            {
                obj.IncludeLogo = source.ElementToBoolean(IncludeLogoTag, obj.IncludeLogo);
                obj.LogoPath = logoElement.AttributeToString(FilePathTag, obj.LogoPath);
            }

            return obj;
        }
    }
}
