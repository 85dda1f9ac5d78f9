/*
 * Writes the measurement of the active application view as a delimited text file, comma-separated
 * for CSV and tab-separated otherwise. Save writes the header through VnaSaveRecallTextHeader and,
 * if that succeeds, runs three more steps on the same writer. First it turns the displayed traces
 * into TraceInfo entries in _traceInfoList. It then writes the per-trace parameter rows and the
 * marker rows, then a column header and one row per sweep point. Every writer reads the shared
 * _traceInfoList, so UpdateTraceInfoList must run first, and the list is cleared again when Save
 * ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZENDARO.Configurable;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Common.Terminator;

using ZENDARO.VnaApp.CMath;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;


namespace ZENDARO.Vna.App.SaveRecall
{
    /// <summary>
    /// IAppSaveRecall interface implementation
    ///
    /// This class implements the IAppSaveRecall interface to provide
    /// save and recall capabilities needed for a particular application
    /// 
    /// Note: Constructors of classes provided by this assembly should be 
    /// internal to this assembly only as all instances are obtained by the 
    /// Host App using the ApplicationClassFactory 
    /// (this is done to create the top level classes in order to 
    /// support multiple applications, support Dependency Injection and
    /// minimize coupling to other products.)
    /// 
    /// </summary>
    public class VnaSaveRecallText : IAppTextSaveRecall, IAppSaveRecall
    {
        #region Member Variables

        /// <summary>
        /// Supplies the current view; each property below reads CurrentView again on every access,
        /// so the values follow whatever view is current at call time.
        /// </summary>
        private readonly IViewController _viewController;
        /// <summary>
        /// Filled at the start of each successful Save by UpdateTraceInfoList and read by every
        /// Write method; its order sets the column order of every row.
        /// </summary>
        private List<TraceInfo> _traceInfoList; // used for file writing

        #endregion Member Variables


        #region Constructors
        /// <summary>
        /// The file type is fixed to Text here and never changes, because its setter is private and
        /// nothing else in the class sets it.
        /// </summary>
        internal VnaSaveRecallText(IViewController viewController)
        {
            _viewController = viewController;
            FileType = FileType.Text;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Return the type of file used for saving and recalling data
        /// </summary>
        public FileType FileType { get; private set; }


        /// <summary>
        /// The as-cast yields null when the active application is not an IVnaView, and Save
        /// dereferences the result without a check.
        /// </summary>
        internal IVnaView VnaView
        {
            get { return ApplicationView as IVnaView; }
        }

        internal IView ViewObject
        { 
            get { return _viewController.CurrentView; } }


        /// <summary>
        /// Walks current view, then its channel collection, then the active channel, then that
        /// channel's active application; a cast failure on ISystemView throws.
        /// </summary>
        internal IApplicationView ApplicationView
        {
            get
            {
                var channelCollection = ((ISystemView)ViewObject).ChannelCollection;
                var channel = channelCollection.ActiveChannel;
                return channel.ApplicationCollection.ActiveApplication;
            }
        }

        internal ISystemControl SystemControl
        {
            get { return ((ISystemView)ViewObject).SystemControl as ISystemControl; }
        }

        #endregion Properties


        #region IAppSaveRecall Implementation

        /// <summary>
        /// (IAppSaveRecall) Save data to text file
        /// </summary>
        /// <param name="filename">The filename encoded file (optional)</param>
        /// <param name="file">The file</param>
        /// <param name="fileType">The file type</param>
        /// <returns>True if file successful saved</returns>
        public bool Save(string filename, TextWriter file, TextType fileType)
        {
            // The one-character delimiter matters later: every row builder trims its trailing
            // delimiter with Length -= 1, which removes exactly one character.
            string delim;
            string format;
            if (fileType == TextType.CSV)
            {
                delim = ",";
                format = "{0},{1},{2}";
            }
            else
            {
                delim = "\t";
                format = "{0}\t{1}\t{2}";
            }

            // Format and TabChar are handed to the header writer so header rows use the same
            // separator as the data rows.
            var headerInfo = new TextHeaderInfo
                                 {
                                     Format = format,
			                         TabChar = delim,
                                     ApplicationType = VnaView.ApplicationType
                                 };
			// The header is written first, from the system log, calibration, sweep and frequency
			// state; its boolean result decides whether any trace sections follow.
			var result = VnaSaveRecallTextHeader.WriteHeader(file, filename, SystemControl.SystemLog, VnaView.RFCal, VnaView.Sweep, VnaView.Frequency, headerInfo);

            // On a false result nothing more is written, but whatever the header writer already
            // put into the file stays there.
            if (result)
            {
                UpdateTraceInfoList(VnaView);
                WriteTraceParameters(file, delim);
                WriteMarker(file, VnaView, delim);
                WriteData(file, VnaView, delim);
            }

            // The list is cleared whatever the result, so it does not carry stale entries between
            // saves.
            if (_traceInfoList != null) _traceInfoList.Clear();
            return result;
        }

        #endregion

        #region Private Methods For Save

        /// <summary>
        /// Rows come out in a fixed order: trace IDs, graph type, x domain, then S-parameter and
        /// smoothing when allowed, then windowing.
        /// </summary>
        private void WriteTraceParameters(TextWriter file, string delim)
        {
            WriteParameterHeader(file, delim); // Trace Specific Parameters:	TRACE1	TRACE2	TRACE3	TRACE4
            WriteGraphType(file, delim);
            WriteGraphDomain(file, delim);

            // On ZVA24 the S-PARAMETER and SMOOTH/APERTURE rows are left out; the windowing row is
            // written on every instrument.
            if(SystemConfigurable.InstrumentName != InstrumentEnum.ZVA24)
            {
                WriteSParameters(file, delim);
                WriteSmoothingAperture(file, delim);
            }
            WriteWindowing(file, delim); // OPTIONAL
        }

        /// <summary>
        /// Adds one or two entries per trace depending on its shown mode. For example, TraceNumber
        /// 1 in TraceAndMemory mode adds "TR2" and then "M2", both keeping TraceNumber 1 so writers
        /// can select the same trace back. A mode other than the three cases adds nothing.
        /// </summary>
        private void UpdateTraceInfo(ITrace trace, IDistance distanceView)
        {
            int traceNo = (int)trace.TraceNumber + 1;
            switch (trace.ViewTraceMode)
            {
                // The memory entry takes its S-parameter and graph type from the memory buffer,
                // while the name and units still come from the live trace.
                case GuiEnum.TracesShown.MemoryOnly: 
                    {
                        var memTraceId = String.Format("M{0}", traceNo);
                        var traceInfo = new TraceInfo(memTraceId, (int)trace.TraceNumber)
                                            {
                                                IsMemory = true,
                                                IsVisible = true,
                                                GraphTypeName = GetGraphTypeName(trace).ToUpper(),
                                                XUnit = GetSweepDomain(trace),
                                                SParameter = trace.MemoryBuffer.ResponseType.ToString(),
                                                SmoothingAperture = GetSmoothingAperture(trace),
                                                Windowing = GetWindowing(distanceView),
                                                GraphType = trace.MemoryBuffer.GraphType,
                                                IsMarkerValid = true,
                                                YUnit = GetYUnits(trace),
                                            };
                        _traceInfoList.Add(traceInfo);
                        break;
                    }
                case GuiEnum.TracesShown.TraceAndMemory:
                    {
                        var traceDataTraceId = String.Format("TR{0}", traceNo);
                        var memTraceId = String.Format("M{0}", traceNo);

                        var tracedataTraceInfo = new TraceInfo(traceDataTraceId, (int)trace.TraceNumber)
                                                     {
                                                         IsVisible = true,
                                                         GraphTypeName = GetGraphTypeName(trace).ToUpper(),
                                                         XUnit = GetSweepDomain(trace),
                                                         SParameter = trace.ResponseType.ToString(),
                                                         SmoothingAperture = GetSmoothingAperture(trace),
                                                         Windowing = GetWindowing(distanceView),
                                                         GraphType = trace.GraphType,
                                                         IsMarkerValid = true,
                                                         YUnit = GetYUnits(trace),
                                                     };
                        // Only the memory half of this pair has IsMarkerValid false, so its marker
                        // cells are written as "--".
                        var memTraceInfo = new TraceInfo(memTraceId, (int)trace.TraceNumber)
                                               {
                                                   IsMemory = true,
                                                   IsVisible = true,
                                                   GraphTypeName = GetGraphTypeName(trace).ToUpper(),
                                                   XUnit = GetSweepDomain(trace),
                                                   SParameter = trace.MemoryBuffer.ResponseType.ToString(),
                                                   SmoothingAperture = GetSmoothingAperture(trace),
                                                   Windowing = GetWindowing(distanceView),
                                                   GraphType = trace.MemoryBuffer.GraphType,
                                                   IsMarkerValid = false,
                                                   YUnit = GetYUnits(trace),
                                               };
                        _traceInfoList.Add(tracedataTraceInfo);
                        _traceInfoList.Add(memTraceInfo);
                        break;
                    }
                case GuiEnum.TracesShown.TraceOnly: 
                    {
                        var traceDataTraceId = String.Format("TR{0}", traceNo);
                        var traceInfo = new TraceInfo(traceDataTraceId, (int)trace.TraceNumber)
                                            {
                                                IsVisible = true,
                                                GraphTypeName = GetGraphTypeName(trace).ToUpper(),
                                                XUnit = GetSweepDomain(trace),
                                                SParameter = trace.ResponseType.ToString(),
                                                SmoothingAperture = GetSmoothingAperture(trace),
                                                Windowing = GetWindowing(distanceView),
                                                GraphType = trace.GraphType,
                                                IsMarkerValid = true,
                                                YUnit = GetYUnits(trace),
                                            };
                        _traceInfoList.Add(traceInfo);
                        break;
                    }

            }
        }

        /// <summary>
        /// Reuses or creates the list, then selects traces 0 to n-1 for a displayed count n from 1
        /// to 4. The result holds at most eight entries, two per trace.
        /// </summary>
        private void UpdateTraceInfoList(IVnaView vnaView)
        {
            if (_traceInfoList != null)
                _traceInfoList.Clear();
            else
                _traceInfoList = new List<TraceInfo>();

            var numOfDisplayTraces = vnaView.LiveTraces.NumOfDisplayTraces;
	        var distanceView = vnaView.Distance;
            switch (numOfDisplayTraces)
            {
                case 1: // 1 Trace Shown
                    {
                        ITrace t0 = vnaView.LiveTraces.Traces.Select(0);
                        UpdateTraceInfo(t0, distanceView);
                        break;
                    }
                case 2: // 2 Trace Shown
                    {
                        ITrace t0, t1;
                        t0 = vnaView.LiveTraces.Traces.Select(0);
                        UpdateTraceInfo(t0, distanceView);

 			            t1 = vnaView.LiveTraces.Traces.Select(1);
                        UpdateTraceInfo(t1, distanceView);
                        break;
                    }
                case 3: // 3 Trace Shown
                    {
                        ITrace t0, t1, t2;
                        t0 = vnaView.LiveTraces.Traces.Select(0);
                        UpdateTraceInfo(t0, distanceView);

			            t1 = vnaView.LiveTraces.Traces.Select(1);
                        UpdateTraceInfo(t1, distanceView);

                        t2 = vnaView.LiveTraces.Traces.Select(2);
                        UpdateTraceInfo(t2, distanceView);
                        break;
                    }
                case 4: // 4 Trace Shown
                    {
                        ITrace t0, t1, t2, t3;
                        t0 = vnaView.LiveTraces.Traces.Select(0);
                        UpdateTraceInfo(t0, distanceView);

			            t1 = vnaView.LiveTraces.Traces.Select(1);
                        UpdateTraceInfo(t1, distanceView);

                        t2 = vnaView.LiveTraces.Traces.Select(2);
                        UpdateTraceInfo(t2, distanceView);

                        t3 = vnaView.LiveTraces.Traces.Select(3);
                        UpdateTraceInfo(t3, distanceView);
                        break;
                    }
                // Any other count, including 0, leaves the list empty; every row then has only its
                // label and the data rows only the point number.
                default: // Invalid value
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Windows applications look up a name by graph type; other applications look one up by
        /// trace type.
        /// </summary>
        private string GetGraphTypeName(ITrace trace)
        {
            // For SMC/Windows, use the new trace type names instead
            if (VnaView.ApplicationType == CoreGuiEnum.ApplicationEnum.Windows)
                return GuiEnum.GraphTypeShortNames[trace.GraphType];

            return GuiEnum.TraceTypeShortNames[trace.TraceType]; 
        }

        /// <summary>
        /// Unlisted x-axis units fall back to "FREQ.GHZ"; the data writer, however, writes no x
        /// value for them.
        /// </summary>
        private string GetSweepDomain(ITrace trace)
        {
            string xUnit = "FREQ.GHZ";
            switch (trace.GraphObject.XAxisUnit)
            {
                case TerminatorType.FrequencyMHz:
                    xUnit = "FREQ.MHZ";
                    break;
                case TerminatorType.FrequencyGHz:
                    xUnit = "FREQ.GHZ";
                    break;
                case TerminatorType.DistanceMeters:
                    xUnit = "DIST.M";
                    break;
                case TerminatorType.DistanceInFt:
                    xUnit = "DIST.FT";
                    break;
                case TerminatorType.TimeInSecs:
                    xUnit = "TIME.SEC";
                    break;
            }

            return xUnit;
        }

        /// <summary>
        /// Group-delay traces use the group-delay aperture, other traces the smoothing percentage.
        /// Any ",%" in the string becomes a space, so "5,%" becomes "5 ".
        /// </summary>
        private string GetSmoothingAperture(ITrace trace)
        {
            var smoothAperVal = (trace.GraphType == GraphTypeEnum.GroupDelay) ?
                        trace.AmplitudeCollection.GroupDelayAperture.Replace(",%", " "):
                        trace.SmoothingPercentage.Replace(",%", " ");

            return smoothAperVal;
        }

        /// <summary>
        /// The window type is read from the distance view, so every entry in one save gets the same
        /// value; unlisted types give "NA".
        /// </summary>
        private string GetWindowing(IDistance distanceView)
        {
            string winType = "NA";
            switch (distanceView.WindowType)
            {
                case GuiEnum.TDWindowType.LowSideLobe:
                    winType = "LSL";
                    break;
                case GuiEnum.TDWindowType.MinSideLobe:
                    winType = "MSL";
                    break;
                case GuiEnum.TDWindowType.Nominal:
                    winType = "NSL";
                    break;
                case GuiEnum.TDWindowType.Rectangluar:
                    winType = "RECT";
                    break;
            }

            return winType;
        }

        /// <summary>
        /// Maps a graph type to an amplitude label; graph types not listed give an empty string.
        /// </summary>
        private string GetGraphTypeAmplitude(GraphTypeEnum graphType)
        {
            string graphTypeAmplitude = "";
            switch (graphType)
            {
                case GraphTypeEnum.SWR:
                    graphTypeAmplitude = "SWR";
                    break;
                case GraphTypeEnum.Phase:
                case GraphTypeEnum.UnwrapPhase:
                    graphTypeAmplitude = "PHASE.DEG";
                    break;
                case GraphTypeEnum.GroupDelay:
                    graphTypeAmplitude = "GROUP DELAY.SEC";
                    break;
                case GraphTypeEnum.SmithChartImpedance:
                    graphTypeAmplitude = "SMITH CHART.OHM";
                    break;
                case GraphTypeEnum.Real:
                    graphTypeAmplitude = "REAL";
                    break;
                case GraphTypeEnum.Imaginary:
                    graphTypeAmplitude = "IMAGINARY";
                    break;
                case GraphTypeEnum.RealImpedance:
                    graphTypeAmplitude = "REAL IMPEDANCE.OHM";
                    break;
                case GraphTypeEnum.ImaginaryImpedance:
                    graphTypeAmplitude = "IMAGINARY IMPEDANCE.OHM";
                    break;
                case GraphTypeEnum.SmithChartAdmitance:
                    graphTypeAmplitude = "INVERTED SMITH CHART.S";
                    break;
            }

            return graphTypeAmplitude;
        }

        /// <summary>
        /// Unlisted y units give "NA"; Num gives an empty string, so the data header reads like
        /// "TR1.NAME." with a trailing dot.
        /// </summary>
        private string GetYUnits(ITrace trace)
        {
			string yUnits = "NA";
            switch (trace.GraphObject.YAxisUnit)
            {
                case TerminatorType.PhaseDeg:
                    yUnits = "DEG";
                    break;
                case TerminatorType.SmithOhms:
                    yUnits = "OHM";
                    break;
                case TerminatorType.Simens:
                    yUnits = "S";
                    break;
                case TerminatorType.TimeInSecs:
                    yUnits = "SEC";
                    break;
                case TerminatorType.Amp_dBm: // spec says dB. Using this for correct AUT test
                    yUnits = "DB";
                    break;
                case TerminatorType.Num:
                    yUnits = "";
                    break;
            }

            return yUnits;
        }

        /// <summary>
        /// Scales and then formats with the current culture. FormatFloat(0.5f, 1, "E") gives
        /// "5.000000E-001".
        /// </summary>
        private string FormatFloat(float val, double dataMultipler, string format)
        {
            return (val*dataMultipler).ToString(format);
        }

        /// <summary>
        /// With entries TR1 and M1 and a tab delimiter, this writes "! Trace Specific Parameters:",
        /// a tab, "TR1", a tab, "M1".
        /// </summary>
        private void WriteParameterHeader(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! Trace Specific Parameters:" + delim);
            foreach(var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.TraceId + delim);
            }
            // remove last tab
            row.Length -= 1; 
            file.WriteLine(row.ToString());
        }

        /// <summary>
        /// Each graph type name is wrapped in double quotes, unlike the other parameter rows.
        /// </summary>
        private void WriteGraphType(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! TRACE.#.Y (GRAPH TYPE):" + delim);
            foreach(var traceInfo in _traceInfoList)
            {
                row.Append("\"" + traceInfo.GraphTypeName + "\"" + delim);
            }
            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        private void WriteGraphDomain(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! TRACE.#.X:" + delim);
            foreach(var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.XUnit + delim);
            }
            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        private void WriteSParameters(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! S-PARAMETER:" + delim);
            foreach(var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.SParameter + delim);
            }
            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        private void WriteSmoothingAperture(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! SMOOTH/APERTURE %:" + delim);
            foreach(var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.SmoothingAperture + delim);
            }
            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        private void WriteWindowing(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! WINDOW:" + delim);
            foreach (var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.Windowing + delim);
            }

            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        /// <summary>
        /// Writes one ID row, then one row per marker index up to the configured maximum, whether
        /// or not any trace has that marker on.
        /// </summary>
        private void WriteMarker(TextWriter file, IVnaView vnaView, string delim)
        {
            var traceCollection = vnaView.LiveTraces;
            WriteMarkerHeader(file, delim);

            var maxNumOfMarkers = VnaConfigurable.MaxNumMarkers;
            for (int markNo = 0; markNo < maxNumOfMarkers; markNo++)
            {
                WriteMarkerData(file, traceCollection, delim, markNo);
            }
        }

        private void WriteMarkerHeader(TextWriter file, string delim)
        {
            var row = new StringBuilder();
            row.Append("! Marker Information per Trace:" + delim);
            foreach (var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.TraceId + delim);
            }

            // remove last tab
            row.Length -= 1;
            file.WriteLine(row.ToString());
        }

        private void WriteMarkerData(TextWriter file, ITraceCollection traceCollection, string delim, int markerNumber)
        {
            var row = new StringBuilder();
            // Rows are labelled from 1, so marker index 0 becomes "! MK1".
            int markerNo = markerNumber + 1;
            row.Append("! MK" + markerNo + delim);

            foreach (var traceInfo in _traceInfoList)
            {
                var trace = traceCollection.Traces.Select(traceInfo.TraceNumber);
                // A cell gets "--" when the entry's IsMarkerValid is false, when the trace is in
                // MaxPeak display mode, or when that marker is off.
                if(traceInfo.IsMarkerValid && trace.Markers.MarkerDisplayMode != GuiEnum.MarkerDisplayMode.MaxPeak)
                {
                    var marker = trace.Markers.Markers.Select(markerNumber);
                    if (marker.MarkerState == CoreGuiEnum.OnOffStatus.On)
                    {
                        // Semicolons in the readout become spaces, and the text is quoted so that
                        // commas in it do not split CSV columns.
                        var markerText = marker.DisplayPositionReadout.Replace(';', ' ');
                        row.Append("\"" + markerText + "\"" + delim);
                    }
                    else
                    {
                        row.Append("--" + delim);
                    }
                }
                else
                {
                    row.Append("--" + delim);
                }
            }
            // remove last tab
            row.Length -= 1; 
            file.WriteLine(row.ToString());
        }

        /// <summary>
        /// The column header has two columns per entry, x then y. For example, "TR1.FREQ.GHZ" and
        /// then "TR1.NAME.DB" for a graph name NAME and unit DB.
        /// </summary>
        private void WriteData(TextWriter file, IVnaView vnaView, string delim)
        {
            var row = new StringBuilder();
            row.Append("PNT" + delim);
            foreach (var traceInfo in _traceInfoList)
            {
                row.Append(traceInfo.TraceId + "." + traceInfo.XUnit + delim);
                row.Append(traceInfo.TraceId + "." + traceInfo.GraphTypeName + "." + traceInfo.YUnit + delim);
            }

            row.Length -= 1; // get rid of last comma
            file.WriteLine(row.ToString());
           
            var traceCollection = vnaView.LiveTraces;
            // GetActiveSweepList runs once per list entry, twice for a trace shown with its
            // memory, before any ActiveSweepList read in the point loop.
            foreach (var t in _traceInfoList.Select(traceInfo => traceCollection.Traces.Select(traceInfo.TraceNumber)))
            {
                t.GetActiveSweepList();
            }

            // The row count comes from the current view's sweep DataPoints, and every list entry
            // is indexed by the same pntNo.
            for (int pntNo = 0; pntNo < VnaView.Sweep.DataPoints; pntNo++)
            {

                // The StringBuilder is emptied and reused for each point row.
                int rowLength = row.Length;
                row.Remove(0, rowLength);

                // Point numbers in the file start at 1.
                int pntNumberRow = pntNo + 1;
                row.Append(pntNumberRow + delim);

                foreach (var traceInfo in _traceInfoList)
                {
                    var trace = traceCollection.Traces.Select(traceInfo.TraceNumber);

                    // For units not listed below no x value is written, yet the header still names
                    // an x column for this trace, so those rows have one column fewer than the header.
                    switch (trace.GraphObject.XAxisUnit)
                    {
                        case TerminatorType.FrequencyMHz:
                            // Dividing by 1E+6 here and by 1E+9 for GHz means the sweep list
                            // values are read as hertz. For example, 2.4E+9 gives "2400.000000000"
                            // here and "2.400000000" in the GHz case.
                            row.Append((trace.ActiveSweepList[pntNo] / 1E+6).ToString("0.000000000") + delim);
                            break;
                        case TerminatorType.DistanceInFt:
                            row.Append(UnitConversion.ConvertMeterToFt(trace.ActiveSweepList[pntNo]).ToString("0.0000") + delim);
                            break;
                        case TerminatorType.DistanceMeters:
                            row.Append(trace.ActiveSweepList[pntNo].ToString("0.0000") + delim);
                            break;
                        case TerminatorType.TimeInSecs:
                            // Time values are written with the default ToString, without a fixed
                            // format.
                            row.Append(trace.ActiveSweepList[pntNo] + delim);
                            break;
                        case TerminatorType.FrequencyGHz:
                            row.Append((trace.ActiveSweepList[pntNo] / 1E+9).ToString("0.000000000") + delim);
                            break;
                        default:
                             break;
                    }

                    // Live final data is read first; memory entries replace it only when both
                    // memory arrays exist and are non-empty.
                    var real = trace.FinalData.RealValues[pntNo];
                    var imag = trace.FinalData.ImagValues[pntNo];
                    var isValid = true;
                    if (traceInfo.IsMemory)
                    {
                        var data = trace.MemoryBuffer.Data;
                        if (data.RealValues == null || data.ImagValues == null)
                        {
                            isValid = false;
                        }
                        else if (data.RealValues.Count == 0 || data.ImagValues.Count == 0)
                        {
                            isValid = false;
                        }
                        else
                        {
                            real = trace.MemoryBuffer.Data.RealValues[pntNo];
                            imag = trace.MemoryBuffer.Data.ImagValues[pntNo];
                        }
                    }

                    // An entry with empty or missing memory gets "--" in its y column, while its x
                    // value above is still written.
                    if (isValid)
                    {
                        // Every graph type group takes one column, as the header declares.
                        var graphFormat = BuildData(trace, real, imag, vnaView.RefImpedance);
                        row.Append(graphFormat + delim);
                    }
                    else
                    {
                        row.Append("--" + delim);
                    }
                }
                // remove last tab
                row.Length -= 1; 
                file.WriteLine(row.ToString());
            }
        }

        /// <summary>
        /// Runs the graph object's conversion delegate when one is set and otherwise uses the raw
        /// pair, then formats the value by graph type group. Groups not listed give "--".
        /// </summary>
        private string BuildData(ITrace trace, float real, float imag, double refImpedance)
        {
            var finalData = trace.GraphObject.FinalDataConversionDelegate != null
                                ? trace.GraphObject.FinalDataConversionDelegate(real, imag, refImpedance)
                                : new FloatComplex(real, imag);

            var graphTypeData = "--";
            switch (trace.GraphObject.GraphTypeGroup)
            {
                case GraphTypeGroup.Polar:
                case GraphTypeGroup.SmithChartImpedance:
                case GraphTypeGroup.SmithChartAdmitance:
                    // A zero or negative imaginary part takes the "-" branch with its absolute
                    // value. For example, (0.5, -0.25) gives "5.000000E-001-2.500000E-001i", and
                    // an imaginary part of 0 gives "-0.000000E+000i".
                    if (finalData.Imag > 0)
                    {
                        graphTypeData = FormatFloat(finalData.Real, 1, "E") + "+" + FormatFloat(finalData.Imag, 1, "E") + "i";
                    }
                    else
                    {
                        graphTypeData = FormatFloat(finalData.Real, 1, "E") + "-" + FormatFloat(Math.Abs(finalData.Imag), 1, "E") + "i";
                    }
                    break;
                case GraphTypeGroup.SParam:
                    // S-parameter real and imaginary parts share the trace's one value column,
                    // written as the polar and Smith groups write them.
                    graphTypeData = FormatFloat(finalData.Real, 1, "E") + (finalData.Imag > 0 ? "+" : "-") + FormatFloat(Math.Abs(finalData.Imag), 1, "E") + "i";
                    break;
                // Rectilinear groups write only the real part of the converted value.
                case GraphTypeGroup.RectilinearTopGreaterThanBottom:
                case GraphTypeGroup.RectilinearBottomGreaterThanTop:
                    graphTypeData = FormatFloat(finalData.Real, 1, "E");
                    break;
            }
            return graphTypeData;
        }

        #endregion Private Methods For Save
    }

    #region Helper Class

    /// <summary>
    /// Holds one file column's settings; TraceNumber is the zero-based trace index used to select
    /// the live trace again during writing.
    /// </summary>
    public class TraceInfo
    {
        public TraceInfo(string traceId, int traceNo)
        {
            TraceId = traceId;
            IsMemory = false;
            TraceNumber = traceNo;
        }

        public bool IsMemory { get; set; }

        public int TraceNumber { get; set; }

        /// <summary>
        /// GRAPHTYPE
        /// </summary>
        public string GraphTypeName { get; set; }

        /// <summary>
        /// X values, graph domain
        /// </summary>
        public string XUnit { get; set; }

        /// <summary>
        /// Y values
        /// </summary>
        public string YUnit { get; set; }

        /// <summary>
        /// TR1, TR2, TR3, TR4, M1, M2. M3, M4
        /// </summary>
        public string TraceId { get; set; }

        /// <summary>
        /// DBSS11, DBSS21....
        /// </summary>
        public string SParameter { get; set; }

        /// <summary>
        /// SMOOTH/APERTURE %
        /// </summary>
        public string SmoothingAperture { get; set; }

        /// <summary>
        /// WINDOW
        /// </summary>
        public string Windowing { get; set; }

        /// <summary>
        /// is this trace visible
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// For 2 Trace Mode, except M1, do not output marker data
        /// so that the file doesn't look confusing.
        /// </summary>
        public bool IsMarkerValid { get; set; }

        /// <summary>
        /// Memory entries hold the memory buffer's graph type, and the others hold the trace's own.
        /// </summary>
        public GraphTypeEnum GraphType { get; set; }
    }

    #endregion
}
