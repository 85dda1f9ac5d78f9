using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Comparison;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// The CableList object contains the list of all the cables in AlarmApp. Cable list is parsed when app starts.
    /// Later parse process can be invoked when the cable list file is updated in the custom folder.
    /// </summary>
    public class CableList
    {
        #region Structs
        /// <summary>
        /// CableInfo struct contains the information for a given cable.
        /// </summary>
        public struct CableInformation
        {
            /// <summary>
            /// Name of the cable.
            /// </summary>
            public string CableName;
            /// <summary>
            /// Propagation velocity of the cable.
            /// </summary>
            public double PropVelocity;
            /// <summary>
            /// Frequency of the first set of losses.
            /// </summary>
            public double Frequency1;
            /// <summary>
            /// First set of losses.
            /// </summary>
            public float CableLoss1;
            /// <summary>
            /// Frequency of the second set of losses.
            /// </summary>
            public double Frequency2;
            /// <summary>
            /// Second set of losses.
            /// </summary>
            public float CableLoss2;
            /// <summary>
            /// Frequency of the third set of losses.
            /// </summary>
            public double Frequency3;
            /// <summary>
            /// Third set of losses.
            /// </summary>
            public float CableLoss3;
        }
        #endregion Structs

        #region Constants
        //Standard filename is determined by the file enum that controls that type of file
        private static readonly string CableListFilename = Constants.CustomFileNames[FileNameEnum.CableList];
        public const int DefaultCableIndex = 0;
        #endregion Constants

        #region Variables/Properties

        private static CableList _instance;
        public static CableList Instance
        {
            // Lazy creation with no locking, so the first access from two threads at once could
            // build two instances.
            get { return (_instance ?? (_instance = new CableList())); }
        }


        //Add name to list, the cable name is the Key to use when looking up cable info from the dictionary
        //A list of names is needed for the drop down menu so it's easier to search for the name rather then the struct
        public List<string> CableNameList { get; private set; }

        /// <summary>
        /// Static, yet it is reset in each constructor call, so all instances share one dictionary.
        /// </summary>
        private static Dictionary<string, CableInformation> _cableListDetails;
        #endregion Variables/Properties

        #region Initialization
        private CableList()
        {
            _cableListDetails = new Dictionary<string, CableInformation>();
            CableNameList = new List<string>();

            var backupFile = Constants.ExecutableDirectory + CableListFilename;
            var startupFile = Constants.CustomDirectory + CableListFilename;

            // The copy passes false for overwrite, so an existing custom file is kept. Only a
            // missing one is seeded from the executable folder.
            if (File.Exists(backupFile))
                new FileInfo(backupFile).CopyToNormal(startupFile, false);

            // The executable-folder copy is the fallback if the custom file fails to parse.
            LoadCustomCableList(backupFile);
        }
        #endregion Initialization

        #region Methods

        /// <summary>
        /// Takes the cable list filename passed in and overwrites the existing one in the customFile location
        /// and then re-parses the cable list.
        /// </summary>
        /// <param name="fileName">The cable list file to load.</param>
        public void LoadCableList(string fileName)
        {        
            var currentFile = Constants.CustomDirectory + CableListFilename;
            var backupFile = Constants.ExecutableDirectory + CableListFilename;

            if (!File.Exists(fileName)) //Passed in file must exist
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.FileNotExist);
                return;
            }

            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LoadingCableList);        
            var sourceFile = new FileInfo(fileName);
            var compareFile = new FileInfo(currentFile);

            if (File.Exists(currentFile)) //Only backup if file exists
            {
                // From here on, backupFile points to the copy in the debug folder. That copy is
                // the one passed to LoadCustomCableList as the fallback if the new file does not
                // parse.
                backupFile = Constants.DebugDirectory + CableListFilename;
                compareFile.CopyToNormal(backupFile, true); //Overwrites existing files                    
            }

            // The copy is skipped when the source is the same as the current file, so reloading
            // the file that is already in place only re-parses it.
            if (!sourceFile.SameAs(compareFile))
            {
                sourceFile.CopyToNormal(currentFile, true); //Overwrites existing file            
            }

            MessageCenter.Instance.LogMessage(SourceEnum.MT, 
                (LoadCustomCableList(backupFile)) ? MessageEnum.CableListUpdated : MessageEnum.CableListReloaded);

            // This temporary copy exists only when a current file existed before the load. It is
            // removed once the load has finished.
            if(backupFile == Constants.DebugDirectory + CableListFilename)
                File.Delete(backupFile); //This is a very short term backup file
        }

        /// <summary>
        /// Reloads cable list from the CustomFile location, does not replace the existing file there
        /// unless it is corrupted.
        /// </summary>
        /// <returns>True if successful. False if load fails</returns>
        public bool LoadCustomCableList()
        {
            // The executable-folder file is used as the fallback. The file actually read is always
            // the one in the custom folder.
            var fileToLoad = Constants.ExecutableDirectory + CableListFilename;
            return LoadCustomCableList(fileToLoad);
        }

        /// <summary>
        /// Reads in cable list file and fills the dictionary with the data.
        /// </summary>
        /// <param name="backupFile">File restored when the current cable list cannot be parsed.</param>
        /// <returns>True if successful. False if parse fails.</returns>
        private bool LoadCustomCableList(string backupFile)
        {
            var cableListFile = Constants.CustomDirectory + CableListFilename;
            // Both collections are cleared before parsing, so a failed parse never leaves stale
            // entries mixed with new ones.
            _cableListDetails.Clear();
            CableNameList.Clear();

            try
            {
                ReadVersionNumber();
                PopulateCableNameList();
                return true;
            }
            catch (Exception)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CableList, MessageEnum.CorruptedFile);
                // The unparseable file is kept in the debug folder unless the backup is held there,
                // then the backup replaces it.
                // The retry below is outside the try, so if the backup is missing or also corrupt,
                // the exception reaches the caller.
                if (backupFile != Constants.DebugDirectory + CableListFilename)
                    File.Copy(cableListFile, Constants.DebugDirectory + CableListFilename, true);
                File.Delete(cableListFile);
                if (File.Exists(backupFile))
                    new FileInfo(backupFile).CopyToNormal(cableListFile, false);
                ReadVersionNumber();
                PopulateCableNameList();
                return false;
            }
        }

        /// <summary>
        /// Version number of cable list file.
        /// </summary>
        public string CableListVersion { get; private set; }


        /// <summary>
        /// Returns the cable information based on the cable name.
        /// </summary>
        /// <param name="cableName">The cable name to look up.</param>
        /// <returns>The cable information.</returns>
        public CableInformation GetCableInfo(string cableName)
        {
            // Throws KeyNotFoundException for an unknown name, and ArgumentNullException for null.
            return _cableListDetails[cableName];
        }

        /// <summary>
        /// Returns the cable information using the index of the cable list.
        /// </summary>
        /// <param name="cableIndex">The index in the cable list.</param>
        /// <returns>The cable information, or that of the first cable if the index is out of range.</returns>
        public CableInformation GetCableInfo(int cableIndex)
        {
            // An out-of-range index falls back to the first cable. This throws if the list is
            // empty.
            return ((cableIndex >= 0) && (cableIndex < this.CableNameList.Count)) ? 
                GetCableInfo(this.CableNameList[cableIndex]) : GetCableInfo(this.CableNameList[0]);
        }

		/// <summary>
        /// Returns the location of the cable index by using the cable name.
        /// </summary>
        /// <param name="cableName">The cable name to look up.</param>
        /// <returns>The index of the cable, or the default index if not found.</returns>
        public int LookupCableListIndex(string cableName)
        {
            if (string.IsNullOrEmpty(cableName)) return DefaultCableIndex;

			// Uses ordinal, case-sensitive matching. An unknown name maps to DefaultCableIndex,
			// which is indistinguishable from a real match on the first cable.
			var index = CableNameList.FindIndex(name => name == cableName);
			return index == -1 ? DefaultCableIndex : index;
		}

        /// <summary>
        /// Calculates the cable loss for the given cable properties.
        /// </summary>
        /// <param name="startFreqInHz">Start frequency in Hz.</param>
        /// <param name="stopFreqInHz">Stop frequency in Hz.</param>
        /// <param name="information">The cable information.</param>
        /// <returns>The cable loss, or 0 if it cannot be computed.</returns>
        public static double ComputeCableLoss(double startFreqInHz, double stopFreqInHz, CableInformation information)
        {
            // Only stopFreqInHz is used in the calculation. The start frequency is checked here in
            // debug builds and nowhere else.
            System.Diagnostics.Debug.Assert((startFreqInHz > 0) && (stopFreqInHz > 0) && (startFreqInHz <= stopFreqInHz));

		    double loss;
            try
            {
                //begins with sqrt and shifts to log approximation
                if (stopFreqInHz < information.Frequency1)
                {
                    // Below the first reference point, loss scales with the square root of
                    // frequency. For example, at a quarter of Frequency1 the loss is half of
                    // CableLoss1.
                    loss = information.CableLoss1 * Math.Sqrt(stopFreqInHz / information.Frequency1);
                }
                else if (stopFreqInHz < information.Frequency2)
                {
                    //Return the cable loss from frequency 1 if they are the same points
                    if (information.Frequency1.EssentiallyEqual(information.Frequency2))
                        return information.CableLoss1;

                    // Straight line through points 1 and 2, anchored at point 2. Abs forces a
                    // non-negative slope whatever the order of the points.
                    double slope = Math.Abs(information.CableLoss2-information.CableLoss1) /
                                   Math.Abs(information.Frequency2 - information.Frequency1);
                    loss = slope * (stopFreqInHz - information.Frequency2) + information.CableLoss2;
                }
                else //(stopFreqInHz >= information.Frequency2)
                {
                     //Return the cable loss from frequency 2 if they are the same points
                    if (information.Frequency2.EssentiallyEqual(information.Frequency3))
                        return information.CableLoss2; 

                    // Abs makes the slope non-negative even when loss falls between points 2 and
                    // 3. It extrapolates from point 3, so it also covers frequencies beyond
                    // Frequency3.
                    double slope = Math.Abs(information.CableLoss3 - information.CableLoss2) /
                                   Math.Abs(information.Frequency3 - information.Frequency2);
                    loss = slope * (stopFreqInHz - information.Frequency3) + information.CableLoss3;            

                }
                // Rounding to three decimals happens only on the interpolated paths. The early
                // returns for coincident frequencies give the stored loss unrounded.
                loss = Math.Round(loss, 3);
            }
            catch (Exception e)
            {
                // Any exception is logged and the method returns 0 instead of letting the
                // exception reach the caller.
                MessageCenter.Instance.LogDebugMessage(SourceEnum.MT, e);
                loss = 0;                
            }

            return loss;
        }
        

        
        #region Parsing methods

        private StreamReader GetCableListStreamReader()
        {
            return new StreamReader(Constants.CustomDirectory + CableListFilename);
        }


        private void ReadVersionNumber()
        {
            using (var str = GetCableListStreamReader())
            {
                //Version is on the second line of the file
                string line = string.Empty;
                // The version is the third space-separated word on line two. If the file has fewer
                // lines or words, CableListVersion keeps its previous value.
                for (int i = 0; i < 2; i++)
                {
                    line = str.ReadLine();
                }                
                if (!string.IsNullOrEmpty(line))
                {
                    var lineSplits = line.Split(' ');
                    if (lineSplits.Length > 2)
                        CableListVersion = lineSplits[2];
                }
            }
        }

        private void PopulateCableNameList()
        {
            // Tab-separated with no header. A field that fails to parse throws, and
            // LoadCustomCableList handles that as a corrupted file.
            using (var csv = new LumenWorks.Framework.IO.Csv.CsvReader(GetCableListStreamReader(), false, '\t'))
            {
                // The field count comes from the first record because the reader is opened with no
                // header row. Columns past index 7 are ignored. A row with fewer fields leaves the
                // missing struct members at zero.
                var columns = csv.FieldCount;
                while (csv.ReadNextRecord())
                {
                    var cableData = new CableInformation();
                    //Process each individual column in the row
                    for (int i = 0; i < columns; i++)
                        switch (i)
                        {
                            case 0:
                                cableData.CableName = csv[i];
                                break;
                            case 1:
                                // Values in the file are scaled when read: velocity and losses are
                                // divided by 1000, and frequencies in MHz are multiplied by 1e6.
                                // For example, "100" in column 2 becomes 100,000,000 Hz, and "250"
                                // in column 3 becomes a loss of 0.25.
                                cableData.PropVelocity = Double.Parse(csv[i]) / 1000;
                                break;
                            case 2:
                                cableData.Frequency1 = Double.Parse(csv[i])*1e6;
                                break;
                            case 3:
                                cableData.CableLoss1 = float.Parse(csv[i])/1000;
                                break;
                            case 4:
                                cableData.Frequency2 = Double.Parse(csv[i]) * 1e6;
                                break;
                            case 5:
                                cableData.CableLoss2 = float.Parse(csv[i]) / 1000;
                                break;
                            case 6:
                                cableData.Frequency3 = Double.Parse(csv[i]) * 1e6;
                                break;
                            case 7:
                                cableData.CableLoss3 = float.Parse(csv[i]) / 1000;
                                break;
                        }
                    // Rows without a name are dropped, and only the first row with a given name is
                    // kept. CableNameList and _cableListDetails therefore always hold the same
                    // names.
                    if ((!string.IsNullOrEmpty(cableData.CableName)) && (!_cableListDetails.ContainsKey(cableData.CableName)))
                    {
                        _cableListDetails.Add(cableData.CableName, cableData);
                        CableNameList.Add(cableData.CableName);
                    }
                }
                // Sorts every name except index 0, so the file's first cable stays at
                // DefaultCableIndex. This throws if no record was read, because Count - 1 is then
                // -1.
                CableNameList.Sort(1, CableNameList.Count - 1, null);
            }
        }
        #endregion Parsing




        /// <summary>
        /// Determines if the string exists in the cable list.
        /// </summary>
        /// <param name="cableName">String to search for</param>
        /// <returns>Returns true if found</returns>
        public bool IsCableNameExists(string cableName)
        {
            return CableNameList.Contains(cableName);
        }

        //Maps incoming an incoming cable name as a part of the message to its index in the log name table
        /// <summary>
        /// Get the index of the cable name in the opened file in log file table. 
        /// </summary>
        /// <param name="cableName">The cable name to look up.</param>
        /// <returns>The index of the cable name in the opened file.</returns>
        public int GetIndexFromName(string cableName)
        {
            // Returns DefaultCableIndex both for an unknown name and for the first cable.
            if (!IsCableNameExists(cableName)) return DefaultCableIndex;

            return CableNameList.FindIndex(0, n=> n.Equals(cableName));
        }

        /// <summary>
        /// Reverse of GetIndexFromName.  Looks up the cable name based on the index in the cable list.
        /// </summary>
        /// <param name="index">The index of the name to return</param>
        /// <returns>The cable name.</returns>
        public string GetNameFromIndex(int index)
        {
            // Like GetCableInfo(int), an out-of-range index returns the first name, and this
            // throws if the list is empty.
            return ((index >= 0) && (index < CableNameList.Count)) ? CableNameList[index] : CableNameList[0];
        }
        #endregion Methods

    }
}
