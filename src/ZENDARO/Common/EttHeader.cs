/*
 * Fills a header object from a package file's Header XML element, reading the required metadata in
 * a fixed order and reporting success through an out flag. Create stops at the first field that
 * fails and returns the same, partly filled instance, so callers must check the flag rather than
 * the returned object. EttFileParser.ReadHeader returns null when the flag is false, and Load
 * unloads. Properties have internal setters, so outside the assembly a header is only filled
 * through Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Common
{
    /// <summary>
    /// Class that encapsulates the contents of the header from within a package file
    /// </summary>
    public class EttHeader : IEttHeader
    {
        #region internal variables

        // Various variables that define the header's metadata
        private string _fileType;
        private string _description;
        private DateTime _timeStamp;
        private string _firmwareFamily;
        private double _startFreq;
        private double _stopFreq;
        private IFWVersion _minimumFWVersion;
        private List<int> _supportedModes;
        private IFWVersion m_ettFirmwareVersion;
        private int _ettLevel;
        private string _saveFilePath;
		#endregion

        #region Public/Protected members

        public string FileType 
        { 
            get { return _fileType; }
            internal set { _fileType = value; } 
        }

        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            internal set { _timeStamp = value; }
        }

        public string FirmwareFamily 
        {
            get { return _firmwareFamily; }
            internal set { _firmwareFamily = value; }
        }

        public double StartFreq
        {
            get { return _startFreq; }
            internal set { _startFreq = value; }
        }

        public double StopFreq
        {
            get { return _stopFreq; }
            internal set { _stopFreq = value; }
        }

        public IFWVersion MinimumFWVersion 
        {
            get { return _minimumFWVersion; }
            internal set { _minimumFWVersion = value; }
        }

        public List<int> SupportedModes
        {
            get { return _supportedModes; }
            internal set { _supportedModes = value; }
        }

        public IFWVersion ETTFirmwareVersion 
        { 
            get { return m_ettFirmwareVersion; }
            internal set { m_ettFirmwareVersion = value; }
        }

        /// Various levels of support as defined within the required firmware version document
        public int ETTFileRequirementLevel 
        {
            get { return _ettLevel; }
            internal set { _ettLevel = value; }
        }

        public string SaveFilePath
        {
            get { return _saveFilePath; }
            internal set { _saveFilePath = value; }
        }

        /// <summary>
        /// Each read overwrites status, so the caller sees the result of the last read attempted.
        /// For example, a header with a valid FileType, Description and TimeStamp but no
        /// EasyTestCompatibility element returns true, with every compatibility property left at
        /// its default.
        /// </summary>
        public IEttHeader Create(XElement elem, string filePath, out bool status)
        {
            var encrypted = elem.AttributeToBoolean("encrypted", false);
            // An encrypted header is rejected before any field is read.
            if (encrypted)
            {
                status = false;
                return this;
            }
            FileType = elem.ElementValueToString("FileType", out status);
            if (!status)
                return this;
            Description = elem.ElementValueToString("Description", out status);
            if (!status)
                return this;
            TimeStamp = elem.ElementValueToDateTime("TimeStamp", out status);
            if (!status)
                return this;

            // A missing compatibility, frequency range or modes element returns early without
            // setting status to false, so the flag keeps the result of the read before it.
            var compatibilityElem = elem.Element("EasyTestCompatibility");
            if (compatibilityElem == null)
                return this;

            // This status is not tested here; the frequency reads overwrite it, unless
            // FrequencyRange is missing, in which case it becomes the returned flag.
            FirmwareFamily = compatibilityElem.ElementValueToString("FirmwareFamily", out status);

            var frequencyRangeElem = compatibilityElem.Element("FrequencyRange");
            if (frequencyRangeElem == null)
                return this;

            StartFreq = frequencyRangeElem.ElementToMKSFreq("Start", out status);
            if (!status)
                return this;
            StopFreq = frequencyRangeElem.ElementToMKSFreq("Stop", out status);
            if (!status)
                return this;

            var supportedModesElem = compatibilityElem.Element("Modes");
            if (supportedModesElem == null)
                return this;

            // Mode entries without a value attribute are skipped, and each other value is
            // converted to the application enum and stored as its integer, so an empty Modes
            // element yields an empty list.
            var modeElements = supportedModesElem.Elements("Mode");
            SupportedModes = new List<int>();
            foreach (var modeElem in modeElements)
            {
                var modeAttrElem = modeElem.Attribute("value");
                if (modeAttrElem != null)
                {
                    var appType = modeAttrElem.Value.ToEnum<ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum>();
                    SupportedModes.Add((int)appType);
                }
            }
            ETTFirmwareVersion = compatibilityElem.AttributeToFWVersion("version", out status);
            if (!status)
                return this;
            var ettLevel = compatibilityElem.ElementValueToString("ETTClass", out status);
            if (!status)
                return this;
            // short.Parse throws FormatException for non-numeric text and OverflowException
            // outside the 16-bit range; the exception leaves Create, and ReadHeader and Load catch
            // it and report failure.
            ETTFileRequirementLevel = (short.Parse(ettLevel));
            // This overload takes no status argument, so a missing Base_Directory falls back to
            // the given value and does not fail the header.
            SaveFilePath = elem.ElementValueToString("Base_Directory", string.Empty);
            return this;
        }

        #endregion
    }
}
