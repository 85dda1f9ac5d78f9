/*
 * Prepares the shared post-processing parameters for one run and then starts the controller. OnRun
 * reads the reference channel's DSP settings, picks forward or reverse response and trace
 * collections by driving port, clamps the index range to the application point count, and only
 * then calls Execute. ApplicationData, PostProcessingParam, ResponseController and DisplayTraces
 * must be assigned before OnRun is called.
 */
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.PostProcessings
{
    internal class PostProcessingContext : IPostProcessingContext
    {
        #region Public Properties

        public IApplicationData ApplicationData { get; set; }

        public IVnaPostProcessingParam PostProcessingParam { get; set; }

        public ISParamDataCollection SparamData { get; set; }

        public IResponseController ResponseController { get; set; }

        public IDisplayTraceCollection DisplayTraces { get; set; }

        #endregion

        #region Public Methods

        public void OnRun(PostProcessingController postProcessingController, int numPoints)
        {
            #region Post Processing setup

            var vnaParam = this.PostProcessingParam;
            var appData = this.ApplicationData;

            vnaParam.SynchronizeDisplay = appData.DspParams[appData.RefChannel].SynchronizeDisplay;
            vnaParam.CurrentDrivingPort = appData.RefChannel;

            // Only Port1 counts as forward; any other reference channel selects the reverse
            // collections.
            if (vnaParam.CurrentDrivingPort == PortNumberEnum.Port1)
            {
                ResponseController.ProcessResponseCollection = ResponseController.ForwardResponseCollection;

                // When every trace is updated, the process and simulate trace lists are left as
                // they were.
                if (!ResponseController.UpdateAllTraces)
                {
                    DisplayTraces.ProcessTraces = DisplayTraces.FwdTraces;
                    DisplayTraces.SimulateTraces = DisplayTraces.RevTraces;
                }
            }
            else
            {
                ResponseController.ProcessResponseCollection = ResponseController.ReverseResponseCollection;

                if (!ResponseController.UpdateAllTraces)
                {
                    DisplayTraces.ProcessTraces = DisplayTraces.RevTraces;
                    DisplayTraces.SimulateTraces = DisplayTraces.FwdTraces;
                }
            }

            vnaParam.StartIndex = (int)appData.DspParams[appData.RefChannel].TraceStartIndex;
            vnaParam.StopIndex = (int)appData.DspParams[appData.RefChannel].TraceStopIndex;
            // Computed from the raw DSP indices before any clamping: start 10 and stop 20 give 11.
            vnaParam.TotalNumPoints = (int)(appData.DspParams[appData.RefChannel].TraceStopIndex - appData.DspParams[appData.RefChannel].TraceStartIndex) + 1;
            vnaParam.ApplicationNumPoints = numPoints;

            var pointIndex = appData.DspParams[appData.RefChannel].PointCount;
            // A point count past the last index, or simulation mode, restarts the point index at
            // 0: with 201 points, a count of 250 becomes 0.
            if ((pointIndex > vnaParam.ApplicationNumPoints - 1) || ZENDARO.Configurable.VnaConfigurable.IsSimulationMode)
            {
                pointIndex = 0;
            }

            vnaParam.PointIndex = pointIndex;

            // A start beyond the data moves to 0: start 150 and stop 160 with 101 points become 0
            // and, after the next block, 100.
            if (vnaParam.StartIndex >= numPoints)
            {
                vnaParam.StartIndex = 0;

                if (vnaParam.StopIndex < vnaParam.StartIndex)
                {
                    vnaParam.StopIndex = 1;
                }
            }

            if (vnaParam.StopIndex >= numPoints)
            {
                vnaParam.StopIndex = numPoints - 1;

                if (vnaParam.StartIndex > vnaParam.StopIndex)
                {
                    vnaParam.StartIndex = numPoints - 1;
                }
            }

            // A single-point sweep collapses both ends to index 0.
            if (numPoints == 1)
            {
                vnaParam.StartIndex = 0;
                vnaParam.StopIndex = 0;
            }

            // This shrinks the total to the clamped range, counting both ends: start 5, stop 9
            // with 8 points gives 3.
            if ((vnaParam.TotalNumPoints + vnaParam.StartIndex) > numPoints)
            {
                vnaParam.TotalNumPoints = vnaParam.StopIndex - vnaParam.StartIndex + 1;
            }

            // Reset to AUTO_PARAM on every run.
            vnaParam.MeasTranslationParam = VnaApp.VnaEnum.MTMeasParam.AUTO_PARAM;

            #endregion

            // Runs only after every parameter above has been filled in for this run.
            postProcessingController.Execute();
        }

        #endregion
    }
}
