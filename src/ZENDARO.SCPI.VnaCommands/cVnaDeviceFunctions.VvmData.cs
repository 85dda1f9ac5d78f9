/*
 * Implements SCPI commands for the VVM view: queries that return reference, final or stored
 * measurement data and its type, plus set/query commands for readout resolution, reference
 * impedance, display format, and storing or clearing measurement slots. Each handler builds a
 * command object from delegates and hands the incoming message unit to its Run method along with a
 * local status passed by ref. The import delegates capture that same status variable and write
 * errors into it, so Run and the delegates see one shared result. Measurement values become reply
 * text through FormatData, which picks the raw, relative or absolute data set and joins real and
 * imaginary parts with a comma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using PostSharp.Aspects;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Reference data is always formatted as absolute values, whatever the view's current final
        /// data type is.
        /// </summary>
        [cCommandString(":FETCh:VVM:REFerence:DATA", "VVM")]
        public cParser.eStatus FETChVVMREFerenceDATA(cProgramMessageUnit messageUnit)
        {
            // The status starts at the enum's default value and goes to Run by ref, so Run can
            // report parse or execution problems back to the caller.
            cParser.eStatus e = new cParser.eStatus();

            QueryCommand qCommand = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // When no signal is detected, FormatData returns an empty string, so the reply
                    // is empty text rather than an error.
                    string ret = FormatData(VVMView.Measurement.ReferenceData, VVMDataType.FinalAbsolute);

                    return ret.ToCharArray();
                }
            };

            return qCommand.Run(messageUnit, ref e);
        }

        [cCommandString(":FETCh:VVM:DATA:TYPe", "VVM")]
        public cParser.eStatus FETChVVMDATATYPe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            QueryCommand qCommand = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // Only Relative and Absolute map to keywords. Any other data type makes the
                    // reply the text of the ExecutionError name, while the status variable itself
                    // is left unchanged.
                    if (VVMView.Measurement.FinalDataType == GuiEnum.DataType.Relative)
                        return "REL".ToCharArray();
                    else if (VVMView.Measurement.FinalDataType == GuiEnum.DataType.Absolute)
                        return "ABS".ToCharArray();
                    else
                        return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                }
            };

            return qCommand.Run(messageUnit, ref e);
        }

        [cCommandString(":FETCh:VVM:DATA", "VVM")]
        public cParser.eStatus FETChVVMDATA(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            QueryCommand qCommand = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // Relative selects the relative data set and every other type falls back to
                    // absolute, so this query has no error branch, unlike the type query above.
                    VVMDataType dataType = (VVMView.Measurement.FinalDataType == GuiEnum.DataType.Relative) ? VVMDataType.FinalRelative : VVMDataType.FinalAbsolute;
                    string ret = FormatData(VVMView.Measurement.FinalData, dataType);
                    return ret.ToCharArray();
                }
            };

            return qCommand.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Uses the same data-set selection as FormatData, but appends each component's
        /// TerminatorString directly after its value. If the real part is present with a
        /// terminator, the output is the value followed immediately by that terminator, with no
        /// separator between them.
        /// </summary>
        private string FormatDataWithUnit(IMeasurementData measData, VVMDataType dataType)
        {
            // Without a detected signal, none of the data sets are read and the result is empty.
            if (measData.SignalDetected == false)
                return string.Empty;

            string dataOut = string.Empty;
            IData<float> data;

            switch (dataType)
            {
                // Raw and any enum value not listed below fall through to the raw data set.
                case VVMDataType.Raw:
                default:
                    data = measData.Raw;
                    break;
                case VVMDataType.FinalRelative:
                    data = measData.Relative;
                    break;
                case VVMDataType.FinalAbsolute:
                    data = measData.Absolute;
                    break;
            }

            // Both components are optional. If only the imaginary part has a value, the output
            // begins with a comma.
            if (data.Real.HasValue)
                dataOut += data.Real.Value + data.Real.TerminatorString;

            if (data.Imag.HasValue)
                dataOut += "," + data.Imag.Value + data.Imag.TerminatorString;

            return dataOut;
        }

        /// <summary>
        /// Builds reply text from one data set as "real,imag" with no units. For example, real 0.5
        /// and imaginary -1.25 give "0.5,-1.25", and a real part alone gives "0.5". Float
        /// concatenation uses float.ToString under the current culture, so that culture's decimal
        /// separator appears in the text.
        /// </summary>
        private string FormatData(IMeasurementData measData, VVMDataType dataType)
        {
            if(measData.SignalDetected == false)
                return string.Empty;

            string dataOut = string.Empty;
            IData<float> data;

            switch (dataType)
            {
                // Raw and any unlisted enum value share the default branch, so unknown types read
                // raw data instead of failing.
                case VVMDataType.Raw:
                default:
                    data = measData.Raw;
                    break;
                case VVMDataType.FinalRelative:
                    data = measData.Relative;
                    break;
                case VVMDataType.FinalAbsolute:
                    data = measData.Absolute;
                    break;
            }

            if (data.Real.HasValue)
                dataOut += data.Real.Value;

            // When the real part is absent, this still prefixes a comma, giving for example ",2"
            // for an imaginary value of 2 alone.
            if (data.Imag.HasValue)
                dataOut += "," + data.Imag.Value;

            return dataOut;
        }

        /// <summary>
        /// Setting accepts a decimal number and stores it only when it is 1 or 2. The query form
        /// returns the stored resolution as integer text.
        /// </summary>
        [cCommandString("[:SENSe]:VVM:DISPlay:RESolution", "VVM")]
        public cParser.eStatus SENSeVVMDISPlayRESolution(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            CommandWithParam cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.DecimalNumeric, new TypeHandler(){ImportDelegate = d =>
                                            {
                                                // ToInt reports conversion failures through the
                                                // shared status, so that status must be checked
                                                // before param is used.
                                                int param = CommandHelper.ToInt(d.DataString, ref e);

                                                if(e!= cParser.eStatus.None)
                                                    return;

                                                // Any other value, for example 3, sets
                                                // ExecutionError and leaves the current resolution
                                                // unchanged.
                                                if(param == 1 || param == 2)
                                                    VVMView.Amplitude.ReadoutResolution = param;
                                                else
                                                    e = cParser.eStatus.ExecutionError;                                               
                                            }
                                        }
                                    }
                                },
                        }
                    },

                QueryHandler = new QueryCommand()
                                {
                                    QueryDelegate = () =>
                                        {
                                            string ret = VVMView.Amplitude.ReadoutResolution.ToString();
                                            return ret.ToCharArray();
                                        }
                                }
            };

            return cmd.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Sets or queries the reference impedance, which accepts only the integers 50 and 75.
        /// </summary>
        [cCommandString("[:SENSe]:VVM:IMPedance", "VVM")]
        public cParser.eStatus SENSeVVMIMPedance(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            CommandWithParam cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.DecimalNumeric, new TypeHandler(){ImportDelegate = d =>
                                            {
                                                // A non-integer string fails here through the shared
                                                // status, and the range check below is then skipped.
                                                int param = CommandHelper.ToInt(d.DataString, ref e);

                                                if(e!= cParser.eStatus.None)
                                                    return;

                                                // A value such as 60 is rejected with
                                                // ExecutionError, and RefImpedance keeps its
                                                // previous value.
                                                if(param == 50 || param == 75)
                                                    VVMView.Amplitude.RefImpedance = param;
                                                else
                                                    e = cParser.eStatus.ExecutionError;                                               
                                            }
                                        }
                                    }
                                },
                        }                        
                    },

                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The query reply is the current impedance rendered with int.ToString,
                            // for example "50".
                            string ret = VVMView.Amplitude.RefImpedance.ToString();
                            return ret.ToCharArray();
                        }
                }
            };

            return cmd.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Switches the VVM display between single-value CW view and table view using character
        /// keywords, and reports the current mode when queried.
        /// </summary>
        [cCommandString("[:SENSe]:VVM:DISPlay:FORMat", "VVM")]
        public cParser.eStatus SENSeVVMDISPlayFORMat(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            CommandWithParam cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.Character, new TypeHandler(){ImportDelegate = d =>
                                            {                                                
                                                // Matching is case-insensitive because of ToUpper,
                                                // so "table", "TABL" and "Tabl" all turn table view
                                                // on. Any other keyword sets ExecutionError without
                                                // changing the view.
                                                switch(d.DataString.ToUpper())
                                                {
                                                    case "CW":
                                                        VVMView.Measurement.IsTableViewOn = false;
                                                        break;

                                                    case "TABLE":
                                                    case "TABL":
                                                        VVMView.Measurement.IsTableViewOn = true;
                                                        break;

                                                    default :
                                                        e = cParser.eStatus.ExecutionError;        
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                },
                        }
                    },

                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {                            
                            // The query always reports the short form "TABL", even if table view
                            // was set with the long keyword.
                            if(VVMView.Measurement.IsTableViewOn == true)
                                return "TABL".ToCharArray();
                            else
                                return "CW".ToCharArray();
                        }
                }
            };

            return cmd.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Stores the current measurement into a 1-based slot. There is no query handler, so only
        /// the set form is built here.
        /// </summary>
        [cCommandString("[:SENSe]:VVM:DATA:MEMorize", "VVM")]
        public cParser.eStatus SENSeVVMDATAMEMorize(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            CommandWithParam cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.DecimalNumeric, new TypeHandler(){ImportDelegate = d =>
                                            {
                                                int param = CommandHelper.ToInt(d.DataString, ref e);

                                                if(e != cParser.eStatus.None)
                                                    return;
                                                
                                                // Slots run from 1 to the number of stored
                                                // measurements. With 4 slots, 0 and 5 are rejected
                                                // and 4 is accepted.
                                                if(param <= 0 || param > VVMView.Measurement.StoredMeasurements.Count)
                                                {
                                                    e = cParser.eStatus.ExecutionError;                                               
                                                    return;
                                                }

                                                // The 1-based number is passed through unchanged, so
                                                // StoreMeasurement receives the same numbering the
                                                // client used.
                                                VVMView.Measurement.StoreMeasurement(param);
                                            }
                                        }
                                    }
                                },
                        }                        
                    }
            };

            return cmd.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Clears one stored measurement slot, using the same 1-based range rule as the memorize
        /// command.
        /// </summary>
        [cCommandString("[:SENSe]:VVM:DATA:CLEar", "VVM")]
        public cParser.eStatus SENSeVVMDATACLEar(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            CommandWithParam cmd = new CommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.DecimalNumeric, new TypeHandler(){ImportDelegate = d =>
                                            {
                                                int param = CommandHelper.ToInt(d.DataString, ref e);

                                                if(e != cParser.eStatus.None)
                                                    return;

                                                // The list's Count sets the upper bound, so this
                                                // command cannot grow or shrink the number of slots.
                                                if(param <= 0 || param > VVMView.Measurement.StoredMeasurements.Count)
                                                {
                                                    e = cParser.eStatus.ExecutionError;                                               
                                                    return;
                                                }

                                                // The slot number is passed as given, still 1-based.
                                                VVMView.Measurement.ClearMeasurement(param);
                                            }
                                        }
                                    }
                                },
                        }                        
                    }
            };

            return cmd.Run(messageUnit, ref e);
        }

        /// <summary>
        /// Returns a stored measurement's data. The numeric header suffix picks the slot, and a
        /// character parameter picks absolute or relative values.
        /// </summary>
        [cCommandString(":FETCh:VVM:MEASurement#", "VVM")]
        public cParser.eStatus FETChVVMMEASurementNum(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus e = new cParser.eStatus();

            // Without a suffix the slot is 1. With the header ":FETCh:VVM:MEASurement3" the slot
            // is 3.
            int location = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            // Starts as absolute, and keeps that value unless the import delegate selects
            // relative.
            VVMDataType targetDataType = VVMDataType.FinalAbsolute;

            QueryCommandWithParam cmd = new QueryCommandWithParam
            {
                ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler()
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                                {
                                    {
                                        cProgramData.eType.Character, new TypeHandler(){ImportDelegate = d =>
                                            {         
                                                // The slot range is checked before the keyword is
                                                // read, so an out-of-range suffix reports
                                                // ExecutionError even when the keyword is valid.
                                                if(location < 1 || location > VVMView.Measurement.StoredMeasurements.Count)
                                                {
                                                   e = cParser.eStatus.ExecutionError;
                                                   return;
                                                }
                                                
                                                // Keywords are compared after ToUpper, so "abs",
                                                // "Absolute", "rel" and "RELATIVE" are all accepted.
                                                // Any other keyword sets ExecutionError.
                                                switch(d.DataString.ToUpper())
                                                {
                                                    case "ABS":
                                                    case "ABSOLUTE":
                                                        targetDataType = VVMDataType.FinalAbsolute;
                                                        break;

                                                    case "REL":
                                                    case "RELATIVE":
                                                        targetDataType = VVMDataType.FinalRelative;
                                                        break;

                                                    default :
                                                        e = cParser.eStatus.ExecutionError;        
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                },
                        }
                    },

                QueryDelegate = () =>
                {
                    // When the import step recorded an error, the reply is that status's enum name
                    // instead of measurement data.
                    if (e != cParser.eStatus.None)
                        return e.ToString().ToCharArray();
                    else
                    {
                        // The 1-based slot number becomes a list index by subtracting one, so slot
                        // 3 reads element 2.
                        string ret = FormatData(VVMView.Measurement.StoredMeasurements[location - 1], targetDataType);
                        return ret.ToCharArray();
                    }
                }
            };

            return cmd.Run(messageUnit, ref e);
        }
    }
}
