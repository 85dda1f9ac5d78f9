using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Core.View;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Provides a collection of traces constructed at the start of the application.  This class can also change
    /// the size of the collection.
    /// </summary>
    [NotifyPropertyChanged]
    class TraceCollection : ITraceCollection
    {
        #region Members

        private List<ITrace> _traces; 
        private TraceEnum _activeTraceNumber;
        private int _numOfDisplayTraces;
        private CoreGuiEnum.DisplayLayout _traceLayout;
        private EventHandler ActiveTraceChanged;
        private ITrace _activeTrace;
        private GuiEnum.DisplayFormat _display;
        private int _scpiMult;

        public IEnumerable<ITrace> Traces
        {
            get => _traces;
            // The incoming sequence is copied into a list once, so later indexing by trace number
            // works and later changes to the caller's sequence do not show here.
            private set => _traces = value.ToList();
        }

        public ITrace ActiveTrace
        {
            get => _activeTrace;
            private set => _activeTrace = value;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Event called that the GUI wants to know when the active trace is changed
        /// </summary>
        public event EventHandler ActiveTraceChangedEvent
        {
            // Synchronized locks on this instance, so adding and removing handlers from different
            // threads cannot lose a subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ActiveTraceChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ActiveTraceChanged -= value; }
        } 
        #endregion


        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TraceCollection()
        {
        }

        /// <summary>
        /// Trace Constructor that takes a prebuilt collection of traces for testing.
        /// </summary>
        /// <param name="itemAsEnum">X,Y traces in the form of an IEnumeratable.  </param>
        public TraceCollection(IEnumerable<ITrace> itemAsEnum)
        {
            Traces = itemAsEnum; 
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This GUI method is the method to call back into VnaApp after the GUI
        /// has been informed the the active trace has been changed.
        /// </summary>
        /// <param name="traceNum">The currently selected Active Trace Number.</param>
        public void NotifyActiveTraceChanged(TraceEnum traceNum)
        {
            // Indexes come straight from the enum's integer value, so trace N maps to position N
            // in the list. Out-of-range values are ignored silently rather than thrown, and this
            // line throws NullReferenceException when the default constructor left the list unset.
            if ((int)traceNum < 0 || (int)traceNum >= _traces.Count)
            {
                return;
            }
            //trace coming in same as what's offered back
            if (_traces[(int)traceNum].Equals(ActiveTrace))
            {
                return;
            }

            // The active trace is stored before the event fires so that handlers reading
            // ActiveTrace see the new one.
            ActiveTrace = _traces[(int)traceNum];
            // The trace number travels with the event so handlers need not look it up.
            ActiveTraceChanged.Fire(this, traceNum);
        }

        #endregion

      
        #region Public Properites

        /// <summary>
        /// Property to set the Active Trace from the VnaApp class
        /// </summary>
        [LogUserSetProperty]
        public TraceEnum ActiveTraceNumber 
        {
            get => _activeTraceNumber;
            // Setting this does not change ActiveTrace or raise ActiveTraceChangedEvent; only
            // NotifyActiveTraceChanged does.
            set => this._activeTraceNumber = value;
        }
        /// <summary>
        /// Property to set the number of traces from VnaApp option settings.ini
        /// </summary>
        [LogUserSetProperty]
        public int NumOfDisplayTraces 
        { 
            get => _numOfDisplayTraces;
            set => _numOfDisplayTraces = value;
        }
        /// <summary>
        /// Property to set the Trace Layout selection from VnaApp option settings.ini
        /// </summary>
        [LogUserSetProperty]
        public CoreGuiEnum.DisplayLayout TraceLayout 
        {
            get => _traceLayout;
            set => _traceLayout = value;
        }
        /// <summary>
        /// Sets the Intial Format for the View/s
        /// </summary>
        [LogUserSetProperty]
        public GuiEnum.DisplayFormat DisplayFormat 
        {
            get => _display;
            set => _display = value;
        }
        /// <summary>
        /// Property to get the SCPI Multiplier
        /// </summary>
        public int SCPIDataMultiplier 
        {
            get => _scpiMult;
            set => _scpiMult = value;
        }

        #endregion
    }

}
