/*
 * Extends the measurement reference plane per port by rotating response data as a post-processing
 * block. Each port holds a distance, loss and phase offset, and a change to any of them switches
 * the block on when any port holds a non-zero value. While on, the block listens to the line media
 * setup and the sweep frequency list and asks for a new rotation through ActionNeededEvent.
 * PerformProcessing then applies the rotation held by the extender to the data buffers of visible
 * responses. It then hands the processed index range to the injected buffer-assignment callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Components.Calibrations.Core;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.ReferencePlaneExtension
{
    public class ReferencePlane : PostProcessingControl,
                                  IReferencePlane, INotifyAction
    {
        /// <summary>
        /// Owns the rotation arrays and the math; every rotation, clear and auto-length call in
        /// this class is passed on to it.
        /// </summary>
        private readonly IReferencePlaneExtender _referencePlaneExtender;
        private readonly IResponseController _responseController;
        private readonly ISweepContext _sweepContext;
        /// <summary>
        /// Called with the start and stop process indices at the end of each PerformProcessing,
        /// after every rotation has been written into the response buffers.
        /// </summary>
        private readonly Action<int, int> _assignTraceInOutBuffer;

        #region IReferencePlane Implementation

        private List<IReferencePort> _referencePorts;
        public ITraceCollection TraceCollection { get; set; }

        /// <summary>
        /// The setter removes the change handlers from the old port list before storing the new
        /// one, so a replaced list no longer drives IsOn. A null value only detaches the old ports
        /// and subscribes nothing.
        /// </summary>
        public List<IReferencePort> ReferencePorts
        {
            get { return _referencePorts; }
            set
            {
                if (_referencePorts != null)
                {
                    foreach (var referencePort in _referencePorts)
                    {
                        referencePort.DistanceChangedEvent -= ReferencePortParamChangedEvent;
                        referencePort.LossChangedEvent -= ReferencePortParamChangedEvent;
                        referencePort.PhaseOffsetChangedEvent -= ReferencePortParamChangedEvent;
                    }
                }

                _referencePorts = value;

                if(_referencePorts == null)
                {
                    return;
                }

                foreach (var referencePort in value)
                {
                    referencePort.DistanceChangedEvent += ReferencePortParamChangedEvent;
                    referencePort.LossChangedEvent += ReferencePortParamChangedEvent;
                    referencePort.PhaseOffsetChangedEvent += ReferencePortParamChangedEvent;
                }
            }
        }

        /// <summary>
        /// Any distance, loss or phase change on any port lands here and sets IsOn again from the
        /// values of all ports. For example, ports with distances 0 and 0.01 give true, and all
        /// zeros give false, which fires RotationEnd through the IsOn setter.
        /// </summary>
        private void ReferencePortParamChangedEvent(object sender, EventArgs e)
        {
            // Distance and phase offset count as set when they are not essentially equal to zero.
            // Loss counts only when it is above zero, so a negative loss alone leaves the block
            // off.
            IsOn = ReferencePorts.Any(referencePort => referencePort.Distance.EssentiallyEqual(0.0) == false || referencePort.Loss > 0.0 ||
                                  referencePort.PhaseOffset.EssentiallyEqual(0f) == false);
            // Turning on already fires Rotation from the IsOn setter. This fires again so that an
            // edit on a port that is already on also triggers a new rotation.
            if (IsOn)
            {
                ActionNeededEvent.Fire(this, ActionFlag.Rotation);
            }
        }

        private ILineMediaSetup _lineMediaSetup;
        public ILineMediaSetup LineMediaSetup
        {
            get { return _lineMediaSetup; }
            internal set { _lineMediaSetup = value; }
        }

        event EventHandler _propVelocityChangedEvent;
        public event EventHandler PropVelocityChangedEvent
        {
            add
            {
                _propVelocityChangedEvent += value;
            }
            remove
            {
                _propVelocityChangedEvent -= value;
            }
        }

        /// <summary>
        /// Moves the velocity subscription to the newly chosen line type. It first removes the
        /// handler from every medium, so at most one medium is watched at a time. That medium is
        /// always the current LineType, which keeps the removal in the IsOn setter matched.
        /// </summary>
        private void LineMediaSetupLineMediaSetupTypeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<LineType> e)
        {
            try
            {
                if(_lineMediaSetup != null)
                {
                    foreach (var item in _lineMediaSetup.LineMediaCollection)
                    {
                        item.Value.PropVelOrCutOffFreqChangedEvent -= LineMediaPropVelOrCutOffFreqChangedEvent;
                    }
                    _lineMediaSetup.LineMediaCollection[e.Arg1].PropVelOrCutOffFreqChangedEvent += LineMediaPropVelOrCutOffFreqChangedEvent;                    
                }
            }
            finally
            {
                // Runs in finally, so the rotation frequencies are recomputed and both events fire
                // even if indexing the collection by the new line type throws.
                _referencePlaneExtender.UpdateRotateFreq();

                ActionNeededEvent.Fire(this, ActionFlag.Rotation);
                _propVelocityChangedEvent.Fire(this);
            }
        }

        /// <summary>
        /// A change to the velocity or cut-off frequency of the watched medium changes the
        /// rotation. So it requests Rotation and tells PropVelocityChangedEvent listeners.
        /// </summary>
        private void LineMediaPropVelOrCutOffFreqChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            ActionNeededEvent.Fire(this, ActionFlag.Rotation);
            _propVelocityChangedEvent.Fire(this);
        }


        public bool IsApplied
        {
            get { return IsOn; }
        }

        /// <summary>
        /// Passes the whole plane to the extender, which reads the ports and line media from it to
        /// build the rotation.
        /// </summary>
        public void CalculateRotation()
        {
            _referencePlaneExtender.RotationSet(this);
        }

        public void RotateClear()
        {
            _referencePlaneExtender.RotateClear();
        }

        /// <summary>
        /// Zeroes every port. Once all values are zero, the change handler, if reached, leaves IsOn
        /// false.
        /// </summary>
        public void ClearReferencePlane()
        {
            foreach (var referencePort in ReferencePorts)
            {
                referencePort.Distance = 0;
                referencePort.Loss = 0;
                referencePort.PhaseOffset = 0;
            }
        }

        public IRFCalibrator RFCal { get; internal set; }

        /// <summary>
        /// Works out the distance for the port that drives the trace's response and stores it on
        /// that port. The enum value is used as a list index, so it must be below the number of
        /// ports given to the constructor.
        /// </summary>
        public void AutoReference(ITrace trace)
        {
            PortNumberEnum drivingPort = trace.Response.DrivingPort;

            // Raw data is the default input. It is swapped for corrected data only when a user
            // calibration is active and one of its calibrated terms maps to this trace's response
            // type.
            var axesZRawData = ((ISParamDataInterface)trace.Response).RawDataInterface.DataBuffer;
            if (RFCal.UserCalStatus)
            {
                if (RFCal.UserCal.CalibratedTerms.Select(term => term.ToResponseType(false)).Any(response => response == trace.Response.ResponseType))
                {
                    axesZRawData = ((ISParamDataInterface)trace.Response).CorrectedDataInterface.DataBuffer;
                }
            }
            ReferencePorts[(int)drivingPort].Distance = _referencePlaneExtender.RotationAutoLength(LineMediaSetup,
                                                                                                    trace.Response,
                                                                                                    axesZRawData);
        }
        #endregion

        #region ctor

        /// <summary>
        /// Builds one ReferencePort per port. It assigns the list through the property so that the
        /// change handlers are attached from the start.
        /// </summary>
        public ReferencePlane(IPostProcessingParam postProcessingParam,
            IResponseController responseController,
            ISweepContext sweepContext,
            Action<int, int> assignTraceInOutBuffer,int numOfPorts)
            : base(postProcessingParam, true)
        {
            _referencePlaneExtender = new ReferencePlaneExtender(sweepContext);
            _responseController = responseController;
            _sweepContext = sweepContext;
            _assignTraceInOutBuffer = assignTraceInOutBuffer;

            List<IReferencePort> referencePorts = new List<IReferencePort>(numOfPorts);
            for (int i = 0; i < numOfPorts;i++ )
            {
                referencePorts.Add(new ReferencePort());
            }
            ReferencePorts = referencePorts;
        }
        #endregion




        #region PostProcessingControl Implementation

        /// <summary>
        /// Handles a frequency list change. If the extender's rotation array already has NumPoints
        /// entries, only the frequencies are updated; otherwise the rotation is cleared. In both
        /// cases the rotation is then computed again.
        /// </summary>
        private void SweepContextFreqListChangedEvent(object sender, EventArgs e)
        {
            // NumPoints and the list count can disagree while the list is being rebuilt. The
            // handler waits for an event where they match.
            if (_sweepContext.NumPoints != _sweepContext.FreqList.Count)
            {
                return;
            }

            try
            {
                if (_sweepContext.NumPoints == _referencePlaneExtender.GetRotationArraySize())
                {
                    _referencePlaneExtender.UpdateRotateFreq();
                }
                else
                {
                    _referencePlaneExtender.RotateClear();
                }
                CalculateRotation();
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        public override bool IsOn
        {
            get
            {
                return base.IsOn;
            }
            set
            {
                // Changes made while _sweepContext is null are dropped, so IsOn stays as it was.
                if (_sweepContext == null)
                {
                    return;
                }
                // An unchanged value returns early, so the handlers are never attached twice or
                // removed when they were never attached.
                if (IsOn == value)
                {
                    return;
                }
                base.IsOn = value;

                if (IsOn)
                {
                    if (_lineMediaSetup != null)
                    {
                        _lineMediaSetup.LineMediaTypeChangedEvent += LineMediaSetupLineMediaSetupTypeChangedEvent;
                        // Subscribes only to the medium of the current line type. The type-change
                        // handler moves this subscription when the type changes.
                        _lineMediaSetup.LineMediaCollection[_lineMediaSetup.LineType].PropVelOrCutOffFreqChangedEvent += LineMediaPropVelOrCutOffFreqChangedEvent;
                    }
                    _sweepContext.FreqListChangedEvent += SweepContextFreqListChangedEvent;
                    ActionNeededEvent.Fire(this, ActionFlag.Rotation);
                }
                else
                {
                    if (_lineMediaSetup != null)
                    {
                        _lineMediaSetup.LineMediaTypeChangedEvent -= LineMediaSetupLineMediaSetupTypeChangedEvent;
                        // Removes from the medium of the current LineType, which is the one the
                        // type-change handler last subscribed to.
                        _lineMediaSetup.LineMediaCollection[_lineMediaSetup.LineType].PropVelOrCutOffFreqChangedEvent -= LineMediaPropVelOrCutOffFreqChangedEvent;
                    }
                    _sweepContext.FreqListChangedEvent -= SweepContextFreqListChangedEvent;
                    ActionNeededEvent.Fire(this, ActionFlag.RotationEnd);
                }
            }
        }
        #endregion

        #region PostProcessingControl Implementation
        /// <summary>
        /// Every response is rotated in place over ProcessingParams.StartIndex to StopIndex. The
        /// response type and its numerator and denominator are passed so the extender can pick the
        /// rotation that fits that response.
        /// </summary>
        public override void PerformProcessing()
        {
            base.PerformProcessing();
            // With UpdateAllTraces set, every visible forward and reverse response is rotated.
            // Otherwise only the visible responses in ProcessResponseCollection are rotated.
            if (_responseController.UpdateAllTraces)
            {
                foreach (var response in _responseController.ForwardResponseCollection)
                {
                    if (response.Visible)
                    {
                        _referencePlaneExtender.RotationTransform(response.DataInterface.DataBuffer,
                                                                  ProcessingParams.StartIndex,
                                                                  ProcessingParams.StopIndex,
                                                                  response.ResponseType,
                                                                  response.Numerator,
                                                                  response.Denominator);
                    }

                }
                foreach (var response in _responseController.ReverseResponseCollection)
                {
                    if (response.Visible)
                    {
                        _referencePlaneExtender.RotationTransform(response.DataInterface.DataBuffer,
                                                                  ProcessingParams.StartIndex,
                                                                  ProcessingParams.StopIndex,
                                                                  response.ResponseType,
                                                                  response.Numerator,
                                                                  response.Denominator);
                    }

                }
            }
            else
            {
                foreach (var response in _responseController.ProcessResponseCollection)
                {
                    if (response.Visible)
                    {
                        _referencePlaneExtender.RotationTransform(response.DataInterface.DataBuffer,
                                                                  ProcessingParams.StartIndex,
                                                                  ProcessingParams.StopIndex,
                                                                  response.ResponseType,
                                                                  response.Numerator,
                                                                  response.Denominator);
                    }

                }
            }
            // The buffers are assigned only after all rotations, so the assigned data already
            // includes the reference plane shift.
            _assignTraceInOutBuffer(StartProcessIndex, StopProcessIndex);
        }
        #endregion

        #region INotifyAction Implementation

        public event EventHandler ActionNeededEvent;

        #endregion
    }
}
