/*
 * Attribute and free-space helpers for FileInfo and DirectoryInfo. The read-only and hidden tests
 * mask Attributes with a single flag, and each Remove method writes Attributes back only when its
 * test is true. Free-space checks run from GetDriveName, which picks the first path segment,
 * through GetAvaliableSpace, which asks OpenNETCF's DriveInfo for that drive and reports -1 on any
 * failure, to the DoesFit methods, which treat -1 as not fitting. SameAs compares two paths
 * segment by segment, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZENDARO.Common.Extensions
{
    public static class FileAttributeExtension
    {
        public static bool IsReadOnly(this FileInfo fileInfo)
        {
            return (fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public static bool IsHidden(this FileInfo fileInfo)
        {
            return (fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
        }

        public static void RemoveReadOnly(this FileInfo fileInfo)
        {
            if (IsReadOnly(fileInfo))
            {
                // ANDing with the complement clears only ReadOnly and keeps every other flag, so
                // ReadOnly|Archive becomes Archive.
                fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
            }
        }

        public static void RemoveHidden(this FileInfo fileInfo)
        {
            if (IsHidden(fileInfo))
            {
                fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.Hidden;
            }
        }

        public static void ToNormal(this FileInfo fileInfo)
        {
            fileInfo.Attributes = fileInfo.Attributes & FileAttributes.Normal;
        }

        public static bool IsReadOnly(this DirectoryInfo dirInfo)
        {
            return (dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public static bool IsHidden(this DirectoryInfo dirInfo)
        {
            return (dirInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
        }

        public static void ToNormal(this DirectoryInfo dirInfo)
        {
            dirInfo.Attributes = dirInfo.Attributes & FileAttributes.Normal;
        }

        public static void RemoveHidden(this DirectoryInfo dirInfo)
        {
            if (IsHidden(dirInfo))
            {
                dirInfo.Attributes = dirInfo.Attributes & ~FileAttributes.Hidden;
            }
        }

        public static void RemoveReadOnly(this DirectoryInfo dirInfo)
        {
            if (IsReadOnly(dirInfo))
            {
                dirInfo.Attributes = dirInfo.Attributes & ~FileAttributes.ReadOnly;
            }
        }

        /// <summary>
        /// Returns without copying when the destination exists and overwrite is false, so File.Copy
        /// is never asked to replace a file in that case; after copying, ToNormal is applied to the
        /// new copy, not to the source.
        /// </summary>
        public static void CopyToNormal(this FileInfo sourceFile, String destinationName ,Boolean overwrite)
        {
            //Check if we are forcebly overwriting existing file
            if (!overwrite && File.Exists(destinationName)) return;

            File.Copy(sourceFile.FullName, destinationName, overwrite);
            //Clean up attributes
            FileInfo fileInfo = new FileInfo(destinationName);
            fileInfo.ToNormal();
        }

        public static Boolean SameAs(this FileInfo fileInfo1, FileInfo fileInfo2)
        {
            // Upper-casing makes the comparison case-insensitive, and SplitPath lets backslash and
            // slash paths match: C:\a\B.txt and c:/A/b.TXT both become C:, A, B.TXT.
            string[] targetParts = fileInfo1.FullName.ToUpper().SplitPath();

            string[] currentParts = fileInfo2.FullName.ToUpper().SplitPath();

            // Different segment counts mean different paths, and this check also keeps the index
            // below within currentParts.
            if (targetParts.Length != currentParts.Length) return false;

            int i = 0;
            foreach (string part in targetParts)
            {
                if (currentParts[i] != part)
                {
                    return false;
                }
                i++;
            }

            return true;
        }

        /// <summary>
        /// Returns the first non-empty segment of FullName split on the platform separator, or an
        /// empty string if there is none; C:\data\x.txt gives C:, and a leading separator is
        /// skipped, so \Storage\x.txt gives Storage.
        /// </summary>
        public static String GetDriveName(this FileInfo fileInfo)
        {
            char seperator = Path.DirectorySeparatorChar;
            string[] pathFolders = fileInfo.FullName.Split(seperator);
            string driveFolder = string.Empty;
            foreach (string pathFolder in pathFolders)
            {
                if (!string.IsNullOrEmpty(pathFolder))
                {
                    driveFolder = pathFolder;
                    break;
                }
            }
            return driveFolder;
        }

        public static long GetAvaliableSpace(this string filename)
        {
            FileInfo fileinfo = new FileInfo(filename);
            return fileinfo.GetAvaliableSpace();
        }

        public static long GetAvaliableSpace(this FileInfo fileInfo)
        {
            // -1 means the space could not be found: either the drive name was empty or creating
            // or querying the DriveInfo threw.
            long availableSpace = -1L;
            try
            {
                string driveName = fileInfo.GetDriveName();

                if (!string.IsNullOrEmpty(driveName))
                {
                    OpenNETCF.IO.DriveInfo driveInfo = new OpenNETCF.IO.DriveInfo(driveName);
                    availableSpace = driveInfo.AvailableFreeSpace;
                }

            }
            catch (Exception)
            {
                return -1;

            }
            return availableSpace;
        }

        public static bool DoesFileFit(this FileInfo srcInfo, FileInfo desInfo)
        {
            long availableSpace = desInfo.GetAvaliableSpace();
            // An unknown size (-1) counts as not fitting; a file exactly as long as the free space
            // fits.
            return availableSpace != -1 && srcInfo.Length <= availableSpace;
        }

        public static bool DoesFilesFit(this List<FileInfo> srcInfos, FileInfo desInfo)
        {
            // An empty list fits without querying the drive, so it returns true even when the free
            // space is unknown.
            if (srcInfos.Count == 0) return true;
            long availableSpace = desInfo.GetAvaliableSpace();
            long filesLength = srcInfos.Sum(fileInfo => fileInfo.Length);
            return availableSpace != -1 && filesLength <= availableSpace;
        }

        public static bool DoesFilesFit(this List<FileInfo> srcInfos, DirectoryInfo desInfo)
        {
            if (srcInfos.Count == 0) return true;
            // Same comparison as the FileInfo overload, but the free space comes from
            // DirectoryExtension for the directory itself.
            long availableSpace = DirectoryExtension.GetAvaliableSpace(desInfo);
            long filesLength = srcInfos.Sum(fileInfo => fileInfo.Length);
            return availableSpace != -1 && filesLength <= availableSpace;
        }

        private static string[] SplitPath(this string fullName)
        {
            // Splits on backslash if the string contains one, otherwise on slash, so a path mixing
            // both is split only at its backslashes.
            char seperator = fullName.Contains('\\') ? '\\' : '/';
            return fullName.Split(seperator);
        }
    }
}
