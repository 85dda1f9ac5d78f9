/*
 * Pairs a firmware source folder with a temporary folder and a target folder, and copies the
 * top-level files of each stage to the next: source to temporary, then temporary to target. The
 * source and temporary paths are fixed at construction, while the target must be assigned before
 * the second copy. An unset, empty target fails the existence check, so that copy returns false.
 * Both copy methods log any exception and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Gui.Util
{
    public class FileInstallDirectories
    {
        public FileInstallDirectories(string src, string dest)
        {
            _srcDirectory = src;
            _tempDirectory = dest;
        }

        public string SourceDirectory
        {
            get { return _srcDirectory; }
        }
        private string _srcDirectory = "";

        public string TemporaryDirectory
        {
            get { return _tempDirectory; }
        }
        private string _tempDirectory = "";

        public string TargetDirectory
        {
            get { return _targetDirectory; }
            set { _targetDirectory = value; }
        }
        private string _targetDirectory = "";

        /// <summary>
        /// Returns the text from the last backslash on, keeping that backslash: "\Update\APP" gives
        /// "\APP". Without a backslash the result is empty.
        /// </summary>
        public string FolderName
        {
            get
            {
                if (_srcDirectory.Contains("\\"))
                {
                   return _srcDirectory.Substring(_srcDirectory.LastIndexOf("\\"));
                }
                else
                { return ""; }

            }
        }

        public bool CopySourceContentToTempLocation()
        {
            try
            {
                // Created first because CopyContents refuses a missing destination.
                if (!Directory.Exists(_tempDirectory))
                {
                    Directory.CreateDirectory(_tempDirectory);
                }

                return CopyContents(_srcDirectory, _tempDirectory);

            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
                return false;
            }

        }

        public bool CopyTempContentToTargetLocation()
        {
            bool fileCopySuccess = false;

            try
            {
                fileCopySuccess = CopyContents(_tempDirectory, _targetDirectory);
            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
                fileCopySuccess = false;
            }

            return fileCopySuccess;
        }

        /// <summary>
        /// Copies only top-level files, not subfolders, and overwrites files of the same name.
        /// Returns false if either folder is missing; File.Copy errors propagate to the caller's
        /// catch.
        /// </summary>
        private bool CopyContents(string src, string destination)
        {
            if (!Directory.Exists(src))
            {
                return false;
            }

            if (!Directory.Exists(destination))
            {
                return false;
            }

            List<string> imageFiles = Directory.GetFiles(src).ToList();

            foreach (string s in imageFiles)
            {
                string FolderName = Path.GetFileName(s);
                string destFile = Path.Combine(destination, FolderName);
                File.Copy(s, destFile, true);
            }

            return true;
        }
    }
}
