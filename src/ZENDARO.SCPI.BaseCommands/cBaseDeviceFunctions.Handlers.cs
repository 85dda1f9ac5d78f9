/*
 * Carries out remote commands for files and directories, applications, GPS status, option bits,
 * serial numbers and front-panel settings. Most commands are small handler objects, each holding a
 * cParser.eStatus, the owning cBaseDeviceFunctions and any values passed between steps. Each step
 * takes one cProgramData and reads its DataString, then either acts on the device or records an
 * error in status. Query steps return their reply as a char array. Handlers with several steps
 * must be called in order: an earlier step validates or stores an argument in a field, and a later
 * step uses it, mostly only while status is still None. State is reached through the owner's
 * ViewSystemControl, ViewSystemConfig, SystemView and ViewFile, and the directory handlers read
 * and write its _currentDirectory and _userSetDir fields.
 */
namespace ZENDARO.SCPI.BaseCommands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using ZENDARO.Common;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.Utilities;
    using ZENDARO.CommonApp.SCPI.Parser;
    using ZENDARO.Configurable;
    using ZENDARO.Core.Interfaces.Common.Events;
    using ZENDARO.Core.Interfaces.SysServices;
    using ZENDARO.Core.View;
    using ZENDARO.SCPI.Handler;
    using ZENDARO.SysServices;
    using static ZENDARO.SysServices.SSEnum;
    using ZENDARO.VnaGui.View;

    using OptionManager;

    public partial class cBaseDeviceFunctions
    {
        #region Misc Member Functions

        /// <summary>
        /// Every single quote is removed from the argument before it is stored, so 'X' arrives as
        /// X. No other check of the format happens here.
        /// </summary>
        private void SetMacAddress(cProgramData d)
        {
            this.ViewSystemControl.NetworkConnectivity.MacAddress = d.DataString.Replace("'", "");
        }

        /// <summary>
        /// The configuration is reloaded from EEPROM first, so the reply reflects stored values.
        /// Each element of Options is then written as a decimal integer followed by a comma:
        /// elements 3, 0 and 7 give "3,0,7", and no elements give an empty array. Convert.ToInt32
        /// throws OverflowException for an element above int.MaxValue.
        /// </summary>
        private char[] GetOptionCodes()
        {
            this.ViewSystemConfig.QuerySysConfigFromEEPROM();
            string optionStr = string.Empty;

            this.ViewSystemConfig.Options.ToList().ForEach(opt => optionStr = optionStr + Convert.ToInt32(opt) + ",");

            // The lambda puts a comma after every element, so only the final one is trimmed. The
            // check also keeps Remove from running on an empty string.
            if (optionStr.EndsWith(","))
            {
                optionStr = optionStr.Remove(optionStr.Length - 1, 1);
            }

            return optionStr.ToCharArray();
        }
        #endregion

        #region Device Select Controls

        /// <summary>
        /// Any failure reported by CheckDirectoryAndCreate is written straight into status through
        /// the ref parameter.
        /// </summary>
        private sealed class CreateDirectoryHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            public void CreateDirectory(cProgramData d)
            {
                this.device.CheckDirectoryAndCreate(d.DataString, ref this.status);
            }
        }

        /// <summary>
        /// ValidateAndCheckDirectoryAccess must run before RemoveDirectory, because it fills
        /// directory with the resolved path that RemoveDirectory acts on.
        /// </summary>
        private sealed class ValidateDirectoryHandler
        {
            public cParser.eStatus status;
            public string directory;
            public cBaseDeviceFunctions device;

            public void ValidateAndCheckDirectoryAccess(cProgramData d)
            {
                // The access check below is made on the resolved path returned through out, not on
                // the raw argument.
                this.device.ValidateDirectory(d.DataString, out this.directory);
                if (!this.device.IsInputDirectoryAccessible(this.directory))
                {
                    this.status = cParser.eStatus.ExecutionError;
                }
            }

            /// <summary>
            /// Argument "1" deletes the directory recursively, with all subfolders and files.
            /// Argument "0" empties it through the Clear extension and keeps the directory itself.
            /// Any other value changes nothing and leaves status as it was.
            /// </summary>
            public void RemoveDirectory(cProgramData d)
            {
                // If the validation step never ran, directory is null, Directory.Exists returns
                // false and the command ends with ExecutionError.
                if (Directory.Exists(this.directory))
                {
                    if (d.DataString.Equals("1"))
                    {
                        Directory.Delete(this.directory, true);
                    }

                    if (d.DataString.Equals("0"))
                    {
                        new DirectoryInfo(this.directory).Clear();
                        return;
                    }
                }
                else
                {
                    this.status = cParser.eStatus.ExecutionError;
                }
            }
        }

        /// <summary>
        /// CheckSourceDirectory must run first: it sets srcDirectoryName and any error in status,
        /// which CopyDirectoryContents relies on.
        /// </summary>
        private sealed class CopyDirectoryHandler
        {
            public cParser.eStatus status;
            public string srcDirectoryName;
            public cBaseDeviceFunctions device;

            public void CheckSourceDirectory(cProgramData d)
            {
                // CheckDirectoryExists returns the resolved source path and reports a missing
                // directory through status.
                this.srcDirectoryName = this.device.CheckDirectoryExists(d.DataString, ref this.status);
            }

            public void CopyDirectoryContents(cProgramData d)
            {
                if (this.status == cParser.eStatus.None)
                {
                    // The destination is created when missing; the call returns its resolved path.
                    string dstDirectory = this.device.CheckDirectoryAndCreate(d.DataString, ref this.status);

                    // Only files directly inside the source are copied; subdirectories and their
                    // contents are not walked.
                    String[] files = Directory.GetFiles(this.srcDirectoryName);

                    foreach (String file in files)
                    {
                        String fileName = Path.GetFileName(file);
                        // The destination path is joined with a backslash. File.Copy without the
                        // overwrite flag throws IOException when a file of the same name already
                        // exists there.
                        File.Copy(file, dstDirectory + "\\" + fileName);
                    }
                }
            }
        }

        #endregion

        #region GPS Query
        //-------------------------------------------------------------------------------
        private sealed class GpsStatusHandler
        {
            /// <summary>
            /// UpdateGpsStatus must run before GetGpsStatusCodes. It fills currStatus and, when the
            /// chosen reading is valid, gpsInfo; the query then formats both.
            /// </summary>
            public cParser.eStatus status;
            public IGPSInfo gpsInfo;
            public string currStatus;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// With a 3D fix the reply is status, time, latitude, longitude and altitude joined by
            /// commas, for example "Good Fix
            /// (3D),&lt;time&gt;,&lt;lat&gt;,&lt;lon&gt;,&lt;alt&gt;". Any other fix leaves out the
            /// altitude. When no valid reading was stored, the reply is currStatus alone, such as
            /// "No Fix".
            /// </summary>
            public char[] GetGpsStatusCodes()
            {
                if (this.status != cParser.eStatus.None)
                {
                    // A failed argument check is answered with the enum name of status, for
                    // example the text "ExecutionError", instead of GPS data.
                    return this.status.ToString().ToCharArray();
                }

                // If no fix is available, just return the current gps status
                if (this.gpsInfo == null)
                {
                    return this.currStatus.ToCharArray();
                }

                // Time Parse
                string timeStr = this.gpsInfo.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");

                // Latitude Parse
                string latitude = UnitConversion.ConvertDegreeToRadians(this.gpsInfo.Latitude.Degrees, this.gpsInfo.Latitude.Minutes, this.gpsInfo.Latitude.Seconds).ToString();
                // A southern reference gets a leading minus, so a value of 0.5 with 'S' becomes
                // "-0.5".
                latitude = this.gpsInfo.Latitude.RefDirection == 'S' ? "-" + latitude : latitude;

                // Longitude Parse
                string longitude = UnitConversion.ConvertDegreeToRadians(this.gpsInfo.Longitude.Degrees, this.gpsInfo.Longitude.Minutes, this.gpsInfo.Longitude.Seconds).ToString();
                // A western reference is made negative in the same way as a southern latitude.
                longitude = this.gpsInfo.Longitude.RefDirection == 'W' ? "-" + longitude : longitude;

                // Altitude is appended only for a ThreeD fix.
                if (this.gpsInfo.FixAvailable != GPSEnums.FixType.ThreeD)
                {
                    return (this.currStatus + "," + timeStr + "," + latitude + "," + longitude).ToCharArray();
                }
                else
                {
                    return (this.currStatus + "," + timeStr + "," + latitude + "," + longitude + "," + this.gpsInfo.Altitude).ToCharArray();
                }
            }

            public void UpdateGpsStatus(cProgramData d)
            {
                // Pull the current data from GPS Device or last known fixed postion
                bool currentData = CommandValidator.CheckForGPSCurrentData(d, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    // The reading is refreshed before CurrentInfo is read, so the status text
                    // reflects the receiver's state now.
                    this.device.ViewSystemControl.GPSView.GetGPSInfo();
                    IGPSInfo currInfo = this.device.ViewSystemControl.GPSView.CurrentInfo;

                    // Set the current status of the GPS
                    if (!currInfo.IsConnected)
                    {
                        // The connection is tested before validity, so a missing receiver reports
                        // "No H/W Found" whatever its last data was.
                        this.currStatus = "No H/W Found";
                    }
                    else if (!currInfo.IsValid)
                    {
                        this.currStatus = "No Fix";
                    }
                    else
                    {
                        // Every valid fix other than ThreeD is labelled 2D.
                        string Fix = currInfo.FixAvailable == GPSEnums.FixType.ThreeD ? "3D" : "2D";
                        this.currStatus = "Good Fix (" + Fix + ")";
                    }

                    // The status text always comes from CurrentInfo, but the position may come
                    // from LastInfo. An invalid reading leaves gpsInfo as it was, so the query
                    // returns only currStatus while gpsInfo is still null.
                    IGPSInfo recvInfo = currentData ? this.device.ViewSystemControl.GPSView.CurrentInfo : this.device.ViewSystemControl.GPSView.LastInfo;
                    if (recvInfo.IsValid)
                    {
                        this.gpsInfo = recvInfo;
                    }
                }
            }
        }

        #endregion // GPS Query

        #region File System

        /// <summary>
        /// CheckFileExists must run before GetFileExistsCodes, which only reads the fileExist flag
        /// it sets.
        /// </summary>
        private sealed class FileExistsHandler
        {
            public cParser.eStatus status;
            public bool fileExist;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Replies "2" when the file exists and "0" otherwise. It also replies "0" after a
            /// failed access check, because fileExist then keeps its default false and status is
            /// not consulted.
            /// </summary>
            public char[] GetFileExistsCodes()
            {
                return (this.fileExist ? "2" : "0").ToCharArray();
            }

            public void CheckFileExists(cProgramData d)
            {
                string directory;
                this.device.ValidateFilename(d.DataString, out directory);

                // Access is checked on the containing folder with a trailing backslash: a resolved
                // path dir\name.ext is checked as dir\.
                if (!this.device.IsInputDirectoryAccessible(Path.GetDirectoryName(directory) + "\\"))
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }

                this.fileExist = File.Exists(directory);
            }
        }

        private sealed class DeleteFileHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The file is resolved and checked for existence first. ToNormal is applied to its
            /// FileInfo before File.Delete, which throws on a read-only file.
            /// </summary>
            public void DeleteFileAndAttributes(cProgramData d)
            {
                string srcFileName = this.device.CheckFileNameExists(d.DataString, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    FileInfo fileInfo = new FileInfo(srcFileName);
                    fileInfo.ToNormal();
                    File.Delete(srcFileName);
                }
            }
        }

        /// <summary>
        /// CheckSourceFile must run before CopyFile; srcFileName is stored only when the source
        /// exists.
        /// </summary>
        private sealed class CopyFileHandler
        {
            public cParser.eStatus status;
            public string srcFileName;
            public cBaseDeviceFunctions device;

            public void CheckSourceFile(cProgramData d)
            {
                string checkfileName = this.device.CheckFileNameExists(d.DataString, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    this.srcFileName = checkfileName;
                }
            }

            public void CopyFile(cProgramData d)
            {
                string destFileName;
                this.device.ValidateFilename(d.DataString, out destFileName);
                // Unlike FileExistsHandler, the access check here is made on the full destination
                // path.
                if (!this.device.IsInputDirectoryAccessible(destFileName))
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }

                // The true flag replaces a destination file that already exists.
                File.Copy(this.srcFileName, destFileName, true);
            }
        }

        private sealed class SetApplicationHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The integer must be a key of AvailableApplications whose entry IsEnabled. The same
            /// integer is then cast to ApplicationEnum and becomes the active channel's application
            /// type: for example, 4 that is present and enabled sets type 4.
            /// </summary>
            public void SetApplication(cProgramData d)
            {
                int value = CommandValidator.CheckForInt(d, ref this.status);
                // ContainsKey is evaluated first, so the indexer after || only runs for keys that
                // are present and cannot throw KeyNotFoundException.
                if (!SystemConfigurable.AvailableApplications.ContainsKey((ApplicationBitMask)value) ||
                    !SystemConfigurable.AvailableApplications[(ApplicationBitMask)value].IsEnabled)
                {
                    this.status = cParser.eStatus.ExecutionError;
                }

                if (this.status == cParser.eStatus.None)
                {
                    this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType = (Core.View.CoreGuiEnum.ApplicationEnum)value;
                }
            }
        }

        private sealed class ApplicationHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Any exception from the lookup, such as an active type missing from
            /// AvailableApplications, turns into QueryError, and the reply is the text
            /// "QueryError".
            /// </summary>
            public char[] GetApplicationDescription()
            {
                var appType = this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType;

                try
                {
                    return SystemConfigurable.AvailableApplications[(ApplicationBitMask)appType].DescriptionBrief.ToCharArray();
                }
                catch
                {
                    this.status = cParser.eStatus.QueryError;
                    return this.status.ToString().ToCharArray();
                }
            }

            public void SelectApplication(cProgramData d)
            {
                // CheckForApplicationString maps the argument text to an ApplicationBitMask. The
                // active type changes only when that call reports no error.
                ApplicationBitMask value = this.device.CheckForApplicationString(d, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType = (Core.View.CoreGuiEnum.ApplicationEnum)value;
                }
            }
        }

        private sealed class ListDirectoryHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Lists _currentDirectory as files first and then folders, one line each ending in
            /// Environment.NewLine. A 120-byte file report.csv gives "report csv &lt;time&gt; 120",
            /// and a folder Data gives "Data DIR &lt;time&gt;". An empty folder, or a status
            /// already set, gives an empty array.
            /// </summary>
            public char[] ListDirectoryContents()
            {
                string resp = string.Empty;

                if (this.status == cParser.eStatus.None)
                {
                    string[] fileEntries = System.IO.Directory.GetFiles(this.device._currentDirectory);
                    string[] directoryEntries = System.IO.Directory.GetDirectories(this.device._currentDirectory);

                    // Append File information details to resp string.
                    for (int count = 0; count < fileEntries.Count(); count++)
                    {
                        string file = fileEntries[count];
                        var info = new FileInfo(file);

                        string fileExtension = info.Extension;

                        // A file with no extension is reported with the placeholder FIL, so every
                        // file line keeps the same field count.
                        if (fileExtension.CompareTo(string.Empty) == 0)
                        {
                            fileExtension = "FIL";
                        }
                        else if (fileExtension.StartsWith("."))
                        {
                            // The leading dot is dropped, so ".csv" is shown as "csv".
                            fileExtension = fileExtension.Remove(0, 1);
                        }

                        resp = resp + Path.GetFileNameWithoutExtension(file) + " " +
                                                fileExtension + " " +
                                                this.device.FormatTime(info.CreationTime) + " " +
                                                info.Length + Environment.NewLine;
                    }

                    // Append Directory Information to the resp string.
                    for (int d = 0; d < directoryEntries.Count(); d++)
                    {
                        string dir = directoryEntries[d];
                        var info = new DirectoryInfo(dir);

                        string directory = "DIR";

                        // A directory is skipped only when its attribute set is exactly ReadOnly;
                        // any other combination, including ReadOnly together with other flags, is
                        // listed.
                        if (info.Attributes != FileAttributes.ReadOnly)
                        {
                            resp = resp + info.Name + " " +
                                          directory + " " +
                                          this.device.FormatTime(info.CreationTime) + Environment.NewLine;
                        }
                    }
                }

                return resp.ToCharArray();
            }

            /// <summary>
            /// ValidateDirectory both checks the argument and resolves it. On success the resolved
            /// path becomes _currentDirectory, which ListDirectoryContents reads, while the raw
            /// argument is kept in _userSetDir.
            /// </summary>
            public void ChangeUserDirectory(cProgramData d)
            {
                // Validate that the directory exists, and that it is accessible.
                string queryDir = this.device.ValidateDirectory(d.DataString, ref this.status);

                // Set the current Directory to the directory that was verified
                if (this.status == cParser.eStatus.None)
                {
                    this.device._userSetDir = d.DataString;

                    // Set the current directory
                    this.device._currentDirectory = queryDir;
                }
            }
        }

        private sealed class ChangeDirectoryHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The argument is stored as given, without resolving it, so it must already be a path
            /// Directory.Exists accepts. A relative path is judged against the process working
            /// directory.
            /// </summary>
            public void ChangeDirectory(cProgramData d)
            {
                // Validate that the directory exists and that it is accessible
                if (Directory.Exists(d.DataString) && this.device.IsInputDirectoryAccessible(d.DataString))
                {
                    this.device._currentDirectory = d.DataString;
                }
                else
                {
                    this.status = cParser.eStatus.ExecutionError;
                }
            }
        }

        private sealed class FileRemover
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The file's existence is checked, then it is deleted directly, without the ToNormal
            /// step DeleteFileHandler uses.
            /// </summary>
            public void RemoveFile(cProgramData d)
            {
                string filePath = this.device.CheckFileNameExists(d.DataString, ref this.status);

                // Delete the file
                if (this.status == cParser.eStatus.None)
                {
                    File.Delete(filePath);
                }
            }
        }

        private sealed class ViewFileHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Only the argument "1" is accepted; any other value sets ExecutionError.
            /// </summary>
            public void ValidateRecallArgument(cProgramData d)
            {
                if (d.DataString != "1")
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }
            }

            /// <summary>
            /// The file name must carry an extension and must exist. SetupViewFile has to come
            /// before Recall, because Recall loads the path and type configured on ViewFile.
            /// </summary>
            public void RecallFile(cProgramData d)
            {
                if (!this.device.DoesFilenameHaveExtension(d.DataString))
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }

                string filePath = this.device.CheckFileNameExists(d.DataString, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Setup the view file with the path and the type of file that we will be loading
                    this.device.SetupViewFile(filePath, FileType.State);

                    // Recall the file
                    this.device.ViewFile.Recall();
                }
            }
        }

        private sealed class ViewMeasurementFileHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Only the argument "1" is accepted; any other value sets ExecutionError.
            /// </summary>
            public void ValidateMeasurementArgument(cProgramData d)
            {
                if (d.DataString != "1")
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }
            }

            /// <summary>
            /// Same flow as RecallFile, but the extension is checked with
            /// DoesFilenameHaveMeasurementExtension and the file is loaded as FileType.Cal.
            /// </summary>
            public void RecallMeasurementFile(cProgramData d)
            {
                if (!this.device.DoesFilenameHaveMeasurementExtension(d.DataString))
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }

                string filePath = this.device.CheckFileNameExists(d.DataString, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Setup the view file with the path and the type of file that we will be loading
                    this.device.SetupViewFile(filePath, FileType.Cal);

                    // Recall the Cal
                    this.device.ViewFile.Recall();
                }
            }
        }

        private sealed class SaveFileHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Only the argument "0" is accepted; any other value sets ExecutionError.
            /// </summary>
            public void ValidateSaveArgument(cProgramData d)
            {
                if (d.DataString != "0")
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }
            }

            /// <summary>
            /// The argument gets the State-file extension looked up for the active application's
            /// type. A missing parent folder is created, and the save runs only while status is
            /// still None, so an error from the argument check or from folder creation stops it.
            /// </summary>
            public void SaveDefaultFile(cProgramData d)
            {
                string extension = SSConstants.FileExtensionStrings[(int)EnumExtensions.ToFileExtension(FileType.State, this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType)];

                string destPath;
                this.device.ValidateFilename(d.DataString + extension, out destPath);

                // Check that the directory exists if not make the directory
                string directory = Path.GetDirectoryName(destPath).Replace("\\", "/");
                this.device.CheckDirectoryAndCreate(directory, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    this.device.SetupViewFile(destPath, FileType.State);

                    this.device.ViewFile.Save();
                }
            }
        }

        private sealed class SaveFileTypeHandler
        {
            public cParser.eStatus status;
            public FileType fileType;
            public S2PType s2PType;
            public TextType textType;
            public string extension;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Arguments "0" and "1" select a Cal file. "2", "3" and "4" select S2P with three
            /// different value formats. "5" and "6" select CSV text. Any other argument sets
            /// ExecutionError.
            /// </summary>
            public void SetFileType(cProgramData d)
            {
                switch (d.DataString)
                {
                    case "0":
                    case "1":
                        this.fileType = FileType.Cal;
                        this.extension = SSConstants.FileExtensionStrings[(int)EnumExtensions.ToFileExtension(FileType.Cal, this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType)];
                        break;

                    // S2P Magnitude and Angle
                    case "2":
                        this.fileType = FileType.S2P;
                        this.s2PType = S2PType.LinMagPhase;
                        this.extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.S2PMA];
                        break;

                    // S2P Real Imaginary
                    case "3":
                        this.fileType = FileType.S2P;
                        this.s2PType = S2PType.RealImaginary;
                        this.extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.S2PRI];
                        break;

                    // S2P DB Angle
                    case "4":
                        this.fileType = FileType.S2P;
                        this.s2PType = S2PType.LogMagPhase;
                        // Uses the same S2PMA extension as case "2"; only s2PType differs.
                        this.extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.S2PMA];
                        break;

                    // Screen CSV Save
                    case "5":
                        this.fileType = FileType.Text;
                        this.textType = TextType.CSV;
                        this.extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.CSV];
                        break;

                    // Data CSV Save
                    case "6":
                        // Same settings as case "5", so both produce the same CSV file type and
                        // extension.
                        this.fileType = FileType.Text;
                        this.textType = TextType.CSV;
                        this.extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.CSV];
                        break;

                    default:
                        // fileType keeps whatever it held before (the enum default on a new
                        // handler), and the validity check below still runs.
                        this.status = cParser.eStatus.ExecutionError;
                        break;
                }

                // Also rejects a recognised type that the active application does not support.
                if (!this.device.CheckIfFileTypeValid(this.fileType, this.device.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType))
                {
                    this.status = cParser.eStatus.ExecutionError;
                }
            }

            /// <summary>
            /// Must follow SetFileType, whose extension, fileType and sub-format are used here. Any
            /// error it set is passed in through ref status, so the save runs only if status is
            /// still None afterwards.
            /// </summary>
            public void SaveFileOfType(cProgramData d)
            {
                string destPath;
                this.device.ValidateFilename(d.DataString + this.extension, out destPath);

                string directory = Path.GetDirectoryName(destPath).Replace("\\", "/");
                this.device.CheckDirectoryAndCreate(directory, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    this.device.SetupViewFile(destPath, this.fileType);

                    // S2P and Text files need their sub-format set on ViewFile after SetupViewFile
                    // and before Save; a Cal file needs none.
                    if (this.fileType == FileType.S2P)
                    {
                        this.device.ViewFile.S2PType = this.s2PType;
                    }
                    else if (this.fileType == FileType.Text)
                    {
                        this.device.ViewFile.TextType = this.textType;
                    }

                    this.device.ViewFile.Save();
                }
            }
        }

        private sealed class ScreenshotHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Only the argument "0" is accepted; any other value sets ExecutionError.
            /// </summary>
            public void ValidateSnapshotArgument(cProgramData d)
            {
                if (d.DataString != "0")
                {
                    this.status = cParser.eStatus.ExecutionError;
                    return;
                }
            }

            /// <summary>
            /// ".png" is appended to the name and any missing folder is created. The image is
            /// written by QuickSnapShot directly, without SetupViewFile.
            /// </summary>
            public void SaveScreenshot(cProgramData d)
            {
                string filePath;
                this.device.ValidateFilename(d.DataString + ".png", out filePath);

                // Check that the directory exists if not make the directory
                string directory = Path.GetDirectoryName(filePath).Replace("\\", "/");
                this.device.CheckDirectoryAndCreate(directory, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    this.device.ViewFile.QuickSnapShot(filePath);
                }
            }
        }
        #endregion

        #region Option Control

        private sealed class SetOptionOnHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Works only while DebugModeLocked is false; otherwise nothing happens and status
            /// stays None. All option bits are copied into a four-element ulong array, the chosen
            /// one is set, and the whole array is written back, so every other option keeps its
            /// state.
            /// </summary>
            public void SetOptionOn(cProgramData d)
            {
                if (!this.device.ViewSystemControl.DebugModeLocked)
                {
                    int index = CommandValidator.CheckForInt(d, ref this.status);
                    if (this.status == cParser.eStatus.None)
                    {
                        IAvailableOptions allOptions = OptionFactory.Instance().AvailableOptions;
                        // The index is cast to SystemOptionBit with no range check in this method.
                        IOption option = OptionFactory.Instance().AvailableOptions[(SystemOptionBit)index];
                        ulong[] newOptions = new ulong[4];
                        allOptions.ToUInt64Array(newOptions);
                        newOptions.SetOn(option);

                        // Set the option on
                        this.device.ViewSystemConfig.Options = newOptions;
                    }
                }
            }
        }

        private sealed class SetOptionOffHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Mirrors SetOptionOn but clears the chosen bit; it is likewise skipped entirely while
            /// DebugModeLocked is true.
            /// </summary>
            public void SetOptionOff(cProgramData d)
            {
                if (!this.device.ViewSystemControl.DebugModeLocked)
                {
                    // Get the parameters from the data array
                    int index = CommandValidator.CheckForInt(d, ref this.status);
                    if (this.status == cParser.eStatus.None)
                    {
                        // Get all the options
                        IAvailableOptions allOptions = OptionFactory.Instance().AvailableOptions;

                        // Get the option of interest
                        IOption option = OptionFactory.Instance().AvailableOptions[(SystemOptionBit)index];

                        // Create an option array
                        ulong[] newOptions = new ulong[4];

                        // Convert the option list to a uint64 array
                        allOptions.ToUInt64Array(newOptions);

                        // Turn the option off
                        newOptions.SetOff(option);

                        // Set the option
                        this.device.ViewSystemConfig.Options = newOptions;
                    }
                }
            }
        }

        #endregion // Option Control

        #region Misc Sys Send Helpers
        private sealed class EttModeHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The file must exist; its resolved path is passed to EnterEttMode.
            /// </summary>
            public void EnterEttMode(cProgramData d)
            {
                string filePath = this.device.CheckFileNameExists(d.DataString, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    this.device.ViewSystemControl.EasyTestTool.EnterEttMode(filePath);
                }
            }
        }

        private sealed class TimeoutHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// CheckForTimeTerminator returns the unit part of the argument. That part and the raw
            /// DataString are combined by ToViewString into the stored timeout.
            /// </summary>
            public void SetRemoteTimeout(cProgramData d)
            {
                string timeString = this.device.CheckForTimeTerminator(d, ref this.status);

                if (this.status == cParser.eStatus.None)
                {
                    this.device.ViewSystemControl.RemoteTimeOut = CommandHelper.ToViewString(d.DataString, timeString);
                }
            }
        }

        private sealed class OvenMonitorHandler
        {
            public cParser.eStatus status;
            public string userid;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// StoreUserId must run before RequestOvenMonitor, which sends the stored id.
            /// </summary>
            public void StoreUserId(cProgramData d)
            {
                this.userid = d.DataString;
            }

            public void RequestOvenMonitor(cProgramData d)
            {
                if (this.status == cParser.eStatus.None)
                {
                    // Convert.ToInt32 throws FormatException for non-numeric text. The enum cast
                    // accepts any integer.
                    OvenMonitorKeyCode keyCode = (OvenMonitorKeyCode)Convert.ToInt32(d.DataString);
                    this.device.ViewSystemControl.OvenMonitor.OvenMonitorRequest(this.userid, keyCode);
                }
            }
        }
        #endregion // Misc Sys Send Helpers

        #region Misc Sys Send Param Helpers

        private sealed class InternalSerialHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The lock is read again after parsing. The value is parsed as UInt64, turned into
            /// invariant text and then into an int: 123456 is stored as 123456, while anything
            /// above 2147483647 throws OverflowException.
            /// </summary>
            public void SetInternalSerialNumber(cProgramData d)
            {
                if (!this.device.ViewSystemControl.DebugModeLocked)
                {
                    ulong value = CommandValidator.CheckForUInt64(d, ref this.status);
                    if (!this.device.ViewSystemControl.DebugModeLocked && this.status == cParser.eStatus.None)
                    {
                        // Setting that Instrument Serial with given data
                        this.device.ViewSystemConfig.InternalSerialNum = Convert.ToInt32(value.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private sealed class SerialNumberHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Same parse and conversion as SetInternalSerialNumber, but the value is stored in
            /// SerialNum.
            /// </summary>
            public void SetSerialNumber(cProgramData d)
            {
                if (!this.device.ViewSystemControl.DebugModeLocked)
                {
                    ulong value = CommandValidator.CheckForUInt64(d, ref this.status);
                    if (!this.device.ViewSystemControl.DebugModeLocked && this.status == cParser.eStatus.None)
                    {
                        // Setting that Instrument Serial with given data
                        this.device.ViewSystemConfig.SerialNum = Convert.ToInt32(value.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private sealed class OptionBoardSerialHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Same parse and conversion as SetInternalSerialNumber, but the value is stored in
            /// OptionBoardSerialNum.
            /// </summary>
            public void SetOptionBoardSerialNumber(cProgramData d)
            {
                if (!this.device.ViewSystemControl.DebugModeLocked)
                {
                    ulong value = CommandValidator.CheckForUInt64(d, ref this.status);
                    if (!this.device.ViewSystemControl.DebugModeLocked && this.status == cParser.eStatus.None)
                    {
                        // Setting that Option Board Serial with given data
                        this.device.ViewSystemConfig.OptionBoardSerialNum = Convert.ToInt32(value.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private sealed class DebugLockHandler
        {
            public bool lockEnabled;
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// An exact, case-sensitive ordinal match sets lockEnabled. A wrong password leaves it
            /// false and does not touch status.
            /// </summary>
            public void CheckUnlockPassword(cProgramData d)
            {
                if (d.DataString.Equals(UnlockPassword))
                {
                    this.lockEnabled = true;
                }
            }

            /// <summary>
            /// Runs only after the password step succeeded. The value from CheckForOnOff is
            /// assigned directly, without checking status first.
            /// </summary>
            public void SetDebugModeLock(cProgramData d)
            {
                if (this.lockEnabled)
                {
                    this.device.ViewSystemControl.DebugModeLocked = CommandValidator.CheckForOnOff(d, ref this.status);
                }
            }
        }

        private sealed class LcdBrightnessHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// The value is clamped to 0 through 10, so 15 becomes 10 and -3 becomes 0.
            /// Convert.ToInt32 throws FormatException for non-numeric text.
            /// </summary>
            public void SetLcdBrightness(cProgramData d)
            {
                // Getting the required data from Data Array
                CommandValidator.CheckForDataSuffix(d, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Convert given string to integer
                    int brightness = Convert.ToInt32(d.DataString);

                    // Validate brightness value. value should be Zero to Ten.
                    if (brightness < 0)
                    {
                        brightness = 0;
                    }
                    else if (brightness > 10)
                    {
                        brightness = 10;
                    }

                    // Set the LCD light theme with validated value
                    this.device.ViewSystemControl.LCDBrightness = brightness;
                }
            }
        }

        private sealed class VolumeHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Clamped to 0 through 10 in the same way as LCD brightness: 12 becomes 10.
            /// </summary>
            public void SetVolume(cProgramData d)
            {
                // Getting the required data from Data Array
                CommandValidator.CheckForDataSuffix(d, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Convert given string to integer
                    int volume = Convert.ToInt32(d.DataString);

                    // Validate volume value. value should be Zero to Ten.
                    if (volume < 0)
                    {
                        volume = 0;
                    }
                    else if (volume > 10)
                    {
                        volume = 10;
                    }

                    // Set the volume with validated value
                    this.device.ViewSystemControl.Volume = volume;
                }
            }
        }

        private sealed class AudioOutputHandler
        {
            public cParser.eStatus status;
            public cBaseDeviceFunctions device;

            /// <summary>
            /// Parses on or off and stores the matching status on AudioOutput.
            /// </summary>
            public void SetAudioOutput(cProgramData d)
            {
                bool onOff = CommandValidator.CheckForOnOff(d, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Execute Command 
                    this.device.ViewSystemControl.AudioOutput = CommandHelper.ToOnOffStatus(onOff);
                }
            }

            /// <summary>
            /// Does the same as SetAudioOutput.
            /// </summary>
            public void SetAudioOutputCommand(cProgramData d)
            {
                bool onOff = CommandValidator.CheckForOnOff(d, ref this.status);
                if (this.status == cParser.eStatus.None)
                {
                    // Execute Command 
                    this.device.ViewSystemControl.AudioOutput = CommandHelper.ToOnOffStatus(onOff);
                }
            }
        }

        private sealed partial class ReservedCommandHandler
        {
            /// <summary>
            /// Holds status as the other handlers do, but its owner field is named Owner instead of
            /// device.
            /// </summary>
            public cParser.eStatus status;
            public cBaseDeviceFunctions Owner;
        }

        #endregion // Misc Sys Send Param Helpers

    }
}
