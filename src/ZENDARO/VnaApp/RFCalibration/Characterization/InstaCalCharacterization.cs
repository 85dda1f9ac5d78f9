/*
 * Keeps the InstaCal open/short/load characterization in step between the module's EEPROM and an
 * XML .acd file in the auto-cal folder. The constructor decides where the in-memory values come
 * from. It uses the selected file when that file's timestamp matches the EEPROM header and its
 * data reads back. Otherwise it uses the EEPROM, which also rewrites the selected file, and it
 * falls back to the default file as a last resort or when the hardware has no valid
 * characterization. CurrentACD is shared state that points the read methods at a file; the
 * constructor and ReadDefaultCharacterization switch it to the default file briefly and then back
 * to the selected one. LoadCharacterization goes the other way, copying an external file over the
 * selected one and writing its contents to EEPROM.
 */
namespace ZENDARO.VnaApp.RFCalibration.Characterization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.MessageCenters;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Ham.Vna;
    using ZENDARO.VnaApp.CMath;
    using ZENDARO.VnaHam.ManagedDspTypes;

    internal class InstaCalCharacterization : IInstaCalCharacterization, ICharacterization
    {
        private const string DefaultFileName = "Default.acd";

        private const string SelectedFileName = "Selected.acd";

        private const int FileVersionMajor = 1;

        private const int FileVersionMinor = 0;

        /// <summary>
        /// Folder prefix for both .acd files; the file names are appended with no separator, so
        /// this path must already end with one.
        /// </summary>
        private readonly string _autoCalPath = string.Empty;

        private readonly IInstaCalModule _vnaHwCtrl;

        /// <summary>
        /// Backing field, so that InitializeFromEEPROM can pass it directly as an out argument to
        /// ParseDateTime.
        /// </summary>
        private DateTime _timeStamp;

        public InstaCalCharacterization(string autocalPath, IInstaCalModule vnaHWCtrl)
        {
            this._autoCalPath = autocalPath;
            this._vnaHwCtrl = vnaHWCtrl;
            string defaultPath = Constants.ExecutableDirectory + DefaultFileName;
            string defaultStoragePath = autocalPath + DefaultFileName;
            string selectedStoragePath = autocalPath + SelectedFileName;
            // Asks CopyToNormal to place the default file shipped beside the executable into the
            // storage folder before anything reads it, so ReadDefaultCharacterization has a file
            // to fall back on.
            new FileInfo(defaultPath).CopyToNormal(defaultStoragePath, false);
            // A null hardware controller, or one reporting no valid OSL characterization, skips
            // the EEPROM entirely and takes the default-file branch below.
            if (this._vnaHwCtrl != null && this._vnaHwCtrl.QueryOSLCharacterizationStatus())
            {
                this.CurrentACD = selectedStoragePath;
                DspConst.OSLCharacterizationHeaderStruct header = vnaHWCtrl.QueryCharacterizationHeader();
                DateTime eepromTimeStamp;
                // A parse failure is only logged here; eepromTimeStamp then holds ParseDateTime's
                // fallback date, which still drives the comparison below.
                if (!ParseDateTime(header.TimeStamp, out eepromTimeStamp))
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InstaCalDateTimeInvalid);
                }

                // ReadHeaderInfo returns true even when the selected file is missing, leaving
                // TimeStamp at default(DateTime); the mismatch test below then sends that case to
                // the EEPROM as well.
                if (!this.ReadHeaderInfo())
                {
                    this.InitializeFromEEPROM();
                }
                else
                {
                    // Both stamps come from short date and short time strings, so they match at
                    // minute precision when the file was written from the same EEPROM header; any
                    // difference treats the file as stale and rebuilds it from EEPROM.
                    if (!eepromTimeStamp.Equals(this.TimeStamp))
                    {
                        this.InitializeFromEEPROM();
                    }
                    else if (!this.ReadCharacterizationData())
                    {
                        // The header matches but the point lists failed to parse, so the file is
                        // regenerated from EEPROM too.
                        this.InitializeFromEEPROM();
                    }
                }

                // check again for correctness
                if (!this.VerifyCharacData(this))
                {
                    // If whatever was loaded still has mismatched list lengths or non-finite
                    // values, only the point lists are replaced from the default file; the header
                    // properties keep the values already read.
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.DataInitialFromDefaultAcd);
                    this.ReadDefaultCharacterization();
                    return;
                }
            }
            else
            {
                // No usable hardware characterization: CurrentACD points at the default file just
                // long enough to read its point lists, then is restored to the selected file so
                // that later loads and EEPROM rebuilds target it.
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.DataInitialFromDefaultAcd);
                this.CurrentACD = defaultStoragePath;
                this.ReadCharacterizationData();
                this.CurrentACD = selectedStoragePath;
                new FileInfo(defaultPath).CopyToNormal(defaultStoragePath, false);
            }
        }

        #region Properties

        /// <summary>
        /// Unlike the other properties, this one has a public setter and an explicit backing field.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return this._timeStamp;
            }

            set
            {
                this._timeStamp = value;
            }
        }

        public float MainBoardTemperature { get; private set; }

        public float OptionBoardTemperature { get; private set; }

        public string Version { get; private set; }

        public string SerialNum { get; private set; }

        public string ModuleType { get; private set; }

        public double StartFreq { get; private set; }

        public double StopFreq { get; private set; }

        public double DeltaFreq { get; private set; }

        public int NumPoints { get; private set; }

        public List<double> Frequencies { get; private set; }

        public List<DoubleComplex> Load { get; private set; }

        public List<DoubleComplex> Open { get; private set; }

        public List<DoubleComplex> Short { get; private set; }

        /// <summary>
        /// Path used by the read methods and by InitializeFromEEPROM; outside the brief switches to
        /// the default file, it names the selected file.
        /// </summary>
        public string CurrentACD { get; private set; }

        #endregion

        #region Public methods


        /// <summary>
        /// Fills the header properties from the root attributes and elements of CurrentACD and
        /// leaves the point lists alone. A missing file counts as success and changes nothing. A
        /// missing element or unparsable value throws inside the try, is logged and returns false,
        /// possibly after some properties were already set.
        /// </summary>
        public bool ReadHeaderInfo()
        {
            bool success = true;
            try
            {
                if (File.Exists(this.CurrentACD))
                {
                    XElement rootNode = XElement.Load(this.CurrentACD);
                    string date = rootNode.Attribute("Date").Value;
                    string time = rootNode.Attribute("Time").Value;
                    // The Date and Time attributes are joined with a space and parsed with the
                    // current culture, matching how SaveToCharacterizationFile writes them.
                    this.TimeStamp = DateTime.Parse(date + " " + time);
                    this.MainBoardTemperature = rootNode.Element("MainBoardTemperature").Value.ToFloat();
                    this.OptionBoardTemperature = rootNode.Element("OptionBoardTemperature").Value.ToFloat();
                    this.Version = rootNode.Element("Version").Value;
                    this.SerialNum = rootNode.Element("Serial").Value;
                    this.ModuleType = rootNode.Element("ModuleType").Value;
                    this.StartFreq = rootNode.Element("StartFreq").Value.ToDouble();
                    this.StopFreq = rootNode.Element("StopFreq").Value.ToDouble();
                    this.DeltaFreq = rootNode.Element("DeltaFreq").Value.ToDouble();
                    this.NumPoints = rootNode.Element("NumberPts").Value.ToInt();
                }
            }
            catch (Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(this, e);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Unlike ReadHeaderInfo, a missing file fails here because XElement.Load throws. NumberPts
        /// is read first and passed to each list parser as the expected length; a failure part-way
        /// can leave some lists replaced and others unchanged.
        /// </summary>
        public bool ReadCharacterizationData()
        {
            bool success = true;
            try
            {
                XElement rootNode = XElement.Load(this.CurrentACD);

                this.NumPoints = rootNode.Element("NumberPts").Value.ToInt();
                this.Frequencies = rootNode.Element("FreqList").Value.ToDoubleList(this.NumPoints);
                this.Load = rootNode.Element("Load").Value.ToDoubleComplexList(this.NumPoints);
                this.Open = rootNode.Element("Open").Value.ToDoubleComplexList(this.NumPoints);
                this.Short = rootNode.Element("Short").Value.ToDoubleComplexList(this.NumPoints);
            }
            catch (Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(this, e);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Reads only the point lists from the default file, then points CurrentACD back at the
        /// selected file whether or not the read succeeded.
        /// </summary>
        public bool ReadDefaultCharacterization()
        {
            this.CurrentACD = this._autoCalPath + DefaultFileName;
            bool success = this.ReadCharacterizationData();
            this.CurrentACD = this._autoCalPath + SelectedFileName;
            return success;
        }

        public void BeginCharacterization()
        {
        }

        public void AbortCharacterization()
        {
        }

        /// <summary>
        /// Copies the given file over the selected one before its contents are checked, then
        /// CallBack reads it back and, if both reads succeed, writes it to EEPROM; if either read
        /// fails, EEPROM is left untouched and no completion is logged.
        /// </summary>
        public void LoadCharacterization(string filename)
        {
            if (!File.Exists(filename))
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CharacIoFileNotfound);
                return;
            }

            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LoadingChar);
            // CurrentACD must name the selected file here; passing true lets File.Copy overwrite
            // it.
            File.Copy(filename, this.CurrentACD,true);
            this.CallBack(new object());
        }

        /// <summary>
        /// The return value says whether the hardware query ran without throwing; isValid carries
        /// the reported status and is false when the query threw.
        /// </summary>
        public bool QueryOSLCharacStatus(out bool isValid)
        {
            try
            {
                isValid = this._vnaHwCtrl.QueryOSLCharacterizationStatus();
                return true;
            }
            catch (Exception)
            {
                isValid = false;
                return false;
            }    
        }

        /// <summary>
        /// Returns false, with ParseDateTime's fallback date, when the EEPROM header stamp does not
        /// parse.
        /// </summary>
        public bool QueryEEPROMCharacTimeStamp(out DateTime dateTime)
        {
            var charac = this._vnaHwCtrl.QueryCharacterizationHeader();
            return this.ParseDateTime(charac.TimeStamp, out dateTime);
        }

        /// <summary>
        /// Builds a separate Characterization from the EEPROM without touching this object's state
        /// or any file. isValid ends false when the header stamp fails to parse or the hardware
        /// reports no valid characterization; Version is never set, and SerialNum stays null when
        /// the serial query returns false.
        /// </summary>
        public ICharacterization QueryCharacFromEEPROM(out bool isValid)
        {
            var charac = new Characterization();
            var header = this._vnaHwCtrl.QueryCharacterizationHeader();
            var list = this._vnaHwCtrl.QueryCharacterizationFromEEPROM();

            isValid = true;
            DateTime dateTime;
            if (!this.ParseDateTime(header.TimeStamp, out dateTime))
            {
                isValid = false;
            }

            charac.TimeStamp = dateTime;
            charac.MainBoardTemperature = header.MainBoardTemperature;
            charac.OptionBoardTemperature = header.OptionBoardTemperature;

            // Capacity hint for the four parallel lists; each EEPROM point adds one entry to every
            // list, so the lists stay index-aligned.
            int count = list.Count();

            charac.Frequencies = new List<double>(count);
            charac.Open = new List<DoubleComplex>(count);
            charac.Short = new List<DoubleComplex>(count);
            charac.Load = new List<DoubleComplex>(count);
            list.ForEach(p =>
                {
                    charac.Frequencies.Add(p.Frequency);
                    charac.Open.Add(new DoubleComplex(p.OpenReal, p.OpenImag));
                    charac.Short.Add(new DoubleComplex(p.ShortReal, p.ShortImag));
                    charac.Load.Add(new DoubleComplex(p.LoadReal, p.LoadImag));
                });
            charac.NumPoints = charac.Frequencies.Count;
            // Sweep bounds come from the first and last points, so an empty EEPROM list throws on
            // this index.
            charac.StartFreq = charac.Frequencies[0];
            charac.StopFreq = charac.Frequencies[charac.NumPoints - 1];
            // Example: frequencies 1e6, 2e6 and 3e6 give DeltaFreq = (3e6 - 1e6) / 2 = 1e6; a
            // single point gives 0 / 0, which is NaN for doubles.
            charac.DeltaFreq = (charac.StopFreq - charac.StartFreq) / (charac.NumPoints - 1);
            charac.ModuleType = "InstaCal";
            string serialNumber = string.Empty;
            if (this._vnaHwCtrl.QuerySerialNumer(ref serialNumber))
            {
                charac.SerialNum = serialNumber;
            }

            isValid = isValid && this._vnaHwCtrl.QueryOSLCharacterizationStatus();
            return charac;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Pushes the file at CurrentACD into the module. It reloads the header and points into
        /// this object, stops silently if either read fails, and then writes the header, with its
        /// timestamp in FormatDateTime's comma form, followed by every point to EEPROM.
        /// </summary>
        private void CallBack(object bal)
        {
            if (!this.ReadHeaderInfo())
            {
                return;
            }

            if (!this.ReadCharacterizationData())
            {
                return;
            }

            var charac = new DspConst.OSLCharacterizationHeaderStruct()
                        {
                            TimeStamp = FormatDateTime(this.TimeStamp),
                            MainBoardTemperature = this.MainBoardTemperature,
                            OptionBoardTemperature = this.OptionBoardTemperature
                        };

            var points = new List<DspConst.OSLCharacterizationPointStruct>(this.NumPoints);
            // Loops to NumPoints as read from the file's NumberPts, so each list must hold at
            // least that many entries or the indexing throws.
            for (int i = 0; i < NumPoints; ++i)
            {
                var p = new DspConst.OSLCharacterizationPointStruct()
                            {
                                Frequency = this.Frequencies[i],
                                OpenReal = this.Open[i].Real,
                                OpenImag = this.Open[i].Imag,
                                ShortReal = this.Short[i].Real,
                                ShortImag = this.Short[i].Imag,
                                LoadReal = this.Load[i].Real,
                                LoadImag = this.Load[i].Imag,
                            };
                points.Add(p);
            }

            // The header is saved before the point data.
            this._vnaHwCtrl.SaveCharacterizationHeader(charac);
            this._vnaHwCtrl.SaveCharacterizationToEEPROM(points);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LoadCharCompleted);
        }



        /// <summary>
        /// Rebuilds this object from the EEPROM header and points, then rewrites the file at
        /// CurrentACD so that the file and the EEPROM agree on timestamp and data. An unparsable
        /// stamp leaves _timeStamp at ParseDateTime's fallback date, and the file is still written.
        /// </summary>
        public void InitializeFromEEPROM()
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InCharacInitialFromEeprom);
            var charac = this._vnaHwCtrl.QueryCharacterizationHeader();
            var list = this._vnaHwCtrl.QueryCharacterizationFromEEPROM();
            // Passing the backing field as the out argument sets TimeStamp directly, even on
            // failure.
            if (!this.ParseDateTime(charac.TimeStamp, out this._timeStamp))
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.DataInitialFromDefaultAcd);
            }

            this.MainBoardTemperature = charac.MainBoardTemperature;
            this.OptionBoardTemperature = charac.OptionBoardTemperature;

            int count = list.Count();

            this.Frequencies = new List<double>(count);
            this.Open = new List<DoubleComplex>(count);
            this.Short = new List<DoubleComplex>(count);
            this.Load = new List<DoubleComplex>(count);
            list.ForEach(p =>
                {
                    this.Frequencies.Add(p.Frequency);
                    this.Open.Add(new DoubleComplex(p.OpenReal, p.OpenImag));
                    this.Short.Add(new DoubleComplex(p.ShortReal, p.ShortImag));
                    this.Load.Add(new DoubleComplex(p.LoadReal, p.LoadImag));
                });
            this.NumPoints = this.Frequencies.Count;
            // Same derivation as in QueryCharacFromEEPROM: empty EEPROM data throws on the first
            // index, and a single point makes DeltaFreq NaN.
            this.StartFreq = this.Frequencies[0];
            this.StopFreq = this.Frequencies[this.NumPoints - 1];
            this.DeltaFreq = (this.StopFreq - this.StartFreq) / (this.NumPoints - 1);
            this.ModuleType = "InstaCal";
            string serialNumber = string.Empty;
            // SerialNum keeps its previous value when the serial query returns false.
            if (this._vnaHwCtrl.QuerySerialNumer(ref serialNumber))
            {
                this.SerialNum = serialNumber;
            }

            // CurrentACD names the selected file here, because the constructor sets it before
            // calling this method.
            this.SaveToCharacterizationFile(this.CurrentACD);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InCharacInitialFromEepromCompleted);
        }

        /// <summary>
        /// Writes every header property and the four point lists under one root element, with Date
        /// and Time as attributes. The element names are exactly those that ReadHeaderInfo and
        /// ReadCharacterizationData look up, so renaming one side breaks the round trip. Each save
        /// stamps Version as 1.0 from the file-version constants.
        /// </summary>
        private void SaveToCharacterizationFile(string filename)
        {
            this.Version = FileVersionMajor + "." + FileVersionMinor;
            XElement ICChar = new XElement("InstaCal.Characterization",
            new XElement("MainBoardTemperature", this.MainBoardTemperature),
            new XElement("OptionBoardTemperature", this.OptionBoardTemperature),
            new XElement("Version", this.Version),
            new XElement("Serial", this.SerialNum),
            new XElement("ModuleType", this.ModuleType),
            new XElement("StartFreq", this.StartFreq.ToString()),
            new XElement("StopFreq", this.StopFreq.ToString()),
            new XElement("DeltaFreq", this.DeltaFreq.ToString()),
            new XElement("NumberPts", this.NumPoints.ToString()),
            new XElement("FreqList", this.Frequencies.ToDataBlock()),
            new XElement("Load", this.Load.ToDataBlock()),
            new XElement("Open", this.Open.ToDataBlock()),
            new XElement("Short", this.Short.ToDataBlock()));

            // Short date and short time use the current culture and drop seconds, so a reloaded
            // TimeStamp has minute precision.
            ICChar.SetAttributeValue("Date", this.TimeStamp.ToShortDateString());
            ICChar.SetAttributeValue("Time", this.TimeStamp.ToShortTimeString());
            XDocument ICCharDoc = new XDocument(ICChar);
            ICCharDoc.Save(filename);
        }

        /// <summary>
        /// Accepts the comma-joined form produced by FormatDateTime by turning commas into spaces
        /// before a culture-dependent parse. On failure it logs, returns false and outputs 1
        /// December 1900, so callers always receive a defined value.
        /// </summary>
        private bool ParseDateTime(string dateTimeStr, out DateTime dateTime)
        {
            string replacedStr = dateTimeStr.Replace(',', ' ');
            try
            {
                dateTime = DateTime.Parse(replacedStr);
                return true;
            }
            catch (Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(this, e);
                dateTime = new DateTime(1900, 12, 1);
                return false;
            }
        }

        /// <summary>
        /// Produces the comma-joined string stored in the EEPROM header; ParseDateTime reverses it
        /// by replacing the comma.
        /// </summary>
        private static string FormatDateTime(DateTime dateTime)
        {
            return dateTime.ToShortDateString() + "," + dateTime.ToShortTimeString();
        }
        #endregion

        #region ICharacterization members

        /// <summary>
        /// Rejects a characterization whose open, short or load list length differs from NumPoints,
        /// or that contains any NaN or infinite real or imaginary part.
        /// </summary>
        public bool VerifyCharacData(ICharacterization charac)
        {
            if (charac.NumPoints != charac.Open.Count || charac.NumPoints != charac.Short.Count || charac.NumPoints != charac.Load.Count)
            {
                return false;
            }

            for (int i = 0; i < NumPoints; i++)
            {
                if (CheckNanOrInfinity(charac.Open[i].Real, charac.Open[i].Imag) ||
                    CheckNanOrInfinity(charac.Short[i].Real, charac.Short[i].Imag) ||
                    CheckNanOrInfinity(charac.Load[i].Real, charac.Load[i].Imag))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when either part is NaN or positive or negative infinity.
        /// </summary>
        private static bool CheckNanOrInfinity(double real, double imag)
        {
            return double.IsNaN(real) || double.IsNaN(imag) || double.IsInfinity(real) || double.IsInfinity(imag);
        }

        #endregion
    }
}
