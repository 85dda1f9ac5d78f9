/*
 * Writes and reads the "Header" element at the top of a saved file. CreateElementHeader gathers
 * model, options, serial number, BSP and package data from the system log, adds the caller's
 * description and file type, the current time and FileFormatVersion, and then appends a GPS
 * subtree built from the GPS view. GetDataFromElementHeader reads those text values back into the
 * string properties. Only an instance made with a system log and GPS view can write a header,
 * since writing uses both; the parameterless constructor suits parsing only.
 */
namespace ZENDARO.SysServices.SaveRecall
{
    using System;
    using System.Xml.Linq;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Core.Interfaces.Common.Events;
    using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.GuiEnum;

    /// <summary>
    /// This class contains the Model Number and Options information to be
    /// used when saving a calibration to a file.
    /// </summary>
    public class SaveRecallHeader
    {
        /// <summary>
        /// Root tag.
        /// </summary>
        private const string HeaderTag = "Header";

        /// <summary>
        /// Active Calibration header tags.
        /// </summary>
        private const string ModelTag = "Model";

        /// <summary>
        /// Writing and parsing both use these tag constants, so renaming one changes the file
        /// format both ways.
        /// </summary>
        private const string OptionInstalledTag = "OptionsInstalled";
        private const string ExternalSerialNumberTag = "ExternalSerialNumber";

        private const string FileTypeTag = "FileType";

        private const string DescriptionTag = "Description";

        private const string TimeStampTag = "TimeStamp";
        private const string BspVersionTag = "BSPVersion";

        private const string PackageInfoTag = "PackageInfo";

        /// <summary>
        /// These tags make up the GPS subtree: State, then UTC, Latitude and Longitude (each with
        /// Degree, Minutes, Seconds and Radians), and Altitude only for a 3D fix.
        /// </summary>
        public const string GPSTag = "GPS";

        public const string StateTag = "State";
        public const string LatitudeTag = "Latitude";
        public const string LongitudeTag = "Longitude";
        public const string AltitudeTag = "Altitude";

        public const string DegreeTag = "Degree";
        public const string MinutesTag = "Minutes";
        public const string SecondsTag = "Seconds";
        public const string RadiansTag = "Radians";
        public const string UTCTag = "UTC";
        /// <summary>
        /// The tag text is "FileVersion", not the constant's name; its content is
        /// FileFormatVersion.
        /// </summary>
        public const string FileFormatTag = "FileVersion";
        private readonly ISystemLog _systemLog;
        private readonly IGPSView _gpsView;
        /// <summary>
        /// Every written header carries this value unchanged; parsing copies whatever the file
        /// holds into FileVersion without comparing it to this constant.
        /// </summary>
        public const string FileFormatVersion = @"1.00.000";

        /// <summary>
        /// Gets the Model Number.
        /// </summary>
        public string ModelNumber { get; private set; }

        /// <summary>
        /// Gets the installed options.
        /// </summary>
        public string OptionsInstalled { get; private set; }

        /// <summary>
        /// Holds the file's text as read; during recall it is compared ordinally with the current
        /// instrument's serial number, converted with ToString.
        /// </summary>
        public string ExternalSerialNumber { get; private set; }
        /// <summary>
        /// Gets the type of file type.
        /// </summary>
        public string FileType { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        public string TimeStamp { get; private set; }

        public string BSPVersion { get; private set; }

        public string PackageInfo { get; private set; }

        /// <summary>
        /// GetDataFromElementHeader never reads the GPS subtree, so this stays empty after parsing.
        /// </summary>
        public string GPSState { get; private set; }

        public string FileVersion { get; private set; }

        #region Public Methods

        /// <summary>
        /// Both dependencies are stored only for CreateElementHeader; every property starts as an
        /// empty string rather than null.
        /// </summary>
        public SaveRecallHeader(ISystemLog systemLog, IGPSView gpsView)
        {
            _systemLog = systemLog;
            _gpsView = gpsView;
            ModelNumber = string.Empty;
            OptionsInstalled = string.Empty;
            ExternalSerialNumber = string.Empty;
            FileType = string.Empty;
            Description = string.Empty;
            TimeStamp = string.Empty;
            BSPVersion = string.Empty;
            PackageInfo = string.Empty;
            GPSState = string.Empty;
            FileVersion = string.Empty;
        }

        /// <summary>
        /// Leaves the system log and GPS view null, so this instance is only for
        /// GetDataFromElementHeader.
        /// </summary>
        public SaveRecallHeader()
        {
            ModelNumber = string.Empty;
            OptionsInstalled = string.Empty;
            ExternalSerialNumber = string.Empty;
            FileType = string.Empty;
            Description = string.Empty;
            TimeStamp = string.Empty;
            BSPVersion = string.Empty;
            PackageInfo = string.Empty;
            GPSState = string.Empty;
            FileVersion = string.Empty;
        }

        /// <summary>
        /// Parses the element header for data.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        /// <returns></returns>
        public bool GetDataFromElementHeader(XElement rootElement)
        {
            // Returns false without touching any property when there is no Header child.
            XElement headerElement = rootElement.Element(HeaderTag);
            if (headerElement == null)
            {
                // A missing Header child ends parsing here, with every property still at its prior
                // value.
                return false;
            }

            // Get the Model Number
            XElement element = headerElement.Element(ModelTag);
            // Each child is optional; a missing one keeps the property's prior value, which is
            // empty after construction.
            if (element != null)
            {
                ModelNumber = element.Value;
            }

            // Get the options string
            element = headerElement.Element(OptionInstalledTag);
            if (element != null)
            {
                OptionsInstalled = element.Value;
            }

            // Get the new external serial number
            element = headerElement.Element(ExternalSerialNumberTag);
            if (element != null)
            {
                ExternalSerialNumber = element.Value;
            }

            // Get the file type            
            element = headerElement.Element(FileTypeTag);
            if (element != null)
            {
                FileType = element.Value;
            }

            // Get the description            
            element = headerElement.Element(DescriptionTag);
            if (element != null)
            {
                Description = element.Value;
            }

            // Get the timestamp               
            element = headerElement.Element(TimeStampTag);
            if (element != null)
            {
                TimeStamp = element.Value;
            }

            // Get the bsp version               
            element = headerElement.Element(BspVersionTag);
            if (element != null)
            {
                BSPVersion = element.Value;
            }

            // Get the package info               
            element = headerElement.Element(PackageInfoTag);
            if (element != null)
            {
                PackageInfo = element.Value;
            }

            // Get the file version
            element = headerElement.Element(FileFormatTag);
            if (element != null)
            {
                FileVersion = element.Value;
            }

            // Returns true once Header exists, even if none of its children were present.
            return true;
        }

        /// <summary>
        /// Builds the Header element; description and fileType are written as given, and the GPS
        /// part depends on the GPS view's state after the refresh below.
        /// </summary>
        public XElement CreateElementHeader(string description, string fileType)
        {
            // Refreshes GPS data first, so GPSState, DataState and the info objects read below
            // reflect this call.
            _gpsView.GetGPSInfo();

            // Requirement 1.0 Header tag
            var element = new XElement(
                HeaderTag,
                new XElement(ModelTag, _systemLog.ModelNumberProperty),
                new XElement(OptionInstalledTag, _systemLog.OptionsInstalledProperty),
                new XElement(ExternalSerialNumberTag, _systemLog.ExternalSerialNumberProperty),
                new XElement(FileTypeTag, fileType),
                new XElement(DescriptionTag, description),
                new XElement(TimeStampTag, DateTime.Now.ToTimeStamp()),
                new XElement(BspVersionTag, _systemLog.BSPVersionProperty),
                new XElement(PackageInfoTag, _systemLog.PackageInfoProperty),
                new XElement(FileFormatTag, FileFormatVersion));
            string gpsStateString;
            // The state text is "On" only for a Connected receiver; any other state is written as
            // "Off".
            switch (_gpsView.GPSState)
            {
                case ZENDARO.VnaGui.View.GuiEnum.GPSState.Connected:
                    gpsStateString = "On";
                    break;
                default:
                    gpsStateString = "Off";
                    break;
            }

            // DataState picks the GPS detail: current data adds a fix label and position, last
            // data adds "No Fix" with the last known position, and anything else writes only the
            // State element.
            switch (_gpsView.DataState)
            {
                case DataState.CurrentData:
                    IGPSInfo gpsInfo = _gpsView.CurrentInfo;
                    // Any fix type other than ThreeD is labelled 2D here; altitude is likewise
                    // written only for a 3D fix.
                    string quality = (gpsInfo.FixAvailable == GPSEnums.FixType.ThreeD) ? "3D" : "2D";
                    // For example, a connected receiver with a 3D fix gives "On; Good Fix (3D)".
                    gpsStateString = gpsStateString + "; Good Fix (" + quality + ")";
                    element.Add(CreateGPSInfoElement(gpsInfo, gpsStateString));
                    return element;
                case DataState.LastData:
                    // A stale position is still written, but labelled, giving text such as "On; No
                    // Fix" or "Off; No Fix".
                    gpsInfo = _gpsView.LastInfo;
                    gpsStateString += "; No Fix";
                    element.Add(CreateGPSInfoElement(gpsInfo, gpsStateString));
                    return element;
                default:
                    // Without usable data the GPS element holds only State, such as "Off".
                    element.Add(new XElement(GPSTag, new XElement(StateTag, gpsStateString)));
                    return element;
            }
        }

        /// <summary>
        /// Builds one GPS element from a single info snapshot; the state text comes already
        /// composed by the caller.
        /// </summary>
        private XElement CreateGPSInfoElement(IGPSInfo gpsInfo, string gpsState)
        {
            // Radians are computed from the unsigned degrees, minutes and seconds; the hemisphere
            // sign is added later as text.
            string latitudeRads = UnitConversion.ConvertDegreeToRadians(
                                                                        gpsInfo.Latitude.Degrees,
                                                                        gpsInfo.Latitude.Minutes,
                                                                        gpsInfo.Latitude.Seconds).ToString();
            string longitudeRads = UnitConversion.ConvertDegreeToRadians(
                                                                         gpsInfo.Longitude.Degrees,
                                                                         gpsInfo.Longitude.Minutes,
                                                                         gpsInfo.Longitude.Seconds).ToString();
            // Southern latitude and western longitude get a "-" prefix on the Degree and Radians
            // text only; for example 33 degrees south is written as Degree "-33", while Minutes
            // and Seconds stay unsigned.
            string latDirection = gpsInfo.Latitude.RefDirection == 'S' ? "-" : "";
            string lonDirection = gpsInfo.Longitude.RefDirection == 'W' ? "-" : "";
            // UTC is converted to universal time before formatting, so the stamp does not depend
            // on the instrument's local time zone.
            var element = new XElement(
                                       GPSTag,
                                       new XElement(StateTag, gpsState),
                                       new XElement(UTCTag, gpsInfo.UTC.ToUniversalTime().ToTimeStamp()),
                                       new XElement(
                                        LatitudeTag,
                                        new XElement(DegreeTag, latDirection + gpsInfo.Latitude.Degrees.ToString()),
                                        new XElement(MinutesTag, gpsInfo.Latitude.Minutes),
                                        new XElement(SecondsTag, gpsInfo.Latitude.Seconds),
                                        new XElement(RadiansTag, latDirection + latitudeRads)),
                                       new XElement(
                                        LongitudeTag,
                                        new XElement(DegreeTag, lonDirection + gpsInfo.Longitude.Degrees.ToString()),
                                        new XElement(MinutesTag, gpsInfo.Longitude.Minutes),
                                        new XElement(SecondsTag, gpsInfo.Longitude.Seconds),
                                        new XElement(RadiansTag, lonDirection + longitudeRads)));

            // Altitude is added only for a 3D fix, the same test that picks the "3D" label in
            // CreateElementHeader.
            if (gpsInfo.FixAvailable == GPSEnums.FixType.ThreeD)
            {
                element.Add(new XElement(AltitudeTag, gpsInfo.Altitude));
            }

            return element;
        }
        #endregion
    }
}
