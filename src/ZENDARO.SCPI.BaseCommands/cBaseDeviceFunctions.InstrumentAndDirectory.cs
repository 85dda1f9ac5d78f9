/*
 * Carries out SCPI remote commands that delete and copy files, list the enabled applications,
 * switch the active application by number or by brief name, move and list a current directory on
 * instrument storage, and recall a saved setup file. Each command method builds a command object
 * whose per-type import delegates write into a local status variable captured by the lambda, and
 * then passes that same variable by reference to Run. The directory commands share the fields
 * _currentDirectory and _userSetDir, so a successful :MMEMory:DIRectory change alters what later
 * listings read and what the parameter defaults to. The model-specific entry points forward to
 * shared implementations. Incoming paths are checked by ValidateDirectory, HasParentSegment and
 * IsOnStorageDrive before a directory is accepted.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Configurable;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.Common.Utilities;

#endregion


namespace ZENDARO.SCPI.BaseCommands
{
    /// <summary>
    /// Implements the basic commands required by every application
    /// 
    /// Warning: both this assembly and its SCPI Applicability Check Assembly use
    /// layer 4 of the SCPI Namespace Tree. Check that no changes to this assembly 
    /// will cause similar command names in this Assembly and the Applicability Check
    /// Assembly.
    /// 
    /// Device commands start with :INSTrument
    /// File commands start with :FILE or :MMEMory
    /// System commands start with :SYSTem
    /// Variable/specialized commands start with :VAR
    /// Tests start with :TEST
    /// </summary>
    public partial class cBaseDeviceFunctions
    {
        /// <summary>
        /// :BASe:FILe:DELete  <data>
        /// HACK - For backward compatibility
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":BASe:FILe:DELete")]
        public cParser.eStatus BASeFILeDELete(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // Build the command to process parameters
            var cmd = new CommandWithParam
                          {
                              ParameterHandlers = new List<ParameterHandler>
                                                    {
                                                        new ParameterHandler
                                                            {
                                                                // Only Character program data has an import delegate
                                                                // for this single parameter, so the file name
                                                                // arrives as character data rather than as a quoted
                                                                // string.
                                                                TypeHandlers = new Dictionary
                                                                                   <cProgramData.eType, TypeHandler>
                                                                                   {
                                                                                       {
                                                                                           cProgramData.eType.
                                                                                               Character,
                                                                                           new TypeHandler
                                                                                               {
                                                                                                   ImportDelegate =
                                                                                                       (d) =>
                                                                                                           {
                                                                                                               // CheckFileNameExists resolves the name and reports
                                                                                                               // a missing or bad file through status; the returned
                                                                                                               // path is used only while status is still None.
                                                                                                               var file = CheckFileNameExists(d.DataString, ref status);
                                                                                                               if (status == cParser.eStatus.None)
                                                                                                               {
                                                                                                                   var fileInfo = new FileInfo(file);
                                                                                                                   // The ToNormal extension is applied to the file
                                                                                                                   // before it is deleted; :MMEMory:DELete below
                                                                                                                   // deletes the file without this step.
                                                                                                                   fileInfo.ToNormal();
                                                                                                                   File.Delete(file);
                                                                                                               }
                                                                                                           }
                                                                                               }
                                                                                       }
                                                                                   }
                                                            }
                                                    }
                          };

            // Run receives the same status variable that the delegate assigns, by reference, so an
            // error set inside the delegate reaches the returned result.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// :BASe:FILe:COpy 'Source Path','Destination Path'
        /// HACK - For backward compatibility
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":BASe:FILe:COPY")]
        public cParser.eStatus BASeFILeCOPY(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // Shared between the two parameter handlers: the first handler fills it with the
            // checked source path and the second reads it for the copy. The first parameter must
            // therefore be handled before the second. If the source check fails, the value stays
            // empty and status is no longer None.
            var srcFileName = string.Empty;

            // Build the command to process parameters
            var cmd = new CommandWithParam
                          {
                              ParameterHandlers = new List<ParameterHandler>
                                                    {
                                                        // Handle file to copy from
                                                        new ParameterHandler
                                                            {
                                                                TypeHandlers = new Dictionary
                                                                                   <cProgramData.eType, TypeHandler>
                                                                                   {
                                                                                       {
                                                                                           cProgramData.eType.
                                                                                               Character,
                                                                                           new TypeHandler
                                                                                               {
                                                                                                   ImportDelegate =
                                                                                                       (d) =>
                                                                                                           {
                                                                                                               // The source file must already exist;
                                                                                                               // CheckFileNameExists sets status on failure, and
                                                                                                               // the path is kept only when status stays None.
                                                                                                               var file = CheckFileNameExists(d.DataString, ref status);
                                                                                                               if (status == cParser.eStatus.None)
                                                                                                               {
                                                                                                                   srcFileName = file;
                                                                                                               }
                                                                                                           }
                                                                                               }
                                                                                       }
                                                                                   }
                                                            },

                                                        // Handle file to copy to
                                                        new ParameterHandler
                                                            {
                                                                TypeHandlers = new Dictionary
                                                                                   <cProgramData.eType, TypeHandler>
                                                                                   {
                                                                                       {
                                                                                           cProgramData.eType.
                                                                                               Character,
                                                                                           new TypeHandler
                                                                                               {
                                                                                                   ImportDelegate =
                                                                                                       (d) =>
                                                                                                           {
                                                                                                               // The destination file need not exist, so it goes
                                                                                                               // through ValidateFilename instead of
                                                                                                               // CheckFileNameExists.
                                                                                                               string dstFileName;

                                                                                                               // ValidateFilename writes the resolved destination
                                                                                                               // path into dstFileName; the directory check below
                                                                                                               // uses that resolved path.
                                                                                                               ValidateFilename(d.DataString, out dstFileName);

                                                                                                               // The directory that would hold the destination must
                                                                                                               // be accessible. Otherwise the command fails with
                                                                                                               // CommandError and nothing is copied.
                                                                                                               if (!IsInputDirectoryAccessible(dstFileName))
                                                                                                               {
                                                                                                                   status = cParser.eStatus.CommandError;
                                                                                                                   return;
                                                                                                               }

                                                                                                               // The overwrite flag is true, so an existing
                                                                                                               // destination file is replaced rather than causing
                                                                                                               // an exception.
                                                                                                               File.Copy(srcFileName, dstFileName, true);

                                                                                                           }
                                                                                               }
                                                                                       }
                                                                                   }
                                                            }
                                                    }
                          };

            // The status may have been set by either delegate: by the source check in the first,
            // or by the directory check in the second.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// :INSTrument:CATalog:FULL? - For Sonic and AxPT
        /// Returns a comma separated string of all the enabled applications in the instrument
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":INSTrument:CATalog:FULL", "S331L")]
        [SCPIRuleAttribute(Models.S331L)]
        public cParser.eStatus INSTrumentCATalogFULLSonic(cProgramMessageUnit messageUnit)
        {
            // The two attributes register the same command string under different model keys, so
            // this entry point exists to carry the narrower rule and then runs the shared
            // implementation unchanged.
            return INSTrumentCATalogFULL(messageUnit);
        }

        /// <summary>
        /// :INSTrument:CATalog:FULL? - For Performix
        /// Returns a comma separated string of all the enabled applications in the instrument
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":INSTrument:CATalog:FULL", "S820E")]
        [SCPIRuleAttribute(Models.S331L | Models.S820E)]
        public cParser.eStatus INSTrumentCATalogFULL(cProgramMessageUnit messageUnit)
        {
            // Build the command to process parameters
            var cmd = new QueryCommand
                {
                    QueryDelegate = () =>
                        {
                            // Only enabled applications are written to the reply; disabled entries
                            // in AvailableApplications are skipped.
                            var data = string.Empty;
                            // Each entry contributes its quoted brief description followed
                            // directly by its numeric AppID and a comma, for example two enabled
                            // applications "A" with AppID 5 and "B" with AppID 7 give "'A'5,'B'7,"
                            // before the trailing comma is removed.
                            foreach (var app in SystemConfigurable.AvailableApplications)
                            {
                                if (app.IsEnabled)
                                {
                                    // The AppID is cast to int, so the number sent is the enum's
                                    // underlying value and no separator stands between the closing
                                    // quote and the number.
                                    data += "'" + app.DescriptionBrief + "'" + (int)app.AppID + ",";
                                }
                            }
                            // Drops the single trailing comma that the loop leaves after the last
                            // entry, so "'A'5,'B'7," becomes "'A'5,'B'7".
                            data = data.Remove(data.Length - 1, 1);
                            // The query reply is handed back as a character array, the form
                            // QueryDelegate returns throughout this class.
                            return data.ToCharArray(); ;
                        }
                };

            // This is a pure query, so Run takes no status reference here; there is no parameter
            // delegate that could set one.
            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// :INSTrument:NSELect <NR1>
        /// A new instrument is selected and immediately activated.
        /// ApplicationEnum: 0A:= HB Spec An, 0B:= Pulse Pro, 0C:= Nf, 0E:= 1Port CW, 
        /// 0F:= 1 port pwr cal, 10:= 4Port CW, 11:= 4Port pwr cal, 14:= Fault Loc, 15:= Noise Fig, 16:=Std Spec An
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [SCPIRuleAttribute(Models.S331L)]
        [cCommandString(":INSTrument:NSELect", "S331L")]
        public cParser.eStatus INSTrumentNSELectSonic(cProgramMessageUnit messageUnit)
        {
            // Forwards to the shared implementation, which carries the wider model rule, so both
            // model registrations behave the same way.
            return INSTrumentNSELect(messageUnit);
        }

        /// <summary>
        /// :INSTrument:NSELect <NR1>
        /// A new instrument is selected and immediately activated.
        /// ApplicationEnum: 0A:= HB Spec An, 0B:= Pulse Pro, 0C:= Nf, 0E:= 1Port CW, 
        /// 0F:= 1 port pwr cal, 10:= 4Port CW, 11:= 4Port pwr cal, 14:= Fault Loc, 15:= Noise Fig, 16:=Std Spec An
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":INSTrument:NSELect", "S820E")]
        [SCPIRuleAttribute(Models.S331L | Models.S820E)]
        public cParser.eStatus INSTrumentNSELect(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;


            // Build the command to process parameters
            var cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                                        {
                                            new ParameterHandler
                                                {
                                                    // The application is chosen by a decimal number;
                                                    // only DecimalNumeric data has a handler for this
                                                    // parameter.
                                                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.DecimalNumeric,
                                                                               new TypeHandler
                                                                                   {
                                                                                       ImportDelegate = (d) =>
                                                                                           {
                                                                                               // CheckForInt converts the numeric data and records
                                                                                               // a conversion failure in status. The number is then
                                                                                               // checked below against the available applications.
                                                                                               var id = CommandValidator.CheckForInt(d, ref status);
                                                                                               // Rejects an id that is either absent from
                                                                                               // AvailableApplications or present but disabled; the
                                                                                               // condition reduces to "missing or not enabled". For
                                                                                               // example, an id that is listed but has IsEnabled
                                                                                               // false sets CommandError.
                                                                                               if (!SystemConfigurable.AvailableApplications.ContainsKey((ApplicationBitMask)id) ||
                                                                                                    (SystemConfigurable.AvailableApplications.ContainsKey((ApplicationBitMask)id) &&
                                                                                                    SystemConfigurable.AvailableApplications[(ApplicationBitMask)id].IsEnabled == false))
                                                                                               {
                                                                                                   // The error is recorded here, and the check below
                                                                                                   // then keeps the active application unchanged.
                                                                                                   status = cParser.eStatus.CommandError; 
                                                                                               }

                                                                                               // Covers both failure paths, since CheckForInt and
                                                                                               // the availability test both report through the same
                                                                                               // status variable.
                                                                                               if (status == cParser.eStatus.None)
                                                                                               {
                                                                                                   // The integer is cast from ApplicationBitMask to
                                                                                                   // ApplicationEnum without translation. It therefore
                                                                                                   // selects whichever ApplicationEnum member has the
                                                                                                   // same numeric value as the available application's
                                                                                                   // id.
                                                                                                   SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType = (Core.View.CoreGuiEnum.ApplicationEnum)id;
                                                                                               }
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                }
                                        }
            };

            // The query form of the command returns the active application's numeric value as
            // decimal text, mirroring the number that the set form accepts.
            cmd.QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ((int)(SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType)).ToString().ToCharArray()
                };

            // Run chooses between the parameter handler and QueryHandler; the status passed by
            // reference carries any error from the import delegate.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Returns the instrument abbreviation of the selected state. For example :INST? might return NA1.
        /// HACK - For backward compatibility
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [SCPIRuleAttribute(Models.S331L)]
        [cCommandString(":INSTrument[:SELect]", "S331L")]
        public cParser.eStatus INSTrumentSELectSonic(cProgramMessageUnit messageUnit)
        {
            // Forwards to the shared implementation, so both model registrations accept the same
            // names and give the same query replies.
            return INSTrumentSELect(messageUnit);
        }

        /// <summary>
        /// Returns the instrument abbreviation of the selected state. For example :INST? might return NA1.
        /// HACK - For backward compatibility
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":INSTrument[:SELect]", "S820E")]
        [SCPIRuleAttribute(Models.S331L | Models.S820E)]
        public cParser.eStatus INSTrumentSELect(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;
            

            // Build the command to process parameters
            var cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                                        {
                                            new ParameterHandler
                                                {
                                                    // Here the application is named by character data
                                                    // rather than by number; the name is looked up in
                                                    // CheckForApplicationString.
                                                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.Character,
                                                                               new TypeHandler
                                                                                   {
                                                                                       ImportDelegate = (d) =>
                                                                                           {
                                                                                               // On a failed lookup CheckForApplicationString
                                                                                               // returns uWaveVnaApp together with CommandError.
                                                                                               // The status check below keeps that returned value
                                                                                               // from being applied.
                                                                                               var id = CheckForApplicationString(d, ref status);


                                                                                               if (status == cParser.eStatus.None)
                                                                                               {
                                                                                                   // The same integer cast as in INSTrumentNSELect: the
                                                                                                   // AppID value picks the ApplicationEnum member with
                                                                                                   // equal numeric value.
                                                                                                   SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType = (Core.View.CoreGuiEnum.ApplicationEnum)id;
                                                                                               }                                                                                               
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                }
                                        },

            };

            // Unlike the NSELect query, this one answers with a text abbreviation for a few
            // application types and falls back to the number for all others.
            cmd.QueryHandler = new QueryCommand
            {
                QueryDelegate = () =>
                {
                // The switch reads the active application type of the active channel; no parameter
                // is involved in the query.
                switch (SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType)
                {
                    // All four VNA variants, whether two-port, four-port or balanced, report the
                    // same abbreviation, so the reply does not tell them apart.
                    case Core.View.CoreGuiEnum.ApplicationEnum.Vna:
                    case Core.View.CoreGuiEnum.ApplicationEnum.Vna4Port:
                    case Core.View.CoreGuiEnum.ApplicationEnum.Vna4Balanced:
                    case Core.View.CoreGuiEnum.ApplicationEnum.Vna2Balanced:
                        return Constants.VNA.ToCharArray();
                    // Each named case maps one application type to one abbreviation constant.
                    case Core.View.CoreGuiEnum.ApplicationEnum.FaultLoc:
                        return Constants.FL.ToCharArray();
                    case Core.View.CoreGuiEnum.ApplicationEnum.FrequencyOffsetMixerMeasurements:
                        return Constants.ZC.ToCharArray();
                    case Core.View.CoreGuiEnum.ApplicationEnum.TOI:
                        return Constants.ZT.ToCharArray();
                    // Any type not listed above gets the same numeric reply that
                    // :INSTrument:NSELect? gives, so a client must accept either a text
                    // abbreviation or a number.
                    default:
                        return ((int)(SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType)).ToString().ToCharArray();
                }
                }
            };

            // The status from CheckForApplicationString reaches Run by reference, as in the other
            // commands.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Checks if the given data string is a valid Application bit mask. If not, returns VNA application.
        /// <param name="data"></param> The query string is validated for a valid application name
        /// <param name="status"></param> Modified to COMMAND_HEADER_ERROR, if validation fails
        /// </summary>
        /// <returns></returns>
        private ApplicationBitMask CheckForApplicationString(cProgramData data, ref cParser.eStatus status)
        {
            // Both the query and each description are upper-cased before comparing, so names match
            // regardless of case, for example "vna" and "VNA" match the same entry.
            var query = data.DataString.ToUpper();
            // Look through application descriptions to find a searched string
            foreach (var app in SystemConfigurable.AvailableApplications)
            {
                // A disabled application never matches, even when its brief description equals the
                // query exactly.
                if (app.IsEnabled)
                {
                    // The first enabled application whose brief description matches wins, in the
                    // enumeration order of AvailableApplications.
                    if (app.DescriptionBrief.ToUpper().Equals(query))
                    {
                        // The reply is the matched application's AppID, which the caller then
                        // casts to ApplicationEnum.
                        return app.AppID;
                    }
                }
            }

            // Searches for any 2/4 port VNA string
            if (query == "VNA")
            {
                // Used only when no brief description matched the literal "VNA". It is accepted
                // only if the uWaveVnaApp entry is enabled; otherwise control drops through to the
                // error below.
                if (SystemConfigurable.AvailableApplications[ApplicationBitMask.uWaveVnaApp].IsEnabled)
                    return SystemConfigurable.AvailableApplications[ApplicationBitMask.uWaveVnaApp].AppID;               
            }
            // Reached when no enabled description matched and the "VNA" fallback did not apply;
            // the caller sees CommandError.
            status = cParser.eStatus.CommandError;
            // The value returned with an error is uWaveVnaApp; callers rely on status, not on this
            // value, to know whether the lookup succeeded.
            return ApplicationBitMask.uWaveVnaApp;
        }

        #region File and Directory

        /// <summary>
        /// :MMEMory:DIRectory {file system}:/user_directory|
        /// File system path must begin with "INTERNAL/" or "USB2/" or "USB/".
        /// Set the file system to external "USB/", "USB2/" which is a thumb drive, or "INTERNAL/" internal CE flash directory.
        /// :MMEMory:DIRectory with no parameter to query the current directory
        /// </summary>
        [cCommandString(":MMEMory:DIRectory")]
        public cParser.eStatus MMEMoryDIRectory(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // Build the command to process parameters
            var cmd = new QueryCommandWithOptionalParam
                {
                    QueryDelegate = () =>
                        {
                            // Stays empty when status is already an error, so a failed directory
                            // change gives an empty listing.
                            var list = string.Empty;

                            // The listing is built only when status is still None; the same
                            // variable is written by the parameter delegate further down.
                            if (status == cParser.eStatus.None)
                            {
                                // Lists the directory held in _currentDirectory, which holds the
                                // mapped path and not the SCPI-form text the user typed.
                                var files = Directory.GetFiles(_currentDirectory);
                                // Subdirectories are collected separately and appended after all
                                // files, so files always come first in the reply.
                                var subdirs = Directory.GetDirectories(_currentDirectory);


                                // Each file becomes one line of the reply.
                                for (var i = 0; i < files.Count(); i++)
                                {
                                    var nameExt = files[i];

                                    var fileInfo = new FileInfo(nameExt);
                                    var ext = fileInfo.Extension;
                                    // A file with no extension is reported with the extension text
                                    // "FIL" so that every line has the same field layout.
                                    if (ext.CompareTo(string.Empty) == 0)
                                    {
                                        ext = "FIL";
                                    }
                                    else
                                    {
                                        // Remove the dot
                                        if (ext.StartsWith("."))
                                        {
                                            // FileInfo.Extension includes the leading dot, which
                                            // is removed here, so ".TXT" is reported as "TXT".
                                            ext = ext.Remove(0, 1);
                                        }
                                    }

                                    // Each file line is name, extension, creation time formatted
                                    // by FormatTime, and size in bytes, separated by spaces. For
                                    // example a 120-byte "LOG.TXT" gives "LOG TXT", the time, then
                                    // "120".
                                    list += Path.GetFileNameWithoutExtension(nameExt) + " " + ext + " " + FormatTime(fileInfo.CreationTime) + " " + fileInfo.Length + Environment.NewLine;
                                }

                                // Add the sub directories to the list
                                for (var i = 0; i < subdirs.Count(); i++)
                                {
                                    // Each subdirectory becomes one line after the file lines.
                                    var subdir = subdirs[i];

                                    // DirectoryInfo supplies the name, attributes and creation
                                    // time used below.
                                    var dirInfo = new DirectoryInfo(subdir);
                                    // Directories carry the fixed type text "DIR" in the field
                                    // where files show their extension.
                                    var ext = "DIR";
                                    if (dirInfo.Attributes != FileAttributes.Hidden)
                                    {
                                        // Directory lines have no size field, unlike file lines,
                                        // so a client must not expect four fields on every line.
                                        list = list + dirInfo.Name + " " + ext + " " + FormatTime(dirInfo.CreationTime) + Environment.NewLine;
                                    }
                                }
                            }

                            // The reply is the whole listing, with Environment.NewLine after every
                            // entry including the last.
                            return list.ToCharArray();
                        },
                    ParameterHandlers = new List<ParameterHandler>
                                            {
                                                new ParameterHandler
                                                    {
                                                        // The one parameter is optional. Its default is
                                                        // built from _userSetDir when the command object is
                                                        // created, so a call without a parameter reuses the
                                                        // directory text that was last set successfully.
                                                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                           {
                                                                               {
                                                                                   cProgramData.eType.Character,
                                                                                   new TypeHandler
                                                                                       {
                                                                                         ImportDelegate = (d) =>
                                                                                            {
                                                                                                // ValidateDirectory maps the SCPI drive prefix to a
                                                                                                // storage path and sets CommandError for an unknown
                                                                                                // prefix, a ".." segment or a directory that does
                                                                                                // not exist.
                                                                                                var dirPath = ValidateDirectory(d.DataString, ref status);
                                                                                                // Both fields are updated together and only on
                                                                                                // success, so a rejected path leaves the previous
                                                                                                // directory in place.
                                                                                                if (status == cParser.eStatus.None)
                                                                                                {
                                                                                                    // Keeps the text exactly as typed, before
                                                                                                    // upper-casing, because it is later fed back as the
                                                                                                    // default parameter and must pass ValidateDirectory
                                                                                                    // again.
                                                                                                    _userSetDir = d.DataString;
                                                                                                    // The mapped path is what the listing and the file
                                                                                                    // commands use as the working directory.
                                                                                                    _currentDirectory = dirPath;
                                                                                                }
                                                                                            }
                                                                                       }
                                                                               }
                                                                           },
                                                        IsOptional = true,
                                                        DefaultValue = new cProgramData(cProgramData.eType.Character, _userSetDir)
                                                    }
                                            }
                };

            // Run handles both the set and the query forms; the query delegate sees any status
            // that the import delegate set.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Check input drive path is valid
        /// Return SCPI format path
        /// Return CE format path
        /// </summary>
        /// <returns></returns>
        private string ValidateDirectory(string directoryPath, ref cParser.eStatus status)
        {
            // Holds the mapped root of the drive named by the prefix; abspath is built from it and
            // the rest of the path.
            var directoron = string.Empty;
            var abspath = string.Empty;

            // Upper-casing makes the drive prefixes case-insensitive; the mapped path returned is
            // upper case as well.
            directoryPath = directoryPath.ToUpper();


            // Each prefix includes its slash, so "INTERNAL/" and "INT/" can never match the same
            // input, and neither can "USB2/" and "USB/", and the order of the tests does not
            // change which branch runs.
            if (directoryPath.StartsWith("INTERNAL/"))
            {
                directoron = Constants.InternalDirectory;
                // Only the leading drive name is mapped, so "INTERNAL/A/INTERNAL/B" keeps its
                // later "INTERNAL" segment.
                abspath = directoron + directoryPath.Substring("INTERNAL/".Length);
            }
            else if (directoryPath.StartsWith("INT/"))
            {
                // The short "INT/" prefix maps to the same internal root as "INTERNAL/".
                directoron = Constants.InternalDirectory;
                // Like the "INTERNAL/" branch, the rest is appended to Constants.InternalDirectory
                // with no separator added here, unlike the USB branches.
                abspath = directoron + directoryPath.Substring("INT/".Length);
            }
            else if (directoryPath.StartsWith("USB2/"))
            {
                // Only the leading drive name is mapped, and a separator follows it. For example,
                // "USB2/DATA" becomes "\USB2\DATA".
                directoron = "\\USB2";
                abspath = directoron + "\\" + directoryPath.Substring("USB2/".Length);
            }
            else if (directoryPath.StartsWith("USB/"))
            {
                // Maps "USB/" the same way as "USB2/", for example "USB/DATA" becomes "\USB\DATA".
                directoron = "\\USB";
                abspath = directoron + "\\" + directoryPath.Substring("USB/".Length);
            }
            else
            {
                // Any other prefix is rejected, and abspath stays empty; the checks below are then
                // skipped because status is no longer None.
                status = cParser.eStatus.CommandError;
            }

            // Checked after mapping, so a path such as "USB/../X" becomes "\USB\..\X" and is
            // refused for its ".." segment before any disk access.
            if ((status == cParser.eStatus.None) && HasParentSegment(abspath))
            {
                status = cParser.eStatus.CommandError;
            }

            // The target must already exist as a directory; this method never creates one.
            if ((status == cParser.eStatus.None) && (!Directory.Exists(abspath)))
            {
                status = cParser.eStatus.CommandError;
            }                     

            // abspath is returned even after an error, so callers must test status before using
            // it, as MMEMoryDIRectory does.
            return abspath;
        }

        /// <summary>
        /// Returns true if the path contains a parent directory ("..") segment
        /// </summary>
        private static bool HasParentSegment(string path)
        {
            // Splits on both '/' and '\', so SCPI-style and mapped paths are checked the same way,
            // and Trim makes a segment such as " .. " count too.
            foreach (var segment in path.Split('/', '\\'))
            {
                if (segment.Trim() == "..")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the CE path lies on one of the instrument storage drives
        /// </summary>
        private static bool IsOnStorageDrive(string path)
        {
            // A null or empty path, or one holding a ".." segment, is never treated as being on a
            // storage drive.
            if (string.IsNullOrEmpty(path) || HasParentSegment(path))
            {
                return false;
            }

            // Upper-casing the path and the internal root makes the prefix test case-insensitive.
            var upper = path.ToUpper();
            // A path qualifies if it starts with the internal root, "\USB2" or "\USB"; any path
            // starting with "\USB2" also starts with "\USB".
            return upper.StartsWith(Constants.InternalDirectory.ToUpper()) ||
                   upper.StartsWith("\\USB2") ||
                   upper.StartsWith("\\USB");
        }

        /// <summary>
        /// Sets current directory to directory set by user, if directory is valid.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":MMEMory:DIRectory:CHAnge")]
        public cParser.eStatus MMEMoryDIRectoryCHAnge(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // Build the command to process parameters
            var cmd = new CommandWithParam
                {
                    ParameterHandlers = new List<ParameterHandler>
                                            {
                                                new ParameterHandler
                                                    {
                                                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                           {
                                                                               {
                                                                                   cProgramData.eType.Character,
                                                                                   new TypeHandler
                                                                                       {
                                                                                         ImportDelegate = (d) =>
                                                                                            {
                                                                                                // Unlike :MMEMory:DIRectory, this takes a mapped
                                                                                                // storage path directly, not a "USB/" or "INTERNAL/"
                                                                                                // form. The path must both sit on a storage drive
                                                                                                // and exist as a directory.
                                                                                                if (IsOnStorageDrive(d.DataString) && Directory.Exists(d.DataString))
                                                                                                {
                                                                                                    // Only _currentDirectory changes; _userSetDir is
                                                                                                    // left alone, so the :MMEMory:DIRectory default
                                                                                                    // still names the last directory set through that
                                                                                                    // command.
                                                                                                    _currentDirectory = d.DataString;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // A path off the storage drives, containing "..", or
                                                                                                    // not existing leaves the current directory
                                                                                                    // unchanged.
                                                                                                    status = cParser.eStatus.CommandError;
                                                                                                }
                                                                                            }
                                                                                       }
                                                                               }
                                                                           }
                                                    }
                                            }
                };

            // The status set in the delegate reaches Run by reference.
            return cmd.Run(messageUnit, ref status);
        }


        /// <summary>
        /// :MMEMory:DELete <data>
        /// data is file name
        /// HACK - For backward compatibility
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":MMEMory:DELete")]
        public cParser.eStatus MMEMoryDELete(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // Build the command to process parameters
            var cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                                        {
                                            new ParameterHandler
                                                {
                                                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.Character,
                                                                               new TypeHandler
                                                                                   {
                                                                                       ImportDelegate = (d) =>
                                                                                           {
                                                                                               // The file must exist; CheckFileNameExists reports
                                                                                               // failure through status, and the delete below runs
                                                                                               // only while status is still None.
                                                                                               var file = CheckFileNameExists(d.DataString, ref status);
                                                                                               if (status == cParser.eStatus.None)
                                                                                               {                                                                                                   
                                                                                                   // Deletes without calling ToNormal first, unlike
                                                                                                   // :BASe:FILe:DELete.
                                                                                                   File.Delete(file);
                                                                                               }
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                }
                                        }
            };

            // Any error from the name check reaches Run through the status reference.
            return cmd.Run(messageUnit, ref status);
        }


        #endregion File and Directory

        #region State

        /// <summary>
        /// Recalls a saved setup. It takes two parameters in order: a decimal value that must be 1,
        /// and a quoted file name with an extension naming an existing setup file.
        /// </summary>
        [cCommandString(":MMEMory:LOAD:STATe")]
        public cParser.eStatus MMEMoryLOADSTATe(cProgramMessageUnit messageUnit)
        {
            // default return status
            cParser.eStatus status = cParser.eStatus.None;

            // The two parameter handlers run in order; the numeric check sets status but does not
            // stop the second handler from being defined.
            var cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                                        {
                                            new ParameterHandler
                                                {
                                                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                       {
                                                                           {
                                                                               cProgramData.eType.DecimalNumeric,
                                                                               new TypeHandler
                                                                                   {
                                                                                       ImportDelegate = (d) =>
                                                                                           {
                                                                                               // The raw data string is compared with "1", so only
                                                                                               // that exact text passes; "1.0" or "01" set
                                                                                               // CommandError.
                                                                                               if (d.DataString != "1")
                                                                                               {
                                                                                                   status = cParser.eStatus.CommandError;
                                                                                               }
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                },
                                            new ParameterHandler
                                                {
                                                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                       {
                                                                           {
                                                                               // The name is string data in quotes, as for :MMEMory:LOAD:TRACe: character
                                                                               // data cannot hold the extension's '.'.
                                                                               cProgramData.eType.String,
                                                                               new TypeHandler
                                                                                   {
                                                                                       ImportDelegate = (d) =>
                                                                                           {
                                                                                               // A name without an extension is refused before any
                                                                                               // lookup, and the early return skips the file check
                                                                                               // and the recall.
                                                                                               if (!DoesFilenameHaveExtension(d.DataString))
                                                                                               {
                                                                                                   status = cParser.eStatus.CommandError;
                                                                                                   return;
                                                                                               }

                                                                                               // CheckFileNameExists resolves the name and sets
                                                                                               // status when the file cannot be found.
                                                                                               string filename = CheckFileNameExists(d.DataString, ref status);
                                                                                               if (status == cParser.eStatus.None)
                                                                                               {
                                                                                                   // The view file must be set up as the setup file that
                                                                                                   // :MMEMory:STORe:STATe saves before Recall, because
                                                                                                   // Recall acts on whatever file was set up last.
                                                                                                   SetupViewFile(filename,
                                                                                                                 SSEnum.FileType.Setup);
                                                                                                   // Runs only after the setup file has been prepared
                                                                                                   // above, and only when the file check left status at
                                                                                                   // None.
                                                                                                   ViewFile.Recall();
                                                                                               }
                                                                                           }
                                                                                   }
                                                                           }
                                                                       }
                                                }
                                        }
            };
            // Errors from either parameter reach Run through the shared status reference.
            return cmd.Run(messageUnit, ref status);
        }

        #endregion State
    }
}
