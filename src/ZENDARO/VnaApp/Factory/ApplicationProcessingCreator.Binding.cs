using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Factory
{
    /// <summary>
    /// Hands the outputs of the ratio (S-parameter) processing and of the calibrator to the
    /// application, its post-processing context and its action context.
    /// </summary>
    internal partial class ApplicationProcessingCreator
    {
        /// <summary>
        /// The S-parameter data and the response controller built with the ratio processing are
        /// the ones the application's post-processing and trace collection work on.
        /// </summary>
        private void BindingRatioParamProcessingOutputToApplication(IRatioParamProcessingOutput ratioOutput)
        {
            PostProcessingContext.SparamData = ratioOutput.SParamDataCollection;
            PostProcessingContext.ResponseController = ratioOutput.ResponseController;
            ((Traces.TraceCollection)TraceCollection).ResponseController = ratioOutput.ResponseController;

            // Each trace selects its response through the controller (which creates it on first
            // use) and finds it in the controller's collection.
            var controller = ratioOutput.ResponseController;
            foreach (var trace in TraceCollection)
            {
                var traceObject = (Traces.Trace)trace;
                traceObject.ResponseCollection = controller.ResponseCollection;
                traceObject.SetResponseDelegate = controller.SetResponse;
                traceObject.Response = controller.ResponseCollection[traceObject.ResponseType];
            }
        }

        /// <summary>
        /// The calibrator becomes the application's; its cal-state changes set the channel's
        /// status bit, and the action context reaches its calibration steps (base cal, perform,
        /// interpolate, recall) through the output's delegate.
        /// </summary>
        private void BindingRFCalOutputToApplication(IRFCalOutput rfCalOutput)
        {
            ((VnaApplication)_application).SetRFCalibrator(rfCalOutput.RFCalibrator, rfCalOutput.RFInstaCal);
            rfCalOutput.RFCalibrator.IsCalStateChangedEvent += ApplicationProcessingCreatorIsCalStateChangedEvent;

            var actionContext = ActionContext as ActionContext;
            if (actionContext != null)
            {
                actionContext.GetRFCalActionContext = rfCalOutput.GetRFCalActionContext;
            }
        }
    }
}
