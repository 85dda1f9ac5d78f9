/*
 * Keeps one log's entries in an append-only text buffer of XML fragments under LogPath\Buffer, and
 * builds the full XML file from that buffer on demand. AppendToLog writes an entry through a
 * fragment-level XmlWriter and flushes it. CreateXMLEventLogFromText wraps the buffer in an XML
 * declaration and an EventLog root carrying the entry count. CopyLogFile and ArchiveLog export
 * that file, and Clear deletes both files and reopens the writer. Access to the XmlWriter goes
 * through _writerLock, and the writer must be closed before its buffer file is deleted or
 * replaced.
 */
using System.IO;
using System.Xml;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.SysServices.EventLogs
{
    internal class ZENDAROEventLogWriter
    {
        private readonly object _writerLock = new object();
        /// <summary>
        /// The buffer subfolder name already ends in a backslash, so it can be joined straight to
        /// LogPath.
        /// </summary>
        private const string TempBufferFolder = "Buffer\\";
        private XmlWriter _writer;
        /// <summary>
        /// GetLogCount finds entries by searching buffer lines for this text.
        /// </summary>
        private const string EntryEndTag = "</Entry>";

        internal ZENDAROEventLogWriter(EventLogNameEnum logName)
        {
            LogType = logName;

            // The trailing backslash is added when missing, so every path below is built by plain
            // string joining.
            string path = Constants.EventLogDirectory;
            if (path.EndsWith("\\"))
            {
                LogPath = path;
            }
            else
            {
                LogPath = path + "\\";
            }
            CreateLogDirectories();

            // The enum's name is the file stem, so the System log uses System.xml, with its buffer
            // in Buffer\System.txt.
            LogFilename = logName + ".xml";
            LinkedLogFilename = logName + ".txt";

            InitWriter();
        }

        internal string LogPath { get; private set; }

        internal string LogFilename { get; set; }

        private string LinkedLogFilename { get; set; }

        public EventLogNameEnum LogType { get; private set; }

        public int LogCount { get; private set; }

        public void Dispose()
        {
            CloseWriter();
            System.GC.SuppressFinalize(this);
        }

        public void CreateLogDirectories()
        {
            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }
            if (!Directory.Exists(LogPath + TempBufferFolder))
            {
                Directory.CreateDirectory(LogPath + TempBufferFolder);
            }
        }

        public void Clear()
        {
            DeleteLogFile();
            InitWriter();
        }

        public void CopyLogFile(string destinationFolder, int logCount)
        {
            var sourceLogPath = LogPath + LogFilename;
            // When no buffer exists, no entries have been written since the last clear, and
            // nothing is copied.
            if (!File.Exists(LogPath + TempBufferFolder + LinkedLogFilename)) return;

            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            string destLogPath;
            if (destinationFolder.EndsWith("\\"))
            {
                destLogPath = destinationFolder + LogFilename;
            }
            else
            {
                destLogPath = destinationFolder + @"\" + LogFilename;
            }

            // When the destination is the log's own folder, nothing is regenerated or copied.
            if (sourceLogPath.Equals(destLogPath)) return;

            // The XML file is rebuilt from the buffer just before copying, so the copy holds every
            // entry written up to now.
            CreateXMLEventLogFromText(logCount);
            try
            {
                File.Copy(sourceLogPath, destLogPath, true);
            }
            catch (System.UnauthorizedAccessException)
            {
                // After ToNormal is called on the source file the copy is retried once; a second
                // failure propagates to the caller.
                new FileInfo(sourceLogPath).ToNormal();
                File.Copy(sourceLogPath, destLogPath, true);
            }
        }

        internal bool AppendToLog(IACCFEventLogEntry entry)
        {
            lock (_writerLock)
            {
                // The write is done under the writer lock. FlushWriter takes the lock again by
                // itself, so the flush runs after the lock is released.
                if (_writer.WriteEntry(entry) == false)
                {
                    return false;
                }
            }
            
            FlushWriter();
            return true;
        }

        internal void ArchiveLog(int logCount)
        {
            // The writer is closed first, so the buffer is complete on disk before it is turned
            // into XML and copied.
            CloseWriter();

            // Archived copies go to an Archive subfolder of LogPath, overwriting any earlier
            // archive of the same name.
            CopyLogFile(LogPath + "Archive", logCount);

            // Clear deletes both the buffer and the XML file, then opens a new empty buffer for
            // further entries.
            Clear();
        }

        internal void CreateXMLEventLogFromText(int logCount)
        {
            var tempPath = LogPath + LogFilename;
            var bufferPath = LogPath + TempBufferFolder + LinkedLogFilename;

            try
            {
                // The old XML file is always removed first, so a stale file never survives a
                // rebuild.
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                new FileInfo(tempPath).ToNormal();
                File.Delete(tempPath);
            }

            // With no buffer, the old XML file has already been deleted and no new one is made.
            if (!File.Exists(bufferPath)) return;

            try
            {
                using (TextReader reader = new StreamReader(bufferPath))
                using (TextWriter writer = new StreamWriter(tempPath))
                {
                    writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                    // The count passed in is stored as the LogCount attribute of the root element;
                    // it is not counted from the buffer here.
                    writer.WriteLine("<EventLog LogCount=\"" + logCount.ToString() + "\">");

                    var buffer = new char[512];
                    // The buffer is copied in blocks of up to 512 characters until Peek reports
                    // the end. An IOException ends the copy silently and can leave an incomplete
                    // file.
                    while (reader.Peek() > -1)
                    {
                        var dataSize = reader.ReadBlock(buffer, 0, 512);
                        writer.Write(buffer, 0, dataSize);
                    }
                    writer.WriteLine("</EventLog>");
                    writer.Flush();
                }
            }
            catch (IOException)
            {
            }
        }

        internal int GetLogCount()
        {
            var count = 0;
            var tempBufferPath = LogPath + TempBufferFolder + LinkedLogFilename;

            if (File.Exists(tempBufferPath))
            {
                try
                {
                    using (var reader = new StreamReader(File.OpenRead(tempBufferPath)))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // With Indent on, each closing Entry tag sits on its own line, so
                            // counting lines that contain it gives the number of entries.
                            if (line.Contains(EntryEndTag))
                            {
                                count++;
                            }
                        }
                    }
                }
                catch
                {
                    // If the buffer cannot be read, the log is archived with the partial count and
                    // cleared, and the count is reported as 0.
                    ArchiveLog(count);
                    count = 0;
                }
            }

            return count;
        }

        internal void InitWriter()
        {
            StreamWriter writer;

            lock (_writerLock)
            {
                try
                {
                    if (!Directory.Exists(LogPath + TempBufferFolder))
                    {
                        Directory.CreateDirectory(LogPath + TempBufferFolder);
                    }
                    // AppendText opens the buffer in append mode, so entries already on disk are
                    // kept when the writer is recreated.
                    writer = File.AppendText(LogPath + TempBufferFolder + LinkedLogFilename);
                }
                catch (System.UnauthorizedAccessException)
                {
                    new FileInfo(LogPath + TempBufferFolder + LinkedLogFilename).ToNormal();
                    writer = File.AppendText(LogPath + TempBufferFolder + LinkedLogFilename);
                }

                // Fragment conformance allows many top-level Entry elements with no root. The
                // declaration is omitted because CreateXMLEventLogFromText writes it. CloseOutput
                // makes closing the XmlWriter also close the file stream.
                _writer = XmlWriter.Create(writer, new XmlWriterSettings
                    {
                        Indent = true,
                        OmitXmlDeclaration = true,
                        ConformanceLevel = ConformanceLevel.Fragment,
                        CloseOutput = true
                    });
            }
        }

        private void FlushWriter()
        {
            if (_writer == null || _writer.WriteState == WriteState.Closed || _writer.WriteState == WriteState.Error) return;

            lock (_writerLock)
            {
                _writer.Flush();
            }
        }

        private void CloseWriter()
        {
            // A writer that is already closed is only dropped, so repeated calls are harmless.
            if (_writer == null || _writer.WriteState == WriteState.Closed)
            {
                _writer = null;
                return;
            }

            try
            {
                FlushWriter();

                lock (_writerLock)
                {
                    _writer.Close();
                }

                // This spins until the writer reports Closed after the Close call.
                while (_writer.WriteState != WriteState.Closed)
                {
                }
            }
            catch (System.ObjectDisposedException) { }
            // With _writer null, WriteEntry returns false, so AppendToLog fails until InitWriter
            // runs again.
            _writer = null;
        }

        private void DeleteLogFile()
        {
            // The writer holds the buffer file open, so it must be closed before the file can be
            // deleted.
            CloseWriter();

            try
            {
                if (File.Exists(LogPath + TempBufferFolder + LinkedLogFilename))
                {
                    File.Delete(LogPath + TempBufferFolder + LinkedLogFilename);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                new FileInfo(LogPath + TempBufferFolder + LinkedLogFilename).ToNormal();
                File.Delete(LogPath + TempBufferFolder + LinkedLogFilename);
            }
             
            try
            {
                if (File.Exists(LogPath + LogFilename))
                {
                    File.Delete(LogPath + LogFilename);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                new FileInfo(LogPath + LogFilename).ToNormal();
                File.Delete(LogPath + LogFilename);
            }
        }
    }
}
