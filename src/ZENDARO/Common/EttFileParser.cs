using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Common
{
    /// <summary>
    /// Singleton parser that reads one package file forward, one step at a time. The step and index
    /// fields are static, so every instance shares them.
    /// </summary>
    public class EttFileParser : IEttFileParser
    {
        #region Internal class members

        // easyTest header once it is loaded
        private IEttHeader _ettHeader;

        // easyTest's current running step
        private static EttStep _ettStep;

        // The current index of the step being parsed
        private static int _currentIndex;

        // The current instance of this class...a Singleton
        private static EttFileParser _instance;

        // Dictionary that maps the different easyTest step enumerations with their associated creators
        private readonly Dictionary<EttStepType, Func<EttStep>> _ettStepCreators;
        
        // XML Reader for the file currently being read
        private XmlTextReader _xmlReader;

        // Number of steps within the current file being read
        private int _numOfSteps;

        // filename of the current file being read
        private string _fileName;
		#endregion

        /// <summary>
        /// Internal so that callers go through Instance. Only the five step types registered here
        /// can be built; any other type attribute makes LoadStep fail.
        /// </summary>
        internal EttFileParser(string version)
        {
            EttReaderVersion = new FWVersion(version);
            _ettStepCreators = new Dictionary<EttStepType, Func<EttStep>>
                {
                    { EttStepType.Image, () => new EttImageStep() },
                    { EttStepType.Setup, () => new EttSetupStep() },
                    { EttStepType.Prompt, () => new EttPromptStep() },
                    { EttStepType.Save, () => new EttSaveStep() },
                    { EttStepType.SCPI, () => new EttSCPIStep() }
                };
        }

		#region Public/Protected members

        // Version of this instance of the easyTestEttReader
        public IFWVersion EttReaderVersion { get;
            internal set;
        }

        // If set while verifying checksum, then will abort the verification
        public static bool AbortChecksumCalculation { get; set; }

        // The current instance of this class...a Singleton 
        public static IEttFileParser Instance
        {
            get
            {
                // Created on first access with reader version 1.0.0 and then reused.
                return (_instance = _instance ?? new EttFileParser("1.0.0"));
            }
        }

        // Easy test header from current package file being parsed
        public IEttHeader Header
        {
            get
            {
                return _ettHeader;
            }
        }

        // Where in memory to currently read / write from
        public MemoryLocation CurrentLocation { get; set; }

        // Returns the value from current memory locations
        private Dictionary<MemoryLocation,string> _memoryValues;
        /// <summary>
        /// Requires Load to have run first, because the dictionary is null until then. After Load,
        /// every location from GetAllItems holds an empty string until it is set.
        /// </summary>
        public string GetMemoryValue(MemoryLocation location)
        {
            return _memoryValues[location];
        }

        public void SetCurrentMemoryValue(string value)
        {
            // Before Load, or for a location that is not in the dictionary, the value is silently
            // dropped.
            if (_memoryValues != null && _memoryValues.ContainsKey(CurrentLocation))
                _memoryValues[CurrentLocation] = value;
        }

        // Flag used to signify that file are currently be parsed  
        public bool InReadingState { get;
            internal set;
        }

        /// <summary>
        /// Only Reads the header for the first valid element and returns it while closing the file being read
        /// </summary>
        /// <param name="filepath">path to file to be read</param>
        /// <returns>Header element</returns>
        public static IEttHeader ReadHeader(string filepath)
        {
            if (!File.Exists(filepath))
            {
                throw new FileNotFoundException(filepath + " does not exist");
            }

            var reader = new XmlTextReader(filepath);
            // A null resolver keeps external DTDs and entities from being fetched while reading.
            reader.XmlResolver = null;
            var ettHeader = new EttHeader();
            bool created = false;
            try
            {
                var headerElem = reader.GetElement("Header");
                if (headerElem != null)
                {
                    ettHeader.Create(headerElem, filepath, out created);
                }
            }
            catch (Exception)
            {
                // Any parse failure becomes a null header rather than an exception. The reader is
                // still closed in finally.
                created = false;
            }
            finally
            {
                reader.Close();
            }
            // Null both when no Header element exists and when Create reports failure.
            return created ? ettHeader : null;
        }

        /// <summary>
        /// Returns false, with a title and message, for a missing or mismatched checksum. A
        /// non-numeric Checksum value throws from ReadElementContentAsLong instead.
        /// </summary>
        public static bool VerifyEttFileIntegrity(string filepath, out string errorTitle, out string errorMessage)
        {
            var filename = Path.GetFileName(filepath);
            if (!File.Exists(filepath))
            {
                throw new FileNotFoundException(filepath + " does not exist");
            }

            var reader = new XmlTextReader(filepath);
            reader.XmlResolver = null;
            try
            {
            if(!reader.ReadToFollowing("Checksum"))
            {
                errorTitle = "Checksum Missing";
                errorMessage = "File " + filename + " is incomplete\nand cannot be loaded.";
                return false;
            }
            var fileChecksum = reader.ReadElementContentAsLong();
            var result = VerifyChecksum(filepath, fileChecksum);
            if (!result)
            {
                errorTitle = "Bad Checksum";
                errorMessage = "File " + filename + " is corrupted\nand cannot be loaded.";
                return false;
            }
            errorTitle = string.Empty;
            errorMessage = string.Empty;
            return true;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Sums the UTF-8 bytes of all text after the line holding the closing Checksum tag. That
        /// line and everything before it are excluded, so the stored value does not feed into its
        /// own checksum.
        /// </summary>
        private static bool VerifyChecksum(string filename, long checksumRead)
        {
            // Reset at the start so that an abort left over from an earlier verification does not
            // end this one.
            AbortChecksumCalculation = false;
            var totalTime = new Stopwatch();
            totalTime.Start();
            using (var stream = new StreamReader(filename))
            {
                string contents;
                while (!stream.EndOfStream)
                {
                    contents = stream.ReadLine();
                    if (contents.Contains("</Checksum>"))
                        break;
                }
                // Reading in blocks, unlike ReadLine, keeps line endings in the sum. For example,
                // remaining text "AB" gives 65 + 66 = 131.
                long calculatedChecksum = 0;
                while (!stream.EndOfStream)
                {
                    char[] readBlock = new char[5000];
                    // A short final block leaves trailing '\0' chars. Each encodes to a single
                    // zero byte, so the padding adds nothing to the sum.
                    stream.ReadBlock(readBlock, 0, 5000);
                    contents = new string(readBlock);
                    if (AbortChecksumCalculation || totalTime.ElapsedMilliseconds > 15000)
                        return true; //if abort is set or takes long time, assume checksum is good
                    calculatedChecksum += CalculateChecksumFromLineString(contents);
                }
                return calculatedChecksum == checksumRead;
            }
        }

        /// <summary>
        /// Non-ASCII chars count each of their UTF-8 bytes. For example, 'é' adds 0xC3 + 0xA9 = 195
        /// + 169 = 364.
        /// </summary>
        private static long CalculateChecksumFromLineString(string contents)
        {
            var bytesToCheck = System.Text.Encoding.UTF8.GetBytes(contents);
            return bytesToCheck.Sum(thisByte => Convert.ToInt32(thisByte));
        }

        /// <summary>
        /// Used to load the file at the specified path.  Also, loads the header of the file and stores the
        /// number of steps in the file for later use.
        /// </summary>
        /// <param name="path">path of the file to be loaded</param>
        /// <returns>true - file, path, and header were loaded properly, false - otherwise</returns>
        public bool Load(string path)
        {
            // Set to -1 so that the first ReadNext moves to step 0.
            _currentIndex = -1;

            if (!File.Exists(path))
            {
                return false;
            }
            //start off with memory defaults
            _memoryValues = new Dictionary<MemoryLocation, string>();
            // Each Load starts from fresh defaults, mapping every location to an empty string.
            foreach (MemoryLocation location in EnumExtension.GetAllItems<MemoryLocation>())
            {
                _memoryValues.Add(location,string.Empty );
            }

			_fileName = Path.GetFileName(path);
            _xmlReader = new XmlTextReader(path);
            _xmlReader.XmlResolver = null;
            // Set before parsing; any failure below calls Unload, which clears it again.
            InReadingState = true;
            try
            {
                if (!LoadHeader(_xmlReader.GetElement("Header"), path))
                {
                    Unload();
                    return false;
                }
                // If Steps is missing, the reader ends at end of file and numberOfSteps reads as
                // null. Convert.ToInt16(null) gives 0, so ReadNext returns null at once. A
                // non-numeric count, or one above 32767, throws and the load fails.
                _xmlReader.ReadToFollowing("Steps");
                _numOfSteps = (Convert.ToInt16(_xmlReader.GetAttribute("numberOfSteps")));
            }
            catch (Exception)
            {
                Unload();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Leaves _memoryValues and _numOfSteps as they are. Always returns true.
        /// </summary>
        public bool Unload()
        {
            _ettHeader = null;
            _ettStep = null;
            _currentIndex = -1;
            _fileName = string.Empty;
            if (_xmlReader != null)
                _xmlReader.Close();
            InReadingState = false;
            return true;
        }

        public EttStep ReadPrevious()
        {
            throw new NotSupportedException("This feature is not currently supported.");
        }

        public EttStep ReadNext()
        {
            Debug.Assert(_xmlReader != null, "No steps have been loaded");
                        
            // The index moves before the bound check, so reads past the end keep incrementing it.
            _currentIndex++;
            XElement stepElem;
            // read element for the next step.  If null, then end of file reached.
            try
            {
                // Reaching the step count returns null without calling Unload, so the reader stays
                // open.
                if (_currentIndex >= _numOfSteps)
                    return null;
                stepElem = _xmlReader.GetElement("Step");
            }
            catch (Exception)
            {
                // Shown 1-based, so index 0 appears as "Step 1 of N".
                var displayedstepidx = _currentIndex + 1;
                DisplayMessage("Aborting easyTest", 
                    "Step " + displayedstepidx + " of " + _numOfSteps + " of file " + _fileName + " cannot be loaded.  The easyTest process is being aborted.");
                Unload();
                return null;
            }

            // if not end of file, load step into the appropriate structure or display an
            // error to the user and abort
            if (!LoadStep(stepElem, _numOfSteps))
            {
                var displayedstepidx = _currentIndex + 1;
                DisplayMessage("Aborting easyTest",
                    "Step " + displayedstepidx + " of " + _numOfSteps + " of file " + _fileName + " is incomplete and the remainder of the file cannot be loaded.  The easyTest process is being aborted.");
                Unload();
                return null;
            }
            // A null from this method means either the end of the steps or an aborted load. Only
            // an aborted load also shows a message and unloads.
            return _ettStep;
        }

        private bool LoadHeader(XElement headerElem, string filePath)
        {
            if (headerElem == null)
                return false;

            _ettHeader = new EttHeader();

            bool status;
            _ettHeader.Create(headerElem, filePath, out status);
            return status;
        }

        /// <summary>
        /// Fails on a missing element, a missing type attribute, an unknown type name, or a step
        /// whose Create reports failure. The type name is matched case-insensitively.
        /// </summary>
        private bool LoadStep(XElement stepElem, int numOfSteps)
        {
            if (stepElem == null) return false;

            const string typeAttr = "type";
            var typeAttrElem = stepElem.Attribute(typeAttr);
            if (typeAttrElem == null)
                return false;

            EttStepType stepType;
            // Enum.TryParse also accepts numeric text; the ContainsKey check limits the result to
            // types that have a creator.
            if (!Enum.TryParse(typeAttrElem.Value, true, out stepType) || !_ettStepCreators.ContainsKey(stepType))
                return false;
            bool created;
            EttStep newEttStep = _ettStepCreators[stepType]().Create(stepElem, numOfSteps, out created);
            // Set before the created check; a failed step is discarded anyway.
            newEttStep.AutoAdvance = stepElem.AttributeToBoolean("autoAdvance", false);

            if (!created)
            {
                DisplayMessage("Error Loading Step", "This step contains features that require the latest firmware version\nto be installed on this instrument.");
                return false;
            }
            // _ettStep changes only on success, so a failed load leaves the previous step in place
            // until Unload clears it.
            _ettStep = newEttStep;
            return true;
        }

        private void DisplayMessage(string title, string message)
        {
            IMessageCenter mc = MessageCenter.Instance;
            mc.ShowMessageBox(title, message, 10,
                new List<string> { "Dismiss" });
        }
        #endregion
    }
}
