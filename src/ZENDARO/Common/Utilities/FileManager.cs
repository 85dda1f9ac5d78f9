using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;
using OpenNETCF.WindowsCE;
using OpenNETCF.Windows.Forms;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// Copies update content found under Constants.UsbUpdateDir on a removable drive and computes
    /// additive checksums.
    /// </summary>
    public static class FileManager
    {
        private static ZENDARO.Core.Interfaces.SysServices.ExternalStorage.IExternalStorage _extStorage;
        /// <summary>
        /// Copy NK.bin from usb 
        /// </summary>
        /// <param name="srcDrive">drive connected to USB</param>
        /// <param name="destFolder">destination folder in main memory (normally "\")</param>
        /// <param name="match">not used; the update folder is always searched for *.bin</param>
        /// <returns></returns>
        public static bool CopyNKBIN(string srcDrive, string destFolder, string match)
        {
            if (string.IsNullOrEmpty(srcDrive)) throw new ArgumentNullException("srcDrive");
            if (string.IsNullOrEmpty(destFolder)) throw new ArgumentNullException("destFolder");
            if (!Directory.Exists(srcDrive)) throw new ArgumentException("source drive does not exist", "srcDrive");
            if (!Directory.Exists(destFolder)) throw new ArgumentException("destFolder does not exist", "destFolder");

            // The drive and UsbUpdateDir are joined by plain concatenation, so UsbUpdateDir must
            // carry its own leading separator.
            srcDrive += Constants.UsbUpdateDir + "\\";
            List<string> binList = LocateFiles(srcDrive, "*.bin", false);
            if (binList == null || binList.Count == 0) throw new FileNotFoundException(string.Format("The .bin was not found."));
            // Only the first match is used. With several .bin files, the one chosen depends on
            // Directory.GetFiles order.
            string srcBIN = binList[0];

            const string fileName = "NK.bin";
            // The source is always renamed to NK.bin at the destination.
            string destBIN = Path.Combine(destFolder, fileName);
            if (File.Exists(destBIN))
            {
                var fInfo = new FileInfo(destBIN);
                fInfo.Attributes &= FileAttributes.Normal;
                Thread.Sleep(0); //allow the OS to complete the change. 
            }
            // Copy failures return false, while bad arguments and a missing .bin throw.
            try
            {
                File.Copy(srcBIN, destBIN, true);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }
        /// <summary>
        /// Copy content of a folder from USB drive to a destination folder
        /// </summary>
        /// <param name="srcDrive">the drive that connect to the usb extern drive</param>
        /// <param name="srcFolder">the source folder that need to copy</param>
        /// <param name="destinationFolder">the destination folder that files to be copy to</param>
        /// <returns></returns>
        public static bool CopyFolderContent(string srcDrive, string srcFolder, string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive)) throw new ArgumentNullException("srcDrive");
            if (string.IsNullOrEmpty(destinationFolder)) throw new ArgumentNullException("destinationFolder");
            if (string.IsNullOrEmpty(srcFolder)) throw new ArgumentNullException("srcFolder");
            if (!Directory.Exists(srcDrive)) throw new ArgumentException("source drive does not exist", "srcDrive");
            // srcFolder is appended as is, so it must start with a separator.
            string srcFolderPath = srcDrive + Constants.UsbUpdateDir + srcFolder;
            List<string> fileList = LocateFiles(srcFolderPath,"*.*",true);

            try
            {
                // Null means the source folder does not exist.
                if (fileList == null)
                {
                    return false;
                }

                if (fileList.Count > 0)
                {
                    foreach (string srcFile in fileList)
                    {
                        // Swaps the source prefix for the destination and keeps the subfolder
                        // layout. Example: "\S\web\img\a.png" with srcFolderPath "\S\web" and
                        // destination "\D" becomes "\D\img\a.png".
                        string destFile = srcFile.Replace(srcFolderPath, destinationFolder);

                        string folderName = Path.GetDirectoryName(destFile);
                        if (!Directory.Exists(folderName)) Directory.CreateDirectory(folderName);

                        if (File.Exists(destFile))
                        {
                            var fInfo = new FileInfo(destFile);
                            fInfo.Attributes &= FileAttributes.Normal;
                            Thread.Sleep(0); //allow the OS to complete the change. 
                        }
                        File.Copy(srcFile, destFile, true);
                        var fInfo2 = new FileInfo(destFile);
                        fInfo2.Attributes &= FileAttributes.Normal;
                        Thread.Sleep(0);
                    }
                }
                // False covers both an empty source and any exception. Files copied before a
                // failure stay in place.
                return fileList.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Copy HTML content to local destination
        /// </summary>
        /// <param name="srcDrive">drive with content to be copied</param>
        /// <param name="srcFolder">folder in drive to be copied</param>
        /// <param name="destinationFolder">destination folder</param>
        /// <returns></returns>
        public static bool CopyHTMLContent(string srcDrive, string srcFolder, string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive)) throw new ArgumentNullException("srcDrive");
            if (string.IsNullOrEmpty(destinationFolder)) throw new ArgumentNullException("destinationFolder");
            if (string.IsNullOrEmpty(srcFolder)) throw new ArgumentNullException("srcFolder");
            if (!Directory.Exists(srcDrive)) throw new ArgumentException("source drive does not exist", "srcDrive");
            // Deletes the destination first so stale files don't survive. This delete runs outside
            // any try, so its exceptions reach the caller.
            if (Directory.Exists(destinationFolder)) Directory.Delete(destinationFolder, true);
            return CopyFolderContent(srcDrive, srcFolder, destinationFolder);
        }
        /// <summary>
        ///     Copy all the first level files under the folder with directory changed as "dest = true"
        /// </summary>
        /// <param name="srcDrive">the drive that connect to the usb extern drive</param>
        /// <param name="srcFolder">the first sub folder of the source folder that need to copy</param>
        /// <param name="destinationFolder">the destination folder that files to be copy to</param>
        /// <returns></returns>
        public static bool CopyFolderFileContent(string srcDrive, string srcFolder, string destinationFolder)
        {
            if (string.IsNullOrEmpty(srcDrive)) throw new ArgumentNullException("srcDrive");
            if (string.IsNullOrEmpty(destinationFolder)) throw new ArgumentNullException("destinationFolder");
            if (string.IsNullOrEmpty(srcFolder)) throw new ArgumentNullException("srcFolder");
            if (!Directory.Exists(srcDrive)) throw new ArgumentException("source drive does not exist", "srcDrive");
            if (!Directory.Exists(destinationFolder)) throw new ArgumentException("destinationFolder does not exist", "destinationFolder");

            string rootUSBDirectory = srcDrive + Constants.UsbUpdateDir;      // root dir for the iedit addins normally \USB\cpl
            // The folder is matched by name, case-insensitively, anywhere below the root. The
            // first depth-first match wins.
            string iEditAddinPath = LocateFolder(rootUSBDirectory, srcFolder);
            if (string.IsNullOrEmpty(iEditAddinPath))
            {
                return  false;
            }
            // Copies only the files directly in that folder, not its subfolders.
            return  CopyFiles(iEditAddinPath, destinationFolder);
        }
        private static List<string> LocateFiles(string path, string fileName, bool doRecursive)
        {
            // Null for a missing directory and an empty list for no matches. Callers rely on
            // telling these apart.
            if (!Directory.Exists(path)) return null;
            var list = new List<string>();
            if (doRecursive)
            {
                GetFilesRec(path, fileName, list);
            }
            else
            {
                foreach (string folder in Directory.GetFiles(path, fileName))
                    list.Add(folder);
            }
            return list;
        }

        private static void GetFilesRec(string dirpath, string fileName, List<string> paths)
        {
            // Subfolders are walked first, so deeper files come before the folder's own files.
            foreach (string subdir in Directory.GetDirectories(dirpath))
                GetFilesRec(subdir, fileName, paths);
            foreach (string filePath in Directory.GetFiles(dirpath, fileName))
                paths.Add(filePath);
        }
        private static bool CopyFiles(string directory, string destination)
        {
            string[] files = Directory.GetFiles(directory);
            // An empty folder returns false. The first failing copy stops the loop and leaves
            // earlier copies in place.
            if (files.Length>0)
            {
                foreach (string binfile in files)
                {
                    string binFileName = Path.GetFileName(binfile);
                    string destBIN = Path.Combine(destination, binFileName);
                    try
                    {
                        File.Copy(binfile, destBIN, true);
                        var fInfo = new FileInfo(destBIN);
                        fInfo.Attributes &= FileAttributes.Normal;
                        Thread.Sleep(0); //allow the OS to complete the change. 
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each child's name is checked before descending into it. Returns null when the drive is
        /// missing or nothing matches.
        /// </summary>
        private static string LocateFolder(string drive, string folderName)
        {
            if (!Directory.Exists(drive)) return null;
            string[] directories = Directory.GetDirectories(drive);
            string paths = null;
            foreach (string path in directories)
            {
                string dirName = Path.GetFileName(path);
                if (string.Compare(dirName, folderName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    paths = path;
                    break;
                }
                paths = LocateFolder(path, folderName);
                if (paths != null)
                {
                    break;
                }
            }
            return paths;
        }
        public static bool IsUsbDriveConnected(out List<string> driveDirectories)
        {
            // Without an injected ExtStorage, fixed mount folders are probed. The out list is
            // never null in this branch.
            if (ExtStorage == null)
            {
                bool isConnected = false;
                driveDirectories = new List<string>();
                if (Directory.Exists(@"\USB"))
                {
                    isConnected = true;
                    driveDirectories.Add(@"\USB");
                }
                if (Directory.Exists(@"\USB2"))
                {
                    isConnected = true;
                    driveDirectories.Add(@"\USB2");
                }
                if (Directory.Exists(@"\CDROM Drive"))  //need to do this because it is in the device manager file but not in the actual device. 
                {
                    isConnected = true;
                    driveDirectories.Add(@"\CDROM Drive");
                }

                return isConnected;
            }
            // With an injected service, it answers both the folder list and the connected state.
            driveDirectories =ExtStorage.USBRootFolders;
            return  ExtStorage.IsConnected;
        }

        public static ZENDARO.Core.Interfaces.SysServices.ExternalStorage.IExternalStorage ExtStorage
        {
            get { return _extStorage; }
            set { _extStorage = value; }
        }

        /// <summary>
        /// Calculate the install ID of a bin file.
        /// This is done by iterating over the characters in the base file name and the file
        /// contents and adding their ASCII values.
        /// </summary>
        /// <param name="binFilePath">The full path of the file</param>
        /// <returns>the sum accumulated so far</returns>
        public static ulong GetInstallIdCheckSum(string binFilePath)
        {
            // Sums the character codes of the file name and adds the byte sum of the contents.
            // Example: "a.bin" gives 97+46+98+105+110 = 456 before the content is added. A
            // character above 255 makes Convert.ToByte throw, leaving the partial sum.
            ulong installID = 0;
            try
            {
                var parts = binFilePath.Split('\\');
                string baseFilename = parts[parts.GetUpperBound(0)];
                for (int i = 0; i < baseFilename.Length; i++)
                {
                    installID += Convert.ToByte(baseFilename[i]);
                }
                // GetFileCheckSum returns 0 on error, so an unreadable file yields the name-only
                // sum.
                installID += GetFileCheckSum(binFilePath);
            }catch(Exception){}
            return installID;
        }

        /// <summary>
        /// Calculate the check sum of a file.  The method uses the recommended method of reading at most 100K at a time to
        /// preserve limited memory resources.
        /// </summary>
        /// <param name="filePath">the path of the file</param>
        /// <returns>result if succeed, otherwise 0</returns>
        public static ulong GetFileCheckSum(string filePath)
        {
            // Plain byte sum modulo 2^64, which ignores byte order. Example: bytes 01 02 FF sum to
            // 258.
            ulong checksum = 0;
            try {
                // Code adapted from http://msdn.microsoft.com/en-us/library/system.io.filestream.read.aspx
                const int bufferSize = 100 * 1024;
                var buffer = new byte[bufferSize];
                using (FileStream stream = System.IO.File.OpenRead(filePath))
                {
                    int bytesRead;
                    // Read returns the number of bytes that were read from the
                    // file into the buffer. This should always be numBytes except
                    // for the Last invocation when only 'remainingBytes' were
                    // read. When Read return 0 it means we've hit the End of the
                    // file and we break out of the While loop.
                    while ((bytesRead = stream.Read(buffer, 0, bufferSize)) > 0)
                    {
                        // Only bytesRead bytes are added, so leftover data from an earlier read in
                        // the buffer is never counted.
                        for (int i = 0; i < bytesRead; i++) checksum += buffer[i];
                    }
                }

            }catch(Exception){}

            // Any error returns 0, which cannot be told apart from an empty file.
            return checksum;
        }

        /// <summary>
        /// Read the existing check sum value from a binary file.
        /// </summary>
        /// <param name="path">the path of the file</param>
        /// <returns>the existing checksum stored at the beginning of the file</returns>
        public  static ulong ReadStoredChecksum(string path)
        {
            // Reads the first 8 bytes of the file as a UInt64.
            ulong storedChecksum = 0;
            try
            {
                const int bytesNeeded = 8;
                var fsrcFileBuffer = new byte[bytesNeeded];
                using (FileStream fStream = System.IO.File.OpenRead(path))
                {
                    var readLength = fStream.Read(fsrcFileBuffer, 0, bytesNeeded);
                    // An empty file returns 0. A 1–7 byte file leaves the rest of the buffer as
                    // zero bytes.
                    if (readLength == 0) return storedChecksum;
                }

                // BitConverter uses the platform's byte order, so the stored value must have been
                // written in the same order.
                storedChecksum = BitConverter.ToUInt64(fsrcFileBuffer, 0);
            }catch(Exception){}

            return storedChecksum;
        }
    }
}
