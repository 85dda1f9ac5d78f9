using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// The list of the waveguides the distance-to-fault setup offers, read from the waveguide list
    /// file in the custom folder (seeded from the copy beside the executable). The file is laid out
    /// as the cable list: the version is the third word of line two; then one tab-separated row
    /// per waveguide: name, cutoff frequency (MHz), mid-band loss (dB/m x 1000), start frequency
    /// (MHz), stop frequency (MHz). The first row stays at index 0; the others are sorted by name.
    /// </summary>
    public class WaveguideList
    {
        /// <summary>
        /// The information for one waveguide; frequencies in Hz, loss in dB/m.
        /// </summary>
        public struct WaveguideInformation
        {
            public string WaveguideName;
            public double CutoffFrequency;
            public float MidBandLoss;
            public double StartFrequency;
            public double StopFrequency;
        }

        private static readonly string WaveguideListFilename = Constants.CustomFileNames[FileNameEnum.WaveguideList];
        public const int DefaultWaveguideIndex = 0;

        private static WaveguideList _instance;
        public static WaveguideList Instance
        {
            get { return (_instance ?? (_instance = new WaveguideList())); }
        }

        public List<string> WaveguideNameList { get; private set; }

        public string WaveguideListVersion { get; private set; }

        private readonly Dictionary<string, WaveguideInformation> _waveguideListDetails;

        private WaveguideList()
        {
            _waveguideListDetails = new Dictionary<string, WaveguideInformation>();
            WaveguideNameList = new List<string>();

            var backupFile = Constants.ExecutableDirectory + WaveguideListFilename;
            var startupFile = Constants.CustomDirectory + WaveguideListFilename;
            if (File.Exists(backupFile))
                new FileInfo(backupFile).CopyToNormal(startupFile, false);

            LoadCustomWaveguideList(backupFile);
        }

        /// <summary>
        /// Copies the given file over the waveguide list in the custom folder and parses it.
        /// </summary>
        public void LoadWaveguideList(string fileName)
        {
            var currentFile = Constants.CustomDirectory + WaveguideListFilename;
            var backupFile = Constants.ExecutableDirectory + WaveguideListFilename;

            if (!File.Exists(fileName))
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.FileNotExist);
                return;
            }

            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LoadingWaveguideList);
            var sourceFile = new FileInfo(fileName);
            var compareFile = new FileInfo(currentFile);

            if (File.Exists(currentFile))
            {
                // The current list is kept in the debug folder while the new one is parsed, and
                // serves as the fallback if the new one is corrupted.
                backupFile = Constants.DebugDirectory + WaveguideListFilename;
                compareFile.CopyToNormal(backupFile, true);
            }

            if (!sourceFile.SameAs(compareFile))
                sourceFile.CopyToNormal(currentFile, true);

            if (LoadCustomWaveguideList(backupFile))
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.WaveguideListLoaded);

            if (backupFile == Constants.DebugDirectory + WaveguideListFilename)
                File.Delete(backupFile);
        }

        /// <summary>
        /// Rereads the waveguide list in the custom folder; a corrupted one is replaced by the copy
        /// beside the executable. False when the custom file was corrupted.
        /// </summary>
        public bool LoadCustomWaveguideList()
        {
            return LoadCustomWaveguideList(Constants.ExecutableDirectory + WaveguideListFilename);
        }

        private bool LoadCustomWaveguideList(string backupFile)
        {
            var waveguideListFile = Constants.CustomDirectory + WaveguideListFilename;
            _waveguideListDetails.Clear();
            WaveguideNameList.Clear();

            try
            {
                ReadWaveguideList();
                return true;
            }
            catch (Exception)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.WaveguideList, MessageEnum.CorruptedFile);
                _waveguideListDetails.Clear();
                WaveguideNameList.Clear();
                File.Copy(waveguideListFile, Constants.DebugDirectory + WaveguideListFilename, true);
                File.Delete(waveguideListFile);
                if (File.Exists(backupFile))
                    new FileInfo(backupFile).CopyToNormal(waveguideListFile, false);
                ReadWaveguideList();
                return false;
            }
        }

        private void ReadWaveguideList()
        {
            using (var reader = new StreamReader(Constants.CustomDirectory + WaveguideListFilename))
            {
                string line;
                for (var lineNumber = 1; (line = reader.ReadLine()) != null; lineNumber++)
                {
                    if (lineNumber == 2)
                    {
                        var words = line.Split(' ');
                        if (words.Length > 2)
                            WaveguideListVersion = words[2];
                    }
                    if (lineNumber <= 2 || line.Trim().Length == 0)
                        continue;

                    var fields = line.Split('\t');
                    var info = new WaveguideInformation
                    {
                        WaveguideName = fields[0],
                        CutoffFrequency = Double.Parse(fields[1]) * 1e6,
                        MidBandLoss = float.Parse(fields[2]) / 1000,
                        StartFrequency = Double.Parse(fields[3]) * 1e6,
                        StopFrequency = Double.Parse(fields[4]) * 1e6
                    };
                    if (!string.IsNullOrEmpty(info.WaveguideName) && !_waveguideListDetails.ContainsKey(info.WaveguideName))
                    {
                        _waveguideListDetails.Add(info.WaveguideName, info);
                        WaveguideNameList.Add(info.WaveguideName);
                    }
                }
            }
            WaveguideNameList.Sort(1, WaveguideNameList.Count - 1, null);
        }

        /// <summary>
        /// The information of the waveguide at the index; an index out of range gives the first.
        /// </summary>
        public WaveguideInformation GetWaveguideInfo(int index)
        {
            return _waveguideListDetails[GetNameFromIndex(index)];
        }

        public int GetIndexFromName(string waveguideName)
        {
            var index = WaveguideNameList.FindIndex(name => name == waveguideName);
            return index == -1 ? DefaultWaveguideIndex : index;
        }

        public string GetNameFromIndex(int index)
        {
            return ((index >= 0) && (index < WaveguideNameList.Count)) ? WaveguideNameList[index] : WaveguideNameList[0];
        }
    }
}
