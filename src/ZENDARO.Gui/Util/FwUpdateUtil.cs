/*
 * Installs a firmware update from a USB drive in stages. UpdateFirmware validates the drive and
 * recreates an empty temporary folder, then copies the drive's first .bin image there as NK.bin.
 * It pairs each subfolder of the update directory with a temporary subfolder, maps each folder
 * name to a target folder, and copies the subfolders into the temporary area. It then writes
 * NK.bin to the image folder and each subfolder's files to its target, and finally deletes the
 * temporary folder. Errors are reported through the dialog handler and the message center and end
 * in a false result. FpgaUpdateNeeded separately checks the drive's App folder for a .dat file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.SysServices;

namespace ZENDARO.Gui.Util
{
    public class FwUpdateUtil
    {
        /// <summary>
        /// Maps an update subfolder name to a target folder name and is filled by Initialize.
        /// Lookups use the default case-sensitive comparer, so a folder named "app" finds no
        /// target.
        /// </summary>
        private Dictionary<string, string> InstallationMapping = new Dictionary<string, string>();

        private string _usbDrive = "";

        private IDialogsManager DialogHandler
        { get; set; }

        public FwUpdateUtil(String usbDrive, IDialogsManager dialogHandler)
        {
            DialogHandler = dialogHandler;
            _usbDrive = usbDrive;
        }

        public bool UpdateFirmware()
        {
            bool copySuccessful = false;

            // Setup the paths.
            String sourceDrive = _usbDrive;
            // Joined to the drive root by plain string concatenation, both here and in the checks
            // below.
            String srcPath = Constants.UsbUpdateDir;
            String _tempDirectory = Constants.S33LRootDirectory + "FW_Update";
            String ImageDir = "\\cpl\\";
            List<FileInstallDirectories> fileInstallation = null;

            // Initialize uses Dictionary.Add, which throws on existing keys, so each instance
            // supports a single UpdateFirmware run.
            Initialize();

            if (!ValidateInstallationCriteria(sourceDrive, srcPath, _tempDirectory))
            {
                return false;
            }

            DialogHandler.WaitingBarMessageUpdate("Extracting files from USB Drive...");
            // Sleep(0) gives the rest of the time slice to other ready threads between stages.
            Thread.Sleep(0);
            // NK.bin is staged at the temporary root before the subfolders are copied. The later
            // *.bin search of that root does not look into subfolders, so it finds this file.
            copySuccessful = CopyNKBIN(sourceDrive + srcPath, _tempDirectory);
            if (!copySuccessful)
                return false;
            Thread.Sleep(0);
  
            if (!MapSourceToTempDirectories(sourceDrive + srcPath, _tempDirectory, ref fileInstallation))
            {
                return false; 
            }

            if (!MapTempToTargetDirectories(ref fileInstallation))
            {
                 return false;
            }
            Thread.Sleep(0);

            if (!CopySourceContentToTempLocation(sourceDrive + srcPath, _tempDirectory))
            {
                return false;
            }

            DialogHandler.WaitingBarMessageUpdate("Updating Image files...");
            Thread.Sleep(0);
            if (copySuccessful)
            {
                // Path.Combine("\cpl\", "NK.bin") gives "\cpl\NK.bin".
                copySuccessful = CopyNKBIN(_tempDirectory, ImageDir);
            }

            DialogHandler.WaitingBarMessageUpdate("Updating Bootloader files...");
            Thread.Sleep(0);
            // The target copy comes first in the && so it runs even when the image copy failed.
            // The result is true only if both succeeded.
            copySuccessful = CopyTempContentToTargetLocation(ref fileInstallation) && copySuccessful;

            DialogHandler.WaitingBarMessageUpdate("Removing temporary files...");
            Thread.Sleep(0);
            // Runs whether or not the copies succeeded; it isn't inside a try, so an exception
            // here reaches the caller.
            Directory.Delete(_tempDirectory, true);

            return copySuccessful;

        }

        private void Initialize()
        {
            InstallationMapping.Add("APP", "USER");
            InstallationMapping.Add("IPL", "lolo");
            InstallationMapping.Add("SPL", "CPL");
            InstallationMapping.Add("SYS", "YAFFS_PART1");
        }



        /// <summary>
        /// Besides checking that the drive and the update folder exist, this deletes any existing
        /// temporary folder with its contents and recreates it, so each run starts from an empty
        /// staging area.
        /// </summary>
        private bool ValidateInstallationCriteria(String srcDrive, String srcPath, String tempDirectory)
        {
            if (!Directory.Exists(srcDrive))
            {
                DialogHandler.SendMessage("USB drive is missing", DisplayModeEnum.Always, SSEnum.EventLogNameEnum.Operation);
                return false;
            }

            if (!Directory.Exists(srcDrive + srcPath))
            {
                DialogHandler.SendMessage("Update Directory missing from USB drive", DisplayModeEnum.Always, SSEnum.EventLogNameEnum.Operation);
                return false;
            }

            Thread.Sleep(0);
            if (Directory.Exists(tempDirectory))
            {
                Directory.Delete(tempDirectory, true);
            }
            Thread.Sleep(0);
            Directory.CreateDirectory(tempDirectory);
            Thread.Sleep(0);

            return true;

        }

        /// <summary>
        /// Copies a single image, the first *.bin that GetFiles returns (the order is not defined
        /// by the API), under the fixed name NK.bin, overwriting any existing file. Returns false
        /// when the folder holds no .bin file or the copy throws.
        /// </summary>
        private bool CopyNKBIN(string src, string dest)
        {
            bool success = false;
            try
            {
                string[] imageFiles = Directory.GetFiles(src, "*.bin");
                if (imageFiles.GetLength(0) == 0)
                {
                    return false;
                }

                string srcfile = imageFiles[0];
                string destfFile = Path.Combine(dest, "NK.bin");

                File.Copy(srcfile, destfFile, true);
                success = true;

            }
            catch (Exception exception)
            {
                DialogHandler.SendMessage("An error occured while copying FW Update files to "+ 
                    "temporary location", DisplayModeEnum.Always, SSEnum.EventLogNameEnum.Operation);
                MessageCenter.Instance.LogDebugMessage(this, exception);
                success = false;
            }

            return success;
        }

        private bool MapSourceToTempDirectories
            (String srcPath, String tempDirPath, ref List<FileInstallDirectories> FileInstallHandler)
        {
            try
            {
                FileInstallHandler =
                    CreateDirectoryPairs(srcPath, tempDirPath);

                return true;
            }
            catch (Exception exception)
            {
                DialogHandler.SendMessage("An error occured while copying FW Update files to " + 
                    "temporary location", DisplayModeEnum.Always, SSEnum.EventLogNameEnum.Operation);

                MessageCenter.Instance.LogDebugMessage(this, exception);
                return false;
            }
        }

        /// <summary>
        /// Derives each target from the last segment of the temporary path. For example, "...\SYS"
        /// gives "\SYS"; the leading backslash is removed because the length exceeds 2, and "SYS"
        /// maps to "\YAFFS_PART1". An unmapped folder keeps an empty target, which later makes its
        /// copy fail and UpdateFirmware return false. This method itself always returns true.
        /// </summary>
        private bool MapTempToTargetDirectories(ref  List<FileInstallDirectories> FileInstallHandler)
        {
           foreach (FileInstallDirectories fileInstallDir in FileInstallHandler)
            {
                    int pos = fileInstallDir.TemporaryDirectory.LastIndexOf("\\");

                    string folderName =
                        fileInstallDir.TemporaryDirectory.Substring(pos);

                    if (folderName.Length > 2)
                    {
                        folderName = folderName.Remove(0, 1);
                    }

                    string targetFolder = "";

                    if (InstallationMapping.TryGetValue(folderName, out targetFolder))
                    {
                        fileInstallDir.TargetDirectory = "\\" + targetFolder;
                    }
                    
                    Thread.Sleep(0);
            }
           return true;
        }

        /// <summary>
        /// Builds a fresh set of pairs from the same folders instead of reusing the mapped list,
        /// then copies each source subfolder into its temporary subfolder. Each pair's own result
        /// is not checked, so this returns false only when an exception escapes.
        /// </summary>
        private bool CopySourceContentToTempLocation(String srcPath, String tempDirPath)
        {
            bool success = false;

            try
            {
                List<FileInstallDirectories> FileInstallHandler =
                    CreateDirectoryPairs(srcPath, tempDirPath);

                foreach (FileInstallDirectories fileInstallDir in FileInstallHandler)
                {
                    fileInstallDir.CopySourceContentToTempLocation();
                    Thread.Sleep(0);
                }

                success = true;
            }
            catch (Exception exception)
            {
                DialogHandler.SendMessage("An error occured while copying FW Update files to "+
                    "temporary location", DisplayModeEnum.Always, SSEnum.EventLogNameEnum.Operation);
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }

            return success;
        }

        /// <summary>
        /// Creates one pair per immediate subfolder: "&lt;update dir&gt;\APP" becomes the source,
        /// with tempDirPath + "\APP" as its temporary folder.
        /// </summary>
        private List<FileInstallDirectories> CreateDirectoryPairs(String srcPath, String tempDirPath)
        {
            List<FileInstallDirectories> FileInstallDir =
                new List<FileInstallDirectories>();

            string[] dirs =
                Directory.GetDirectories(srcPath);

            foreach (string dir in dirs)
            {
                string folderName = dir.Substring(dir.LastIndexOf("\\"));
                FileInstallDir.Add(
                        new FileInstallDirectories(dir, tempDirPath + folderName));
                Thread.Sleep(0);
            }

            return FileInstallDir;
        }

        /// <summary>
        /// Attempts every pair even after a failure and returns false if any one failed; an empty
        /// list returns true.
        /// </summary>
        private bool CopyTempContentToTargetLocation(ref List<FileInstallDirectories> FileInstallationHandler)
        {
            bool success = true;

            foreach (FileInstallDirectories fileInstallDir in FileInstallationHandler)
            {
               if (!fileInstallDir.CopyTempContentToTargetLocation())
               {
                   success = false;
               }
                Thread.Sleep(0);
            }

            return success;
        }

        /// <summary>
        /// Holds the .dat path found by the last FpgaUpdateNeeded call, or an empty string when
        /// none was found.
        /// </summary>
        static string _fpgaPathAndFileName = "";


        /// <summary>
        /// Returns true when the drive's App folder exists and contains at least one .dat file, and
        /// remembers the first match in _fpgaPathAndFileName.
        /// </summary>
        public static bool FpgaUpdateNeeded(String srcDrive)
        {
            // Setup the paths.
            String srcPath = srcDrive + "\\App\\";

            if (!Directory.Exists(srcPath))
            {
                _fpgaPathAndFileName = "";
                return false;
            }


            string[] FilenameAndPathList = Directory.GetFiles(srcPath, "*.dat");

            if (FilenameAndPathList.GetLength(0) > 0)
            {
                _fpgaPathAndFileName = FilenameAndPathList[0];
            }
            else
            {
                _fpgaPathAndFileName = "";
            }

            return (FilenameAndPathList.GetLength(0) > 0);
          
        }

        public static bool LoadFpgaFirmware()
        {
            return true;
        }
    }
}
