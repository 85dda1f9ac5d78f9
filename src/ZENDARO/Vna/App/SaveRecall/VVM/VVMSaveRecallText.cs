/*
 * Writes the current VVM measurement to a text file, comma-separated for CSV and tab-separated
 * otherwise. Save first has VnaSaveRecallTextHeader write the common instrument header. Only if
 * that succeeds does it add the VVM setting lines (WriteHeader) and then the reference and
 * measurement rows (WriteData). Every value is read when it is written, through the view
 * controller's current view, its active channel and that channel's active application. Output
 * therefore follows whatever is active at save time. The readout resolution decides how many
 * decimals each value gets.
 */
namespace ZENDARO.Vna.App.SaveRecall.VVM
{
    using ZENDARO.Common;
    using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
    using ZENDARO.SysServices.SaveRecall;
    using static ZENDARO.SysServices.SSEnum;
    using ZENDARO.Vna.View;
    using ZENDARO.Vna.View.VVM;
    using ZENDARO.VnaGui.View;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Save Recall Text for VVM measurements.
    /// </summary>
    internal class VVMSaveRecallText : IAppTextSaveRecall, IAppSaveRecall
    {
        /// <summary>
        /// Every property below starts from this controller's CurrentView, so nothing is cached
        /// between saves.
        /// </summary>
        private readonly ZENDARO.Core.View.IViewController _viewController;
        internal VVMSaveRecallText(ZENDARO.Core.View.IViewController viewController)
        {
            _viewController = viewController;
            // The setter is private and this constructor is the only assignment, so the handler
            // reports Text for its whole lifetime.
            FileType = FileType.Text;
        }

        public FileType FileType { get; private set; }

        internal ZENDARO.Core.View.IView ViewObject
        {
            get { return _viewController.CurrentView; }
        }

        internal IVVMView VVMView
        {
            // The "as" cast yields null when the active application is not a VVM view, and any
            // VVMView member access below would then throw NullReferenceException.
            get { return ApplicationView as IVVMView; }
        }

        internal ZENDARO.Core.View.IApplicationView ApplicationView
        {
            get
            {
                // This is an explicit cast, so a current view that is not an ISystemView throws
                // InvalidCastException here.
                var channels = ((ZENDARO.Core.View.ISystemView)ViewObject).ChannelCollection;
                var channel = channels.ActiveChannel;
                return channel.ApplicationCollection.ActiveApplication;
            }
        }

        internal ISystemControl SystemControl
        {
            get { return ((ZENDARO.Core.View.ISystemView)ViewObject).SystemControl as ISystemControl; }
        }

        /// <summary>
        /// Saves the VVM measurement header and data.
        /// </summary>
        /// <param name="filename">
        /// Name of file to be saved
        /// </param>
        /// <param name="file">
        /// Streamwriter to write to the file
        /// </param>
        /// <param name="fileType">
        /// Determines if to save the file as .csv or non-csv file
        /// </param>
        /// <returns>
        /// This is a bool function.
        /// True = data was succesfully saved
        /// False = data failed to save
        /// </returns>
        public bool Save(string filename, TextWriter file, TextType fileType)
        {
            // The data format is a three-field pattern, for example "{0},{1},{2}" for CSV, and it
            // goes into the common header only. The VVM rows below are built by concatenating the
            // delimiter directly.
            var delim = fileType == TextType.CSV ? "," : "\t";
            var dataFormat = fileType == TextType.CSV ? "{0},{1},{2}" : "{0}\t{1}\t{2}";
            var headerInfo = new TextHeaderInfo
            {
                Format = dataFormat,
                TabChar = delim,
                ApplicationType = VVMView.ApplicationType
            };
            var ret = VnaSaveRecallTextHeader.WriteHeader(
                file, filename, SystemControl.SystemLog, VVMView.RFCal, VVMView.Sweep, VVMView.Frequency, headerInfo);
            // The VVM lines are appended only after the common header succeeds. The returned value
            // reflects the header writer alone, not these two writes.
            if (ret)
            {
                WriteHeader(file, delim);
                WriteData(file, delim);
            }

            return ret;
        }

        /// <summary>
        /// Writes the measurement header.
        /// </summary>
        /// <param name="file">
        /// Streamwriter to write to the file
        /// </param>
        /// <param name="delim">Delimiter character</param>
        private void WriteHeader(TextWriter file, string delim)
        {
            var sb = new StringBuilder();
            
            // Each setting line has the form "! KEY:" + delimiter + value, for example "!
            // MEASUREMENT TYPE:,<type>" in CSV.
            sb.AppendLine("! MEASUREMENT TYPE:" + delim + GetMeasurementType());
            sb.AppendLine("! MEASUREMENT FORMAT:" + delim + GetMeasurementFormat());
            sb.AppendLine("! DISPLAY RESOLUTION:" + delim + VVMView.Amplitude.ReadoutResolution);

            if (VVMView.Measurement.IsTableViewOn)
            {
                sb.AppendLine("! DISPLAY FORMAT:" + delim + "TABLE");
                var active = VVMView.Measurement.ActiveMeasurementNumber;
                // Measurement number 0 means no stored measurement is active, so the line shows
                // "--" instead of a number.
                if (active == 0)
                    sb.AppendLine("! ACTIVE MEASUREMENT:" + delim + "--");
                else
                    sb.AppendLine("! ACTIVE MEASUREMENT:" + delim + active);
            }
            else
            {
                // Single view always reports measurement 1, matching the single data row that
                // WriteData writes in that mode.
                sb.AppendLine("! DISPLAY FORMAT:" + delim + "SINGLE");
                sb.AppendLine("! ACTIVE MEASUREMENT:" + delim + "1");
            }

            // WriteLine writes the builder's text, which already ends in a newline, and then adds
            // another newline. This leaves a blank line before the data block.
            file.WriteLine(sb);
        }

        /// <summary>
        /// Gets the measurement type.
        /// </summary>
        /// <returns>Measured data readout for saving to file</returns>
        private string GetMeasurementType()
        {
            var measurement = VVMView.Measurement;
            var format = measurement.MeasurementType;
            string str;

            switch (format)
            {
                // Transmission and S12 get a port-ratio suffix stating the direction. Every other
                // type is written with just its mapped name.
                case GuiEnum.VVMMeasurementType.Transmission:
                    str = GuiEnum.VVMMeasurementTypeViewToString[format] + " (Port 1/Port 2)";
                    break;
                case GuiEnum.VVMMeasurementType.S12:
                    str = GuiEnum.VVMMeasurementTypeViewToString[format] + " (Port 2/Port 1)";
                    break;
                default:
                    str = GuiEnum.VVMMeasurementTypeViewToString[format];
                    break;
            }
            
            return str;
        }
        /// <summary>
        /// Writes the measurement data.
        /// </summary>
        /// <param name="file">
        /// Streamwriter to write to the file
        /// </param>
        /// <param name="delim">Delimiter character</param>
        private void WriteData(TextWriter file, string delim)
        {
            var sb = new StringBuilder();
            // The reference row uses FormatReadout, which keeps a space and the unit after the
            // number. The measurement rows below drop the unit and carry it in the column headings
            // instead.
            var real = VVMView.Measurement.ReferenceData.Absolute.Real;
            var imag = VVMView.Measurement.ReferenceData.Absolute.Imag;
            var refReadoutReal = real.HasValue ? FormatReadout(real, VVMView.Amplitude.ReadoutResolution) : "--";
            var refReadoutImag = imag.HasValue ? FormatReadout(imag, VVMView.Amplitude.ReadoutResolution) : "--";
            sb.AppendLine("REFERENCE:" + delim + refReadoutReal + delim + refReadoutImag);

            real = VVMView.Measurement.FinalData.Absolute.Real;
            imag = VVMView.Measurement.FinalData.Absolute.Imag;
            // The unit headings for both ABS and REL columns come from the live FinalData absolute
            // parameters. With a terminator of "dB", the row reads
            // "MEASUREMENT,ABS.dB,ABS.dB,REL.dB,REL.dB" in CSV, and with no unit just "ABS" and
            // "REL".
            sb.AppendLine("MEASUREMENT" 
                + delim + "ABS" 
                + GetUnitHeader(real.TerminatorString)
                + delim + "ABS" 
                + GetUnitHeader(imag.TerminatorString)
                + delim + "REL" 
                + GetUnitHeader(real.TerminatorString)
                + delim + "REL" 
                + GetUnitHeader(imag.TerminatorString));

            // These readouts are used only in single view. The table loop recomputes them for
            // every row.
            var readoutReal = real.HasValue ? FormatReadoutNoTermination(real, VVMView.Amplitude.ReadoutResolution) : "--";
            var readoutImag = imag.HasValue ? FormatReadoutNoTermination(imag, VVMView.Amplitude.ReadoutResolution) : "--";
            if (VVMView.Measurement.IsTableViewOn)
            {
                var count = 0;
                // Rows are numbered from 1 in the order the stored measurements enumerate. The row
                // whose number equals ActiveMeasurementNumber shows the live FinalData instead of
                // its stored copy. Each row holds number, ABS real, ABS imag, REL real, REL imag.
                foreach (var d in VVMView.Measurement.StoredMeasurements)
                {
                    count++;
                    IParam<float> realRel;
                    IParam<float> imagRel;
                    if (count == VVMView.Measurement.ActiveMeasurementNumber)
                    {
                        real = VVMView.Measurement.FinalData.Absolute.Real;
                        imag = VVMView.Measurement.FinalData.Absolute.Imag;
                        realRel = VVMView.Measurement.FinalData.Relative.Real;
                        imagRel = VVMView.Measurement.FinalData.Relative.Imag;
                    }
                    else
                    {
                        real = d.Absolute.Real;
                        imag = d.Absolute.Imag;
                        realRel = d.Relative.Real;
                        imagRel = d.Relative.Imag;
                    }

                    sb.Append(count + delim);

                    readoutReal = real.HasValue ? FormatReadoutNoTermination(real, VVMView.Amplitude.ReadoutResolution) : "--";
                    readoutImag = imag.HasValue ? FormatReadoutNoTermination(imag, VVMView.Amplitude.ReadoutResolution) : "--";
                    sb.Append(readoutReal + delim + readoutImag + delim);
                    readoutReal = realRel.HasValue ? FormatReadoutNoTermination(realRel, VVMView.Amplitude.ReadoutResolution) : "--";
                    readoutImag = imagRel.HasValue ? FormatReadoutNoTermination(imagRel, VVMView.Amplitude.ReadoutResolution) : "--";
                    sb.AppendLine(readoutReal + delim + readoutImag);
                }
            }
            else
            {
                sb.Append("1" + delim);
                // Uncorrected data is written into the REL columns with "--" in the ABS columns,
                // for example "1,--,--,12.30,-3.40" in CSV.
                if (VVMView.Measurement.FinalDataType == GuiEnum.DataType.UNCORRECTED)
                {
                    sb.Append("--" + delim + "--" + delim);
                    sb.AppendLine(readoutReal + delim + readoutImag);
                }
                else
                {
                    // Otherwise the live absolute readouts fill the ABS columns and the REL
                    // columns show "--".
                    sb.AppendLine(readoutReal + delim + readoutImag + delim + "--" + delim + "--");
                }
            }

            file.WriteLine(sb);
        }

        /// <summary>
        /// Determines if a separator is needed before the unit string. 
        /// For example, a unit of dB gives ".dB".
        /// </summary>
        /// <param name="terminator">The unit string</param>
        /// <returns>Returns "" or "." followed by the unit, based on whether a unit is present</returns>
        private string GetUnitHeader(string terminator)
        {
            var ret = "";
            // A null or empty unit, or one that is a single space, yields no suffix. "dB" yields
            // ".dB".
            if (!string.IsNullOrEmpty(terminator) && !terminator.Equals(" "))
            {
                ret = "." + terminator;
            }

            return ret;
        }

        /// <summary>
        /// Format the readout to display at either 0.00 or 0.0
        /// </summary>
        /// <param name="data">Data to format.</param>
        /// <param name="numOfdecimal">Number of decimals</param>
        /// <returns>Formatted data readout</returns>
        private string FormatReadout(IParam<float> data, int numOfdecimal)
        {
            // Only a resolution of exactly 1 gives one decimal; any other value, including 0 or 3,
            // gives two. For example, 12.3 with unit "dB" becomes "12.3 dB" at resolution 1 and
            // "12.30 dB" otherwise.
            if (numOfdecimal == 1)
            {
                var trunc = (float)data.Value;
                return trunc.ToString("0.0") + " " + data.TerminatorString;
            }
            else
            {
                return data.Value.ToString("0.00") + " " + data.TerminatorString;
            }
        }

        /// <summary>
        /// Format the readout to display at either 0.00 or 0.0 without the delimiting unit strings
        /// </summary>
        /// <param name="data">Data to format.</param>
        /// <param name="numOfdecimal">Number of decimals</param>
        /// <returns>Formatted data readout</returns>
        private string FormatReadoutNoTermination(IParam<float> data, int numOfdecimal)
        {
            // This applies the same one-or-two-decimal rule as FormatReadout but returns only the
            // number, for example "12.30".
            if (numOfdecimal == 1)
            {
                var trunc = (float)data.Value;
                return trunc.ToString("0.0");
            }
            else
            {
                return data.Value.ToString("0.00");
            }
        }

        private string GetMeasurementFormat()
        {
            var format = VVMView.Measurement.MeasurementFormat;
            string str;

            // VSWR also records the reference impedance it is based on, followed by the omega
            // symbol. An impedance of 75 appends " (75Ω)".
            if (format == GuiEnum.MeasurementFormat.VSWR)
            {
                str = GuiEnum.VVMMeasurementFormatsViewToString[format] + " (" + VVMView.Amplitude.RefImpedance + Symbol.GreekOmega + ")";
            }
            else
            {
                str = GuiEnum.VVMMeasurementFormatsViewToString[format];
            }

            return str;
        }

    }
}
