/*
 * Builds the channel's post-processing controls, one per ChannelProcessingEnum value, through the
 * LazyObjectCreator base, and wires each new control back into the application and its traces. The
 * constructors take only system services, an InstaCal module and a HAM query. VnaAppContext,
 * Application and MessageQueue are assigned afterwards and must be set before BuildObjects runs,
 * because its cases dereference them. After every build, including the default one, the
 * application's ChannelProcessingControls is set to the base's object collection.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Actions;
using ZENDARO.SysServices;
using IntMTConstants = ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.Common;
using ZENDARO.Core.MessageQueues;
using ZENDARO.VnaApp.Channels;
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.RFCalibration.Factory;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Configurable;
using ZENDARO.Vna.App.PostProcessings;
using ZENDARO.Vna.App.ReferencePlaneExtension;

namespace ZENDARO.VnaApp.Factory
{
    internal partial class ApplicationProcessingCreator : LazyObjectCreator<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl>
    {
        private IVnaAppContext _vnaAppContext;

        private IVnaApplication _application;

        private readonly ISystemServices _sysServices;
        private readonly IInstaCalModule _instaCal;
        private readonly IHamQuery _hamQuery;        

        /// <summary>
        /// Read from SystemConfigurable.NumPorts when the creator is constructed; it is the port
        /// count given to both the RF calibrator and the reference plane.
        /// </summary>
        private readonly int _maxPortsAvailable = SystemConfigurable.NumPorts;

        public ApplicationProcessingCreator(ISystemServices sysServices, IInstaCalModule instaCal, IHamQuery hamQuery)
        {
            _sysServices = sysServices;
            if (instaCal != null)
                _instaCal = instaCal;
            _hamQuery = hamQuery;        
        }

        public ApplicationProcessingCreator(ISystemServices sysServices, IInstaCalModule instaCal, IObjectCollection<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl> channelProcessing, IHamQuery hamQuery)
            : base(channelProcessing)
        {
            _sysServices = sysServices;
            if (instaCal != null)
                _instaCal = instaCal;
            _hamQuery = hamQuery;
        }

        internal IVnaAppContext VnaAppContext
        {
            get {return _vnaAppContext; }
            set { _vnaAppContext = value; }
        }

        internal IActionContext ActionContext { get; set; }
        
        internal IRawMessageQueue MessageQueue { get; set; }

        internal IVnaApplication Application
        {
            get { return _application; }
            set { _application = value; }
        }

        /// <summary>
        /// Dereferences _application, so reading this before Application is assigned throws
        /// NullReferenceException.
        /// </summary>
        private ITraceCollection TraceCollection
        {
            get { return _application.TraceCollection; }
        }

        /// <summary>
        /// Likewise needs VnaAppContext to be assigned first.
        /// </summary>
        private IPostProcessingContext PostProcessingContext
        {
            get { return _vnaAppContext.PostProcessingContext; }
        }

        /// <summary>
        /// Copies the event's boolean into the context's RF cal state bit.
        /// </summary>
        private void ApplicationProcessingCreatorIsCalStateChangedEvent(object sender, Common.Events.OneParamEventArg<bool> e)
        {
            _vnaAppContext.SetRFCalStateBit(e.Arg1);
        }

        public override IPostProcessingControl BuildObjects(IntMTConstants.ChannelProcessingEnum value)
        {
            IPostProcessingControl postProcessingControl;
                        
            switch (value)
            {
                // Copies TracePoints into TracePointBuffer. ProcessChannelBuffer below copies the
                // same two buffers in the opposite direction, with the final argument true instead
                // of false.
                case IntMTConstants.ChannelProcessingEnum.CaptureBeforeChannelProcessing:
                    postProcessingControl = new CopyChannelDataControl(PostProcessingContext.PostProcessingParam, PostProcessingContext.ApplicationData.TracePoints, PostProcessingContext.ApplicationData.TracePointBuffer, false) { ID = value };                    
                    break;
                case IntMTConstants.ChannelProcessingEnum.ProcessChannelBuffer:
                    postProcessingControl = new CopyChannelDataControl(PostProcessingContext.PostProcessingParam, PostProcessingContext.ApplicationData.TracePointBuffer, PostProcessingContext.ApplicationData.TracePoints, true) { ID = value };
                    // Each trace's CaptureRawTracePoints delegate returns the control built here.
                    // The lambda captures the local variable, so every trace shares the one
                    // instance.
                    foreach (ITrace trace in TraceCollection)
                    {
                        Trace traceObject = (Trace)trace;
                        traceObject.CaptureRawTracePoints = new Func<IPostProcessingControl>( () => { return postProcessingControl; });
                    }
                    break;
                case IntMTConstants.ChannelProcessingEnum.RatioParam:
                    // The ratio processing is built from a factory over the app context. Its
                    // output supplies the control, and the whole output is then bound into the
                    // application.
                    IRatioParamProcessingInput ratioInput = new RatioParamProcessingInput(_vnaAppContext);
                    IRatioParamProcessingOutput ratioOutput = new RatioParamProcessingFactory(ratioInput).GetRatioParamProcessingOutput();
                    postProcessingControl = ratioOutput.GetRatioParamProcessingControl();
                    BindingRatioParamProcessingOutputToApplication(ratioOutput);
                    break;                
                case IntMTConstants.ChannelProcessingEnum.RFCal:                    
                    // One RFCalTraceInput is made per trace in the collection at build time.
                    // Traces added later are not in this list.
                    List<IRFCalTraceInput> rFCalTraces = new List<IRFCalTraceInput>();
                    foreach (ITrace trace in TraceCollection)
                    {
                        rFCalTraces.Add(new RFCalTraceInput(trace));
                    }

                    IRFCalInput rfCalInput = new RFCalInput(_vnaAppContext, rFCalTraces, _maxPortsAvailable, _sysServices.MBTemperatureAccess, _sysServices.ExtSensor, MessageQueue, _sysServices.SystemLog, _hamQuery);
                    // The calibrator is obtained for the "VNA_APP" key and this context's channel
                    // number, with _instaCal, which may be null.
                    IRFCalOutput rfCalOutput = RFCalFactory.GetCalibrator("VNA_APP", VnaAppContext.ChannelNumber, rfCalInput, _instaCal);
                    postProcessingControl = rfCalOutput.RFCalProcessingControl;
                    BindingRFCalOutputToApplication(rfCalOutput);
                    break;
                case IntMTConstants.ChannelProcessingEnum.ReferencePlaneExtension:
                    // The casts here and below require the concrete TraceCollection,
                    // VnaApplication and ReferencePlane types; any other implementation throws
                    // InvalidCastException. The lambda forwards its two arguments to the context's
                    // AssignResponseToInOutBuffer.
                    IResponseController responseController = ((Traces.TraceCollection)TraceCollection).ResponseController;
                    postProcessingControl = new ReferencePlane(PostProcessingContext.PostProcessingParam, responseController, _vnaAppContext.SweepContext, (i1, i2) =>
                        { _vnaAppContext.AssignResponseToInOutBuffer(i1, i2); }, _maxPortsAvailable)
                            {
                                // Line media and the RF calibrator are read from Application when
                                // the plane is built. The finished plane is stored on the
                                // application as RefPlane and given the trace collection.
                                LineMediaSetup = Application.LineMediaSetup,
                                RFCal = Application.RFCalibrator
                            };
                    ((VnaApplication)Application).RefPlane = (IReferencePlane)postProcessingControl;
                    ((ReferencePlane)postProcessingControl).TraceCollection = Application.TraceCollection;
                    break;
                
                // TracePostProcessing and any unlisted value both produce trace post-processing,
                // and every trace is pointed at that control.
                case IntMTConstants.ChannelProcessingEnum.TracePostProcessing:
                default:
                    // Every trace's InitiateTracesProcessing delegate returns this one
                    // TracesPostProcessing instance.
                    postProcessingControl = new TracesPostProcessing(PostProcessingContext.PostProcessingParam, TraceCollection);
                    foreach (ITrace trace in TraceCollection)
                    {
                        Trace traceObject = (Trace)trace;
                        traceObject.InitiateTracesProcessing = new Func<IPostProcessingControl>(() => { return postProcessingControl; });
                    }
                    break;
            }

            // This runs after each case, so the application sees the collection as it stands at
            // the end of this build.
            _application.ChannelProcessingControls = ObjectCollection.Objects;                        
            return postProcessingControl;
        }

        public override IPostProcessingControl CreateDefaultObject()
        {
            // The default object is trace post-processing; building it re-points every trace's
            // InitiateTracesProcessing at the new instance.
            CurrentType = IntMTConstants.ChannelProcessingEnum.TracePostProcessing;
            return BuildObjects(CurrentType);
        }
    }
}
