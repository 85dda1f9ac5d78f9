/*
 * Handles the mass-memory SCPI commands that load a measurement file and store setup, trace or
 * screenshot files, plus a debug command that switches on one option bit. Each handler builds a
 * CommandWithParam whose ParameterHandlers match the command's parameters in order: a numeric
 * selector, then a string name. The delegates share local variables by closure, so the selector's
 * choices (extension, file type) reach the name handler, and `status` is passed by ref so that any
 * step setting it away from None blocks the later file work. Names are rewritten by
 * ValidateFilename or ValidateDirectory, limited to allowed roots by IsInputDirectoryAccessible,
 * and written into the shared ViewFile through SetupViewFile before Save or Recall runs.
 */
namespace ZENDARO.SCPI.BaseCommands
{
    // SCPI = Standard Commands for Programmable Instrument.  A standard set of commands for both test systems and instruments.
    // This set of commands handles all base level SCPI functions.
    // No Core or GUI logic should be written in SCPI nor here, all this does is route the commands to the appropriate level, type the system needs and return

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.NetworkInformation;
    using System.Text.RegularExpressions;
    using ZENDARO.Common;
    using ZENDARO.Common.SCPI;
    using static ZENDARO.Common.SCPI.Applicable;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Configurable;
    using ZENDARO.Core.Interfaces.SysServices;
    using ZENDARO.Core.View;
    using ZENDARO.SCPI.Handler.Aspects;
    using ZENDARO.SysServices;
    using ZENDARO.VnaGui.View;
    using OptionManager;

    using SSEnum = ZENDARO.SysServices.SSEnum;
    using ZendaroCommands = ZENDARO.CommonApp.SCPI.Commands;
    using cParser = ZENDARO.CommonApp.SCPI.Parser.cParser;
    using PMU = ZENDARO.CommonApp.SCPI.Parser.cProgramMessageUnit;
    using cPD = ZENDARO.CommonApp.SCPI.Parser.cProgramData;
    using cCS = ZENDARO.CommonApp.SCPI.Parser.cCommandStringAttribute;

    public partial class cBaseDeviceFunctions
    {
        #region File
        /// <summary>
        /// Loads a measurement file. The first parameter must be the text "1" exactly, so "1.0" or
        /// "01" also give ExecutionError. The second parameter is the full file name, extension
        /// included.
        /// </summary>
        [cCS( ":MMEMory:LOAD:TRACe" )]
        public cParser.eStatus MMEMoryLOADTRACe( PMU messageUnit )
        {
            // Both delegates write this through their closures, and Run receives it by ref, so an
            // error from either parameter is what the command returns.
            var status = cParser.eStatus.None;
            string path = string.Empty;

            new ZendaroCommands.CommandWithParam
            {
                ParameterHandlers = new List<ZendaroCommands.ParameterHandler>
                {
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            {
                                cPD.eType.DecimalNumeric, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if ( d.DataString != "1" )
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            { 
                                cPD.eType.String, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // The extension is checked before any path work, so a name
                                        // with the wrong extension never reaches the file system.
                                        if ( !DoesFilenameHaveMeasurementExtension ( d.DataString ) )
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                            return;
                                        }

                                        // CheckFileNameExists returns the rewritten full name even
                                        // when the file is missing, and flags that case only
                                        // through `status`.
                                        path = CheckFileNameExists( d.DataString, ref status );
                                        // CheckFileNameExists can only set `status` to an error,
                                        // never clear it. A "1" error left by the first parameter
                                        // therefore also stops the recall here.
                                        if ( status == cParser.eStatus.None )
                                        {
                                            // Recall takes no arguments, so the file to read
                                            // travels through the ViewFile name, folder and type
                                            // set just before it.
                                            SetupViewFile( path, SSEnum.FileType.Measurement );
                                            ViewFile.Recall();
                                        }
                                    }
                                }
                            }
                        }
                    },
                }
            }.Run( messageUnit, ref status );

            return status;
        }

        /// <summary>
        /// Stores the current setup. The numeric parameter must be the text "0". The string is a
        /// base name to which the setup extension of the active application is appended.
        /// </summary>
        [cCS( ":MMEMory:STORe:STATe" )]
        public cParser.eStatus MMEMorySTOReSTATe( PMU messageUnit )
        {
            var status = cParser.eStatus.None;

            new ZendaroCommands.CommandWithParam
            {
                ParameterHandlers = new List<ZendaroCommands.ParameterHandler>
                {
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            {
                                cPD.eType.DecimalNumeric, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if ( d.DataString != "0" )
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            {
                                cPD.eType.String, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // ToFileExtension maps the setup file type and the active
                                        // application type to an index into FileExtensionStrings.
                                        // Different applications can therefore save setups with
                                        // different extensions.
                                        var setupExtension = SSConstants.FileExtensionStrings[(int)SSEnum.FileType.Setup.ToFileExtension( SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType )];

                                        string setupFilename;
                                        // The extension is appended before validation, so
                                        // "internal/mysetup" becomes "/User/Internal/mysetup"
                                        // followed by the setup extension.
                                        ValidateFilename( d.DataString + setupExtension, out setupFilename );

                                        // Path.GetDirectoryName can return '\' separators. They
                                        // are turned into '/' because ValidateDirectory tests for
                                        // '/' at the start and end and in its "internal/" pattern.
                                        var setupDirectory = Path.GetDirectoryName( setupFilename ).Replace( "\\", "/" );
                                        // Creates any missing folder. It sets `status` only when
                                        // the folder is refused or still absent afterwards.
                                        CheckDirectoryAndCreate( setupDirectory, ref status );
                                        if ( status == cParser.eStatus.None )
                                        {
                                            SetupViewFile( setupFilename, SSEnum.FileType.Setup );
                                            ViewFile.Save();
                                        }
                                    }
                                }
                            }
                        }
                    },
                }
            }.Run( messageUnit, ref status );

            return status;
        }

        /// <summary>
        /// Registered for one model tag only. It forwards to the general handler, which lists that
        /// tag among its own rules as well.
        /// </summary>
        [SCPIRule( Models.S331L )]
        [cCS( ":MMEMory:STORe:TRACe", "S331L" )]
        public cParser.eStatus MMEMorySTOReTRACeMeasurement(PMU messageUnit)
        {
            return MMEMorySTOReTRACe(messageUnit);
        }

        /// <summary>
        /// Stores the active trace. The numeric selector, "0" to "6", picks the file format and
        /// extension. The string parameter is a base name to which that extension is appended.
        /// </summary>
        [SCPIRule( Models.S331L | Models.S820E )]
        [cCS(":MMEMory:STORe:TRACe", "S820E")]
        public cParser.eStatus MMEMorySTOReTRACe(PMU messageUnit)
        {
            // These defaults apply when no selector is parsed. The extension then stays empty and
            // the name is used as given.
            var status = cParser.eStatus.None;
            var fileType = SSEnum.FileType.Measurement;
            var s2PType = SSEnum.S2PType.RealImaginary;
            var textType = SSEnum.TextType.Text;
            var extension = string.Empty;

            new ZendaroCommands.CommandWithParam
            {
                ParameterHandlers = new List<ZendaroCommands.ParameterHandler>
                {
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            { 
                                cPD.eType.DecimalNumeric, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // The selector is matched as text, so "2.0" falls to the
                                        // default branch and gives ExecutionError.
                                        switch ( d.DataString )
                                        {
                                            case "0":
                                            // "0" and "1" both give a measurement file whose
                                            // extension depends on the active application, looked
                                            // up the same way as the setup extension.
                                            case "1":
                                                fileType = SSEnum.FileType.Measurement;
                                                extension = SSConstants.FileExtensionStrings[(int)SSEnum.FileType.Measurement.ToFileExtension( SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType ) ];
                                                break;

                                            case "2":
                                                // Selectors "2", "3" and "4" all give an S2P file.
                                                // They differ only in the data format stored with it
                                                // and in a fixed extension entry.
                                                fileType = SSEnum.FileType.S2P;
                                                s2PType = SSEnum.S2PType.RealImaginary;
                                                extension = SSConstants.FileExtensionStrings[8];
                                                break;

                                            case "3":
                                                fileType = SSEnum.FileType.S2P;
                                                s2PType = SSEnum.S2PType.LinMagPhase;
                                                extension = SSConstants.FileExtensionStrings[9];
                                                break;

                                            case "4":
                                                fileType = SSEnum.FileType.S2P;
                                                s2PType = SSEnum.S2PType.LogMagPhase;
                                                extension = SSConstants.FileExtensionStrings[10];
                                                break;

                                            case "5":
                                                // Selectors "5" and "6" give a text file, plain or
                                                // CSV, each with its own fixed extension entry.
                                                fileType = SSEnum.FileType.Text;
                                                textType = SSEnum.TextType.Text;
                                                extension = SSConstants.FileExtensionStrings[11];
                                                break;

                                            case "6":
                                                fileType = SSEnum.FileType.Text;
                                                textType = SSEnum.TextType.CSV;
                                                extension = SSConstants.FileExtensionStrings[12];
                                                break;

                                            default:
                                                status = cParser.eStatus.ExecutionError;
                                                break;
                                        }

                                        // This runs after every branch, including the default. For
                                        // example, "3" while the Vna application is active passes
                                        // the switch, but S2P is allowed only for Macros, so the
                                        // result is ExecutionError.
                                        if ( !CheckIfFileTypeValid( fileType, SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType ) )
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            { 
                                cPD.eType.String, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        string outputFilename;
                                        // The extension chosen by the selector is appended here.
                                        // This relies on the selector parameter being handled
                                        // before the name parameter.
                                        ValidateFilename( d.DataString + extension, out outputFilename);

                                        var directoryOnly = Path.GetDirectoryName(outputFilename).Replace("\\", "/");
                                        CheckDirectoryAndCreate(directoryOnly, ref status);
                                        if ( status == cParser.eStatus.None )
                                        {
                                            SetupViewFile( outputFilename, fileType );
                                            // S2PType and TextType are set only for their own file
                                            // type. A measurement save leaves both at whatever
                                            // ViewFile already held.
                                            if ( fileType == SSEnum.FileType.S2P )
                                            {
                                                ViewFile.S2PType = s2PType;
                                            }
                                            else if ( fileType == SSEnum.FileType.Text )
                                            {
                                                ViewFile.TextType = textType;
                                            }
                                            ViewFile.Save();
                                        }
                                    }
                                }
                            }
                        }
                    },
                }
            }.Run( messageUnit, ref status );

            return status;
        }

        /// <summary>
        /// Saves a screenshot. The numeric parameter must be the text "0". The string is a base
        /// name to which ".png" is appended.
        /// </summary>
        [cCS(":MMEMory:STORe:PNG" )]
        public cParser.eStatus MMEMorySTORePNG(PMU messageUnit)
        {
            var status = cParser.eStatus.None;

            new ZendaroCommands.CommandWithParam
            {
                ParameterHandlers = new List<ZendaroCommands.ParameterHandler>
                {
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            {
                                cPD.eType.DecimalNumeric, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if ( d.DataString != "0" )
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            { 
                                cPD.eType.String, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        string targetFile;
                                        ValidateFilename( d.DataString + ".png", out targetFile);

                                        var directoryOnly = Path.GetDirectoryName(targetFile).Replace("\\", "/");
                                        CheckDirectoryAndCreate(directoryOnly, ref status);
                                        if ( status == cParser.eStatus.None )
                                        {
                                            // QuickSnapShot takes the full name directly.
                                            // SetupViewFile is not called, so the ViewFile name
                                            // and type from earlier commands stay as they were.
                                            ViewFile.QuickSnapShot(targetFile);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run( messageUnit, ref status );

            return status;
        }
        
        /// <summary>
        /// True when the name ends with any entry of FileExtensionStrings, ignoring case.
        /// </summary>
        private bool DoesFilenameHaveExtension(string inputFilename)
        {
            foreach (var item in SSConstants.FileExtensionStrings)
            {
                if (inputFilename.EndsWith(item, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts a name ending, ignoring case, in one of six entries of FileExtensionStrings. The
        /// order of the tests does not change the result, because any match gives true.
        /// </summary>
        private bool DoesFilenameHaveMeasurementExtension(string inputFilename)
        {
            var isValid = false;

            if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[0], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[13], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[7], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[6], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[14], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else if (inputFilename.EndsWith(SSConstants.FileExtensionStrings[3], StringComparison.OrdinalIgnoreCase))
            {
                isValid = true;
            }
            else
            {
                return false;
            }

            return isValid;
        }

        private void ValidateFilename(string inputFilename, out string filepath)
        {
            var path = inputFilename;
            // Names starting with "internal/" or "/internal/" are rewritten under
            // "/User/Internal/", so "internal/a.dat" becomes "/User/Internal/a.dat". The match
            // ignores case and keeps the rest of the name unchanged.
            var match = Regex.Match(path, @"^/?internal/(.*)", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                path = "/User/Internal/" + match.Groups[1].Value;
            }

            // Makes the name rooted so the later prefix checks against "\User\..." can match. For
            // one instrument type the name is left as given.
            if (!path.StartsWith("/") && SystemConfigurable.InstrumentName != InstrumentEnum.NA123xA_N6830A)
            {
                path = "/" + path;
            }

            // Path.GetFullPath resolves "." and ".." segments before the folder checks run. A name
            // such as "/User/Custom/../x" therefore arrives as "/User/x" and is judged in that
            // form.
            filepath = MatchExistingCase(Path.GetFullPath(path));
            // Turns a null result into an empty string, so callers can use string methods without
            // a null test.
            if (string.IsNullOrEmpty(filepath))
            {
                filepath = string.Empty;
            }
        }

        /// <summary>
        /// Rewrites the name, refuses folders outside the allowed roots and flags a missing file.
        /// It returns the rewritten full name, or an empty string when the folder is refused.
        /// </summary>
        private string CheckFileNameExists(string inputFilename,ref cParser.eStatus status)
        {
            string fileName;
            ValidateFilename(inputFilename, out fileName);

            // A trailing '\' is added because the allowed roots are matched with a closing
            // separator. For example, "/User/Internal/a.dat" gives "/User/Internal" plus '\',
            // which compares as "\User\Internal\". Without that separator, "\User\Internal" would
            // not match.
            if (!IsInputDirectoryAccessible(Path.GetDirectoryName(fileName) + "\\"))
            {
                status = cParser.eStatus.ExecutionError;
                return string.Empty;
            }

            // A missing file sets the error but still returns the name, so callers must check
            // `status` before using it.
            if (!File.Exists(fileName))
            {
                status = cParser.eStatus.ExecutionError;
            }

            return fileName;
        }

        /// <summary>
        /// Builds a folder name in the same way as ValidateFilename. The result ends in '\', or is
        /// empty when nothing resolves.
        /// </summary>
        private void ValidateDirectory(string inputDir, out string directory)
        {
            var path = inputDir;
            // Same rewrite as for file names, but the result always ends in "/", so
            // "internal/traces" becomes "/User/Internal/traces/".
            var match = Regex.Match(path, @"^/?internal/(.*)/?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                path = "/User/Internal/" + match.Groups[1].Value + "/";
            }

            if (!path.StartsWith("/") && SystemConfigurable.InstrumentName != InstrumentEnum.NA123xA_N6830A)
            {
                path = "/" + path;
            }

            // The trailing '/' makes Path.GetDirectoryName keep the last segment.
            // "/User/Custom/traces/" gives "/User/Custom/traces", whereas without the slash
            // "traces" would be dropped as a file name.
            if (!path.EndsWith("/"))
            {
                path += "/";
            }

            directory = MatchExistingCase(Path.GetDirectoryName(path));
            if (string.IsNullOrEmpty(directory))
            {
                directory = string.Empty;
            }
            else
            {
                // The separator is added back so that IsInputDirectoryAccessible sees the closing
                // separator its prefix match needs. An empty result gets none and so fails that
                // check.
                directory = directory + "\\";
            }
        }

        /// <summary>
        /// The instrument's file system ignores case, and the parser hands string data over in
        /// upper case. Under Mono the names hold '/' and case counts: each part of the name takes
        /// the case of the file or folder that is there ("/USER/CUSTOM/A.STP" names
        /// /User/Custom/A.stp). Names with '\' (the instrument's) are left as they are.
        /// </summary>
        private static string MatchExistingCase(string name)
        {
            // Names that are empty or not rooted with '/' are returned unchanged.
            if (string.IsNullOrEmpty(name) || !name.StartsWith("/"))
            {
                return name;
            }

            var path = string.Empty;
            // Builds the result one part at a time. A part that does not exist with the given
            // case, under an existing parent folder, takes the spelling of the first entry in that
            // folder that matches it ignoring case. Parts with no match keep the caller's case.
            // For example, a new "/USER/CUSTOM/NEW.STP" becomes "/User/Custom/NEW.STP".
            foreach (var part in name.Substring(1).Split('/'))
            {
                // The first part has an empty prefix, so the root "/" is searched for it.
                var folder = path.Length == 0 ? "/" : path;
                var next = path + "/" + part;
                // Empty parts, such as those from a trailing '/', are copied without any lookup.
                if (part.Length > 0 && !File.Exists(next) && !Directory.Exists(next) && Directory.Exists(folder))
                {
                    foreach (var entry in Directory.GetFileSystemEntries(folder))
                    {
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
                        {
                            next = path + "/" + Path.GetFileName(entry);
                            break;
                        }
                    }
                }
                path = next;
            }
            return path;
        }

        /// <summary>
        /// Same checks as CheckDirectoryAndCreate, but a missing folder is reported as
        /// ExecutionError instead of being created.
        /// </summary>
        private string CheckDirectoryExists(string inputDir, ref cParser.eStatus status)
        {
            string directoryName;
            ValidateDirectory(inputDir, out directoryName);

            if (!IsInputDirectoryAccessible(directoryName))
            {
                status = cParser.eStatus.ExecutionError;
                return string.Empty;
            }

            if (!Directory.Exists(directoryName))
            {
                status = cParser.eStatus.ExecutionError;
            }

            return directoryName;
        }

        /// <summary>
        /// Returns the rewritten folder with a trailing '\'. Refused names give ExecutionError and
        /// an empty result, and nothing is created for them.
        /// </summary>
        private string CheckDirectoryAndCreate(string inputDir, ref cParser.eStatus status)
        {
            string directoryName;
            ValidateDirectory(inputDir, out directoryName);

            if(!IsInputDirectoryAccessible(directoryName))
            {
                status = cParser.eStatus.ExecutionError;
                return string.Empty;
            }

            if (!Directory.Exists(directoryName))
            {
                // Only folders that passed the access check reach this step.
                Directory.CreateDirectory(directoryName);
            }

            // Checks again after creation, so a folder that still does not exist is reported as
            // DeviceSpecificError rather than as a refused name.
            if (!Directory.Exists(directoryName))
            {
                status = cParser.eStatus.DeviceSpecificError;
            }

            return directoryName;
        }

        private bool IsInputDirectoryAccessible(string directory)
        {
            // Only names under internal storage, the custom folder or a connected USB drive are
            // accepted. Anything else, including a relative name, is refused before any file or
            // folder is touched. Under Mono the full names hold '/' where the instrument's hold
            // '\', so they are compared in the instrument's form.
            directory = directory.Replace('/', '\\');
            if (directory.StartsWith(@"\User\Internal\", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (directory.StartsWith(@"\User\Custom\", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            List<string> usbFolders;
            // USB roots are tested only while FileManager reports a connected drive, and only the
            // folders it lists count.
            if (FileManager.IsUsbDriveConnected(out usbFolders))
            {
                foreach (var usbFolder in usbFolders)
                {
                    // The added '\' keeps a root from matching a longer folder name that merely
                    // starts with it, so "X" does not accept "X2\...".
                    if (directory.StartsWith(usbFolder + "\\", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsTextFileTypeAvailableForApp(CoreGuiEnum.ApplicationEnum appType)
        {
            // Text export is allowed for four application types. Any other type makes
            // CheckIfFileTypeValid return false.
            return appType == CoreGuiEnum.ApplicationEnum.Vna || appType == CoreGuiEnum.ApplicationEnum.HDR_Application || appType == CoreGuiEnum.ApplicationEnum.Macros || appType == CoreGuiEnum.ApplicationEnum.Parallel_Sweep;
        }

        private bool IsS2PFileTypeAvailableForApp(CoreGuiEnum.ApplicationEnum appType)
        {
            // S2P export is allowed only for the Macros application.
            return appType == CoreGuiEnum.ApplicationEnum.Macros;
        }

        /// <summary>
        /// Only S2P and Text are restricted. Every other file type, including Measurement, returns
        /// true.
        /// </summary>
        private bool CheckIfFileTypeValid(SSEnum.FileType fileType, CoreGuiEnum.ApplicationEnum appType)
        {
            var status = true;

            if (fileType == SSEnum.FileType.S2P)
            {
                // These two instrument types refuse S2P whatever the active application.
                if (SystemConfigurable.InstrumentName == InstrumentEnum.NA190A ||
                    SystemConfigurable.InstrumentName == InstrumentEnum.NA123xA_N6830A)
                {
                    status = false;
                }

                else if (!IsS2PFileTypeAvailableForApp(appType))
                {
                    status = false;
                }
            }
            else if (fileType == SSEnum.FileType.Text)
            {
                if (!IsTextFileTypeAvailableForApp(appType))
                {
                    status = false;
                }
            }

            return status;
        }

        /// <summary>
        /// Splits the full name into the three ViewFile properties. S2PType and TextType are not
        /// touched here, so callers set them afterwards when needed.
        /// </summary>
        private void SetupViewFile(string fullName, SSEnum.FileType type)
        {
            // must be setup after setting final directory to go
            ViewFile.FileName = Path.GetFileName(fullName);
            ViewFile.DirectoryPath = Path.GetDirectoryName(fullName) + "\\"; // GUI requires the \\ at the end
            ViewFile.FileType = type;
        }

        /// <summary>
        /// Each access returns ViewSystemControl.File. Values set by one command therefore stay on
        /// it for the next command.
        /// </summary>
        private IFile ViewFile
        {
            get { return ViewSystemControl.File; }
        }
        #endregion

        #region Debug
        /// <summary>
        /// Turns on one option bit, given as an integer. While debug mode is locked the delegate
        /// returns without setting `status`, so the command reports success but changes nothing.
        /// </summary>
        [cCS("[:SENSe]:BASe:DEBug:OPTion:ON" )]
        public cParser.eStatus SENSeBASeDEBugOPTionON(PMU messageUnit)
        {
            var status = cParser.eStatus.None;

            new ZendaroCommands.CommandWithParam
            {
                ParameterHandlers = new List<ZendaroCommands.ParameterHandler>
                {
                    new ZendaroCommands.ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cPD.eType, ZendaroCommands.TypeHandler>
                        {
                            {
                                cPD.eType.DecimalNumeric, new ZendaroCommands.TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if (ViewSystemControl.DebugModeLocked)
                                        {
                                            return;
                                        }

                                        // A parameter that is not an integer sets the error here,
                                        // and no option is changed.
                                        var value = CommandValidator.CheckForInt( d, ref status );
                                        if ( status == cParser.eStatus.None )
                                        {
                                            IAvailableOptions options = OptionFactory.Instance().AvailableOptions;
                                            // The integer is cast straight to SystemOptionBit and
                                            // used to look up the option to set.
                                            IOption option = OptionFactory.Instance().AvailableOptions[(SystemOptionBit)value];

                                            ulong[] rawOptionValue = new ulong[4];
                                            // The array is filled from the current options, so
                                            // bits that are already on stay on. The whole array is
                                            // then written back with one more bit set.
                                            options.ToUInt64Array(rawOptionValue);
                                            rawOptionValue.SetOn(option);
                                            ViewSystemConfig.Options = rawOptionValue; 
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }.Run( messageUnit, ref status );

            return status;
        }
        #endregion
    }
}
