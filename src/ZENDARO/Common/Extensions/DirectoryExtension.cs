/*
 * Directory helpers clear and copy directory trees, find a path's first segment and its free
 * space, test whether a tree fits in a destination, and delete the oldest of several directories.
 * Clear and CopyContents recurse depth-first through subdirectories, and RemoveOldest uses Clear
 * to empty a directory before deleting it.
 */
using System.IO;
using System.Linq;
using OpenNETCF.IO;
using System;
 

namespace ZENDARO.Common.Extensions
{
    public static class DirectoryExtension
    {
        /// <summary>
        /// Delete all files and sub dirs in passed in dir
        /// </summary>
        public static void Clear(this DirectoryInfo dirInfo)
        {
            // Files go first, each passed through ToNormal before deleting, then each subdirectory
            // is emptied recursively before its own delete.
            var files = dirInfo.GetFiles().ToList();
            files.ForEach(f =>
            {
                f.ToNormal();
                f.Delete();
            });

            var dirs = dirInfo.GetDirectories().ToList();
            dirs.ForEach(d =>
            {
                new DirectoryInfo(d.FullName).Clear();
                d.ToNormal();
                d.Delete(true);
            });
        }

        /// <summary>
        /// Copy all the files in this directory to another directory with overwriting previous copies
        /// </summary>
        public static void CopyContents(this DirectoryInfo sourceDirInfo, string toDirectory)
        {
            if (!Directory.Exists(toDirectory))
                Directory.CreateDirectory(toDirectory);

            var files = sourceDirInfo.GetFiles().ToList();
            files.ForEach(f =>
            {
                f.ToNormal();
                // The true argument overwrites any file already at the target path.
                File.Copy(f.FullName, Path.Combine(toDirectory, f.Name), true);
            });

            var dirs = sourceDirInfo.GetDirectories().ToList();
            dirs.ForEach(d =>
            {
                d.ToNormal();
                // The trailing backslash keeps the recursive call's target a directory path;
                // missing target directories are created at every level.
                var subDir = Path.Combine(toDirectory, d.Name) + @"\";
                if (!Directory.Exists(subDir))
                    Directory.CreateDirectory(subDir);
                d.CopyContents(subDir);
            });
        }

        //This Linux-style partition-based drive naming convention is only valid for WinCE
        public static string GetDriveName(this DirectoryInfo dirInfo)
        {
            var splitChar = Path.DirectorySeparatorChar;
            // Returns the first non-empty segment, so "\Storage Card\logs" gives "Storage Card"; a
            // path with no such segment gives an empty string.
            var dirs = dirInfo.FullName.Split(splitChar);
            var drive = string.Empty;
            foreach(var d in dirs)
            {
                if(!string.IsNullOrEmpty(d))
                {
                    drive = d;
                    break;
                }
            }
            return drive;
        }

        public static long GetAvaliableSpace(this DirectoryInfo dirInfo)
        {
            // -1 is the result both when no drive name is found and when any exception is thrown.
            var avaliableSpace = -1L;
            try
            {
                var driveName = dirInfo.GetDriveName();
                if(!string.IsNullOrEmpty(driveName))
                {
                    var driveInfo = new OpenNETCF.IO.DriveInfo(driveName);
                    avaliableSpace = driveInfo.AvailableFreeSpace;
                }
            }
            catch(Exception)
            {
                return -1L;
            }
            return avaliableSpace;
        }

        public static bool DoesDirFit(this DirectoryInfo srcDirInfo, DirectoryInfo desDirInfo, bool includeSubDir)
        {
            var files = srcDirInfo.GetFiles().ToList();
            var subDirs = srcDirInfo.GetDirectories();

            //Check for subdirs in source directory.
            if(includeSubDir)
            {
                // Subdirectories are checked recursively first, and the first one that fails
                // returns false without checking the rest.
                if(subDirs.Any(dir => !DoesDirFit(dir, desDirInfo, true)))
                    return false;
            }

            //Check the files in the source directory
            return !FileAttributeExtension.DoesFilesFit(files, desDirInfo);
        }

        /// <summary>
        /// Remove the oldest directory of the passed in dirs
        /// </summary>
        public static void RemoveOldest(this DirectoryInfo[] dirs)
        {
            // The array must hold at least one directory. Where is lazy and reads the captured
            // time as it changes, so each match is older than the previous one; on a tie the
            // earlier entry is kept.
            var time = dirs[0].CreationTime;
            var oldestDir = dirs[0];
            foreach(var directoryInfo in dirs.Where(directoryInfo => directoryInfo.CreationTime < time))
            {
                time = directoryInfo.CreationTime;
                oldestDir = directoryInfo;
            }

            // Directory.Delete without recursion needs the directory empty, so Clear runs first.
            oldestDir.Clear();
            Directory.Delete(oldestDir.FullName);
        }
    }
}
