/*
 * Holds the view-side state of one trace: its response, sweep domain, graph type, data buffers,
 * marker collections and display settings. Properties carrying NotifyPropertyChanged report their
 * changes through OnPropertyChanged to PropertyChanged. Commands such as copying the trace to
 * memory or fetching raw data do no work here; each one raises a parameterless event, and a
 * listener does the work and writes the results back into these properties. Values that outside
 * code cannot set directly, such as the smoothing flag, the calibration status and the title,
 * change through the Set methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENDARO.VnaApp;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.PublicInterfaces;
using ZENDARO.Core.View;
using ZENDARO.Configurable;
using ZENDARO.Ham;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Vna.View;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Exposes the trace through IPresenterTrace, so the presenter side reaches this state and its
    /// events through that interface.
    /// </summary>
    internal class Trace : PropertyChangedInStep, IPresenterTrace, INotifyPropertyChanged
    {
        public event EventHandler CopyTraceEvent;
        public event EventHandler ClearMemoryTraceEvent;
        public event EventHandler GetRawDataEvent;
        public event EventHandler GetMemoryRawDataEvent;
        public event EventHandler SetUserDefinedResponseEvent;
        public event EventHandler GetSweepListEvent;

        public event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;
        public event EventHandler MarkerCollectionChangedEvent;

        [NotifyPropertyChanged]
        public GuiEnum.TraceTypeEnum TraceType
        {
            get
            {
                return _traceType;
            }
            set
            {
                _traceType = value;
            }
        }

        /// <summary>
        /// Backing field for TraceType, with no checks on get or set.
        /// </summary>
        private GuiEnum.TraceTypeEnum _traceType;
        /// <summary>
        /// Kept in a plain field rather than a notifying property, so SetTraceTitle raises no
        /// change notification.
        /// </summary>
        private string _traceTitle;

        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public ResponseEnum ResponseType { get; set; }

        [NotifyPropertyChanged]
        public ParamDefEnum Numerator { get; set; }

        [NotifyPropertyChanged]
        public ParamDefEnum Denominator { get; set; }

        [NotifyPropertyChanged]
        public PortNumberEnum DrivingPort { get; set; }

        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public SweepDomainEnum SweepDomain
        {
            get
            {
                return _sweepDomain;
            }
            set
            {
                // Time is accepted only when the time domain option is installed, while Frequency
                // and any other value are always accepted. A rejected value leaves the old domain
                // in place without any error. For example, with the option missing, setting Time
                // while in Frequency keeps Frequency.
                if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomainOption)
                    || value != SweepDomainEnum.Time)
                {
                    _sweepDomain = value;
                }
            }
        }
        private SweepDomainEnum _sweepDomain;

        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public GraphTypeEnum GraphType { get; set; }

        [NotifyPropertyChanged]
        [SkipPropertyEqualityCheck]
        public IRawData RawData{ get; set; }
        [NotifyPropertyChanged]
        public IFinalData FinalData{ get; set; }
        [NotifyPropertyChanged]
        public IMemoryBuffer MemoryBuffer{ get; set; }
        [NotifyPropertyChanged]
        [SkipPropertyEqualityCheck]
        public IRawData MemoryRawData{ get; set; }
        [NotifyPropertyChanged]
        public List<double> ActiveSweepList { get; set; }
        [NotifyPropertyChanged]
        [SkipPropertyEqualityCheck]
        public IAmplitudeCollection AmplitudeCollection{ get; set; }
        [NotifyPropertyChanged]
        public string TraceColor { get; set; }
        [NotifyPropertyChanged]
        public string TraceLineWidth{ get; set; }
        [NotifyPropertyChanged]
        public TraceEnum TraceNumber { get; private set; }
        [NotifyPropertyChanged]
        [SkipPropertyEqualityCheck]
        public IGraphType GraphObject { get; set; }
        [SkipPropertyEqualityCheck]
        [NotifyPropertyChanged]
        public IMarkerCollection Markers { get; set; }
        [SkipPropertyEqualityCheck]
        [NotifyPropertyChanged]
        public IMarkerCollection FreqMarkers { get; set; }
        [SkipPropertyEqualityCheck]
        [NotifyPropertyChanged]
        public IMarkerCollection DTFMarkers { get; set; }
        [SkipPropertyEqualityCheck]
        [NotifyPropertyChanged]
        public ILimitLineController LimitLineController { get; set; }
        [SkipPropertyEqualityCheck]
        [NotifyPropertyChanged]
        public ITimeDomainTraceSetup TimeDomainTraceSetup { get; set; }

        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public GuiEnum.TracesShown ViewTraceMode { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty]
        public GuiEnum.TraceMathOperation TraceMathOperation{ get; set; }

        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public GuiEnum.DataMathOperation DataMathOperation{ get; set; }
        
        [NotifyPropertyChanged]
        public bool IsSmoothingEnabled{ get; private set; }
        [LogUserSetProperty]
        [NotifyPropertyChanged]
        public String SmoothingPercentage { get; set; }

        [NotifyPropertyChanged]
        public String AverageCableLoss { get; set; }

        [NotifyPropertyChanged]
        public CoreGuiEnum.UserCalStatus TraceCalStatus { get; private set; }

        public Trace(TraceEnum traceNum)
        {
            TraceNumber = traceNum;
            // Default title used until SetTraceTitle replaces it.
            _traceTitle = "Return Loss";
        }

        public String GetTraceTitle()
        {
            return _traceTitle;
        }

        #region PropertyChanged Event out to View            
        /// <summary>
        /// Change notification for the view is raised by the NotifyPropertyChanged attributes,
        /// through OnPropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises the event with this trace as sender and the property name, so subscribers
            // know which value to reread.
            PropertyChanged.Fire(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        [LogUserCalledMethodAttribute]
        public void CopyTraceToMemory()
        {
            // Raising the event only requests the copy, and whoever handles CopyTraceEvent
            // performs it.
            CopyTraceEvent.Fire(this);
        }

        public void ClearMemoryTrace()
        {
            ClearMemoryTraceEvent.Fire(this);
        }

        public void GetRawData()
        {
            // The handler is expected to fill RawData, and its property notification then tells
            // the view that new data has arrived.
            GetRawDataEvent.Fire(this);
        }
        public void GetMemoryRawData()
        {
            GetMemoryRawDataEvent.Fire(this);
        }
        public void GetActiveSweepList()
        {
            GetSweepListEvent.Fire(this);
        }

        public void SetUserDefinedResponse()
        {
            SetUserDefinedResponseEvent.Fire(this);
        }

        #region Trace Setters
        public void SetTraceTitle(String title)
        {
            _traceTitle = title;
        }

        public void SetSmoothingFlag(bool isEnabled)
        {
            IsSmoothingEnabled = isEnabled;
        }

        public void FireAverageCableLossUpdateEvent(float val)
        {
            // Passes the numeric loss to listeners and leaves the AverageCableLoss string
            // unchanged, so that string must be set separately.
            AverageCableLossUpdateEvent.Fire(this, val);
        }

        public void SetTraceCalStatus(CoreGuiEnum.UserCalStatus status)
        {
            TraceCalStatus = status;
        }

        public void FireMarkerCollectionChangedEvent()
        {
            // Frequency selects FreqMarkers, and every other domain, Time included, selects
            // DTFMarkers. Markers is assigned before the event fires so that handlers read the
            // collection for the current domain. Call this after SweepDomain changes, otherwise
            // Markers still points at the old domain's collection.
            Markers = (SweepDomain == SweepDomainEnum.Frequency) ? FreqMarkers : DTFMarkers;
            MarkerCollectionChangedEvent.Fire(this);
        }
        #endregion
    }
}
