/*
 * Runs firmware maintenance for the instrument from a USB stick. It finds the stick under \USB or
 * \USB2, picks FPGA programming files and the NK.bin image from device-specific folders, programs
 * or erases FPGA configurations through the hardware interface, and copies boot, system and help
 * files into flash folders. UpdateFpga, UpdateUserFpga, EraseUserFpga and UpdateImageFiles each
 * start a background thread, return at once and signal OperationCompleteEvent when done. A caller
 * therefore sets that event first, waits on it, and then reads LastError or UpdateSucceded. The
 * firmware folder path and update file name are static, so the last constructed instance sets them
 * for every instance and for the static copy and checksum helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SonicHWLib;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SonicControlPanelCE;
using SonicControlPanelCE.Settings;
using System.Threading;

namespace SonicControlPanelCE.Utility
{
    class Utility
    {
        /// <summary>
        /// Empty after a successful step and set to a short message when the driver connection, USB
        /// lookup, file lookup or image copy fails. Background workers write it from their own
        /// thread, so it is meaningful only after OperationCompleteEvent is signalled.
        /// </summary>
        public string LastError { get; internal set; }

        /// <summary>
        /// InstrumentName is assigned first because the folder choice and GetBinFileName both
        /// branch on it. A failed driver connection is reported by message box and LastError, but
        /// the object is still built.
        /// </summary>
        public Utility(SonicHWLibFactory.InstrumentEnum instrumentName)
        {
            InstrumentName = instrumentName;

            // Set device specific folder name
            if (InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
            {
                // Every branch writes the static _fwUpdateFolderPath, so it holds the value chosen
                // by the most recently constructed instance.
                _fwUpdateFolderPath = Utility.UsbUpdateDir;
            }
            else 
            {
                _fwUpdateFolderPath = @"\Anritsu\S820E\FW_Update";
            }
            SonicHW = SonicHWLibFactory.GetSonicHwInterface();
            powerMon = SonicHWLibFactory.GetHwPowerMonitorInterface();

            if (!SonicHW.ConnectToSonic())
            {
                string error = "Could not connect to the Hardware Driver.";
                MessageBox.Show(error);
                LastError = error;
            }
            else
            {
                LastError = "";
            }

            // With no stick present driveName is empty, so the .bin search runs against the bare
            // \Anritsu\... path. A missing folder makes GetBinFileName return false and leaves the
            // static file name empty.
            string driveName = CheckUsbAvailable(false);
            GetBinFileName(driveName, out Utility._fwUpdateFileName);
        }

        /// <summary>
        /// Mount points checked for the stick; \USB is preferred over \USB2 wherever both are
        /// tested.
        /// </summary>
        public const string UsbDirectory = @"\USB";
        public const string Usb2Directory = @"\USB2";

        public const string UsbDir = @"\USB\";
        public const string Usb2Dir = @"\USB2\";

        /// <summary>
        /// Sonic firmware folder on the stick; the constructor stores it as the static folder path
        /// for Sonic.
        /// </summary>
        public const string UsbUpdateDir = @"\Anritsu\S331L\FW_Update";

        /// <summary>
        /// Flash destination for help pages; CopyHTMLContent deletes and refills it during an image
        /// update.
        /// </summary>
        public const string HelpFaqDirectory = @"\YAFFS_PART1\S331L\HTML";
        

        #region Member variables
        private SonicHWLib.ISonicHW SonicHW;
        private IHwPowerMonitor powerMon;

        /// <summary>
        /// Supplied by the caller through OperationCompleteEvent; while it is null, completions are
        /// not signalled.
        /// </summary>
        private EventWaitHandle _waitEvt;

        /// <summary>
        /// Holds only the most recently started background operation; starting another replaces the
        /// reference.
        /// </summary>
        private Thread updtateThread;
        /// <summary>
        /// Result of the last ImageUpdateThread run, exposed as UpdateSucceded.
        /// </summary>
        private bool _bImageUpdateResult;

        /// <summary>
        /// Static and reassigned by the constructor; CopyFolderContent and CopyFolderFileContent
        /// append it to the drive name.
        /// </summary>
        private static string _fwUpdateFolderPath = @"\Anritsu\S331L\FW_Update";
        /// <summary>
        /// File name only, without its folder, of the first .bin in the update folder;
        /// GetFileCheckSum also mixes it into its sum.
        /// </summary>
        private static string _fwUpdateFileName = "";

        SonicHWLib.SonicHWLibFactory.InstrumentEnum _instrumentName;

        #endregion

        #region Kernel assembly DLL imports
        /// <summary>
        /// P/Invoke into the Windows CE core library, reporting the bytes free to the caller, the
        /// total bytes and the total free bytes of the volume that holds the given directory.
        /// </summary>
        [DllImport("coredll.dll")]
        internal static extern bool GetDiskFreeSpaceEx(
            string lpDirectoryName,
            out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes,
            out ulong lpTotalNumberOfFreeBytes
            );


        #endregion

        #region OperationCompleteEvent
        /// <summary>
        /// The setter is public and the getter internal. Set the handle before starting an
        /// operation, because each worker calls Set on whatever handle is stored when it finishes.
        /// </summary>
        public EventWaitHandle OperationCompleteEvent
        {
            internal get { return _waitEvt; }
            set { _waitEvt = value; }
        }

        private void NotifyOperationComplete()
        {
            if (_waitEvt != null)
            {
                _waitEvt.Set();
            }
        }
        #endregion

        #region FwUpdateFilename
        private string FwUpdateFileName
        {
            get { return Utility._fwUpdateFileName; }
        }
        #endregion

        private bool IsRev2KH { get; set; }
        private string _fpgaProgramFile = "";

        #region String methods

        /// <summary>
        /// Returns the mount path, or an empty string with LastError set when neither mount point
        /// exists; msgOnFail only controls whether a message box is shown.
        /// </summary>
        public string CheckUsbAvailable(bool msgOnFail)
        {
            LastError = "";
            if (!Directory.Exists(UsbDirectory) && !Directory.Exists(Usb2Directory))
            {
                if (msgOnFail)
                {
                    MessageBox.Show("Insert USB drive containing the new FPGA file.",
			        "USB Drive Not Found",  MessageBoxButtons.OK,
			        MessageBoxIcon.Exclamation,    MessageBoxDefaultButton.Button1);
                }
                LastError = "USB Drive Not Found";
                return "";
            }
            string driveName = UsbDirectory;
			if (!Directory.Exists(driveName))
			{
				driveName = Usb2Directory;
			}

            return driveName;
        }

        public string GetFpgaUpdateFilename(string srcDrive, bool UserImage)
        {
            
            string folderName;

            // Example: srcDrive \USB on KittyHawk with a user image on revision 2 hardware gives
            // \USB\App\User\r2, while any other instrument uses \USB\App\.
            folderName = srcDrive + "\\App\\";

            if (InstrumentName == SonicHWLibFactory.InstrumentEnum.KittyHawk)
            {
                if (UserImage)
                    folderName = srcDrive + "\\App\\User";
                else
                    folderName = srcDrive + "\\App\\Factory";

                if (SonicHW.IsRev2HW) folderName += "\\r2";
            }
            
            if (!Directory.Exists(folderName))
            {
                MessageBox.Show(folderName + " directory not found",
                        "Missing USB Stick Update Folder", MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                LastError = "USB Drive content corrupted";
                return "";
            }

            // Get a list of update files
            string[] fileNames;
            // Sonic and every instrument other than KittyHawk search for .dat files; KittyHawk
            // searches for .bin.
            if (InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
            {
                fileNames = Directory.GetFiles(folderName, "*.dat");
            }
            else if (InstrumentName == SonicHWLibFactory.InstrumentEnum.KittyHawk)
            {
                fileNames = Directory.GetFiles(folderName, "*.bin");
            }
            else
            {
                fileNames = Directory.GetFiles(folderName, "*.dat");
            }

            // Return first file name in directory
            if (fileNames.GetLength(0) > 0)
            {
                // Only the first match, in the order the file system lists it, is used; any other
                // files in the folder are ignored.
                return fileNames[0];
            }
            
            // A missing folder and an empty folder both return an empty string with LastError set,
            // so callers must test the result for empty before programming.
            MessageBox.Show("The programming file is missing from the USB drve.",
                        "Programming file not found in " + folderName + " directory.",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            LastError = "USB Drive content corrupted";
            return "";
        }

        #endregion


        #region Fpga and Asic Update

        /// <summary>
        /// Returns true as soon as the worker starts; the programming outcome is not reported here.
        /// _fpgaProgramFile is one shared field that the worker reads only after its 3 second
        /// pause, so starting another FPGA operation before then changes the file it programs.
        /// </summary>
        public bool UpdateFpga(string fpgaProgramFile)
        {
            LastError = "";
            _fpgaProgramFile = fpgaProgramFile;

            updtateThread = new Thread(this.UpdateFpgaThread);
            updtateThread.IsBackground = true;
            updtateThread.Start();            

            return true;
        }

        public bool UpdateUserFpga(string fpgaProgramFile)
        {
            LastError = "";
            _fpgaProgramFile = fpgaProgramFile;

            updtateThread = new Thread(this.UpdateUserFpgaThread);
            updtateThread.IsBackground = true;
            updtateThread.Start();

            return true;
        }

        /// <summary>
        /// Follows the same sequence as UpdateFpgaThread but writes the user configuration instead.
        /// </summary>
        void UpdateUserFpgaThread()
        {
            LastError = "";

            // Programming runs only if pausing the power monitor succeeds. The Resume call and the
            // completion signal run whether or not the pause succeeded, so a waiting caller is
            // released in both cases.
            if (powerMon.PauseResumePowerMonitor(PowerMonPauseResume.Pause))
            {
                // Waits 3 seconds after pausing before touching the FPGA, and 500 ms after
                // resuming before signalling completion.
                System.Threading.Thread.Sleep(3000);
                SonicHW.ProgramFpgaUserConfiguration(_fpgaProgramFile);

            }
            powerMon.PauseResumePowerMonitor(PowerMonPauseResume.Resume);

            System.Threading.Thread.Sleep(500);
            NotifyOperationComplete();

        }
        
        /// <summary>
        /// Pauses the power monitor, waits 3 seconds, programs the FPGA from _fpgaProgramFile,
        /// resumes the monitor, waits 500 ms and then signals completion.
        /// </summary>
        void UpdateFpgaThread()
        {
            LastError = "";
            
            if (powerMon.PauseResumePowerMonitor(PowerMonPauseResume.Pause))
            {
                System.Threading.Thread.Sleep(3000);
                SonicHW.ProgramFPGA(_fpgaProgramFile);

            }
            powerMon.PauseResumePowerMonitor(PowerMonPauseResume.Resume);

            System.Threading.Thread.Sleep(500);
            NotifyOperationComplete();
        }

        public void EraseUserFpga()
        {
            LastError = "";
            updtateThread = new Thread(this.EraseUserFpgaThread);
            updtateThread.IsBackground = true;
            updtateThread.Start();
        }

        /// <summary>
        /// Erases the user configuration, triggers a reconfiguration from the factory image, and
        /// then signals. Unlike the FPGA workers, it does not pause the power monitor.
        /// </summary>
        void EraseUserFpgaThread()
        {
            SonicHW.TriggerEraseUserConfiguration();

            SonicHW.TriggerFpgaFactoryReconfiguration();

            NotifyOperationComplete();
        }
        #endregion

        /// <summary>
        /// Find files of a certain type on the USB backup volume/path 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <param name="bRecursive"></param>
        /// <returns></returns>
        private static List<string> LocateFiles(string path, string fileName, bool bRecursive)
        {
            // A missing folder returns null, while an existing folder with no match returns an
            // empty list.
            if (!Directory.Exists(path))
                {
                    return null;
                }

            List<string> nameList = new List<string>();

            if (bRecursive)
            {
                //use recursion technique
                GetFilesRec(path, fileName, nameList);
            }
            else
            {
                //use directory get directory
                string [] names = Directory.GetFiles(path, fileName);
                foreach (string name in names)
                {
                    nameList.Add(name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Method for recursively locating files
        /// </summary>
        /// <param name="dirpath">volume/folder on which to recurse</param>
        /// <param name="fileName">fileName</param>
        /// <param name="paths">list of paths where files matched have been found</param>
        public static void GetFilesRec(string dirpath, string fileName, List<string> paths)
        {
            // Works depth first, so files in subfolders are added before those of dirpath itself.
            // Example: folder A holding a.bin and subfolder B holding b.bin yields A\B\b.bin, then
            // A\a.bin.
            string[] dirs = Directory.GetDirectories(dirpath);
            foreach (string dir in dirs)
            {
                GetFilesRec(dir, fileName, paths);
            }

            string[]files = Directory.GetFiles(dirpath, fileName);
            foreach (string file in files)
            {
                paths.Add(file);
            }
        }

        /// <summary>
        /// Copy files from source volume/folder to destination folder
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        private static bool CopyFiles(string directory, string destination)
        {
            // Copies only the top-level files of directory, overwriting existing ones, and returns
            // false at the first failure; files copied before that failure stay in place.
            string[] names = Directory.GetFiles(directory);
            foreach (string name in names)
            {
                string file = Path.GetFileName(name);
                string dest = Path.Combine(destination, file);
                try
                {
                    File.Copy(name, dest, true);
                    
                    // Turn off the read-only flag
                    System.IO.FileInfo finfo = new System.IO.FileInfo(dest);
			        // ANDing with Normal keeps only the Normal bit, which clears read-only and
			        // every other attribute bit on the copy.
			        finfo.Attributes &= System.IO.FileAttributes.Normal;

                    // Sleep(0) yields the rest of the time slice to other threads between files.
                    System.Threading.Thread.Sleep(0);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Locate a certain folder name 
        /// </summary>
        /// <param name="drive"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        private static string LocateFolder(string drive, string folderName)
        {
            // Searches depth first for a directory named folderName, compared case-insensitively.
            // Each child is tested and then searched before its next sibling, so a match deep
            // under an earlier child wins over a direct child listed later. Returns null when
            // drive is missing or nothing matches.
            if (!Directory.Exists(drive))
            {
                return null;
            }

            string[] folderNames = Directory.GetDirectories(drive);
            string firstCandidateName = null;
            foreach (string name in folderNames)
            {
                string dirName = Path.GetFileName(name);
                if (string.Compare(dirName,folderName,true) == 0)
                {
                   firstCandidateName = name;
                    break;
                }
                firstCandidateName = LocateFolder(name, folderName);
                if (firstCandidateName != null)
                {
                    break;
                }
            }

            return firstCandidateName;
        }

        /// <summary>
        /// Starts ImageUpdateThread and returns true immediately; the copy result is read from
        /// UpdateSucceded after OperationCompleteEvent fires.
        /// </summary>
        public bool UpdateImageFiles()
        {
            updtateThread = new Thread(this.ImageUpdateThread);
            updtateThread.IsBackground = true;
            updtateThread.Start();

            return true;
        }

        public bool UpdateSucceded { get { return _bImageUpdateResult; } }

        void ImageUpdateThread()
        {
            try
            {
                string driveName = UsbDirectory;
				if (!Directory.Exists(driveName))
				{
					driveName = Usb2Directory;
				}

                string folderName = driveName;

                if (InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
                {
                    folderName += @"\Anritsu\S331L\FW_Update\"; //for target
                }
                else
                {
                    folderName += @"\Anritsu\S820E\FW_Update\"; //for target
                }

                // When the stick or its firmware folder is missing, this returns early without
                // assigning _bImageUpdateResult, so UpdateSucceded keeps its prior value and
                // LastError carries the failure.
                if (!Directory.Exists(driveName) || !Directory.Exists(folderName))
                {
                    MessageBox.Show("The USB drive was not found",
                        "Firmware Update Failed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    LastError = "The USB drive was not found";
                    NotifyOperationComplete();
                    return;
                }
                // CopyNKBIN throws, rather than returning false, when \cpl\ is missing or no .bin
                // exists. The catch below turns that into a failed update.
                string destinationFolder = null;
                // The copy helpers return false only when a copy fails; a folder the stick does
                // not hold is skipped.
                bool bCopyResult = CopyNKBIN(driveName, @"\cpl\", destinationFolder);
                // Boolean &= does not short-circuit, so each later copy step still runs after an
                // earlier one reports false. The final value is true only if every step succeeded.
                bCopyResult &= CopyFolderContent(driveName, @"\ipl", @"\lolo\");
                bCopyResult &= CopyFolderContent(driveName, @"\spl", @"\cpl\");

                string srcFolder = "sys";
         
                destinationFolder = @"\YAFFS_PART1\";
                bCopyResult &= CopyFolderFileContent(driveName, srcFolder, destinationFolder);

                // The HTML subfolder name is the same for both instruments; only the
                // _fwUpdateFolderPath placed in front of it differs.
                bCopyResult &= CopyHTMLContent(driveName, @"\sys\S331L\HTML", HelpFaqDirectory);
                
                if (!bCopyResult)
                {
                    LastError = "Firmware Update Failed";
                }
                _bImageUpdateResult = bCopyResult;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.ToString(),
                    "Firmware Update Failed!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                LastError = "Firmware Update Failed";
                _bImageUpdateResult = false;
            }

            // Reached on success, on copy failure and after a caught exception alike.
            NotifyOperationComplete();
        }

        /// <summary>
        /// Given a source volume/path, will locate the first .bin file in the device's firmware
        /// update folder and copy it to the destination folder under the name of NK.bin.
        /// 
        /// In the case we don't find a .bin file, it'll throw a System.IO exception.
        /// </summary>
        /// <param name="srcDrive">Volume to look at</param>
        /// <param name="destFolder">Destination folder</param>
        /// <param name="match">IGNORED</param>
        /// <returns></returns>
        public bool CopyNKBIN(string srcDrive, 
                              string destFolder,
                              string match)
        {
            string name = "";
            string destName = "";

            bool bRecursive = false;    // If the bin file is in a subdir, recursive is required.

            // Checks run in order: empty arguments throw ArgumentNullException, then a missing
            // source drive or destination folder throws ArgumentException.
            if (string.IsNullOrEmpty(srcDrive))
            {
                throw new ArgumentNullException("srcDrive");
            }
            if (string.IsNullOrEmpty(destFolder))
            {
                throw new ArgumentNullException("destFolder");
            }
            if (!Directory.Exists(srcDrive))
            {
                throw new ArgumentException("source drive does not exist", "srcDrive");
            }
			if (!Directory.Exists(destFolder))
			{
				throw new ArgumentException("destFolder does not exist", "destFolder");
			}

            // Only the instrument's FW_Update folder itself is searched for .bin files, not its
            // subfolders.
            if (InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
            {
                srcDrive += @"\Anritsu\S331L\FW_Update\"; //for target
            }
            else
            {
                srcDrive += @"\Anritsu\S820E\FW_Update\"; //for target
            }

            // Locate the first .bin file
            List<string> fileNameNK = LocateFiles(srcDrive, "*.bin", bRecursive); 

            if (fileNameNK.Count == 0)
            {
                throw new System.IO.FileNotFoundException(
                    string.Format("The .bin was not found.")
                    );
            }

            // Example: if image.bin is the first .bin listed, it is copied to destFolder as NK.bin
            // whatever its own name is.
            name = fileNameNK[0];
			string file = Path.GetFileName(name);

            destName = Path.Combine(destFolder, @"NK.bin");

            // An existing NK.bin first has its attributes reduced to Normal, so a read-only flag
            // does not block the overwrite.
            if (File.Exists(destName))
            {
                // Turn off the read-only flag
                System.IO.FileInfo finfo = new System.IO.FileInfo(destName);
                finfo.Attributes &= System.IO.FileAttributes.Normal;

                System.Threading.Thread.Sleep(0);
            }

            try
            {
                File.Copy(name, destName, true);
                return true;
            }
            catch (Exception ex)
            {
                // Copy failures are written to the console and returned as false rather than
                // thrown.
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copy the files of a located folder to a destination folder
        /// </summary>
        /// <param name="srcDrive">search on this drive</param>
        /// <param name="srcFolder">Folder we want content from</param>
        /// <param name="destinationFolder">Destination folder</param>
        /// <returns></returns>
        public static bool CopyFolderFileContent(string srcDrive, 
                                                 string srcFolder, 
                                                 string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive))
            {
                throw new ArgumentNullException("srcDrive");
            }
			if (string.IsNullOrEmpty(destinationFolder))
            {
                throw new ArgumentNullException("destinationFolder");
            }
            if (string.IsNullOrEmpty(srcFolder))
            {
                throw new ArgumentNullException("srcFolder");
            }
            if (!Directory.Exists(srcDrive))
            {
                throw new ArgumentException("source drive does not exist", "srcDrive");
            }
			if (!Directory.Exists(destinationFolder))
            {
                throw new ArgumentException("destinationFolder does not exist", "destinationFolder");
            }

            // Add the directory changes here to point to Rendalor instead of .Net compact framework
            string srcDir = srcDrive + _fwUpdateFolderPath;

            // The folder may sit at any depth under the drive plus _fwUpdateFolderPath. For
            // srcFolder sys with drive \USB on Sonic, any sys folder below
            // \USB\Anritsu\S331L\FW_Update qualifies. Not finding it counts as success.
            string folder = LocateFolder(srcDir, srcFolder);
            if (String.IsNullOrEmpty(folder))
            {
                return true;
            }
            // Only the files directly inside the found folder are copied; its subfolders are not.
            return CopyFiles(folder, destinationFolder);
        }

        public static bool CopyFolderContent(string srcDrive, 
                                             string srcFolder, 
                                             string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive))
            {
                throw new ArgumentNullException("srcDrive");
            }
            if (string.IsNullOrEmpty(destinationFolder))
            {
                throw new ArgumentNullException("destinationFolder");
            }
            if (string.IsNullOrEmpty(srcFolder))
            {
                throw new ArgumentNullException("srcFolder");
            }
            if (!Directory.Exists(srcDrive))
            {
                throw new ArgumentException("source drive does not exist", "srcDrive");
            }

            bool bRecursive = true;

            // Add the directory changes here to point to Rendalor instead of .Net compact framework
            string srcDir = srcDrive + _fwUpdateFolderPath + srcFolder;
            
            // srcDir is the drive plus the static folder path plus srcFolder, for example
            // \USB\Anritsu\S331L\FW_Update\ipl. Every file below it is listed, at any depth.
            List<string> fileNames = LocateFiles(srcDir, "*.*", bRecursive);

            try
            {
                // A missing source folder makes LocateFiles return null, which is treated as
                // nothing to copy and reported as success.
                if (fileNames == null)
                {
                    return true;
                }

                if (fileNames.Count > 0)
                {
                    foreach (string path in fileNames)
                    {
                        // Maps each source path to its destination by case-sensitive text
                        // replacement. Example:
                        // \USB\Anritsu\S331L\FW_Update\sys\S331L\HTML\index.htm with
                        // destinationFolder \YAFFS_PART1\S331L\HTML becomes
                        // \YAFFS_PART1\S331L\HTML\index.htm, and that folder is created below if
                        // absent.
                        string destPath = path.Replace(srcDir, destinationFolder);

                        // Make sure path exists (a listed path may end in '/' and the file name)
                        string dirPath = destPath.Substring(0, destPath.LastIndexOfAny(new char[] { '\\', '/' }));

                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }

                        // If file exists, turn off the read-only flag
                        // This will override the read-only attribute
                        if (File.Exists(destPath))
                        {
                            System.IO.FileInfo finfo = new System.IO.FileInfo(destPath);
                            finfo.Attributes &= System.IO.FileAttributes.Normal;

                            System.Threading.Thread.Sleep(0);
                        }

                        // Copy the file
                        File.Copy(path, destPath, true);

                        // Turn off the read-only flag so it can be overwritten
                        System.IO.FileInfo finfo2 = new System.IO.FileInfo(destPath);
                        finfo2.Attributes &= System.IO.FileAttributes.Normal;

                        System.Threading.Thread.Sleep(0);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure stops the loop and returns false; files already copied and
                // directories already created remain.
                return false;
            }
            return true;
        }
        public static bool CopyHTMLContent(string srcDrive, string srcFolder, string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive))
            {
                throw new ArgumentNullException("srcDrive");
            }
            if (string.IsNullOrEmpty(destinationFolder))
            {
                throw new ArgumentNullException("destinationFolder");
            }
            if (string.IsNullOrEmpty(srcFolder))
            {
                throw new ArgumentNullException("srcFolder");
            }
            if (!Directory.Exists(srcDrive))
            {
                throw new ArgumentException("source drive does not exist", "srcDrive");
            }

            // The whole help tree is removed first, so stale pages do not survive. If the source
            // folder is absent, CopyFolderContent still returns true and the destination stays
            // deleted.
            if (Directory.Exists(destinationFolder))
                                    Directory.Delete(destinationFolder, true);

            return (CopyFolderContent(srcDrive, srcFolder, destinationFolder));

        }
       #region Image update

        /// <summary>
        /// Get the available disk space size
        /// </summary>
        /// <param name="volumeName"></param>
        /// <returns></returns>
        public static ulong GetDiskAvailableSize(string volumeName)
        {
            ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
            GetDiskFreeSpaceEx(volumeName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);
            // Returns the bytes free to the caller, which can be less than the total free bytes on
            // the volume.
            return freeBytesAvailable;
               
        }

        /// <summary>
        /// Get the disk content size
        /// </summary>
        /// <param name="volumeName"></param>
        /// <returns></returns>
        public static ulong GetDiskContentSize(string volumeName)
        {
           ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
           GetDiskFreeSpaceEx(volumeName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);
           // Computes used bytes as the total minus the caller-available free bytes. Example:
           // 8,000,000 total with 3,000,000 available gives 5,000,000.
           return (totalNumberOfBytes - freeBytesAvailable);
        }

        /// <summary>
        /// Check the feasibility to get the available size
        /// </summary>
        /// <param name="srcVolumeName"></param>
        /// <param name="destVolumeName"></param>
        /// <returns></returns>
        public static bool IsSpaceAvailable(string srcVolumeName, string destVolumeName)
        {
         ulong srcDiskContentSize = 0, destDiskAvailableSize = 0;


         // Any exception, such as the native library failing to load, is reported as no space.
         try
         {
               srcDiskContentSize = GetDiskContentSize(srcVolumeName);
               destDiskAvailableSize = GetDiskAvailableSize(destVolumeName);
         }

         catch
         {
               return false;
         }
           // The test is strictly greater, so equal sizes count as not enough. Example: 5,000,000
           // used on the source and 5,000,000 free on the destination returns false.
           return destDiskAvailableSize > srcDiskContentSize;
        }
 
        #endregion
  
        /// <summary>
        /// Selects folder names and file patterns throughout. Sonic and KittyHawk are tested
        /// explicitly, and any other value takes the S820E folder or the .dat branch.
        /// </summary>
        public SonicHWLib.SonicHWLibFactory.InstrumentEnum InstrumentName 
        {
            get { return _instrumentName; } 
            set { _instrumentName = value; }
        }

        /// <summary>
        /// Retrieves filename-based checksum from a path
        /// </summary>
        /// <param name="filePath">File path to read the contents from</param>
        /// <returns></returns>
        public static ulong GetFileCheckSum(string filePath)
        {
            // Sums the character codes of the static _fwUpdateFileName, not of filePath, and then
            // every byte of the file at filePath, read 100 KB at a time. Example: name A (65) and
            // file bytes 1, 2 and 3 give 71.
            ulong checksum = 0;

            try
            {
                //sum the contents of the filename
                int fileLength, i;

                for (i = 0; i < Utility._fwUpdateFileName.Length; i++)
                {
                    checksum += Convert.ToByte(Utility._fwUpdateFileName[i]);
                }

                //sum the contents of the file *********    
                int arrayLen = 1024 * 100;   //100k
                byte[] buf = new byte[arrayLen];

                FileStream binFile = File.OpenRead(filePath);

                while ((fileLength = binFile.Read(buf, 0, arrayLen)) > 0)
                {
                    for (int x = 0; x < fileLength; x++)
                    {
                        checksum += buf[x];
                    }
                }
                binFile.Close();
                return checksum;
            }
            catch (Exception) { }

            // Any failure returns 0, including a missing file or a name character above 255, for
            // which Convert.ToByte throws OverflowException.
            return 0;
        }


        public static ulong ReadStoredChecksum(string path)
        {
            ulong checksum = 0;
            
            //sum the contents of the file *********    
            try
            {
                // Reads up to the first 8 bytes of path and converts them with BitConverter in the
                // platform's byte order. An empty file or any exception gives 0, and a file
                // shorter than 8 bytes leaves the remaining buffer bytes at zero.
                int arrayLen = 8;   //8 bytes
                byte[] buf = new byte[arrayLen];

                FileStream binFile = File.OpenRead(path);
                if (binFile.Read(buf, 0, arrayLen) == 0)
                {
                    binFile.Close();
                    return checksum;
                }
                binFile.Close();
                checksum = BitConverter.ToUInt64(buf, 0);                
            }
            catch (Exception) { }

            return checksum;
        }


        public bool GetBinFileName(string usbDrive, out string binFileName)
        {
            // Cleared before any lookup, so every false return leaves the name empty.
            binFileName = "";

            string [] fileNames;

            string folderName = "";
            
            // Get device specific folder name
            if (InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
            {
                folderName += @"\Anritsu\S331L\FW_Update\"; 
            }
            else 
            {
                folderName += @"\Anritsu\S820E\FW_Update\"; 
            }

            
            // Only a missing folder is caught and turned into false; other IO exceptions propagate
            // to the caller, including the constructor.
            try
			{
                fileNames = Directory.GetFiles(usbDrive + folderName, "*.bin");
			}
			catch (DirectoryNotFoundException)
			{
				return false;
			}

			if (fileNames.GetLength(0) > 0)
            {
                // Returns the name without its folder, for example image.bin rather than
                // \USB\Anritsu\S331L\FW_Update\image.bin.
                binFileName = Path.GetFileName(fileNames[0]);
                return true;
            }

            return false;
        }

    }
}
