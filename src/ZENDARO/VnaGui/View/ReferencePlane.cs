/*
 * Picks which displayed trace a reference-plane extension request should act on, and reports the
 * outcome as an auto-reference message. GetAvailableTraces filters the assigned trace collection
 * by driving port and display index, keeping one trace per response type. The port overload of
 * AutoRefPlaneExtension raises AutoRefPlaneExtensionEvent only when exactly one trace qualifies,
 * while the trace overload checks only the display index. Traces must be assigned through its
 * internal setter before either overload runs. GetOnOffStatus raises GetReferencePlaneStatus
 * before reading IsOn, so any handler that assigns IsOn decides the returned value.
 */
using ZENDARO.Common.Extensions;
using static ZENDARO.VnaApp.VnaEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common.Events;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    public class ReferencePlane : IPresenterReferencePlane
    {
        private bool isRefExtensionInTime;
        public bool IsRefExtensionInTime
        {
            get { return isRefExtensionInTime; }
            set { isRefExtensionInTime = value; }
        }

        public event EventHandler GetReferencePlaneStatus;

        public event EventHandler<OneParamEventArg<TraceEnum>> AutoRefPlaneExtensionEvent;

        private List<IReferencePort> _referencePorts;
        public List<IReferencePort> ReferencePorts
        {
            get { return _referencePorts; }
            internal set { _referencePorts = value; }
        }

        private ITraceCollection _traces;
        public ITraceCollection Traces
        {
            get { return _traces; }
            internal set { _traces = value; }
        }

        public bool GetOnOffStatus()
        {
            GetReferencePlaneStatus.Fire(this);
            return IsOn;
        }

        private bool _isOn;
        public bool IsOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        /// <summary>
        /// Only sets the list's capacity to numOfPorts; the list starts empty and Traces is left
        /// unassigned.
        /// </summary>
        public ReferencePlane(int numOfPorts)
        {
            this.ReferencePorts = new List<IReferencePort>(numOfPorts);
        }

        public List<ITrace> GetAvailableTraces(PortNumberEnum portNumber)
        {
            var availableTraces = new List<ITrace>();

            foreach (var trace in Traces.Traces)
            {
                // The trace number is treated as a zero-based index: with NumOfDisplayTraces of 3,
                // trace numbers that cast to 0, 1 and 2 pass. The Any check keeps only the first
                // trace seen for each response type.
                if (trace.DrivingPort == portNumber && (int)trace.TraceNumber <= Traces.NumOfDisplayTraces - 1 && // only running extensions for traces currently being displayed
                    !availableTraces.Any(t => t.ResponseType == trace.ResponseType))
                {
                    availableTraces.Add(trace);
                }
            }
            return availableTraces;
        }

        public void AutoRefPlaneExtension(PortNumberEnum port, out GuiEnum.AutoReferenceMesssageEnum message)
        {
            try
            {
                var availableTraces = GetAvailableTraces(port);
                // Zero matches give IgnoreThisPort, one match fires the event with that trace's
                // number, two give MoreThatOneMatch, and three or more fall to InternalError.
                switch (availableTraces.Count)
                {
                    case 0:
                        message = GuiEnum.AutoReferenceMesssageEnum.IgnoreThisPort;
                        break;
                    case 1:
                        AutoRefPlaneExtensionEvent.Fire(this, availableTraces[0].TraceNumber);
                        message = GuiEnum.AutoReferenceMesssageEnum.RequestSuccessfull;
                        break;
                    case 2:
                        message = GuiEnum.AutoReferenceMesssageEnum.MoreThatOneMatch;
                        break;
                    default:
                        message = GuiEnum.AutoReferenceMesssageEnum.InternalError;
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception, such as one raised when Traces is unassigned, is reported as
                // InternalError instead of propagating to the caller.
                message = GuiEnum.AutoReferenceMesssageEnum.InternalError;
            }
        }

        public GuiEnum.AutoReferenceMesssageEnum AutoRefPlaneExtension(ITrace trace)
        {
            try
            {
                if ((int)trace.TraceNumber <= Traces.NumOfDisplayTraces - 1)            // only change extensions for the traces currently showing
                {
                    AutoRefPlaneExtensionEvent.Fire(this, trace.TraceNumber);
                    return GuiEnum.AutoReferenceMesssageEnum.RequestSuccessfull;
                }
                else
                {
                    return GuiEnum.AutoReferenceMesssageEnum.IgnoreThisPort;
                }
            }
            catch (Exception)
            {
                return GuiEnum.AutoReferenceMesssageEnum.InternalError;
            }
        }
    }
}
