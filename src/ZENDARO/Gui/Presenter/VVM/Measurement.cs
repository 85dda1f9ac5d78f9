/*
 * Keeps a measurement view and a frequency sweep in step through the first of two traces. The
 * view's format and type choices are pushed onto a trace, and each new trace reading is turned
 * into the view's absolute value and, when a reference is saved, its relative value. The view can
 * also save a reference and store numbered measurements. Every value passes through
 * `_updateFinalDataDelegate`, which `SetFinalDataOperationDelegate` picks again after any change
 * of format, data type or reference math. Changes of trace type reported by the app flow back into
 * the view.
 */
using System;
using ZENDARO.PublicInterfaces;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using FloatComplex = ZENDARO.VnaApp.CMath.FloatComplex;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaGui.Presenter;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Events;
using ZENDARO.Common;
using ZENDARO.VnaApp.Events;
using System.Linq.Expressions;
using ITrace = ZENDARO.VnaApp.Traces.ITrace;
using ITraceCollection = ZENDARO.VnaApp.Traces.ITraceCollection;
using ITraceLabelManager = ZENDARO.VnaGui.Presenter.ITraceLabelManager;
using IGraphType = ZENDARO.VnaApp.GraphTypeConversions.IGraphType;
using GraphTypeEnum = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum;


namespace ZENDARO.Gui.Presenter.VVM
{
    /// <summary>
    /// Binds the view and the sweep app; only the first and second entries of the trace collection
    /// are used.
    /// </summary>
    public class Measurement : PropertyContainer<IMeasurementPresenter, IFrequencySweep>
    {
        /// <summary>
        /// Source of every displayed value, captured raw reading and unit terminator.
        /// </summary>
        private readonly ITrace _trace1;
        /// <summary>
        /// Only its trace-type changes are handled, by applying them to it and then committing.
        /// </summary>
        private readonly ITrace _trace2;
        /// <summary>
        /// Combines a new real value with the reference's real value to give the relative real
        /// value: subtraction for log magnitude and polar, division for linear magnitude and
        /// impedance.
        /// </summary>
        private Func<float, float, float> _realDataRefMathDelegate;
        /// <summary>
        /// Same for the imaginary or phase part; it divides only for impedance.
        /// </summary>
        private Func<float, float, float> _imagDataRefMathDelegate;
        /// <summary>
        /// Writes one reading into a measurement target; which of the four update methods it holds
        /// is chosen by `SetFinalDataOperationDelegate`.
        /// </summary>
        private Action<IMeasurementData, float, float> _updateFinalDataDelegate;
        /// <summary>
        /// Wraps relative phase for the two magnitude-and-phase formats, and is null for impedance
        /// and polar so the result is kept unchanged.
        /// </summary>
        private Func<float, float> _phasePostProcessingDelegate;
        /// <summary>
        /// Turned off only while `InitApp` runs, so `ClearFinalData` cannot wipe the view's values
        /// during that restore.
        /// </summary>
        private bool _needResetFinalData = true;
        private readonly ITraceLabelManager _traceLabelManager;

        public Measurement(IMeasurementPresenter view, IFrequencySweep app, ITraceCollection traces, Action commitDelegate, ITraceLabelManager traceLabelManager)
            : base(view, app, commitDelegate)
        {
            // Needs at least two traces; index 0 feeds the view and index 1 is only watched for
            // type changes.
            _trace1 = traces[0];
            _trace2 = traces[1];
            _traceLabelManager = traceLabelManager;

            // Each registration ties a view property name to the handler that applies it.
            Register(view.GetPropertyName(i => i.MeasurementType),
                        (v, a) => SetResponseType(_trace1, v.MeasurementType));
            Register(view.GetPropertyName(i => i.MeasurementFormat),
                        (v, a) => SetGraphType(_trace1, v.MeasurementFormat));
            Register(view.GetPropertyName(i => i.IsTableViewOn),
                        (v, a) =>
                        {
                            // Table view on: the update operation is chosen again, which also
                            // clears the stored imaginary parts for impedance, then any stored raw
                            // readings are recomputed in the current format.
                            if (v.IsTableViewOn)
                            {
                                SetFinalDataOperationDelegate();

                                //update the stored measurements if they have any data saved already
                                UpdateStoredMeasurementRelative();
                            }
                            else
                            {
                                ClearFinalData();
                            }
                        });

            // Runs before the reference math setters so `_updateFinalDataDelegate` is never null
            // once the constructor returns.
            SetFinalDataOperationDelegate();
            View.SaveReferenceEvent += ViewSaveReferenceEvent;
            View.ClearReferenceEvent += ViewClearReferenceEvent;
            View.StoreMeasurementEvent += ViewStoreMeasurementEvent;
            View.ClearMeasurementEvent += ViewClearMeasurementEvent;
            // The property setters call SetFinalDataOperationDelegate again, so the update
            // operation the constructor leaves in place follows the view's format and data type.
            RealDataRefMathDelegate = (f, r) => f - r;
            ImagDataRefMathDelegate = (f, r) => f - r;
        }

        /// <summary>
        /// The event argument is a 1-based slot number, so slot 1 maps to list index 0; the same
        /// number is passed on in the ready event.
        /// </summary>
        void ViewClearMeasurementEvent(object sender, OneParamEventArg<int> e)
        {
            //clear the stored measurement
            var index = e.Arg1 - 1;
            // Requests beyond the stored list are ignored, as in the store handler.
            if (index >= View.CurrentMeasurement.StoredMeasurements.Count) return;
            // Clears the slot's data and then tells the view that slot changed.
            View.CurrentMeasurement.StoredMeasurements[index].Clear();
            View.FireStoredMeasurementDataReadyEvent(e.Arg1);
        }

        /// <summary>
        /// Stores the live trace reading in a 1-based slot and then computes its displayed values.
        /// </summary>
        void ViewStoreMeasurementEvent(object sender, OneParamEventArg<int> e)
        {
            //save the stored measurement
            var index = e.Arg1 - 1;
            if (index >= View.CurrentMeasurement.StoredMeasurements.Count) return;

            // With no signal only the flag is cleared and the earlier raw values stay, but
            // `UpdateStoredMeasurementRelative` then skips the slot because the flag is false.
            FloatComplex raw = default(FloatComplex);
            if (!View.FinalData.SignalDetected)
            {
                View.CurrentMeasurement.StoredMeasurements[index].SignalDetected = false;
            }
            else
            {
                _trace1.CaptureRawDataAsReference(out raw);
                View.CurrentMeasurement.StoredMeasurements[index].SignalDetected = true;
                View.CurrentMeasurement.StoredMeasurements[index].Raw.Real.Value = raw.Real;
                View.CurrentMeasurement.StoredMeasurements[index].Raw.Imag.Value = raw.Imag;
            }

            // Converts the captured raw pair into the slot's absolute and relative values at once.
            UpdateStoredMeasurementRelative(index);

            View.FireStoredMeasurementDataReadyEvent(e.Arg1);
        }

        /// <summary>
        /// Rebuilds one stored slot from its raw pair using the first trace's current conversion
        /// and update operation, so stored values follow format changes.
        /// </summary>
        private void UpdateStoredMeasurementRelative(int index)
        {
            // Slots without a detected signal or without both raw parts are left as they are.
            if (!View.CurrentMeasurement.StoredMeasurements[index].SignalDetected) return;

            var raw = View.CurrentMeasurement.StoredMeasurements[index].Raw;
            if (!raw.Real.HasValue || !raw.Imag.HasValue) return;
            FloatComplex final = _trace1.GraphObject.ValueConversionDelegate(raw.Real.Value, raw.Imag.Value);

            // Whether relative values are also set depends on the operation chosen for the current
            // data type.
            _updateFinalDataDelegate(View.CurrentMeasurement.StoredMeasurements[index], final.Real, final.Imag);
            SetDataTerminator(View.StoredMeasurements[index].Absolute, _trace1.GraphObject);
            // Relative units are set only in relative mode, because absolute mode clears the
            // relative part.
            if (View.CurrentMeasurement.FinalDataType == DataType.Relative)
                SetDataTerminator(View.StoredMeasurements[index].Relative, _trace1.GraphObject);
        }

        /// <summary>
        /// Recomputes every stored slot in list order.
        /// </summary>
        private void UpdateStoredMeasurementRelative()
        {
            for (int i = 0; i < View.CurrentMeasurement.StoredMeasurements.Count; i++)
            {
                UpdateStoredMeasurementRelative(i);
            }
        }

        /// <summary>
        /// After the reference is cleared the operation is chosen again, which clears relative
        /// values unless the data type is still relative; in that case the relative update clears
        /// them anyway because no reference signal is detected.
        /// </summary>
        void ViewClearReferenceEvent(object sender, EventArgs e)
        {
            View.CurrentMeasurement.ClearReference();
            View.FireReferenceDataReadyEvent();

            SetFinalDataOperationDelegate();
            if (View.IsTableViewOn)
                UpdateStoredMeasurementRelative();

            // Recomputes the view's live value from the trace so the cleared reference shows at
            // once.
            FinalDataDataResetForView();
        }

        /// <summary>
        /// Saves the current trace reading as the reference, or an empty, not-detected reference
        /// (0, 0) when no signal is present.
        /// </summary>
        void ViewSaveReferenceEvent(object sender, EventArgs e)
        {
            FloatComplex raw = default(FloatComplex);
            if (!View.FinalData.SignalDetected)
            {
                View.CurrentMeasurement.SaveReference(0, 0, false);
            }
            else
            {
                _trace1.CaptureRawDataAsReference(out raw);
                View.CurrentMeasurement.SaveReference(raw.Real, raw.Imag, true);
            }

            // The operation is chosen again before the reference is converted, because
            // `SetFinalDataFromRaw` decides from it whether the imaginary part is kept.
            SetFinalDataOperationDelegate();
            UpdateRefFinalAndStoredMeasurementsAsNeeded(true);
        }

        /// <summary>
        /// Converts the reference, refreshes stored slots when the table is shown, then either
        /// recomputes the live value from the trace (true) or only fires the reset event (false).
        /// </summary>
        internal void UpdateRefFinalAndStoredMeasurementsAsNeeded(bool updateFinal)
        {
            SetReferenceFinal();
            if (View.IsTableViewOn)
                UpdateStoredMeasurementRelative();
            if (updateFinal)
                FinalDataDataResetForView();
            else
                View.FireFinalDataResetEvent();
        }

        /// <summary>
        /// Sets the trace's S-parameter and denominator, then switches the view to the matching
        /// measurement and rebuilds its values.
        /// </summary>
        private void SetResponseType(ITrace trace, VVMMeasurementType measType)
        {
            trace.ResponseType = GetResponseType(measType);
            // Types not listed here, such as reflection and `SParam22`, leave the denominator
            // unchanged.
            switch (measType)
            {
                case VVMMeasurementType.Transmission:
                    trace.Response.Denominator = ParamDefEnum.A1;
                    break;
                case VVMMeasurementType.S12:
                    trace.Response.Denominator = ParamDefEnum.A2;
                    break;
                case VVMMeasurementType.SParam21ExternalRef:
                case VVMMeasurementType.SParam12ExternalRef:
                    trace.Response.Denominator = ParamDefEnum.ExternalReferenceSignal;
                    break;
            }

            if (_traceLabelManager != null)
                _traceLabelManager.UpdateTraceLabels();

            // A type with no entry in the view's collection changes only the trace, not the
            // current measurement.
            if (!View.MeasurementCollection.ContainsKey(measType)) return;

            //set the current measurement
            View.CurrentMeasurement = View.MeasurementCollection[measType];
            // The new current measurement may have a different data type, so the update operation
            // must be chosen again before anything is recomputed.
            SetFinalDataOperationDelegate();
            if (!View.IsTableViewOn)
                ClearFinalData();

            // False here: the live value is not recomputed, only the reset event is fired.
            UpdateRefFinalAndStoredMeasurementsAsNeeded(false);
        }

        /// <summary>
        /// Maps a measurement type to the trace's S-parameter; reflection and any unlisted type map
        /// to S11.
        /// </summary>
        private ResponseEnum GetResponseType(VVMMeasurementType measType)
        {
            switch (measType)
            {
                default:
                    return ResponseEnum.S11;
                case VVMMeasurementType.SParam22:
                    return ResponseEnum.S22;
                case VVMMeasurementType.Transmission:
                case VVMMeasurementType.SParam21ExternalRef:
                    return ResponseEnum.S21;
                case VVMMeasurementType.S12:
                case VVMMeasurementType.SParam12ExternalRef:
                    return ResponseEnum.S12;
            }
        }

        /// <summary>
        /// Sets the trace's plot type and the matching reference math, then rebuilds the view's
        /// values. The reference math and view data it changes are shared, so this also happens
        /// when it is called for the second trace.
        /// </summary>
        private void SetGraphType(ITrace trace, MeasurementFormat measFormat)
        {
            switch (measFormat)
            {
                case MeasurementFormat.LogMagAndPhase:
                    trace.GraphType = GraphTypeEnum.LogMagAndPhase;
                    RealDataRefMathDelegate = (f, r) => f - r;
                    ImagDataRefMathDelegate = (f, r) => f - r;
                    SetFinalDataOperationDelegate();
                    _phasePostProcessingDelegate = ProcessPhaseData;
                    break;
                case MeasurementFormat.LinMagAndPhase:
                    trace.GraphType = GraphTypeEnum.LinMagAndPhase;
                    RealDataRefMathDelegate = (f, r) => f / r;
                    ImagDataRefMathDelegate = (f, r) => f - r;
                    SetFinalDataOperationDelegate();
                    _phasePostProcessingDelegate = ProcessPhaseData;
                    break;
                case MeasurementFormat.Impedance:
                    trace.GraphType = GraphTypeEnum.SmithChartImpedance;
                    RealDataRefMathDelegate = (f, r) => f / r;
                    ImagDataRefMathDelegate = (f, r) => f / r;
                    SetFinalDataOperationDelegate();
                    _phasePostProcessingDelegate = null;
                    break;
                case MeasurementFormat.Polar:
                    trace.GraphType = GraphTypeEnum.Polar;
                    RealDataRefMathDelegate = (f, r) => f - r;
                    ImagDataRefMathDelegate = (f, r) => f - r;
                    SetFinalDataOperationDelegate();
                    _phasePostProcessingDelegate = null;
                    break;
            }

            // The reference is converted again because its stored absolute value depends on the
            // format's conversion.
            if (View.FinalDataType == DataType.Relative)
            {
                SetReferenceFinal();
            }

            if (!View.IsTableViewOn)
            {
                ClearFinalData();
            }
            else
            {
                UpdateStoredMeasurementRelative();
            }
            // Both live parts get units from the trace passed in, while stored slots and the
            // reference use the first trace's units.
            SetDataTerminator(View.FinalData.Absolute, trace.GraphObject);
            SetDataTerminator(View.FinalData.Relative, trace.GraphObject);
            FinalDataDataResetForView();
        }

        /// <summary>
        /// Impedance shows only a real value, so its imaginary parts are cleared, and absolute mode
        /// clears all relative parts. Example: impedance in relative mode gives
        /// `UpdateRealRelative` plus cleared imaginary parts.
        /// </summary>
        private void SetFinalDataOperationDelegate()
        {
            switch (View.MeasurementFormat)
            {
                case MeasurementFormat.Impedance:
                    {
                        if (View.FinalDataType == DataType.Relative)
                        {
                            _updateFinalDataDelegate = UpdateRealRelative;
                        }
                        else
                        {
                            _updateFinalDataDelegate = UpdateReal;
                            ClearRelative();
                        }
                        ClearImaginary();
                        break;
                    }
                default:
                    {
                        if (View.FinalDataType == DataType.Relative)
                        {
                            _updateFinalDataDelegate = UpdateRealAndImagRelative;
                        }
                        else
                        {
                            _updateFinalDataDelegate = UpdateRealAndImag;
                            ClearRelative();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Clears imaginary parts of the live value, its relative form, the reference and, only
        /// while the table is shown, every stored slot.
        /// </summary>
        public void ClearImaginary()
        {
            View.FinalData.Absolute.Imag.ClearData();
            View.FinalData.Relative.Imag.ClearData();
            View.ReferenceData.Absolute.Imag.ClearData();

            if (!View.IsTableViewOn) return;
            foreach (var storedMeasurementData in View.CurrentMeasurement.StoredMeasurements)
            {
                storedMeasurementData.Absolute.Imag.ClearData();
                storedMeasurementData.Relative.Imag.ClearData();
            }
        }

        /// <summary>
        /// Clears relative values from the live data and, only when the table is shown, from each
        /// stored slot.
        /// </summary>
        private void ClearRelative()
        {
            View.FinalData.Relative.Clear();

            if (!View.IsTableViewOn) return;
            foreach (var storedMeasurementData in View.CurrentMeasurement.StoredMeasurements)
            {
                storedMeasurementData.Relative.Clear();
            }
        }

        /// <summary>
        /// Brings phase back into -180..180 by one turn. Example: 170 minus a -100 reference gives
        /// 270, which returns -90; 540 would only come back as 180.
        /// </summary>
        private float ProcessPhaseData(float phase)
        {
            if (phase > 180)
            {
                phase -= 360;
            }
            else if (phase < -180)
            {
                phase += 360;
            }
            return phase;
        }

        internal Func<float, float, float> RealDataRefMathDelegate
        {
            get
            {
                return _realDataRefMathDelegate;
            }
            set
            {
                // Assigning the same delegate does nothing, so the update operation is not chosen
                // again.
                if (value == _realDataRefMathDelegate)
                    return;

                _realDataRefMathDelegate = value;
                SetFinalDataOperationDelegate();
            }
        }

        internal Func<float, float, float> ImagDataRefMathDelegate
        {
            get
            {
                return _imagDataRefMathDelegate;
            }
            set
            {
                if (value == _imagDataRefMathDelegate)
                    return;

                _imagDataRefMathDelegate = value;
                SetFinalDataOperationDelegate();
            }
        }

        /// <summary>
        /// Recomputes the reference's displayed absolute value from its raw pair when a signal was
        /// detected, and always fires the reference-ready event.
        /// </summary>
        private void SetReferenceFinal()
        {
            if (View.ReferenceData.SignalDetected)
            {
                SetFinalDataFromRaw(_trace1, View.ReferenceData.Absolute, View.ReferenceData.Raw);
            }
            View.FireReferenceDataReadyEvent();
        }

        /// <summary>
        /// Converts a raw pair into displayed values using the trace's plot conversion and does
        /// nothing unless both raw parts are present.
        /// </summary>
        private void SetFinalDataFromRaw(ITrace trace, IData<float> final, IData<float> raw)
        {
            if (!raw.Real.HasValue || !raw.Imag.HasValue) return;
            FloatComplex converted = trace.GraphObject.ValueConversionDelegate(raw.Real.Value, raw.Imag.Value);
            final.Real.Value = converted.Real;

            // Compares against method-group delegates, which are equal when they have the same
            // target and method, so this is true only when the imaginary part is dropped, as with
            // impedance.
            if (_updateFinalDataDelegate != UpdateReal && _updateFinalDataDelegate != UpdateRealRelative)
                final.Imag.Value = converted.Imag;

            SetDataTerminator(final, _trace1.GraphObject);
        }

        /// <summary>
        /// Skipped during `InitApp` and while the trace is on hold, so a held reading stays on
        /// screen.
        /// </summary>
        private void ClearFinalData()
        {
            if (!_needResetFinalData || _trace1.InHoldState) return;
            View.FinalData.Clear();
        }

        /// <summary>
        /// Sets each part's unit from the graph's axis units; the unit string comes from a table
        /// indexed by the unit enum, and a unitless imaginary part is prefixed with "j".
        /// </summary>
        private void SetDataTerminator(IData<float> data, IGraphType graphObject)
        {
            data.Real.Terminator = graphObject.YAxisUnit;
            data.Imag.Terminator = graphObject.Y2AxisUnit;
            data.Real.TerminatorString = Terminator.TerminatorTypeString[(int)data.Real.Terminator];
            data.Imag.TerminatorString = Terminator.TerminatorTypeString[(int)data.Imag.Terminator];
            if (data.Imag.Terminator == Terminator.TerminatorType.UnitLessUnit)
                data.Imag.TerminatorString = "j" + data.Imag.TerminatorString;
        }

        /// <summary>
        /// Removes the four view handlers added in the constructor.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            View.SaveReferenceEvent -= ViewSaveReferenceEvent;
            View.ClearReferenceEvent -= ViewClearReferenceEvent;
            View.StoreMeasurementEvent -= ViewStoreMeasurementEvent;
            View.ClearMeasurementEvent -= ViewClearMeasurementEvent;
        }

        /// <summary>
        /// `UnSubscribeAppEvents` must remove the same four handlers.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();
            App.NoSignalDetectedEvent += AppNoSignalDetectedEvent;
            _trace1.FinalData.DataReadyForView += FinalDataDataReadyForView;
            _trace1.ChangeTraceTypeEvent += ChangeTrace1TypeEvent;
            _trace2.ChangeTraceTypeEvent += ChangeTrace2TypeEvent;
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();
            App.NoSignalDetectedEvent -= AppNoSignalDetectedEvent;
            _trace1.FinalData.DataReadyForView -= FinalDataDataReadyForView;
            _trace1.ChangeTraceTypeEvent -= ChangeTrace1TypeEvent;
            _trace2.ChangeTraceTypeEvent -= ChangeTrace2TypeEvent;
        }

        /// <summary>
        /// Restores the view's last absolute values into the first sample of the trace's data
        /// before the base initialization, so recomputing afterwards gives back the same values.
        /// </summary>
        public override void InitApp()
        {
            // Stops `ClearFinalData` from clearing anything until the restore is done.
            _needResetFinalData = false;
            if (View.FinalData.Absolute.Real.HasValue)
            {
                _trace1.FinalData.RealValues[0] = View.FinalData.Absolute.Real.Value;
            }
            if (View.FinalData.Absolute.Imag.HasValue)
            {
                _trace1.FinalData.ImagValues[0] = View.FinalData.Absolute.Imag.Value;
            }
            base.InitApp();

            if (View.FinalDataType == DataType.Relative)
            {
                //need final
                SetReferenceFinal();
            }

            if (View.IsTableViewOn)
            {
                //update the stored measurements if they have any data saved already
                UpdateStoredMeasurementRelative();
            }

            // Pushes the restored trace values back into the view and marks the signal as
            // detected.
            FinalDataDataReadyForView(this, null);

            _needResetFinalData = true;

            if (_traceLabelManager != null)
                _traceLabelManager.UpdateTraceLabels();
        }

        internal IMeasurement GetView()
        {
            return View;
        }

        internal ResponseEnum GetResponseType()
        {
            return GetResponseType(View.MeasurementType);
        }

        /// <summary>
        /// Writes the absolute pair, then the relative pair from the reference math when a
        /// reference signal exists, otherwise clears relative values. Example: log magnitude -10
        /// with a reference of -4 gives -6.
        /// </summary>
        void UpdateRealAndImagRelative(IMeasurementData target, float srcReal, float srcImag)
        {
            UpdateRealAndImag(target, srcReal, srcImag);
            if (View.ReferenceData.SignalDetected)
            {
                target.Relative.Real.Value = _realDataRefMathDelegate(srcReal, View.ReferenceData.Absolute.Real.Value);
                // The reference's imaginary value must already be set; `SetReferenceFinal` sets it
                // when the reference has a detected signal.
                float imagResult = _imagDataRefMathDelegate(srcImag, View.ReferenceData.Absolute.Imag.Value);
                target.Relative.Imag.Value = (_phasePostProcessingDelegate == null) ? imagResult : _phasePostProcessingDelegate(imagResult);
            }
            else
            {
                target.Relative.Clear();
            }
        }

        /// <summary>
        /// Same as the relative update above, but for impedance: only the real part is written and
        /// compared.
        /// </summary>
        void UpdateRealRelative(IMeasurementData target, float srcReal, float srcImag)
        {
            UpdateReal(target, srcReal, srcImag);
            if (View.ReferenceData.SignalDetected)
            {
                target.Relative.Real.Value = _realDataRefMathDelegate(srcReal, View.ReferenceData.Absolute.Real.Value);
            }
            else
            {
                target.Relative.Clear();
            }
        }

        void UpdateRealAndImag(IMeasurementData target, float srcReal, float srcImag)
        {
            target.Absolute.Real.Value = srcReal;
            target.Absolute.Imag.Value = srcImag;
        }

        void UpdateReal(IMeasurementData target, float srcReal, float srcImag)
        {
            target.Absolute.Real.Value = srcReal;
        }

        /// <summary>
        /// A hold keeps the last reading flagged as detected.
        /// </summary>
        void AppNoSignalDetectedEvent(object sender, EventArgs e)
        {
            if (_trace1.InHoldState) return;
            View.FinalData.SignalDetected = false;
        }

        /// <summary>
        /// Recomputes the view's live value from the trace's first sample without changing the
        /// signal flag.
        /// </summary>
        void FinalDataDataResetForView()
        {
            _updateFinalDataDelegate(View.FinalData, _trace1.FinalData.RealValues[0], _trace1.FinalData.ImagValues[0]);
            View.FireFinalDataResetEvent();
        }

        /// <summary>
        /// Each new trace reading marks a signal as detected, converts the first sample and
        /// notifies the view.
        /// </summary>
        void FinalDataDataReadyForView(object sender, TraceDataEventArgs e)
        {
            View.FinalData.SignalDetected = true;
            _updateFinalDataDelegate(View.FinalData, _trace1.FinalData.RealValues[0], _trace1.FinalData.ImagValues[0]);
            View.FireFinalDataReadyEvent();
        }

        /// <summary>
        /// Reflects a change on the first trace back into the view's format and type properties.
        /// </summary>
        void ChangeTrace1TypeEvent(object sender, TraceTypeEventArgs e)
        {
            View.MeasurementFormat = GetMeasurementFormat(e.GraphType);
            View.MeasurementType = GetMeasurementType(e.ResponseType);
        }

        /// <summary>
        /// Applies the second trace's new type to that trace and then commits.
        /// </summary>
        void ChangeTrace2TypeEvent(object sender, TraceTypeEventArgs e)
        {
            SetResponseType(_trace2, GetMeasurementType(e.ResponseType));
            SetGraphType(_trace2, GetMeasurementFormat(e.GraphType));
            CommitDelegate();
        }

        /// <summary>
        /// Unknown plot types map to log magnitude and phase.
        /// </summary>
        private MeasurementFormat GetMeasurementFormat(GraphTypeEnum graphType)
        {
            switch (graphType)
            {
                default:
                case GraphTypeEnum.LogMagAndPhase:
                    return MeasurementFormat.LogMagAndPhase;
                case GraphTypeEnum.LinMagAndPhase:
                    return MeasurementFormat.LinMagAndPhase;
                case GraphTypeEnum.SmithChartImpedance:
                    return MeasurementFormat.Impedance;
                case GraphTypeEnum.Polar:
                    return MeasurementFormat.Polar;
            }
        }

        /// <summary>
        /// Reverse of `GetResponseType`, but not a perfect round trip: S21 always becomes
        /// `Transmission`, so the external-reference types are never returned. Unlisted responses,
        /// S11 included, become `Reflection`.
        /// </summary>
        private VVMMeasurementType GetMeasurementType(ResponseEnum responseType)
        {
            switch (responseType)
            {
                default:
                    return VVMMeasurementType.Reflection;
                case ResponseEnum.FCL1PH:
                case ResponseEnum.S22:
                    return VVMMeasurementType.SParam22;
                case ResponseEnum.S12:
                    return VVMMeasurementType.S12;
                case ResponseEnum.S21:
                    return VVMMeasurementType.Transmission;
            }
        }
    }
}
