/*
 * Holds save/recall defaults and a short history of recent filenames, keeping at most three with
 * the oldest dropped first. The list is created on the first AddLastFilename call, so FilenameList
 * returns null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class SaveRecallItem
    {
        private const int MaxFileList = 3;
        private List<string> _filenameList;

        public SaveRecallItem()
        {
            Location = Constants.InternalDirectory;
            DefaultFilename = "Filename";
            FileType = 0;
        }
        public string Location { get; set; }
        public string DefaultFilename { get; set; }
        public int FileType { get; set; }
        
        public List<string> FilenameList
        {
            get { return _filenameList; }
        }

        public void AddLastFilename(string name)
        {
            if (_filenameList == null)
            {
                _filenameList = new List<string>();
            }
            // Example: with [a, b, c] stored, adding d removes a and gives [b, c, d].
            if (_filenameList.Count == MaxFileList)
            {
                _filenameList.RemoveAt(0);
            }
            _filenameList.Add(name);
        }

        public string GetLastFilename()
        {
            if (_filenameList == null) return null;
            // The newest name is at the last index. On an empty list the index is -1, and the
            // overload returns null because Count is 0.
            return GetLastFilename(_filenameList.Count - 1);
        }

        public string GetLastFilename(int index)
        {
            string filename = null;
            // An index past the end gives null. A negative index on a non-empty list passes this
            // check, and the list indexer then throws.
            if (_filenameList != null && _filenameList.Count > 0 &&
                index < _filenameList.Count)
            {
                filename = _filenameList[index];
            }
            return filename;
        }

        /// <summary>
        /// Clearing empties the list but keeps it non-null, so FilenameList then returns an empty
        /// list rather than null.
        /// </summary>
        public void ClearLastFilenameList()
        {
            if (_filenameList != null)
            {
                _filenameList.Clear();
            }
        }
    }
}
