/*
 * Implements remote commands for directory handling, file transfer and GPS position reports. Each
 * command validates its parameters before it touches the file system or the GPS view. Most
 * commands build a command object whose parameter handlers and query delegate share local
 * variables through closures: handlers record paths, flags and status, and the query delegate or a
 * later handler reads them. The file PUT and GET commands instead check the raw parameter list by
 * hand and send their replies directly through cExecutionControl.QueryResponse. Every GPS query
 * calls GPSView.GetGPSInfo first so that CurrentInfo and LastInfo are read fresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.VnaGui.View;

namespace ZENDARO.SCPI.BaseCommands
{
    public partial class cBaseDeviceFunctions
    {
        private const string UnlockPassword	= "UNLOCK_PASSWORD_PLACEHOLDER";
        private const int SecondsPerDay		= 86400;

        private Func<List<IBatteryDiagnostics>, bool, string> _batteryInfoFormatter;
        private long _crashDumpSize;

        /// <summary>
        /// Takes one string parameter. The validated path is used only for the access check, and
        /// creation receives the raw parameter text. A path that fails the check sets CommandError
        /// before anything is created.
        /// </summary>
        [cCommandString(":BASe:DIRectory:MAKe")]
        public cParser.eStatus BASeDIRectoryMAKe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers	= new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.String, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {
                                    string directory;
                                    ValidateDirectory(d.DataString, out directory);
                                    if (!IsInputDirectoryAccessible(directory))
                                    {
                                        status = cParser.eStatus.CommandError;
                                        return;
                                    }
                                    // CheckDirectoryAndCreate can change status itself, so the
                                    // result of the command comes from this call as well as from
                                    // the access check.
                                    CheckDirectoryAndCreate(d.DataString, ref status);
                                }
                            }}
                        }
                    }
                }
            }.Run(messageUnit, ref status);

            return status;
        }

        /// <summary>
        /// The first parameter names the directory and the optional second one picks the action: 1
        /// removes the directory with everything in it, and 0 (the default) empties it but keeps
        /// it. Any other number does nothing and leaves status at None. The second handler reads
        /// the directory path that the first handler stored in the shared local.
        /// </summary>
        [cCommandString("BASe:DIRectory:DELete")]
        public cParser.eStatus BASeDIRectoryDELete(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            string directory = string.Empty;
            new CommandWithOptionalParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.String, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {
                                    // The validated path is kept in the outer local so the second
                                    // handler can act on it.
                                    ValidateDirectory(d.DataString, out directory);
																		if (!IsInputDirectoryAccessible(directory))
																		{
																			status = cParser.eStatus.CommandError;
																		}
                                }
                            }}
                        }
                    },
                    new ParameterHandler
                    {
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "0"),
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {
                                    // Stops here if the access check in the first handler has
                                    // already failed, so a rejected path is never deleted or
                                    // cleared.
                                    if (status != cParser.eStatus.None)
                                    {
                                        return;
                                    }
                                    // A path that passed the access check but does not exist is
                                    // reported as CommandError, not ignored.
                                    if (Directory.Exists(directory))
                                    {
                                        if (d.DataString == "1")
                                        {
                                            // The true argument makes the delete recursive, so a
                                            // directory that still holds files or subdirectories
                                            // is removed as well.
                                            Directory.Delete(directory, true);
                                        }
                                        else if (d.DataString == "0") // 0 is the option to only clear the directory contents
                                        {
                                            new DirectoryInfo(directory).Clear();
                                        }
                                    }
                                    else
                                    {
                                        status = cParser.eStatus.CommandError;
                                    }
                                }
                            }}
                        }
                    }
                }
            }.Run(messageUnit, ref status);

            return status;
        }

        /// <summary>
        /// Copies the files of a source directory into a target directory that is created if
        /// needed. The first handler resolves the source and stores it in srcDirectoryName, and the
        /// second handler uses it only while status is still None.
        /// </summary>
        [cCommandString("BASe:DIRectory:COPY")]
        public cParser.eStatus BASeDIRectoryCOPY(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            string srcDirectoryName = string.Empty;
            new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.String, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {
                                    string srcDirectory;
                                    ValidateDirectory(d.DataString, out srcDirectory);
                                    if (!IsInputDirectoryAccessible(srcDirectory))
                                    {
                                        status = cParser.eStatus.CommandError;
                                        return;
                                    }
                                    // Stores the resolved source path that the second handler
                                    // copies from; CheckDirectoryExists reports a missing source
                                    // through status.
                                    srcDirectoryName = CheckDirectoryExists(d.DataString, ref status);
                                }
                            }}
                        }
                    },
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.String, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {

                                    // Skips the whole copy once the source step has set an error,
                                    // so nothing is created for a rejected source.
                                    if (status == cParser.eStatus.None)
                                    {
                                        string newDirectory;
                                        ValidateDirectory(d.DataString, out newDirectory);
                                        if (!IsInputDirectoryAccessible(newDirectory))
                                        {
                                            status = cParser.eStatus.CommandError;
                                            return;
                                        }

                                        //Create new directory
                                        
                                        string newDirectoryName = CheckDirectoryAndCreate(d.DataString, ref status);
                                        
                                        // Directory.GetFiles without a search option lists only
                                        // top-level files, so subdirectories and their contents
                                        // are not copied.
                                        string[] files = Directory.GetFiles(srcDirectoryName); ;
                                        foreach (string s in files)
                                        {
                                            string fileName = Path.GetFileName(s);
                                            // File.Copy without the overwrite flag throws if the
                                            // target already holds a file of the same name.
                                            File.Copy(s, newDirectoryName + "\\" + fileName);
                                        }
                                    }



                                }
                            }}
                        }
                    }
                }
            }.Run(messageUnit, ref status);

            return status;
        }

        /// <summary>
        /// Forwards to the MMEMory directory-change handler, so both command strings share one
        /// implementation and one status result.
        /// </summary>
        [cCommandString("[:SENSe]:BASe:DIRectory:CHAnge")]
        public cParser.eStatus SENSeBASeDIRectoryCHAnge(cProgramMessageUnit messageUnit)
        {
            return MMEMoryDIRectoryCHAnge(messageUnit);
        }

        /// <summary>
        /// Returns a comma-separated reply made of a fix status text, the UTC time, latitude and
        /// longitude, and in one branch altitude as well. The optional parameter picks current or
        /// last-known data and defaults to CURRent. The import handler fills currStatus and
        /// gpsInfo, and the query delegate then formats them.
        /// </summary>
        [cCommandString(":FETCh:GPSData")]
        public cParser.eStatus BASeFETChGPSData(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            IGPSInfo gpsInfo = null;
            string currStatus = string.Empty;

            new QueryCommandWithOptionalParam
            {
                QueryDelegate = () =>
                {
                    // A parameter error is sent back as the name of the status value instead of
                    // position data.
                    if (status != cParser.eStatus.None)
                    {
                        return status.ToString().ToCharArray();
                    }

                    // gpsInfo stays null when the chosen data set was not valid; the reply is then
                    // only the fix status text, for example "No Fix".
                    if (gpsInfo == null)
                    {
                        return currStatus.ToCharArray();
                    }

                    var utcTime = gpsInfo.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");

                    // Degrees, minutes and seconds are passed to
                    // UnitConversion.ConvertDegreeToRadians, and the result is written with the
                    // default ToString.
                    var tempRadLat = UnitConversion.ConvertDegreeToRadians(gpsInfo.Latitude.Degrees,
                        gpsInfo.Latitude.Minutes, gpsInfo.Latitude.Seconds);
                    var tempStrLat = tempRadLat.ToString();
                    // Southern latitudes and, below, western longitudes get a leading minus sign,
                    // because the converted value carries no hemisphere.
                    tempStrLat = (gpsInfo.Latitude.RefDirection == 'S') ? "-" + tempStrLat : tempStrLat;

                    var tempRadLong = UnitConversion.ConvertDegreeToRadians(gpsInfo.Longitude.Degrees,
                        gpsInfo.Longitude.Minutes, gpsInfo.Longitude.Seconds);
                    var tempStrLong = tempRadLong.ToString();
                    tempStrLong = (gpsInfo.Longitude.RefDirection == 'W') ? "-" + tempStrLong : tempStrLong;

                    if (gpsInfo.FixAvailable != GPSEnums.FixType.None)
                    {
                        return (currStatus + "," + utcTime + "," + tempStrLat + "," + tempStrLong).ToCharArray();
                    }
                    return (currStatus + "," + utcTime + "," + tempStrLat + "," + tempStrLong + "," + gpsInfo.Altitude).ToCharArray();
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // The default lets a bare query behave as if CURRent had been sent.
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.Character, "CURRent"),
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.Character, new TypeHandler
                            {
                                ImportDelegate = d =>
                                    {
                                        // The validator gives back whether current data was asked
                                        // for, and it sets status for any other character value.
                                        var isCurrent = CommandValidator.CheckForGPSCurrentData(d, ref status);

                                        if (status != cParser.eStatus.None)
                                        {
                                            return;
                                        }
                                        // Refreshes the GPS view so that both CurrentInfo and
                                        // LastInfo reflect the receiver before they are read.
                                        ViewSystemControl.GPSView.GetGPSInfo();
                                        var currGpsInfo = ViewSystemControl.GPSView.CurrentInfo;
                                        // The status text always describes the current reading,
                                        // even when last-known data is asked for; receiver
                                        // connection is checked before validity.
                                        if(!currGpsInfo.IsConnected)
                                        {
                                            currStatus = "No H/W Found";
                                        }
                                        else if (!currGpsInfo.IsValid)
                                        {
                                            currStatus = "No Fix";
                                        }
                                        else
                                        {
                                            var fix = (currGpsInfo.FixAvailable == GPSEnums.FixType.None) ? "3D" : "2D";
                                            currStatus = "Good Fix (" + fix + ")";
                                        }
                                        // Position data is taken from CurrentInfo or LastInfo
                                        // depending on the parameter, and only a valid data set is
                                        // kept for the reply.
                                        var currentGpsInfo = isCurrent ? ViewSystemControl.GPSView.CurrentInfo : ViewSystemControl.GPSView.LastInfo;
                                        if (currentGpsInfo.IsValid)
                                        {
                                            gpsInfo = currentGpsInfo;
                                        }
                                                                            
                                    }
                            }}
                        }
                    }
                }
            }.Run(messageUnit, ref status);
            return status;
        }

        /// <summary>
        /// Asks the GPS view to reset its stored GPS information; the command takes no parameters
        /// and sends no reply.
        /// </summary>
        [cCommandString(":FETCh:GPSData:RESet")]
        public cParser.eStatus BASeFETChGPSDataRESet(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;


            new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () => ViewSystemControl.GPSView.ResetGPSInfo()
                }
            }.Run(messageUnit, ref status);

            return status;
        }

        /// <summary>
        /// Reports the current reading only: "NO FIX" when it is not valid, otherwise "GOOD FIX"
        /// followed by the UTC time, latitude and longitude.
        /// </summary>
        [cCommandString(":FETCh:GPS")]
        public cParser.eStatus BASeFETChGPS(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;


            new QueryCommand
            {
                QueryDelegate = () =>
                {
                    ViewSystemControl.GPSView.GetGPSInfo();
                    var gpsInfo = ViewSystemControl.GPSView.CurrentInfo;

                    // Without a valid fix the reply holds no time or coordinates at all.
                    if (!gpsInfo.IsValid)
                    {
                        return "NO FIX".ToCharArray();
                    }

                    var utcTime = gpsInfo.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");

                    var tempRadLat = UnitConversion.ConvertDegreeToRadians(gpsInfo.Latitude.Degrees,
                        gpsInfo.Latitude.Minutes, gpsInfo.Latitude.Seconds);
                    var tempStrLat = tempRadLat.ToString();
                    tempStrLat = (gpsInfo.Latitude.RefDirection == 'S') ? "-" + tempStrLat : tempStrLat;

                    var tempRadLong = UnitConversion.ConvertDegreeToRadians(gpsInfo.Longitude.Degrees,
                        gpsInfo.Longitude.Minutes, gpsInfo.Longitude.Seconds);
                    var tempStrLong = tempRadLong.ToString();
                    tempStrLong = (gpsInfo.Longitude.RefDirection == 'W') ? "-" + tempStrLong : tempStrLong;

                    return ("GOOD FIX" + "," + utcTime + "," + tempStrLat + "," + tempStrLong)
                        .ToCharArray();
                }
            }.Run(messageUnit, ref status);


            return status;
        }

        /// <summary>
        /// Reports the last stored position but takes its fix status from the current reading. A
        /// reply can therefore start with "NO FIX" and still carry the coordinates of the last
        /// valid fix.
        /// </summary>
        [cCommandString(":FETCh:GPS:LAST")]
        public cParser.eStatus BASeFETChGPSLAST(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;


            new QueryCommand
            {
                QueryDelegate = () =>
                {
                    ViewSystemControl.GPSView.GetGPSInfo();
                    var gpsInfo = ViewSystemControl.GPSView.LastInfo;
                    // The status text comes from CurrentInfo, while the coordinates below come
                    // from LastInfo.
                    var fixStatus = (ViewSystemControl.GPSView.CurrentInfo.IsValid)
                        ? "GOOD FIX"
                        : "NO FIX";

                    // With no valid last position only the status text is sent.
                    if (!gpsInfo.IsValid)
                    {
                        return fixStatus.ToCharArray();
                    }

                    var utcTime = gpsInfo.UTC.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy");

                    var tempRadLat = UnitConversion.ConvertDegreeToRadians(gpsInfo.Latitude.Degrees,
                        gpsInfo.Latitude.Minutes, gpsInfo.Latitude.Seconds);
                    var tempStrLat = tempRadLat.ToString();
                    tempStrLat = (gpsInfo.Latitude.RefDirection == 'S') ? "-" + tempStrLat : tempStrLat;

                    var tempRadLong = UnitConversion.ConvertDegreeToRadians(gpsInfo.Longitude.Degrees,
                        gpsInfo.Longitude.Minutes, gpsInfo.Longitude.Seconds);
                    var tempStrLong = tempRadLong.ToString();
                    tempStrLong = (gpsInfo.Longitude.RefDirection == 'W') ? "-" + tempStrLong : tempStrLong;

                    return (fixStatus + "," + utcTime + "," + tempStrLat + "," + tempStrLong)
                        .ToCharArray();
                }
            }.Run(messageUnit, ref status);


            return status;
        }

        /// <summary>
        /// Writes a block of data to a file, taking either two parameters (name, block) or four
        /// (name, byte count, offset, block). The two-parameter form replaces the whole file. The
        /// four-parameter form writes into the existing file at the offset and keeps the other
        /// bytes. The reply is "1" on success and "0" otherwise.
        /// </summary>
        [cCommandString(":BASe:FILe:PUT")]
        public cParser.eStatus BASeFILePUT(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            List<cProgramData> dataList = messageUnit.ProgramDataList;
            int retVal = 0;

            // Only the two- and four-parameter forms are accepted; any other count is rejected
            // before any parsing or file access.
            if ((dataList.Count != 4) && (dataList.Count != 2))
            {
                return cParser.eStatus.CommandError;
            }

            if (dataList.Count == 2)
            {
                if ((dataList[0].Type != cProgramData.eType.String) || (dataList[1].Type != cProgramData.eType.ArbitraryBlock))
                {
                    return cParser.eStatus.CommandError;
                }
            }

            if (dataList.Count == 4)
            {
                if ((dataList[0].Type != cProgramData.eType.String) || (dataList[1].Type != cProgramData.eType.DecimalNumeric) || (dataList[2].Type != cProgramData.eType.DecimalNumeric) || (dataList[3].Type != cProgramData.eType.ArbitraryBlock))
                {
                    return cParser.eStatus.CommandError;
                }
            }

            string fullFilename;

            // The directory part of the validated name, with a trailing backslash added, is what
            // the access check receives.
            ValidateFilename(dataList[0].DataString, out fullFilename);

            if (!IsInputDirectoryAccessible(Path.GetDirectoryName(fullFilename) + "\\"))
            {
                return cParser.eStatus.CommandError;
            }

            int specificByte = 0;
            int offset = 0;

            // For two parameters the byte count is the block length; for four it comes from the
            // command and is clamped to the block length later.
            ArraySegment<Char> dataBlock = new ArraySegment<char>();
            if (dataList.Count == 2)
            {
                dataBlock = dataList[1].DataBlock;
                specificByte = dataBlock.Count;
            }
            if(dataList.Count == 4)
            {
                // The numeric parameters are parsed as whole numbers with Convert.ToInt32.
                specificByte = Convert.ToInt32(dataList[1].DataString);
                offset = Convert.ToInt32(dataList[2].DataString);
                dataBlock = dataList[3].DataBlock;
            }

            char[] data = new char[dataBlock.Count];
            int i = 0;

            // Copies only the segment's own range out of the shared array, from Offset to Offset
            // plus Count, so data outside the block is not written.
            for (int x = dataBlock.Offset; x < (dataBlock.Offset + dataBlock.Count); x++)
            {
                data[i] = dataBlock.Array[x];
                i++;
            }

            try
            {
                // FileMode.Create truncates an existing file; OpenOrCreate keeps its contents, so
                // the four-parameter form can overwrite a region in place.
                using (FileStream fileStream = new FileStream(fullFilename, dataList.Count == 2 ? FileMode.Create : FileMode.OpenOrCreate))
                {
                    // A byte count larger than the block is cut down, so a count of 10 with a
                    // 4-character block writes 4 bytes.
                    specificByte = Math.Min(specificByte, data.Length);
                    // Code page 1252 turns each character into exactly one byte, so the character
                    // count equals the number of bytes written.
                    var array = Encoding.GetEncoding(1252).GetBytes(data, 0, specificByte);
                    // Writing starts at the given offset from the start of the file; for example
                    // offset 512 with 4 bytes replaces bytes 512 to 515.
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    fileStream.Write(array, 0, array.Length);
                    retVal = 1;
                }
            }
            catch (Exception)
            {
                // Any exception while opening or writing leaves retVal at 0 and reports
                // ExecutionError.
                status = cParser.eStatus.ExecutionError;
            }

            // The reply is sent even after a write failure, so the client receives "0" together
            // with the error status.
            cExecutionControl.QueryResponse((retVal.ToString().ToCharArray()));

            return status;
        }

        /// <summary>
        /// Reads a file and returns it as a definite-length block. It takes either one parameter
        /// (name) or three (name, start byte, byte count). Without a count, up to 524288 bytes are
        /// returned from the start of the file.
        /// </summary>
        [cCommandString(":BASe:FILe:GET")]
        public cParser.eStatus BASeFILeGET(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            List<cProgramData> dataList = messageUnit.ProgramDataList;

            if ((dataList.Count != 1) && (dataList.Count != 3))
            {
                return cParser.eStatus.CommandError;
            }

            if (dataList.Count == 1)
            {
                if (dataList[0].Type != cProgramData.eType.String)
                {
                    return cParser.eStatus.CommandError;
                }
            }

            if (dataList.Count == 3)
            {
                if ((dataList[0].Type != cProgramData.eType.String) || (dataList[1].Type != cProgramData.eType.DecimalNumeric) || (dataList[2].Type != cProgramData.eType.DecimalNumeric))
                {
                    return cParser.eStatus.CommandError;
                }
            }

            // Resolves the name and reports a missing or unusable file through status, which is
            // checked right after.
            string filePathName = CheckFileNameExists(dataList[0].DataString, ref status);

            if (status != cParser.eStatus.None)
            {
                return status;
            }

            int specificByte = 0; // Specific byte to start reading
            int numOfBytes = 524288; // Default number of bytes to read
            if (dataList.Count == 3)
            {
                specificByte = Convert.ToInt32(dataList[1].DataString);
                numOfBytes = Convert.ToInt32(dataList[2].DataString);

            }

            if (File.Exists(filePathName))
            {
                try
                {
                    // ToNormal is applied to the file before it is opened.
                    new FileInfo(filePathName).ToNormal();
                    using (FileStream fileStream = new FileStream(filePathName, FileMode.Open))
                    {
                        long fileSize = fileStream.Length;
                        
                        // The whole file is read into memory, and only the requested range is cut
                        // out of it afterwards.
                        byte[] bytes = new byte[fileSize];
                        int bytesRead = fileStream.Read(bytes, 0, Convert.ToInt32(fileSize));

                        if (bytesRead > 0)
                        {
                            // Keeps the start inside the file and the count inside what remains.
                            // For a 100-byte file, start 150 and count 10 become start 99 and
                            // count 1, so one byte is returned.
                            specificByte = Math.Min(specificByte, (int)fileSize - 1);
                            numOfBytes = Math.Min(numOfBytes, (int)fileSize - specificByte);

                            // Code page 1252 maps each byte to one character, so the response
                            // length in characters equals the byte count.
                            string response = Encoding.GetEncoding(1252).GetString(bytes, specificByte, numOfBytes);
                            int responseLen = response.Length;
                            int headerLen = responseLen.ToString().Length;

                            // Builds the header "#", then the number of digits of the length, then
                            // the length, then the data. A 1200-character response starts with
                            // "#41200".
                            char[] output = (string.Format("#{0}{1}{2}", headerLen.ToString(), responseLen.ToString(), response))
                                .ToCharArray();
                            cExecutionControl.QueryResponse(output);
                        }
                        else
                        {
                            // An empty file reads zero bytes and is reported as
                            // DeviceSpecificError, not as an empty block.
                            status = cParser.eStatus.DeviceSpecificError;
                        }
                    }
                }
                catch (Exception) // Device exception
                {
                    status = cParser.eStatus.DeviceSpecificError;
                }
            }
            else // File path doesn't exist
            {
                // A name that resolved without error but whose file no longer exists is reported
                // as CommandError.
                status = cParser.eStatus.CommandError;
            }



            return status;
        }

        /// <summary>
        /// Answers "2" when the named file exists and "0" when it does not. A name whose directory
        /// fails the access check gives CommandError and no existence test.
        /// </summary>
        [cCommandString(":BASe:FILe:EXIST")]
        public cParser.eStatus BASeFILeEXIST(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            bool fileExist = false;

            new QueryCommandWithParam
            {
                QueryDelegate = () => 
                {
                    // fileExist is set by the import handler before this delegate builds the
                    // reply.
                    switch (fileExist)
                    {
                        case true: 
                            return "2".ToCharArray();
                        default: 
                            return "0".ToCharArray();
                    }

                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {

                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.String, new TypeHandler
                            {
                                ImportDelegate = d =>
                                {
                                    string fullpath;
                                    ValidateFilename(d.DataString, out fullpath);
                                    // The directory part of the validated path, with a trailing
                                    // backslash added, is checked; the file itself does not need
                                    // to exist for this check.
                                    if (!IsInputDirectoryAccessible(Path.GetDirectoryName(fullpath) + "\\"))
                                    {
                                        status = cParser.eStatus.CommandError;
                                        return;
                                    }
                                    fileExist = File.Exists(fullpath);
                                }
                            }}
                        }
                    }
                }
            }.Run(messageUnit, ref status);

            return status;
        }
    }
}
