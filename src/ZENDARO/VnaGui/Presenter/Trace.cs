/*
 * Keeps one measurement trace's view state and its application-side trace in step, and drives the
 * display-control trace that draws it. The constructor registers one handler per view property
 * (trace type, response, graph type, sweep domain, trace math, data math, smoothing) that pushes
 * view changes into the app. SubscribeAppEvents hooks app events that write app changes back into
 * the view and refresh the display. A site-master flag fixed at construction switches the
 * trace-type handler, the math mappings, the label layout and which app events are followed. Final
 * data and memory-buffer data flow from the app to the view and then to the display, with raw data
 * copied out under the app's data lock. InitApp replays the view's settings into the app,
 * UpdateDCwithApp pushes everything to the display, and UnSubscribeAppEvents and Dispose detach
 * the hooks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Linq;
using System.Collections.Concurrent;

using ZENDARO.Common.Utilities;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.Gui.Presenter;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.MarkerCollection;
using ZENDARO.Common.Events;
using ZENDARO.Vna.Extensions;
using static ZENDARO.VnaGui.View.RawData;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using TraceTypeEnum = ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Trace to handle the trace forms
    /// </summary>
    public class Trace : PropertyContainer<IPresenterTrace, VnaApp.Traces.ITrace>
    {
        /// <summary>
        /// Display-side trace that receives the final data, the scaling, the memory trace and the
        /// graph group. Its label manager is cached in the field below at construction, so both
        /// refer to the same manager.
        /// </summary>
        private readonly IDisplayTrace _displayControlTrace;
        /// <summary>
        /// Fixed at construction. It selects the site-master behaviour in the trace-type handler,
        /// the trace math mapping, the app event subscriptions, the title visibility and the
        /// distance label.
        /// </summary>
        private readonly bool _siteMasterTrace;
        private readonly ZENDARO.VnaGui.View.ITraceLabelManager _dcTraceLabelManager;
        /// <summary>
        /// Backing field for AppGraphObject. The property setter moves the XAxisUnitChanged
        /// subscription whenever this instance is replaced.
        /// </summary>
        private VnaApp.GraphTypeConversions.IGraphType _appGraphObject;

        #region Private Methods
        public Trace(IDisplayTrace displayControlTrace,
                     IPresenterTrace view,
                     VnaApp.Traces.ITrace app,
                     Action commitDelegate,
                     bool siteMasterTrace,
                     bool isSonic)
            : base(view, app, commitDelegate)
        {
            _displayControlTrace = displayControlTrace;
            _dcTraceLabelManager = _displayControlTrace.TraceLabelManager;

            _siteMasterTrace = siteMasterTrace;
            // Captured once from the app. It later indexes the time-response label tables in
            // UpdateSweepRangeLabel.
            TraceNumber = app.TraceNum;
            View.ActiveSweepList = app.DisplayMode.ActiveSweepList;

            // Only site-master traces get a combined trace-type selector. One TraceTypeEnum value
            // is split into response, graph type, sweep domain and amplitude scale type.
            if (siteMasterTrace)
            {
                Register(View.GetPropertyName(i => i.TraceType), (v, a) =>
                    {
                        // The app's response, graph-type and sweep-domain events are detached
                        // while the new type is applied, so notifications raised by SetTraceType
                        // do not write back into the view in the middle of this update. They are
                        // attached again at the end of the handler.
                        App.ResponseEvent -= AppResponseEvent;
                        App.GraphTypeEvent -= AppGraphTypeEvent;
                        App.SweepDomainEvent -= AppSweepDomainEvent;
                        PortNumberEnum port = v.DrivingPort;
                        ParamDefEnum param1 = v.Numerator;
                        ParamDefEnum param2 = v.Denominator;
                        TraceTypeEnum traceType = v.TraceType;

                        bool IsUserDefinedResponse;
                        // ToResponseType may rewrite port and parameters through its ref
                        // arguments. Those rewritten values reach the view only when it reports a
                        // user-defined response.
                        ResponseEnum response = GuiEnum.ToResponseType(traceType,
                                                                       out IsUserDefinedResponse, 
                                                                       ref port,
                                                                       ref param1, ref param2);
                        if (IsUserDefinedResponse)
                        {
                            v.DrivingPort = port;
                            v.Numerator = param1;
                            v.Denominator = param2;
                            v.SetUserDefinedResponse();
                        }
                        // The change flag is set on the app before the derived graph type, sweep
                        // domain and response are applied to it together in one SetTraceType call.
                        a.TraceTypeChange = true;
                        v.ResponseType = response;
                        v.GraphType = GuiEnum.ToGraphType(traceType);
                        v.SweepDomain = GuiEnum.ToSweepDomain(traceType);
                        v.AmplitudeCollection.ActiveAmplitudeType = GuiEnum.ToScaleType(traceType);
                        a.SetTraceType(v.GraphType, v.SweepDomain, v.ResponseType);
                        App.ResponseEvent += AppResponseEvent;
                        App.GraphTypeEvent += AppGraphTypeEvent;
                        App.SweepDomainEvent += AppSweepDomainEvent;
                    });
            }


            Register(View.GetPropertyName(i => i.ResponseType),
                     (v, a) =>
                     {
                         // The numerator and driving-port handlers are removed while the app's
                         // response values are copied into the view. This stops those writes from
                         // calling SetUserDefineResponse with a half-updated combination. They are
                         // registered again just after the copy.
                         UnRegisterUserDefineParameterChangeAsNeeded();
                         a.ResponseType = v.ResponseType;

                         View.DrivingPort = App.Response.DrivingPort;
                         View.Numerator = App.Response.Numerator;
                         View.Denominator = App.Response.Denominator;

                         RegisterUserDefineParameterChangeAsNeeded();

                         // Site-master traces pick the scale type from graph type, whether the
                         // domain is non-frequency, and response. Other traces derive it from
                         // graph type alone. The same choice is repeated in the graph-type and
                         // sweep-domain handlers.
                         v.AmplitudeCollection.ActiveAmplitudeType = _siteMasterTrace 
                             ? v.GraphType.ToCAAScaleType(v.SweepDomain != SweepDomainEnum.Frequency, v.ResponseType)
                             : v.GraphType.ToVnaScaleType();
                     });
            // Non-site-master traces start out with their numerator and driving-port handlers in
            // place.
            RegisterUserDefineParameterChangeAsNeeded();

            Register(View.GetPropertyName(i => i.GraphType),
                     (v, a) =>
                     {
                         a.GraphType = v.GraphType;
                         v.AmplitudeCollection.ActiveAmplitudeType = _siteMasterTrace
                                ? v.GraphType.ToCAAScaleType(v.SweepDomain != SweepDomainEnum.Frequency, v.ResponseType)
                                : v.GraphType.ToVnaScaleType();

                         // For site-master traces the app operation for a given view choice
                         // depends on the graph type. An active trace math operation is therefore
                         // recomputed after the graph type changes.
                         if (View.TraceMathOperation != GuiEnum.TraceMathOperation.None)
                         {
                             UpdateTraceMathOperation(siteMasterTrace);
                         }
                     });

            Register(View.GetPropertyName(i => i.SweepDomain),
                     (v, a) =>
                     {
                         // The marker control is told whether the new domain is time or distance
                         // before the app's domain changes. Markers are refired and reinitialised
                         // only when the control returns true.
                         bool changeMarkerControl = NotifyMarkerControl();
                         a.SweepDomain = v.SweepDomain;
                         v.AmplitudeCollection.ActiveAmplitudeType = _siteMasterTrace
                                ? v.GraphType.ToCAAScaleType(v.SweepDomain != SweepDomainEnum.Frequency, v.ResponseType)
                                : v.GraphType.ToVnaScaleType();

                         if (!changeMarkerControl)
                         {
                             return;
                         }
                         View.FireMarkerCollectionChangedEvent();
                         MarkersControl.InitMarkers();
                     });

            Register(View.GetPropertyName(i => i.ViewTraceMode),
                     (v, a) => { a.TraceMath.ViewTraceMode = (ViewTraceEnum)v.ViewTraceMode; });

            Register(View.GetPropertyName(i => i.TraceMathOperation),
                     (v, a) =>
                     {
                         // Updates the app operation, then the math label text, then the
                         // display-control title that shows it.
                         UpdateTraceMathOperation(siteMasterTrace);
                         TraceMathLabel = GetDCTraceMathDisplayLabel(v.TraceMathOperation);
                         UpdateDCTraceLabel();
                     });

            // Non-site-master traces have a separate data-math selector with four explicit
            // operations.
            if(!siteMasterTrace)
            {
                Register(View.GetPropertyName(i => i.DataMathOperation),
                    (v, a) =>
                        {
                            // Normal, or any value not listed, leaves the app operation at None.
                            TraceMathEnum dataMathEnum = TraceMathEnum.None;
                        
                            switch (v.DataMathOperation)
                            {
                                    case GuiEnum.DataMathOperation.Addition:
                                        dataMathEnum = TraceMathEnum.Addition;
                                        break;
                                    case GuiEnum.DataMathOperation.Subtraction:
                                        dataMathEnum = TraceMathEnum.Subtraction;
                                        break;
                                    case GuiEnum.DataMathOperation.Multiplication:
                                        dataMathEnum = TraceMathEnum.Multiplication;
                                        break;
                                    case GuiEnum.DataMathOperation.Division:
                                        dataMathEnum = TraceMathEnum.Division;
                                        break;
                                    default:
                                        break;
                            }

                            a.TraceMath.DataMemOperationType = dataMathEnum;

                            // Uses the data-math overload of the label lookup, so multiplication
                            // and division get their own titles.
                            TraceMathLabel = GetDCTraceMathDisplayLabel(v.DataMathOperation);
                            UpdateDCTraceLabel();
                        });
            } 

            // The smoothing binding exists only when the app supports smoothing. The view's
            // percent string is parsed and stored on the app as a float.
            if (app.Smoothing != null)
            {
                Register(View.GetPropertyName(i => i.SmoothingPercentage),
                         (v, a) =>
                         {
                             a.SmoothingPercentage = (float)TmUtilities.MSKParse(v.SmoothingPercentage,
                                                                                 TerminatorType.Percent);
                         });
            }

            // Requests raised by the view. Dispose removes each of these.
            view.CopyTraceEvent += ViewCopyTraceEvent;
            view.ClearMemoryTraceEvent += ViewClearMemoryTraceEvent;
            view.GetRawDataEvent += ViewGetRawDataEvent;
            view.GetMemoryRawDataEvent += ViewGetMemoryRawDataEvent;
            view.SetUserDefinedResponseEvent += ViewSetUserDefinedResponseEvent;
            view.GetSweepListEvent += ViewGetSweepListEvent;

            // The queue is cleared and the data-ready handler is called directly, so the view
            // starts with the app's current final data before any DataReadyForView event arrives.
            // The handler reads everything from App, so the 0 to NumPoints - 1 range in the
            // arguments is only passed along.
            View.FinalData.FinalDataQueue.Clear();
            FinalDataDataReady(this, new TraceDataEventArgs(app.FinalData.RealValues, 0, app.FinalData.NumPoints - 1));
        }

        /// <summary>
        /// Only non-site-master traces bind these two properties, so for a site-master trace this
        /// method does nothing. Denominator has no handler of its own; its current value goes along
        /// whenever numerator or port changes.
        /// </summary>
        private void UnRegisterUserDefineParameterChangeAsNeeded()
        {
            if (!_siteMasterTrace)
            {
                UnRegister(View.GetPropertyName(i => i.Numerator));
                UnRegister(View.GetPropertyName(i => i.DrivingPort));
            }

        }

        /// <summary>
        /// Either change sends the whole user-defined response (response type, port, numerator and
        /// denominator) to the app in one call.
        /// </summary>
        private void RegisterUserDefineParameterChangeAsNeeded()
        {
            if (!_siteMasterTrace)
            {
                Register(View.GetPropertyName(i => i.Numerator),
                         (v, a)
                         => a.SetUserDefineResponse(v.ResponseType, v.DrivingPort, v.Numerator, v.Denominator));


                Register(View.GetPropertyName(i => i.DrivingPort),
                         (v, a)
                         => a.SetUserDefineResponse(v.ResponseType, v.DrivingPort, v.Numerator, v.Denominator));
                
            }
        }

        /// <summary>
        /// Translates the view's trace math choice into the app operation. Site-master traces on
        /// TDS, impedance, leakage and TDLR graph types use the additive mapping, and all other
        /// site-master graph types use the multiplicative one. For example, Subtraction on a
        /// site-master trace outside that group becomes Division. Non-site-master traces always use
        /// the additive mapping.
        /// </summary>
        private void UpdateTraceMathOperation(bool siteMasterTrace)
        {
            TraceMathEnum traceMathOperation;
            if (siteMasterTrace)
            {
                switch (App.GraphType)
                {
                    case GraphTypeEnum.TDSParallel:
                    case GraphTypeEnum.TDSSeries:
                    case GraphTypeEnum.Impedance:
                    case GraphTypeEnum.ImpedanceMagnitude:
                    case GraphTypeEnum.LeakageSeries:
                    case GraphTypeEnum.LeakageParallel:
                    case GraphTypeEnum.TDLRSeries:
                        traceMathOperation = UseAdditionAndSubtraction();
                        break;
                    default:
                        traceMathOperation = UseMultiplicationAndDivision();
                        break;
                }
            }
            else
            {
                traceMathOperation = UseAdditionAndSubtraction();
            }
            // TraceMathDataMemOperationTypeEvent maps both Multiplication and Addition back to the
            // view's Addition, so the view keeps the same choice whichever app operation was
            // picked here.
            App.TraceMath.DataMemOperationType = traceMathOperation;
        }

        /// <summary>
        /// View Addition becomes Multiplication, Subtraction becomes Division, and Average stays
        /// Average. None or any other value gives None.
        /// </summary>
        private TraceMathEnum UseMultiplicationAndDivision()
        {
            TraceMathEnum traceMathOperation = TraceMathEnum.None;
            switch (View.TraceMathOperation)
            {
                case GuiEnum.TraceMathOperation.Addition:
                    traceMathOperation = TraceMathEnum.Multiplication;
                    break;
                case GuiEnum.TraceMathOperation.Subtraction:
                    traceMathOperation = TraceMathEnum.Division;
                    break;
                case GuiEnum.TraceMathOperation.Average:
                    traceMathOperation = TraceMathEnum.Average;
                    break;
                default:
                    break;
            }
            return traceMathOperation;
        }

        /// <summary>
        /// View Addition and Subtraction keep their meaning, Average becomes MulDivByTwo, and None
        /// or any other value gives None.
        /// </summary>
        private TraceMathEnum UseAdditionAndSubtraction()
        {
            TraceMathEnum traceMathOperation = TraceMathEnum.None;
            switch (View.TraceMathOperation)
            {
                case GuiEnum.TraceMathOperation.Addition:
                    traceMathOperation = TraceMathEnum.Addition;
                    break;
                case GuiEnum.TraceMathOperation.Subtraction:
                    traceMathOperation = TraceMathEnum.Subtraction;
                    break;
                case GuiEnum.TraceMathOperation.Average:
                    traceMathOperation = TraceMathEnum.MulDivByTwo;
                    break;
                default:
                    break;
            }
            return traceMathOperation;
        }

        private void ViewSetUserDefinedResponseEvent(object sender, EventArgs e)
        {
            // Sends ResponseEnum.None as the response type together with the view's port,
            // numerator and denominator. CommitDelegate then runs.
            App.SetUserDefineResponse(ResponseEnum.None,
                                      View.DrivingPort,
                                      View.Numerator,
                                      View.Denominator);
            CommitDelegate();
        }

        /// <summary>
        /// Returns an empty string for None and for unlisted values. UpdateDCTraceLabel then shows
        /// the scale label with no math suffix.
        /// </summary>
        private string GetDCTraceMathDisplayLabel(GuiEnum.TraceMathOperation traceMath)
        {
            switch (traceMath)
            {
                case GuiEnum.TraceMathOperation.Addition:
                    return "Trace + Mem";
                case GuiEnum.TraceMathOperation.Subtraction:
                    return "Trace - Mem";
                case GuiEnum.TraceMathOperation.Average:
                    return "(Trace + Mem)/2";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Same as the overload above, but also covers multiplication and division for the
        /// data-math selector.
        /// </summary>
        private string GetDCTraceMathDisplayLabel(GuiEnum.DataMathOperation dataMath)
        {
            switch (dataMath)
            {
                case GuiEnum.DataMathOperation.Addition:
                    return "Trace + Mem";
                case GuiEnum.DataMathOperation.Subtraction:
                    return "Trace - Mem";
                case GuiEnum.DataMathOperation.Multiplication:
                    return "Trace x Mem";
                case GuiEnum.DataMathOperation.Division:
                    return "Trace / Mem";
                default:
                    return "";
            }
        }

        public override void Dispose()
        {
            // Base disposal runs first. The view handlers added in the constructor are then
            // removed and the child controllers disposed. TDTraceSetup is optional and is skipped
            // when null.
            base.Dispose();
            View.CopyTraceEvent -= ViewCopyTraceEvent;
            View.ClearMemoryTraceEvent -= ViewClearMemoryTraceEvent;
            View.GetRawDataEvent -= ViewGetRawDataEvent;
            View.GetMemoryRawDataEvent -= ViewGetMemoryRawDataEvent;
            View.SetUserDefinedResponseEvent -= ViewSetUserDefinedResponseEvent;
            View.GetSweepListEvent -= ViewGetSweepListEvent;

            Amplitudes.Dispose();
            MarkersControl.Dispose();
            LimitLines.Dispose();
            if (TDTraceSetup != null)
            {
                TDTraceSetup.Dispose();
            }
        }

        /// <summary>
        /// App-to-view wiring. UnSubscribeAppEvents removes exactly the same set, with the same
        /// site-master branch. Site-master traces map app operations back to trace math. Other
        /// traces map them to data math and also follow numerator and driving-port changes.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            App.FinalData.DataReadyForView += FinalDataDataReady;
            App.MemoryBuffer.MemoryBufferDataSaved += MemoryBufferDataChanged;
            App.MemoryBuffer.MemoryBufferDataCleared += MemoryBufferDataChanged;
            App.TraceMath.ViewTraceModeEvent += TraceMathViewTraceModeEvent;
            if (_siteMasterTrace)
            {
                App.TraceMath.DataMemOperationTypeEvent += TraceMathDataMemOperationTypeEvent;
            }
            else
            {
                App.TraceMath.DataMemOperationTypeEvent += DataMathDataMemOperationTypeEvent;
                App.Response.ResponseNumeratorEvent += ResponseNumeratorEvent;
                App.Response.ResponseDrivingPortEvent +=ResponseDrivingPortEvent;
            }

            App.AverageCableLossUpdateEvent += AppAverageCableLossUpdateEvent;
            App.ResponseEvent += AppResponseEvent;
            App.GraphTypeEvent += AppGraphTypeEvent;
            App.SweepDomainEvent += AppSweepDomainEvent;
            App.ChangeTraceTypeEvent += AppChangeTraceTypeEvent;
            // Smoothing events are hooked only when the app has smoothing, matching the
            // conditional binding in the constructor.
            if (App.Smoothing != null)
            {
                App.SmoothingPercentageChangedEvent += AppSmoothingChangedEvent;
                App.SmoothingOnChangedEvent += AppSmoothingOnChangedEvent;
            }

            // Each child controller hooks its own app events. TDTraceSetup is optional.
            Amplitudes.SubscribeAppEvents();
            Markers.SubscribeAppEvents();
            LimitLines.SubscribeAppEvents();
            if (TDTraceSetup != null)
            {
                TDTraceSetup.SubscribeAppEvents();
            }
        }

        /// <summary>
        /// Non-site-master only: mirrors the app's driving port into the view.
        /// </summary>
        private void ResponseDrivingPortEvent(object sender, EventArgs e)
        {
            View.DrivingPort = App.Response.DrivingPort;
        }

        /// <summary>
        /// Non-site-master only: mirrors the app's numerator into the view.
        /// </summary>
        private void ResponseNumeratorEvent(object sender, EventArgs e)
        {
            View.Numerator = App.Response.Numerator;
        }

        /// <summary>
        /// Mirrors SubscribeAppEvents. It also detaches XAxisUnitChanged from the graph object
        /// currently held, which the AppGraphObject setter had attached.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            App.FinalData.DataReadyForView -= FinalDataDataReady;
            App.MemoryBuffer.MemoryBufferDataSaved -= MemoryBufferDataChanged;
            App.MemoryBuffer.MemoryBufferDataCleared -=
                MemoryBufferDataChanged;
            App.TraceMath.ViewTraceModeEvent -= TraceMathViewTraceModeEvent;
            if (_siteMasterTrace)
            {
                App.TraceMath.DataMemOperationTypeEvent -=
                    TraceMathDataMemOperationTypeEvent;
            }
            else
            {
                App.TraceMath.DataMemOperationTypeEvent -=
                    DataMathDataMemOperationTypeEvent;
                App.Response.ResponseNumeratorEvent -= ResponseNumeratorEvent;
                App.Response.ResponseDrivingPortEvent -=ResponseDrivingPortEvent;
            }
            App.AverageCableLossUpdateEvent -= AppAverageCableLossUpdateEvent;
            App.ResponseEvent -= AppResponseEvent;
            App.GraphTypeEvent -= AppGraphTypeEvent;
            App.SweepDomainEvent -= AppSweepDomainEvent;
            App.ChangeTraceTypeEvent -= AppChangeTraceTypeEvent;
            if (App.Smoothing != null)
            {
                App.SmoothingPercentageChangedEvent -= AppSmoothingChangedEvent;
                App.SmoothingOnChangedEvent -= AppSmoothingOnChangedEvent;
            }
            _appGraphObject.XAxisUnitChanged -= AppGraphObjectXAxisUnitChanged;
        }

        private void AppChangeTraceTypeEvent(object sender, TraceTypeEventArgs e)
        {
            // Applies the event's graph type, sweep domain and response to the view. Response
            // type, port and parameters are then read from the app's current state. After that the
            // presenter state and the display control are refreshed.
            View.GraphType = e.GraphType;
            View.SweepDomain = e.SweepDomain;
            View.ResponseType = e.ResponseType;
            View.ResponseType = App.ResponseType;
            View.DrivingPort = App.Response.DrivingPort;
            View.Numerator = App.Response.Numerator;
            View.Denominator = App.Response.Denominator;
            UpdatePresenter();
            UpdateDCwithApp();
        }

        private void UpdatePresenter()
        {
            // Assigning the property re-hooks the X-axis unit event and recomputes both axis
            // validators when the graph object instance changes.
            AppGraphObject = App.GraphObject;
            UpdateTraceYTerminator();
            UpdateViewGraphObject();
            
            // Without a parent collection, the active-trace domain notification and the scale
            // label update are skipped.
            if (Parent == null)
            {
                return;
            }

            // The parent is told about a domain change only when this trace's view is the active
            // one.
            if (Parent.TracesView.ActiveTrace == View)
            {
                Parent.NotifyActiveTraceSweepDomainChanged(App.SweepDomain);
            }

            Amplitudes.ScaleTypeLabel = Amplitudes.GetDCScaleTypeLabel(View.AmplitudeCollection.ActiveAmplitudeType);
        }

        private void AppSweepDomainEvent(object sender, OneParamEventArg<SweepDomainEnum> e)
        {
            // Copies the app's sweep domain to the view. The same active-trace notification as in
            // UpdatePresenter follows, and then the display refresh. When there is no parent, the
            // display refresh is skipped as well.
            View.SweepDomain = App.SweepDomain;
            if (Parent == null)
            {
                return;
            }

            if (Parent.TracesView.ActiveTrace == View)
            {
                Parent.NotifyActiveTraceSweepDomainChanged(App.SweepDomain);
            }

            UpdateDCwithApp();
        }

        private VnaApp.GraphTypeConversions.IGraphType AppGraphObject
        {
            get { return _appGraphObject; }
            // Assigning the same instance does nothing. Otherwise the old object's X-axis event is
            // unhooked, the new object is stored, both axis terminators are recomputed, and the
            // new object's event is hooked.
            set
            {
                if (_appGraphObject == value)
                {
                    return;
                }

                if (_appGraphObject != null)
                {
                    _appGraphObject.XAxisUnitChanged -= AppGraphObjectXAxisUnitChanged;
                }

                _appGraphObject = value;
                UpdatePresenterTraceTerminator();

                if (_appGraphObject != null)
                {
                    _appGraphObject.XAxisUnitChanged += AppGraphObjectXAxisUnitChanged;
                }
            }            
        }

        private void AppGraphObjectXAxisUnitChanged(object sender, OneParamEventArg<TerminatorType> e)
        {
            // Only the X side is rebuilt, because only the X-axis unit changed.
            UpdateTraceXTerminator();
        }

        private void AppGraphTypeEvent(object sender, OneParamEventArg<GraphTypeEnum> e)
        {
            // A new graph type may bring a new graph object. The object is updated first, so the Y
            // validator and the view graph copy read the new units.
            AppGraphObject = App.GraphObject;
            View.GraphType = App.GraphType;
            UpdateTraceYTerminator();
            UpdateViewGraphObject();
            UpdateDCwithApp();
        }

        private void AppResponseEvent(object sender, OneParamEventArg<ResponseEnum> e)
        {
            // The response type is copied back from the app, and the scale label and display title
            // are refreshed to match it.
            View.ResponseType = App.ResponseType;
            Amplitudes.ScaleTypeLabel = Amplitudes.GetDCScaleTypeLabel(View.AmplitudeCollection.ActiveAmplitudeType);
            UpdateDCTraceLabel();
        }

        private bool NotifyMarkerControl()
        {
            // Passes true for time or distance and false for frequency. The control's return value
            // decides whether markers are rebuilt in the sweep-domain handler.
            return MarkersControl.NotifyDomainChange(View.SweepDomain == SweepDomainEnum.Time ||
                                                     View.SweepDomain == SweepDomainEnum.Distance);
        }

        public void InitGraphObject()
        {
            // Initialises only the amplitude controller. The full initialisation is InitApp.
            Amplitudes.InitApp();
        }
        
        public override void InitApp()
        {
            // A user-defined response goes straight to the app with its port and parameters. Any
            // other response replays the registered ResponseType handler.
            if (View.ResponseType.IsUserDefined())
            {
                App.SetUserDefineResponse(View.ResponseType,
                              View.DrivingPort,
                              View.Numerator,
                              View.Denominator);
            }
            else
            {
                ResolveViewChange(View.GetPropertyName(i => i.ResponseType), View);
            }
      
            // The graph type, domain and smoothing handlers are replayed next, so the app holds
            // the view's settings before the presenter state is derived from it.
            ResolveViewChange(View.GetPropertyName(i => i.GraphType), View);
            ResolveViewChange(View.GetPropertyName(i => i.SweepDomain), View);
            ResolveViewChange(View.GetPropertyName(i => i.SmoothingPercentage), View);
            
            UpdatePresenter();
            // The memory buffer stored in the view is pushed into the app first. Then, when the
            // data is valid, it is copied back so the view fields reflect the app's values.
            UpdateMemoryBuffers();
            if (View.MemoryBuffer.IsDataValid)
            {
                UpdateViewMemoryBuffer();
            }
      
            // Trace view mode and trace math are applied after the memory buffer has been
            // restored. Data math is applied only for non-site-master traces.
            ResolveViewChange(View.GetPropertyName(i => i.ViewTraceMode), View);
            ResolveViewChange(View.GetPropertyName(i => i.TraceMathOperation), View);

            if(!_siteMasterTrace)
            {
                ResolveViewChange(View.GetPropertyName(i => i.DataMathOperation), View);
            }
            
            Markers.InitApp();
            LimitLines.InitApp();
            if (TDTraceSetup != null)
            {
                TDTraceSetup.InitApp();
            }
        }

        public override void UpdateDCwithApp()
        {
            // Site-master traces show the measurement and application titles. Other traces hide
            // both.
            if (_siteMasterTrace)
            {
                _dcTraceLabelManager.SetMeasurementTitleOnOff(true);
                _dcTraceLabelManager.SetApplicationTitleOnOff(true);
            }
            else
            {
                _dcTraceLabelManager.SetMeasurementTitleOnOff(false);
                _dcTraceLabelManager.SetApplicationTitleOnOff(false);
            }
            // The display receives the view's final data and scaling before the child controllers
            // update, and the labels and memory trace are refreshed last.
            _displayControlTrace.ViewFinalData = View.FinalData;
            Amplitudes.DC = _displayControlTrace.Scaling;
            Amplitudes.UpdateDCwithApp();

            LimitLines.UpdateDCwithApp();

            Markers.UpdateDCwithApp();
            if (TDTraceSetup != null)
            {
                TDTraceSetup.UpdateDCwithApp();
            }

            UpdateDCTraceLabel();
            UpdateDCMemoryBuffer();
        }

        internal void UpdatePresenterTraceTerminator()
        {
            // Refreshes the X and Y validators from the current graph object, which must be set.
            UpdateTraceXTerminator();
            UpdateTraceYTerminator();
        }
 
        /// <summary>
        /// Copies the X-axis unit to the view graph object and the markers, and retypes the
        /// limit-line controller. It then builds the limit-line X validator for that unit. Hertz
        /// uses the system frequency range and step, and meters and feet share the distance limits.
        /// Seconds use the time limits, and any other unit gets a range of 0 to 0 with step 0.
        /// </summary>
        internal void UpdateTraceXTerminator()
        {
            View.GraphObject.XAxisUnit = AppGraphObject.XAxisUnit;
            Markers.PositionTerminator = AppGraphObject.XAxisUnit;
            ((ILimitLineControllerPresenter)View.LimitLineController).UpdateTerminatorType(AppGraphObject.XAxisUnit,
                                                                                           AppGraphObject.YAxisUnit);
            double min;
            double max;
            double minStep;

            switch (AppGraphObject.XAxisUnit)
            {
                case TerminatorType.Hertz:
                    min = SystemConfigurable.MinSystemFreq;
                    max = SystemConfigurable.MaxSystemFreq;
                    minStep = SystemConfigurable.MinStepFreq;
                    break;
                case TerminatorType.DistanceMeterUnit:
                case TerminatorType.DistanceFtUnit:
                    min = VnaConfigurable.MinDistance;
                    max = VnaConfigurable.MaxDistance;
                    minStep = VnaConfigurable.MinStepDist;
                    break;
                case TerminatorType.Second:
                    min = VnaConfigurable.MinTime;
                    max = VnaConfigurable.MaxTime;
                    minStep = VnaConfigurable.MinStepTime;
                    break;
                default:
                    min = 0;
                    max = 0;
                    minStep = 0;
                    break;
            }

            RangeAndPrecisionValidator<double> xValidator =
                new RangeAndPrecisionValidator<double>(new ValidationSpec<double>(min, max, minStep));
            View.LimitLineController.XValidator = xValidator;
        }

        private void UpdateTraceYTerminator()
        {
            ((ILimitLineControllerPresenter)View.LimitLineController).UpdateTerminatorType(AppGraphObject.XAxisUnit,
                                                                                           AppGraphObject.YAxisUnit);
            RangeValidator<float> yValidator =
                new RangeValidator<float>(new ValidationSpec<float>(App.Scaling.MinValue,
                                                                    App.Scaling.MaxValue));
            View.LimitLineController.YValidator = yValidator;
        }

        internal void UpdateViewGraphObject()
        {
            // Fills the graph object lazily when it has not been set yet. This goes through the
            // setter, so the X-axis subscription and the terminators are set up too.
            if (AppGraphObject == null)
            {
                AppGraphObject = App.GraphObject;
            }

            // Copies units, graph type, group and the final-data conversion delegate onto the
            // view's graph object. The display control's graph group is set to match.
            VnaGui.View.IGraphType graphView = View.GraphObject;

            graphView.XAxisUnit = AppGraphObject.XAxisUnit;
            graphView.YAxisUnit = AppGraphObject.YAxisUnit;
            graphView.GraphType = AppGraphObject.GraphType;
            graphView.GraphTypeGroup = AppGraphObject.GraphTypeGroup;
            graphView.FinalDataConversionDelegate = AppGraphObject.FinalDataConversionDelegate;
            _displayControlTrace.GraphGroup = AppGraphObject.GraphTypeGroup;
        }

        [Async]
        private void AppAverageCableLossUpdateEvent(object sender, OneParamEventArg<float> e)
        {
            // The loss value is formatted as a power-unit presentation string for display. The raw
            // float is still passed along in the fired event.
            View.AverageCableLoss = TmUtilities.Format(e.Arg1, TerminatorType.PowerUnit).ToPresentationString();
            View.FireAverageCableLossUpdateEvent(e.Arg1);
        }

        private void AppSmoothingChangedEvent(object sender, OneParamEventArg<float> e)
        {
            // The app's float percentage is formatted back into the view's percent string.
            View.SmoothingPercentage = TmUtilities.Format(e.Arg1, TerminatorType.Percent);
        }

        private void AppSmoothingOnChangedEvent(object sender, EventArgs e)
        {
            View.SetSmoothingFlag(App.SmoothingOn);
        }

        private void FinalDataDataReady(object sender, TraceDataEventArgs e)
        {
            // When the point count changes (for example from 401 to 201), the queued final data is
            // cleared before the new values are assigned.
            if (View.FinalData.NumPoints != App.FinalData.NumPoints)
            {
                View.FinalData.FinalDataQueue.Clear();
            }

            // Every field is taken from App.FinalData rather than from the event arguments.
            // FireUpdateEvent runs after all fields are set, so listeners see a consistent set.
            View.FinalData.RealValues = App.FinalData.RealValues;
            View.FinalData.ImagValues = App.FinalData.ImagValues;
            View.FinalData.NumPoints = App.FinalData.NumPoints;
            View.FinalData.StartIndex = App.FinalData.StartIndex;
            View.FinalData.StopIndex = App.FinalData.StopIndex;
            View.FinalData.PointsToProcess = App.FinalData.PointsToProcess;
            View.FinalData.UsingDefaultData = App.FinalData.UsingDefaultData;
            View.FinalData.FireUpdateEvent(View);
        }

        /// <summary>
        /// Only valid data is pushed. A clear that leaves the buffer invalid marks the view's
        /// buffer invalid, so the display hides the memory trace.
        /// </summary>
        private void MemoryBufferDataChanged(object sender, EventArgs eventArgs)
        {
            if (App.MemoryBuffer.IsDataValid)
            {
                UpdateViewMemoryBuffer();
            }
            else
            {
                View.MemoryBuffer.IsDataValid = false;
            }
            // The display refresh runs for both valid and invalid data, so an invalidated buffer
            // hides the memory trace.
            UpdateDCMemoryBuffer();
        }

        private void UpdateViewMemoryBuffer()
        {
            // Copies validity, data arrays, indices and point counts from the app's memory buffer
            // into the view's.
            View.MemoryBuffer.IsDataValid = App.MemoryBuffer.IsDataValid;

            View.MemoryBuffer.Data.RealValues = App.MemoryBuffer.Data.RealValues;
            View.MemoryBuffer.Data.ImagValues = App.MemoryBuffer.Data.ImagValues;
            View.MemoryBuffer.Data.NumPoints = App.MemoryBuffer.Data.NumPoints;
            View.MemoryBuffer.Data.StartIndex = App.MemoryBuffer.Data.StartIndex;
            View.MemoryBuffer.Data.StopIndex = App.MemoryBuffer.Data.StopIndex;
            View.MemoryBuffer.Data.PointsToProcess = App.MemoryBuffer.Data.PointsToProcess;

            // Start and stop are formatted with the terminator type read from the view's current
            // text, so the unit already shown is kept.
            View.MemoryBuffer.Start = TmUtilities.Format(App.MemoryBuffer.Start,
                                                         TmUtilities.GetTerminatorType(View.MemoryBuffer.Start));
            View.MemoryBuffer.Stop = TmUtilities.Format(App.MemoryBuffer.Stop,
                                                        TmUtilities.GetTerminatorType(View.MemoryBuffer.Stop));
            View.MemoryBuffer.DataPoints = App.MemoryBuffer.DataPoints;
            View.MemoryBuffer.GraphType = App.MemoryBuffer.GraphType;
            View.MemoryBuffer.ResponseType = App.MemoryBuffer.ResponseType;
        }

        private void UpdateDCMemoryBuffer()
        {
            // The live trace is hidden only in MemoryOnly mode. The memory trace is hidden first
            // and shown again only when the mode is not TraceOnly and the buffer is valid. For
            // example, TraceOnly mode with valid data leaves it hidden.
            _displayControlTrace.ShowLiveTrace = View.ViewTraceMode != GuiEnum.TracesShown.MemoryOnly;

            _displayControlTrace.MemoryTrace.Visible = false;
            _displayControlTrace.MemoryTrace.ViewFinalData = View.MemoryBuffer.Data;

            if (View.ViewTraceMode == GuiEnum.TracesShown.TraceOnly)
            {
                return;
            }

            if (!View.MemoryBuffer.IsDataValid)
            {
                return;
            }

            // Marks the memory trace for redraw before it is shown.
            _displayControlTrace.MemoryTrace.IsPendingUpdate = true;
            _displayControlTrace.MemoryTrace.Visible = true;
        }

        private void ViewCopyTraceEvent(object sender, EventArgs e)
        {
            StoreTraceToMemory(true);
        }

        internal void StoreTraceToMemory(bool captureData)
        {
            // The view's raw arrays are passed to the app with the capture flag. The conversion
            // delegate is then taken from the app's current graph object, so the memory data
            // converts the same way as the live trace.
            App.StoreTraceToMemory(View.MemoryBuffer.RawReal, View.MemoryBuffer.RawImag, captureData);
            View.MemoryBuffer.FinalDataConversionDelegate = App.GraphObject.FinalDataConversionDelegate;
        }

        private void ViewClearMemoryTraceEvent(object sender, EventArgs e)
        {
            // Only clears the app buffer. The view and display follow through the
            // MemoryBufferDataCleared handler.
            App.ClearMemoryBuffer();
        }

        private void ViewGetRawDataEvent(object sender, EventArgs e)
        {
            List<float> realValues;
            List<float> imagValues;

            // The app's raw points are read under its data lock and split into separate real and
            // imaginary lists. The view is assigned only after the lock is released.
            lock (App.DataSyncObject)
            {
                int count = App.RawData.Count;
                realValues = new List<float>(count);
                imagValues = new List<float>(count);
                for (int index = 0; index < count; index++)
                {
                    FloatComplex point = App.RawData[index];
                    realValues.Add(point.Real);
                    imagValues.Add(point.Imag);
                }
            }

            View.RawData.RealValues = realValues;
            View.RawData.ImagValues = imagValues;
        }

        private void ViewGetMemoryRawDataEvent(object sender, EventArgs e)
        {
            List<float> realValues;
            List<float> imagValues;

            // Same copy as for live raw data, but from the app's memory raw buffer into the view's
            // memory raw data.
            lock (App.DataSyncObject)
            {
                int count = App.MemoryRawBuf.Count;
                realValues = new List<float>(count);
                imagValues = new List<float>(count);
                for (int index = 0; index < count; index++)
                {
                    FloatComplex point = App.MemoryRawBuf[index];
                    realValues.Add(point.Real);
                    imagValues.Add(point.Imag);
                }
            }

            View.MemoryRawData.RealValues = realValues;
            View.MemoryRawData.ImagValues = imagValues;
        }

        private void ViewGetSweepListEvent(object sender, EventArgs e)
        {
            // Refreshes the view's sweep list from the app's display mode on request.
            View.ActiveSweepList = App.DisplayMode.ActiveSweepList;
        }

        private void TraceMathViewTraceModeEvent(object sender, OneParamEventArg<ViewTraceEnum> e)
        {
            // The app mode is cast straight to the view enum. The view's memory buffer and the
            // display visibility are then refreshed for the new mode.
            View.ViewTraceMode = (GuiEnum.TracesShown)e.Arg1;
            UpdateViewMemoryBuffer();
            UpdateDCMemoryBuffer();
        }

        private void TraceMathDataMemOperationTypeEvent(object sender, OneParamEventArg<TraceMathEnum> e)
        {
            GuiEnum.TraceMathOperation traceMathOperation = GuiEnum.TraceMathOperation.None;
            // Folds the app's operation pairs onto the view's three choices. Addition or
            // Multiplication become Addition, Subtraction or Division become Subtraction, and
            // MulDivByTwo or Average become Average.
            switch (e.Arg1)
            {
                case TraceMathEnum.Addition:
                case TraceMathEnum.Multiplication:
                    traceMathOperation = GuiEnum.TraceMathOperation.Addition;
                    break;
                case TraceMathEnum.Subtraction:
                case TraceMathEnum.Division:
                    traceMathOperation = GuiEnum.TraceMathOperation.Subtraction;
                    break;
                case TraceMathEnum.MulDivByTwo:
                case TraceMathEnum.Average:
                    traceMathOperation = GuiEnum.TraceMathOperation.Average;
                    break;
                default:
                    break;
            }
            View.TraceMathOperation = traceMathOperation;
        }

        private void DataMathDataMemOperationTypeEvent(object sender, OneParamEventArg<TraceMathEnum> e)
        {
            GuiEnum.DataMathOperation dataMathOperation = GuiEnum.DataMathOperation.Normal;
            // Only the four explicit operations have data-math equivalents. None, Average and
            // MulDivByTwo all show as Normal.
            switch (e.Arg1)
            {
                case TraceMathEnum.Addition:
                    dataMathOperation = GuiEnum.DataMathOperation.Addition;
                    break;
                case TraceMathEnum.Subtraction:
                    dataMathOperation = GuiEnum.DataMathOperation.Subtraction;
                    break;
                case TraceMathEnum.Multiplication:
                    dataMathOperation = GuiEnum.DataMathOperation.Multiplication;
                    break;
                case TraceMathEnum.Division:
                    dataMathOperation = GuiEnum.DataMathOperation.Division;
                    break;
                default:
                    break;
            }
            View.DataMathOperation = dataMathOperation;
        }
        #endregion

        #region Properties
        public AmplitudeCollection Amplitudes { get; set; }

        public VnaApp.VnaEnum.TraceEnum TraceNumber { get; private set; }

        public MarkerCollection Markers
        {
            get { return MarkersControl.Markers; }
        }

        public MarkerCollectionControl MarkersControl { get; set; }

        public LimitLineLinker LimitLines { get; set; }

        public TDTraceSetup TDTraceSetup { get; set; }

        internal void UpdateDCTraceLabel()
        {
            // A non-empty MeasurementLabel replaces the scale label. With scale label "S" and math
            // label "Trace - Mem", the title becomes "S (Trace - Mem)". In Average mode it becomes
            // "S (Trace + Mem)/2", with no added parentheses. The Average test uses
            // TraceMathOperation even when the label came from the data-math selector.
            string scaleTypeLabel = String.IsNullOrEmpty(MeasurementLabel) 
                                    ? Amplitudes.ScaleTypeLabel 
                                    : MeasurementLabel;

            string traceMathLabel = String.IsNullOrEmpty(TraceMathLabel)
                                    ? scaleTypeLabel
                                    : View.TraceMathOperation == GuiEnum.TraceMathOperation.Average 
                                    ? scaleTypeLabel + " " + TraceMathLabel
                                    : scaleTypeLabel + " (" + TraceMathLabel + ")";

            // The sweep-range and calibration labels are refreshed together with the title.
            _displayControlTrace.TraceLabelManager.SetMeasurementTitleText(traceMathLabel);
            UpdateSweepRangeLabel();
            UpdateDCCalibrationLabel();
        }

        private void UpdateSweepRangeLabel()
        {
            // Start and stop captions are looked up by sweep domain. The extra info line is hidden
            // for frequency. For time it shows the time-response label for this trace number. For
            // distance it shows the cable label alone for site-master traces, and the
            // time-response label plus the cable label otherwise.
            _dcTraceLabelManager.SetStartText(TraceLabelManager.StartLabels[View.SweepDomain]);
            _dcTraceLabelManager.SetStopText(TraceLabelManager.StopLabels[View.SweepDomain]);

            switch (View.SweepDomain)
            {
                case SweepDomainEnum.Frequency:
                    _dcTraceLabelManager.SetDisTimeInfoOnOff(false);
                    break;
                case SweepDomainEnum.Time:
                    _dcTraceLabelManager.SetDisTimeInfoText(TraceLabelManager.TimeResponseLabels[View.TraceNumber]);
                    _dcTraceLabelManager.SetDisTimeInfoOnOff(true);
                    break;
                case SweepDomainEnum.Distance:
                    string response = _siteMasterTrace
                                          ? TraceLabelManager.CableLabel
                                          : TraceLabelManager.TimeResponseLabels[View.TraceNumber] + " " +
                                            TraceLabelManager.CableLabel;
                    _dcTraceLabelManager.SetDisTimeInfoText(response);
                    _dcTraceLabelManager.SetDisTimeInfoOnOff(true);
                    break;
            }
        }

        private void UpdateDCCalibrationLabel()
        {
            string calScaleTypeStr;
            Color calScaleTypeColor;

            // User calibration takes precedence over ReadyCal. The view's calibration status and
            // the title text and colour are set from the first rule that applies, with Off as the
            // fallback.
            if (DoesUserCalApply(View.ResponseType))
            {
                View.SetTraceCalStatus(CoreGuiEnum.UserCalStatus.On);
                calScaleTypeStr = "CALIBRATION ON";
                calScaleTypeColor = Color.Green;
            }
            else if (DoesReadyCalApply(View.ResponseType))
            {
                View.SetTraceCalStatus(CoreGuiEnum.UserCalStatus.Ready);
                calScaleTypeStr = "1-PORT ReadyCal ON";
                calScaleTypeColor = Color.White;
            }
            else
            {
                View.SetTraceCalStatus(CoreGuiEnum.UserCalStatus.Off);
                calScaleTypeStr = "CALIBRATION OFF";
                calScaleTypeColor = Color.Red;
            }

            // When user calibration is forced off, the temperature-out-of-range text is appended
            // to whichever calibration text was chosen.
            if (TraceLabelManager.UserCalForcedOff)
            {
                _dcTraceLabelManager.SetApplicationTitleText(calScaleTypeStr + " " +
                                                             TraceLabelManager.TempOutOfRangeStr, calScaleTypeColor);
            }
            else
            {
                _dcTraceLabelManager.SetApplicationTitleText(calScaleTypeStr, calScaleTypeColor);
            }
        }

        private bool DoesReadyCalApply(ResponseEnum response)
        {
            // A null response list gives false before Contains is reached. All three conditions
            // must hold.
            return TraceLabelManager.DefaultCalibratedResponses != null &&
                   TraceLabelManager.DefaultCalibratedResponses.Contains(response) &&
                   TraceLabelManager.ReadyCalOn;
        }

        private bool DoesUserCalApply(ResponseEnum response)
        {
            // Same rule as DoesReadyCalApply, using the user-calibration list and flag.
            return TraceLabelManager.UserCalibratedResponses != null && 
                   TraceLabelManager.UserCalibratedResponses.Contains(response) &&
                   TraceLabelManager.UserCalOn;
        }

        #region TraceMath Labels
        /// <summary>
        /// Set by the trace math and data math handlers. An empty value means the title has no math
        /// suffix.
        /// </summary>
        private string TraceMathLabel { get; set; }
        #endregion

        #region Display Control Trace Title
        /// <summary>
        /// When non-empty, replaces the amplitude scale label in the display title.
        /// </summary>
        internal string MeasurementLabel { get; set; }

        /// <summary>
        /// Supplies label tables and calibration flags. It is separate from the display control's
        /// label manager held in _dcTraceLabelManager.
        /// </summary>
        internal TraceLabelManager TraceLabelManager { get; set; }

        #endregion

        /// <summary>
        /// May be null. UpdatePresenter and AppSweepDomainEvent then skip their active-trace
        /// handling.
        /// </summary>
        internal TraceCollection Parent { get; set; }

        internal double RefImpedance { get; set; }

        #endregion


        private void UpdateMemoryBuffers()
        {
            // Does nothing unless the view holds valid memory data.
            if (!View.MemoryBuffer.IsDataValid)
            {
                return;
            }

            // Rebuilds the app's memory buffer from the values saved in the view. Copies of the
            // raw arrays are made, start and stop are parsed with their own terminator types, and
            // points and response type are passed as stored.
            List<float> real = new List<float>(View.MemoryBuffer.RawReal);
            List<float> imag = new List<float>(View.MemoryBuffer.RawImag);
            double sta = TmUtilities.MSKParse(View.MemoryBuffer.Start,
                                              TmUtilities.GetTerminatorType(View.MemoryBuffer.Start));
            double stp = TmUtilities.MSKParse(View.MemoryBuffer.Stop,
                                              TmUtilities.GetTerminatorType(View.MemoryBuffer.Stop));
            int points = View.MemoryBuffer.DataPoints;
            ZENDARO.VnaApp.VnaEnum.ResponseEnum response = View.MemoryBuffer.ResponseType;
            App.RecallMemoryBuffer(real, imag, sta, stp, points, response);
        }

        protected override void OnTwiddleBackward(object sender)
        {
            // The sender is the control name. Only "SmoothingPercentage" is handled, and any other
            // name is ignored after the step is computed.
            string controlName = (string)sender;
            SetDefaultStepForTwiddle();
            // TwiddleBackward returns a function, which is invoked at once to get this step's
            // size.
            double stepValue = Twiddler.TwiddleBackward()();
            switch (controlName)
            {
                case "SmoothingPercentage":
                    SetSmoothingPercentageToView(stepValue, false);
                    break;
            }
        }

        protected override void OnTwiddleForWard(object sender)
        {
            string controlName = (string)sender;
            SetDefaultStepForTwiddle();
            // Same as the backward case. The step comes from the forward twiddle and is added
            // instead of subtracted.
            double stepValue = Twiddler.TwiddleForWard()();
            switch (controlName)
            {
                case "SmoothingPercentage":
                    SetSmoothingPercentageToView(stepValue, true);
                    break;
            }
        }

        private void SetSmoothingPercentageToView(double nextValue, bool isIncrease)
        {
            // Parses the current percent text, adds or subtracts the step, and writes it back
            // formatted. For example, 50% with an increasing step of 3 becomes 53%.
            double currValue = TmUtilities.MSKParse(View.SmoothingPercentage, TerminatorType.Percent);
            if (isIncrease)
            {
                currValue = currValue + nextValue;
            }
            else
            {
                currValue = currValue - nextValue;
            }
            View.SmoothingPercentage = TmUtilities.Format(currValue, TerminatorType.Percent);

        }

        private void SetDefaultStepForTwiddle()
        {
            // Maps the twiddle level to a step size. Levels 2 to 20 give 1, 21 to 30 give 3, 31 to
            // 40 give 4, 41 to 50 give 5, 51 to 60 give 6, and 61 to 100 give 7. Any other level,
            // including 1 and below or above 100, gives 10.
            Twiddler.AcceleratorProc =
                level => level > 1 && level <= 10 ? 1 :
                level > 10 && level <= 20 ? 1 :
                level > 20 && level <= 30 ? 3 :
                level > 30 && level <= 40 ? 4 :
                level > 40 && level <= 50 ? 5 :
                level > 50 && level <= 60 ? 6 :
                level > 60 && level <= 100 ? 7 : 10;
        }

        public void SetTraceTitle(string title)
        {
            // Forwards the title to the view.
            View.SetTraceTitle(title);
        }
    }
}
