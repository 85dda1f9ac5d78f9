/*
 * Snapshots the full paths of the files directly inside one directory, read once at construction
 * with Directory.GetFiles. The parameterless constructor leaves FileList empty, and later changes
 * to the directory aren't reflected.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENDARO.Gui.Util
{
    public class DirectoryContent
    {
        List<String> _directoryFiles = new List<string>();

        public DirectoryContent(String qualifiedPath)
        {
            String[] filenames = Directory.GetFiles(qualifiedPath);
            

            foreach (String filename in filenames)
            {
                _directoryFiles.Add(filename);
            }
        }
        public DirectoryContent() { }

        public List<String> FileList
        {
            get { return _directoryFiles; }
        }
    }


}
