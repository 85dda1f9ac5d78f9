/*
 * Static file utilities for the explorer, built on Windows CE coredll, OpenNETCF and the registry.
 * They look up special folders, free space and storage cards, describe file types, format sizes,
 * walk folder trees to list and total their files, and choose a file name that is not yet taken.
 * Several methods catch errors and return a fallback instead of throwing: -1 for free space, 0 for
 * folder length, "0 B" for size text, and the input path for the name helpers.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.SysServices;
using Microsoft.Win32;
using OpenNETCF;
using OpenNETCF.IO;

namespace ZENDARO.Gui.Common.Utilities
{
    public class FileHelper
    {
        #region DLL

        /// <summary>
        /// The coredll version of SHGetSpecialFolderPath fills the buffer and returns nonzero on
        /// success.
        /// </summary>
        [DllImport("coredll")]
        internal static extern int SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, int fCreate);

        #endregion

        #region Constants

        public static string ArrowUpSymbol = new String(new Char[] { '\u2191' });
        public static string ArrowDownSymbol = new String(new Char[] { '\u2193' });

        public const string IntDirName = "Internal";

        private const int MaxPath = 260;
        private const string NumberPattern = " #{0}";

        #endregion

        #region Get Folder path 

        public static string GetFolderPath(Environment.SpecialFolder folder)
        {
            var sb = new StringBuilder(MaxPath);
            // A zero result throws. fCreate 0 asks the shell not to create the folder.
            if (!Convert.ToBoolean(SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)folder, 0)))
            {
                throw new Exception("Cannot get folder path!");
            }

            return sb.ToString();
        }

        #endregion

        #region File Method

        public static long GetAvailableFreeSpace(string filename)
        {
            // Stays -1 when no drive name is found or when the device raises IOException, which is
            // also logged.
            Int64 availableFreeSpace = -1;

            try
            {
                var driveName = new FileInfo(filename).GetDriveName();
                if (!string.IsNullOrEmpty(driveName))
                {
                    var currentStoreInfo = new OpenNETCF.IO.DriveInfo(driveName);
                    availableFreeSpace = currentStoreInfo.AvailableFreeSpace;
                }
            }
            catch (IOException)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.DeviceNotReady);
            }
            return availableFreeSpace;
        }

        public static FileInfo GetFileInfo(string filename)
        {
            return new FileInfo(filename);
        }

        public static bool IsStorageCard(string filename)
        {
            var isStorageCard = false;
            if (System.IO.Directory.Exists(filename))
            {
                var dir = new DirectoryInfo(filename);
                // A folder counts as a storage card only when every bit of the 272 mask is set in
                // its attributes; a path that is not an existing directory gives false.
                if (((int)dir.Attributes & 272) == 272)
                {
                    isStorageCard = true;
                }
            }
            return isStorageCard;
        }

        public static string[] GetStorageCardNames()
        {
            var cardNames = new ArrayList();
            // Only direct children of the root are checked, and the result holds folder names
            // rather than full paths.
            var rootDir = new DirectoryInfo("\\");
            foreach (var folder in rootDir.GetDirectories())
            {
                if (((int)folder.Attributes & 272) == 272)
                {
                    cardNames.Add(folder.Name);
                }
            }

            return (string[])cardNames.ToArray(typeof(string));
        }
        #endregion

        #region File Type

        public static string GetFileType(string filename, string ext)
        {
            string fileType;
            // Example: "name.abc.dat" splits into three parts, so its type comes from ".abc",
            // while "name.dat" falls back to ".dat". The comparison is case-sensitive, so ".DAT"
            // skips this branch.
            if (ext.Equals(".dat"))
            {
                var result = filename.Split(Convert.ToChar("."));

                fileType = result.Length >= 3 ? GetFileType("." + result[result.Length - 2]) : GetFileType(ext);
            }
            else
            {
                fileType = GetFileType(ext);
            }

            return fileType;
        }

        public static string GetFileType(string ext)
        {
            RegistryKey classes = null;
            RegistryKey key = null;

            try
            {
                string value = null;

                var markedSpecialFolder = false;

                // known extensions skip the HKEY_CLASSES_ROOT lookup and get a generic name
                if (SSConstants.FileExtensionStrings.Contains(ext) || ext.ToUpper().Equals(".ETT"))
                {

                    markedSpecialFolder = true;

                }
                else
                {
                    classes = Registry.ClassesRoot;
                    // open ext's subkey
                    key = classes.OpenSubKey(ext);
                    // GetValue returns ext when the value is missing, so a result equal to ext
                    // means the extension key names no class.
                    if (key != null && (string)key.GetValue("", ext) != ext)
                    {
                        // The class name leads to a second key whose default value is the
                        // description. If that key exists but has no default value, value stays
                        // null and null is returned.
                        key = classes.OpenSubKey((string)key.GetValue("", ext));
                        if (key != null)
                        {
                            // open ext's file type id 
                            value = (string)key.GetValue("");
                        }
                        else
                        {
                            markedSpecialFolder = true;
                        }
                    }
                    else
                    {
                        markedSpecialFolder = true;
                    }
                }

                // file type not found - use generic one
                if (markedSpecialFolder)
                {
                    // Example: ".abc" gives "ABC File".
                    value = ext.Substring(ext.LastIndexOf('.') + 1).ToUpper()  + " File";
                }

                return value;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }

                if (classes != null)
                {
                    classes.Close();
                }
            }
        }

        public static double ConvertBytesToKBytes(long bytes)
        {
            // Example: 1536 bytes gives 1.5; the division is done in float before the result is
            // widened to double.
            return bytes / 1024f;
        }

        public static string FormatSize(string length)
        {
            try
            {
                Int64 temp = Int64.Parse(length);

                // Thresholds are strict and division truncates. Example: "1048576" gives "1024 K",
                // "1536" gives "1 K", and text that fails to parse gives "0 B".
                if (temp > 1048576)
                {
                    var outSize = temp / 1048576;
                    return outSize + " M";
                }

                if (temp > 1024)
                {
                    var outSize = temp / 1024;
                    return outSize + " K";
                }

                return temp + " B";
            }
            catch
            {
                return "0 B";
            }
        }

        public static void GetAllDirectories(ref ArrayList dirList, string parentFolderName)
        {
            if (dirList == null)
            {
                throw (new ArgumentNullException("dirList"));
            }
            if (parentFolderName == null)
            {
                throw (new ArgumentNullException("parentFolderName"));
            }
            // The parent is added only when the list is empty, which holds on the outermost call;
            // recursive calls always see a non-empty list. Example: a root with A, which holds A1,
            // and B gives root, A, A1, B, depth first, with siblings in the order GetDirectories
            // returns.
            if (dirList.Count == 0)
            {
                dirList.Add(parentFolderName);
            }
            var subfolders = System.IO.Directory.GetDirectories(parentFolderName);

            if (subfolders.Length == 0)
            {
                return;
            }

            foreach (var subfolder in subfolders)
            {
                dirList.Add(subfolder);
                GetAllDirectories(ref dirList, subfolder);
            }
        }

        public static void GetAllFiles(ref ArrayList fileList, ArrayList folderList)
        {

            // Takes only the files directly inside each listed folder, since GetAllDirectories
            // already supplies every level; the results keep the folder order.
            var files = from object folderName in folderList from string fileName in System.IO.Directory.GetFiles((string)folderName) select fileName;
            foreach (string fileName in files)
            {
                fileList.Add(fileName);
            }
        }

        /// <summary>
        /// Counts only files directly in the folder. Unlike GetFolderLength, it leaves out subfolders.
        /// </summary>
        public static long GetDirectorySize(string directoryPath)
        {
            // Get array of all file names.
            var fileNames = System.IO.Directory.GetFiles(directoryPath, "*.*");

            //Calculate total bytes of all files in a loop.
            return fileNames.Select(name => new FileInfo(name)).Select(info => info.Length).Sum();
        }

        public static int GetFolderLength(string folderName)
        {
            try
            {
                var fileList = new ArrayList();
                var folderList = new ArrayList();
                GetAllDirectories(ref folderList, folderName);
                GetAllFiles(ref fileList, folderList);
                var sum = 0;
                foreach (string fileName in fileList)
                {
                    using (var fs = System.IO.File.OpenRead(fileName))
                    {
                        // The sum is an int, so each length is cast. Any exception while listing
                        // or opening files makes the whole method return 0.
                        sum += (int)fs.Length;
                    }
                }
                return sum;
            }
            catch
            {
                return 0;
            }
        }

        public static string NextAvailableFilename(string path)
        {
            try
            {
                return GetNextFilename(path);
            }
            catch (Exception)
            {
                return path;
            }
        }

        public static string GetDirectoryName(string f)
        {
            try
            {
                // Returns everything before the last backslash. With no backslash, Substring gets
                // length -1 and throws, so the input comes back unchanged; a null input comes back
                // as null.
                return f.Substring(0, f.LastIndexOf('\\'));
            }
            catch
            {
                return f;
            }
        }

        private static string GetNextFilename(string pattern)
        {
            // Has this file ever been used?
            var dir = System.IO.Path.GetDirectoryName(pattern);
            var tmp = System.IO.Path.GetFileName(pattern);
            var ext = "";
            var newPath = pattern;

            // A free path is returned as is. Otherwise " #n" goes between the name and the
            // extension, counting up from 1 until a name is free. Example: with "trace.txt" and
            // "trace #1.txt" both taken, the result is "trace #2.txt".
            if (!System.IO.File.Exists(newPath))
            {
                return newPath;
            }
            if (System.IO.Path.HasExtension(pattern))
            {
                tmp = System.IO.Path.GetFileNameWithoutExtension(pattern);
                ext = System.IO.Path.GetExtension(pattern);
            }

            var i = 1;
            var loop = true;
            do
            {
                newPath = dir + "\\" + tmp + " #" + i + ext;
                if (!System.IO.File.Exists(newPath))
                {
                    loop = false;
                }
                ++i;

            } while (loop);

            return newPath;
        }

        #endregion
    }
}
