/*
 * Presents a trace collection by keeping three sides in step: the view collection, the application
 * collection and a display collection. The constructor builds one Trace presenter per view trace.
 * It also registers handlers, each given the view and the application, that validate view property
 * changes and push them to the application or the display. Application events flow back to the
 * display and the view, but only after SubscribeAppEvents hooks them. InitApp resolves the
 * collection-level view properties after every trace has initialized, and Dispose removes the
 * subscriptions and disposes each trace.
 */
namespace ZENDARO.VnaGui.Presenter
{
	using ZENDARO.Core.Presenter;
	using ZENDARO.Core.View.LinqExressionExtension;
	using ZENDARO.Common.Events;
	using ZENDARO.Common.Validations;
	using ZENDARO.Common.Extensions;
	using static ZENDARO.VnaApp.VnaEnum;
	using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.Enums;
    using ZENDARO.VnaApp.Traces;
    using ZENDARO.VnaApp.Events;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Core.View;
    using static ZENDARO.Core.View.CoreGuiEnum;
    using ZENDARO.Common.MessageCenters;
    using System;
    using System.Collections.Generic;
    using IDisplayTraceCollection = ZENDARO.VnaGui.View.IDisplayTraceCollection;


    /// <summary>
    /// Presenter of all traces managed by a trace collection.
    /// </summary>
    public class TraceCollection : PropertyContainer<ZENDARO.VnaGui.View.ITraceCollection, ZENDARO.VnaApp.Traces.ITraceCollection>
	{
		/// <summary>
		/// Trace presenters in the order of view.Traces; position i is paired with the display
		/// trace dc[i].
		/// </summary>
		private readonly List<Trace> _traces;
		/// <summary>
		/// Active trace number as last validated from the view; starts at the trace-number
		/// validator's default.
		/// </summary>
		private int _activeTraceNum;
		/// <summary>
		/// Count of displayed traces as last validated from the view; it bounds the refresh loops
		/// in UpdateDCwithApp and AppNumberOfTraceEvent.
		/// </summary>
		private int _numOfDisplayTrace;
        /// <summary>
        /// Maps an application layout to the display's window layout by matching case names; any
        /// value not listed falls back to R1C1.
        /// </summary>
        private static ZENDARO.VnaGui.View.Enums.WindowLayoutEnum GetTraceDisplayLayout(ChannelSubChannelLayoutEnum displayLayout)
        {
            switch (displayLayout)
            {
                case ChannelSubChannelLayoutEnum.R1C1:
                    return WindowLayoutEnum.R1C1;
                case ChannelSubChannelLayoutEnum.R2C1:
                    return WindowLayoutEnum.R2C1;
                case ChannelSubChannelLayoutEnum.R1C2:
                    return WindowLayoutEnum.R1C2;
                case ChannelSubChannelLayoutEnum.R2C2:
                    return WindowLayoutEnum.R2C2;
                default:
                    return WindowLayoutEnum.R1C1;
            }
        }

        /// <summary>
        /// Same mapping as GetTraceDisplayLayout but into the view's DisplayLayout, used when an
        /// application layout change is echoed to the view.
        /// </summary>
        private static ZENDARO.Core.View.CoreGuiEnum.DisplayLayout GetViewTraceLayout(ChannelSubChannelLayoutEnum displayLayout)
        {
            switch (displayLayout)
            {
                case ChannelSubChannelLayoutEnum.R1C1:
                    return DisplayLayout.R1C1;
                case ChannelSubChannelLayoutEnum.R2C1:
                    return DisplayLayout.R2C1;
                case ChannelSubChannelLayoutEnum.R1C2:
                    return DisplayLayout.R1C2;
                case ChannelSubChannelLayoutEnum.R2C2:
                    return DisplayLayout.R2C2;
                default:
                    return DisplayLayout.R1C1;
            }
        }

        /// <summary>
        /// Reverse of GetViewTraceLayout, used when the view's TraceLayout is pushed to the
        /// application; an unmatched value becomes R1C1.
        /// </summary>
        private static ChannelSubChannelLayoutEnum GetLayout(DisplayLayout displayLayout)
        {
            switch (displayLayout)
            {
                case DisplayLayout.R1C1:
                    return ChannelSubChannelLayoutEnum.R1C1;
                case DisplayLayout.R1C2:
                    return ChannelSubChannelLayoutEnum.R1C2;
                case DisplayLayout.R2C1:
                    return ChannelSubChannelLayoutEnum.R2C1;
                case DisplayLayout.R2C2:
                    return ChannelSubChannelLayoutEnum.R2C2;
                default:
                    return ChannelSubChannelLayoutEnum.R1C1;
            }
        }
        /// <summary>
        /// Display-side collection: it receives the active trace, count and layout, and raises
        /// ActiveTraceChangedEvent when a trace is picked there.
        /// </summary>
        private IDisplayTraceCollection _dc;
        /// <summary>
        /// Set only by the constructor; when true, InitApp also resolves DisplayFormat, and each
        /// Trace is built with this flag.
        /// </summary>
        private bool _siteMasterTrace;
        public TraceCollection(ZENDARO.VnaGui.View.ITraceCollection view, ZENDARO.VnaApp.Traces.ITraceCollection app, IDisplayTraceCollection dc, IValidator<int> traceNumValidator, IValidator<int> activeTraceNumValidator, Action commitdelegate, bool siteMasterTrace, bool isSonic)
            : base(view, app, commitdelegate)
        {
            _traces = new List<Trace>();
            _siteMasterTrace = siteMasterTrace;
            _dc = dc;
            // Traces are built before the validators are assigned; CreatePresenterTraces does not
            // read them.
            CreatePresenterTraces(view, app, dc, commitdelegate, siteMasterTrace, isSonic);
            TraceNumberValidator = traceNumValidator;
            ActiveTraceNumberValidator = activeTraceNumValidator;
            // Both counters hold the trace-number validator's default until a view change is
            // resolved.
            _activeTraceNum = TraceNumberValidator.ValidationSpec.DefaultVal;
            _numOfDisplayTrace = TraceNumberValidator.ValidationSpec.DefaultVal;
            Register(view.GetPropertyName(i => i.ActiveTraceNumber), (v, a) =>
            {
                    // Converts the view's enum to an integer and validates it into
                    // _activeTraceNum. It then converts the validated number back to the enum, so
                    // the check below works on the adjusted value.
                    int iVal = v.ActiveTraceNumber.ToInt<TraceEnum>("Tr");
                    TraceNumberValidator.Validate(iVal, out _activeTraceNum);
                    TraceEnum enumVal = _activeTraceNum.ToEnum<TraceEnum>("Tr"); 
                                            
                    //Inform user if active trace number was limited by range. Should not normally be encountered unless range is manually 
                    //lowered in gui code, or GUI xml file was manually configured with larger number than number of display traces
                    if ((int)enumVal >= v.NumOfDisplayTraces)
                    {
                        // Clamps to the last displayed trace. With NumOfDisplayTraces = 2, any
                        // trace whose integer value is 2 or more becomes Tr1 + 1; the view is
                        // updated and a message is logged.
                        enumVal = TraceEnum.Tr1 + (v.NumOfDisplayTraces - 1);
                        v.ActiveTraceNumber = enumVal;
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.TraceNumber, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
                    }
                    // The display receives the final, possibly clamped, trace; this handler does
                    // not write the application.
                    _dc.ActiveTraceNumber = enumVal;
            });
            Register(view.GetPropertyName(i => i.NumOfDisplayTraces), (v, a) =>
            {
                    int iVal = v.NumOfDisplayTraces;
                    // Validates the requested count into _numOfDisplayTrace, then makes it the
                    // upper bound of the active-trace validator before passing it to the
                    // application.
                    TraceNumberValidator.Validate(iVal, out _numOfDisplayTrace);
                    ActiveTraceNumberValidator.ValidationSpec.Max = _numOfDisplayTrace;
                    a.NumberOfDisplayTrace = _numOfDisplayTrace;
            });
            Register(view.GetPropertyName(i => i.TraceLayout), (v, a) => a.TraceLayout = TraceCollection.GetLayout(v.TraceLayout));
            Register(view.GetPropertyName(i => i.DisplayFormat), (v, a) =>
                                                                        {
                                                                            // Translates the display format into view properties
                                                                            // only. Single, and any unlisted format, gives one
                                                                            // trace in R1C1; Dual gives two traces in R1C2.
                                                                            switch (v.DisplayFormat)
                                                                            {
                                                                                case GuiEnum.DisplayFormat.Single:
                                                                                default:
                                                                                    v.NumOfDisplayTraces = 1;
                                                                                    v.TraceLayout = DisplayLayout.R1C1;
                                                                                    break;

                                                                                case GuiEnum.DisplayFormat.Dual:
                                                                                    v.NumOfDisplayTraces = 2;
                                                                                    v.TraceLayout = DisplayLayout.R1C2;
                                                                                    break;
                                                                            }
                                                                        });
            // Subscribed here and removed in Dispose; application events are subscribed later, in
            // SubscribeAppEvents.
            _dc.ActiveTraceChangedEvent += DcActiveTraceChangedEvent;
        }

        private void CreatePresenterTraces(ZENDARO.VnaGui.View.ITraceCollection view, ZENDARO.VnaApp.Traces.ITraceCollection app, IDisplayTraceCollection dc, Action commitdelegate, bool siteMasterTrace, bool isSonic)
        {
            int i = 0;
            foreach (var trace in view.Traces)
            {
                // Three different keys pair the parts: the display trace by loop position, the
                // view trace by Select on its TraceNumber, and the application trace by the
                // integer value of TraceNumber. The display collection must therefore list traces
                // in the same order as view.Traces.
                _traces.Add(new Trace(dc[i], (IPresenterTrace)view.Traces.Select(trace.TraceNumber), app[(int)trace.TraceNumber], commitdelegate, siteMasterTrace, isSonic)
                    );
                i++;
            }
        }
        /// <summary>
        /// Update the display collection with the same parameter info from the application. Then call UpdateDCwithApp on
        /// each display trace with its corresponding app trace.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            _dc.ActiveTraceNumber = App.ActiveTraceNum;
            _dc.NumOfDisplayTraces = _numOfDisplayTrace;
            // Only the first _numOfDisplayTrace presenters are refreshed, so that count must not
            // exceed the number of Trace presenters.
            for (int i = 0; i < _numOfDisplayTrace; i++)
            {
                _traces[i].UpdateDCwithApp();
            }
            _dc.TraceLayout = TraceCollection.GetTraceDisplayLayout(App.TraceLayout);
        }

        private void DcActiveTraceChangedEvent(object sender, EventArgs e)
        {
            string traceNumString = sender as string;
            // The sender carries the trace as a string, which is parsed to TraceEnum and written
            // to the application.
            TraceEnum traceNum = traceNumString.ToEnum<TraceEnum>();
            App.ActiveTraceNum = traceNum;
        }
        
        public override void Dispose()
        {
            // Removing a handler that was never added does nothing on a C# event, so Dispose also
            // runs if SubscribeAppEvents never did.
            base.Dispose();
            App.NumberOfTraceEvent -= AppNumberOfTraceEvent;
            App.TraceLayoutChangedEvent -= AppTraceLayoutChangedEvent;
            App.ActiveTraceChangeEvent -= AppActiveTraceChangeEvent;
            _dc.ActiveTraceChangedEvent -= DcActiveTraceChangedEvent;
            _traces.ForEach(tr => tr.Dispose());
        }

        public override void SubscribeAppEvents()
        {
            // Child traces subscribe before the collection's own handlers are attached.
            _traces.ForEach(tr => tr.SubscribeAppEvents());
            App.NumberOfTraceEvent += AppNumberOfTraceEvent;
            App.TraceLayoutChangedEvent += AppTraceLayoutChangedEvent;
            App.ActiveTraceChangeEvent += AppActiveTraceChangeEvent;
        }

        private void AppActiveTraceChangeEvent(object sender, EventArgs e)
        {
            _dc.ActiveTraceNumber = App.ActiveTraceNum;
            this.View.ActiveTraceNumber = App.ActiveTraceNum;
            this.View.NotifyActiveTraceChanged(App.ActiveTraceNum);
        }

        private void AppTraceLayoutChangedEvent(object sender, EventArgs e)
        {
            // The event arguments are cast without a check, and the layout is mapped separately
            // for the display and for the view.
            OneParamEventArg<ChannelSubChannelLayoutEnum> arg = (OneParamEventArg<ChannelSubChannelLayoutEnum>)e;
            _dc.TraceLayout = TraceCollection.GetTraceDisplayLayout(arg.Arg1);
            this.View.TraceLayout = TraceCollection.GetViewTraceLayout(arg.Arg1);
        }

        private void AppNumberOfTraceEvent(object sender, EventArgs e)
        {
            ThreeParamEventArgs<int> arg = (ThreeParamEventArgs<int>)e;
            _dc.NumOfDisplayTraces = arg.ParamValue;
            // The display gets the event's count, but this loop is bounded by _numOfDisplayTrace,
            // the count last validated from the view, not by the event's value.
            for (int i = 0; i < _numOfDisplayTrace; i++)
            {
                _traces[i].UpdateDCwithApp();
            }
            this.View.NumOfDisplayTraces = arg.ParamValue;
        }

        /// <summary>
        /// Creates the graph object for each of the traces.
        /// </summary>
        public void InitGraphObject()
        {
            _traces.ForEach(tr => tr.InitGraphObject());
        }

		/// <summary>
		/// Init the app. Initializes all traces, then resolves the view for any trace collection level parameters.
		/// </summary>
		public override void InitApp()
		{
            _traces.ForEach(tr => tr.InitApp());
            // The count is resolved before the active trace, so _numOfDisplayTrace and the
            // active-trace validator's maximum are set before the active trace is handled.
            ResolveViewChange(this.View.GetPropertyName(i => i.NumOfDisplayTraces), this.View);
            ResolveViewChange(this.View.GetPropertyName(i => i.ActiveTraceNumber), this.View);                       
            ResolveViewChange(this.View.GetPropertyName(i => i.TraceLayout), this.View);
           
            // DisplayFormat is resolved last and only for site-master traces; its handler
            // overwrites the view's NumOfDisplayTraces and TraceLayout.
            if (_siteMasterTrace)
            {
                ResolveViewChange(this.View.GetPropertyName(i => i.DisplayFormat), this.View);
            }
            // The view's active trace, possibly clamped during resolution, is written to the
            // application and then announced through the view.
            App.ActiveTraceNum = this.View.ActiveTraceNumber;
            this.View.NotifyActiveTraceChanged(App.ActiveTraceNum); 
		}
        ///<summary>
        ///Gets the number of traces currently being managed
        ///</summary>
        public int Count { get { return _traces.Count; } }

        /// <summary>
        /// Gets or sets the trace at the specified index
        /// </summary>
        public Trace this[int index] { get { return _traces[index]; } set { _traces[index] = value; } }

        /// <summary>
        /// Validates the display trace count and, in the ActiveTraceNumber handler, the active
        /// trace number as well.
        /// </summary>
        internal IValidator<int> TraceNumberValidator { get; set; }
        /// <summary>
        /// Its maximum is reset to the validated display count each time NumOfDisplayTraces is
        /// resolved.
        /// </summary>
        internal IValidator<int> ActiveTraceNumberValidator { get; set; }

        /// <summary>
        /// Adds a trace to the collection.
        /// </summary>
        /// <param name="trace">The trace.</param>
        public void Add(Trace trace)
        {
            // Appends to the presenter list only; no display or application trace is paired here.
            _traces.Add(trace);
        }
        /// <summary>
        /// Gets the traces.
        /// </summary>
        /// <returns>Enumerator of traces being managed by the collection.</returns>
        public System.Collections.Generic.IEnumerator<Trace> GetEnumerator()
        {
            return _traces.GetEnumerator();
        }

        /// <summary>
        /// Gets the trace view object managed by the TraceCollection
        /// </summary>
        internal ZENDARO.VnaGui.View.ITraceCollection TracesView
        {
            get { return this.View; }
        }

        internal void NotifyActiveTraceSweepDomainChanged(SweepDomainEnum sweepDomain)
        {
            // Raises ActiveTraceSweepDomainChanged with the sweep domain as its single argument.
            EventHandlerExtension.Fire(ActiveTraceSweepDomainChanged, this, sweepDomain);
        }

        internal event EventHandler<OneParamEventArg<SweepDomainEnum>> ActiveTraceSweepDomainChanged;
	}
}
