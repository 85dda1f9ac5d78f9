/*
 * Keeps one Amplitude presenter per amplitude entry in the view and switches which one is active
 * when the view's active amplitude type changes. On a switch it passes the new scale type and
 * validator to the trace app, refreshes the active amplitude, rebuilds the scale-type label used
 * as the parent trace title, and moves app event subscriptions to the active amplitude alone. It
 * also binds group-delay aperture text and twiddle steps to the app's group delay, and watches an
 * external sensor whose ID goes into the scalar cable-loss label. ParentTrace must be set before
 * any label update, and an active type must have been chosen before InitApp or UpdateDCwithApp.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.SysServices.ExternalSensor;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaGui.View;
using ITrace = ZENDARO.VnaApp.Traces.ITrace;
using TmcCommPortal;
using ScaleTypeEnum = ZENDARO.VnaApp.VnaEnum.ScaleTypeEnum;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;

#endregion

namespace ZENDARO.VnaGui.Presenter
{
    public class AmplitudeCollection : PropertyContainer<IAmplitudeCollection, ITrace>
    {
        #region Constructors

        /// <summary>
        /// Built in the same order as view.Amplitudes; the collection members below can later
        /// replace or append entries.
        /// </summary>
        private readonly List<Amplitude> _amplitudes = new List<Amplitude>();
        /// <summary>
        /// Null until the view first reports an active amplitude type.
        /// </summary>
        private Amplitude _activeAmplitude;

        public AmplitudeCollection(IAmplitudeCollection view, ITrace app, IScaling dc, Action commitdelegate,
            bool siteMasterTrace, bool isSonic, bool isClassicMode)
            : base(view, app, commitdelegate)
        {
            foreach (IAmplitude v in view.Amplitudes)
            {
                // Every amplitude shares the app scaling, the display context and the commit
                // delegate; only the Y terminator differs, derived from the entry's own
                // AmplitudeType.
                var amp = new Amplitude(v, app.Scaling, dc, commitdelegate,
                    v.AmplitudeType.ToYTerminator(), siteMasterTrace)
                {
                    AppTrace = app
                };
                _amplitudes.Add(amp);
            }

            string key = view.GetPropertyName(i => i.ActiveAmplitudeType);

            Register(key, (v, a) =>
            {
                // A type with no matching view entry is ignored, leaving the current active
                // amplitude and its subscriptions unchanged.
                if (!v.Amplitudes.Any(amp => amp.AmplitudeType == v.ActiveAmplitudeType))
                    return;

                // SingleOrDefault throws if more than one amplitude has this type.
                _activeAmplitude = _amplitudes.SingleOrDefault(amp => amp.AmplitudeType == v.ActiveAmplitudeType);

                app.NotifyScaleTypeChange(v.ActiveAmplitudeType,
                    v.Amplitudes.First(tp => tp.AmplitudeType == v.ActiveAmplitudeType).ScaleValidator);

                // The active amplitude is refreshed before the labels, so the title is rebuilt
                // after its data and view are current.
                _activeAmplitude.UpdateDCwithApp();
                _activeAmplitude.UpdateViewWithApp();
                UpdateScaleTypeLabel(v.ActiveAmplitudeType);
                ParentTrace.UpdateDCTraceLabel();
                UpdateDCwithApp();

                // Only the active amplitude listens to app events, so inactive amplitudes do not
                // push app changes into their views.
                foreach (Amplitude amp in _amplitudes)
                {
                    if (amp.AmplitudeType == v.ActiveAmplitudeType)
                        amp.SubscribeAppEvents();
                    else
                        amp.UnSubscribeAppEvents();

                    // Site-master traces skip the top/bottom view refresh.
                    if (!siteMasterTrace)
                        amp.UpdateViewTopBottom();
                }

                v.NotifyAmplitudeTypeChanged(v.ActiveAmplitudeType);
            });

            // Site-master and sonic traces get no group-delay aperture binding.
            if (!siteMasterTrace && !isSonic)
            {
                string key1 = view.GetPropertyName(i => i.GroupDelayAperture);

                Register(key1, (v, a) =>
                {
                    // The view text is parsed with the frequency-unit terminator before it is
                    // stored on the app.
                    app.GroupDelay.Aperture = TmUtilities.MSKParse(v.GroupDelayAperture,
                        TerminatorType.FreqUnit);
                });
            }

            _scalarCableLossDisplayName = isClassicMode ? "Two-Port Cable Loss" : "Transmission";

            // Maps twiddle acceleration level to step size, for example level 15 gives 0.1 and
            // level 45 gives 3; any level outside 2 to 100, including 1, gives 10.
            Twiddler.AcceleratorProc = level =>
            {
                if ((level > 1) && (level <= 10)) return 0.01;
                if ((level > 10) && (level <= 20)) return 0.1;
                if ((level > 20) && (level <= 30)) return 1;
                if ((level > 30) && (level <= 40)) return 2;
                if ((level > 40) && (level <= 50)) return 3;
                if ((level > 50) && (level <= 60)) return 5;
                if ((level > 60) && (level <= 100)) return 7;

                return 10;
            };

            // Identity, so twiddled values are not rounded.
            Twiddler.ToCeiling = val => val;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any scale type not listed falls back to "Return Loss".
        /// </summary>
        internal string GetDCScaleTypeLabel(ScaleTypeEnum scaleType)
        {
            switch (scaleType)
            {
                case ScaleTypeEnum.CableLoss:
                    return "Cable Loss";
                case ScaleTypeEnum.ScalarCableLoss:
                    // With classic mode and an empty sensor ID this gives "Two-Port Cable Loss
                    // (Ext. Sensor)"; before any sensor is set _sensorName is null, giving just
                    // "Transmission " or "Two-Port Cable Loss ".
                    return _scalarCableLossDisplayName + " " + _sensorName;
                case ScaleTypeEnum.DTFSwr:
                    return "DTF VSWR";
                case ScaleTypeEnum.DTFReturnLoss:
                    return "DTF Return Loss";
                case ScaleTypeEnum.ReturnLoss:
                    return "Return Loss";
                case ScaleTypeEnum.SmithChart:
                    // Placeholder {3} is an empty string, so a RefImpedance of 50 yields "50 ",
                    // the Symbol.GreekOmega text, then " Smith Chart".
                    return string.Format("{0} {3}{1}{3} {2}", ParentTrace.RefImpedance, Symbol.GreekOmega, "Smith Chart",
                        "");
                case ScaleTypeEnum.Swr:
                    return "VSWR";
                case ScaleTypeEnum.LogMag:
                    return "LogMag";
                case ScaleTypeEnum.LogMagDivByTwo:
                    return "LogMag/2";
                case ScaleTypeEnum.GroupDelay:
                    return "Group Delay";
                case ScaleTypeEnum.Phase:
                    return "One Port Phase";
                case ScaleTypeEnum.Transmission:
                    return "Transmission";
                case ScaleTypeEnum.Real:
                    return "Real";
                case ScaleTypeEnum.Imaginary:
                    return "Imaginary";
                case ScaleTypeEnum.RealImpedance:
                    return "Real Impedance";
                case ScaleTypeEnum.ImaginaryImpedance:
                    return "Imaginary Impedance";
                case ScaleTypeEnum.InvertedSmithChart:
                    return string.Format("{0} {3}{1}{3} {2}", ParentTrace.RefImpedance, Symbol.GreekOmega,
                        "Inverted Smith Chart", "");
            }

            return "Return Loss";
        }

        internal void UpdateScaleTypeLabel(ScaleTypeEnum scaleType)
        {
            ScaleTypeLabel = GetDCScaleTypeLabel(scaleType);
        }

        /// <summary>
        /// Uses the view's current active type, as the sensor callbacks need.
        /// </summary>
        internal void UpdateScaleTypeLabel()
        {
            ScaleTypeLabel = GetDCScaleTypeLabel(View.ActiveAmplitudeType);
        }

        /// <summary>
        /// Disposes every amplitude and detaches the handlers this class attached to the group
        /// delay and the sensor.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _amplitudes.ForEach((amp) =>
            {
                amp.Dispose();
            });

            if (App.GroupDelay != null)
                App.GroupDelay.ApertureChangedEvent -= GroupDelayApertureChangedEvent;

            if (_appExternalSensor != null)
            {
                _appExternalSensor.SensorConnectedEvent -= UpdateSensorStatus;
                _appExternalSensor.SensorDisconnectedEvent -= UpdateSensorStatus;
            }
        }

        /// <summary>
        /// Only the aperture event is attached here; amplitude subscriptions follow the active-type
        /// handler.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            if (App.GroupDelay != null)
                App.GroupDelay.ApertureChangedEvent += GroupDelayApertureChangedEvent;
        }

        /// <summary>
        /// Writes the app aperture back to the view as formatted frequency text.
        /// </summary>
        private void GroupDelayApertureChangedEvent(object sender, OneParamEventArg<double> e)
        {
            View.GroupDelayAperture = App.GroupDelay.Aperture.Format(TerminatorType.FreqUnit);
        }

        public override void InitApp()
        {
            base.InitApp();
            // Throws a null reference if no active amplitude type has been applied yet.
            _activeAmplitude.InitApp();
        }

        /// <summary>
        /// Does not call the base; only the active amplitude is refreshed.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            _activeAmplitude.UpdateDCwithApp();
        }

        #endregion

        #region Collection Methods

        public int Count
        {
            get { return _amplitudes.Count; }
        }

        /// <summary>
        /// Replacing an entry does not move subscriptions or change the active amplitude.
        /// </summary>
        public Amplitude this[int index]
        {
            get { return _amplitudes[index]; }
            set { _amplitudes[index] = value; }
        }

        public void Add(Amplitude trace)
        {
            _amplitudes.Add(trace);
        }

        public IEnumerator<Amplitude> GetEnumerator()
        {
            return _amplitudes.GetEnumerator();
        }

        internal IScaling DC
        {
            // Pushes the display context to every amplitude, active or not.
            set { _amplitudes.ForEach((amp) => amp.DC = value); }
        }

        #endregion

        #region Sensor related

        private readonly string _scalarCableLossDisplayName;
        private string _sensorName;
        private IExternalSensor _appExternalSensor;

        internal IExternalSensor AppExternalSensor
        {
            get { return _appExternalSensor; }
            // Detaches from the old sensor before attaching to the new one, so no sensor keeps a
            // stale handler; null only detaches.
            set
            {
                if (_appExternalSensor != null)
                {
                    _appExternalSensor.SensorConnectedEvent -= UpdateSensorStatus;
                    _appExternalSensor.SensorDisconnectedEvent -= UpdateSensorStatus;
                }

                _appExternalSensor = value;

                if (_appExternalSensor == null)
                    return;

                _appExternalSensor.SensorDisconnectedEvent += UpdateSensorStatus;
                _appExternalSensor.SensorConnectedEvent += UpdateSensorStatus;
                // Refreshes immediately so the label shows the new sensor without waiting for an
                // event.
                UpdateSensorStatus(this, null);
            }
        }

        private void UpdateSensorName()
        {
            // An empty ID gives "(Ext. Sensor)"; ID "A1" gives "(Ext. Sensor:A1)".
            if (_appExternalSensor.SensorID == string.Empty)
                _sensorName = "(Ext. Sensor)";
            else
                _sensorName = "(Ext. Sensor:" + _appExternalSensor.SensorID + ")";
        }

        /// <summary>
        /// Handles both connect and disconnect the same way by rebuilding the name, label and trace
        /// label.
        /// </summary>
        private void UpdateSensorStatus(object sender, EventArgs e)
        {
            UpdateSensorName();
            UpdateScaleTypeLabel();
            ParentTrace.UpdateDCTraceLabel();
        }

        #endregion

        #region Properties

        private string _scaleTypeLabel;

        internal Trace ParentTrace { get; set; }

        /// <summary>
        /// Every assignment also sets the parent trace title, so ParentTrace must be non-null.
        /// </summary>
        public string ScaleTypeLabel
        {
            get { return _scaleTypeLabel; }
            set
            {
                _scaleTypeLabel = value;
                ParentTrace.SetTraceTitle(_scaleTypeLabel);
            }
        }

        #endregion
        protected override void OnTwiddleBackward(object sender)
        {
            string viewPropertyName = (string)sender;

            // A null sender returns without committing; any other unmatched name still commits.
            if (viewPropertyName == null) return;

            switch (viewPropertyName)
            {
                case "GroupDelayAperture":
                    double amt = Twiddler.TwiddleBackward().Invoke();
                    // The step is subtracted from the aperture as currently shown in the view
                    // text, not from the stored app value.
                    App.GroupDelay.Aperture = TmUtilities.MSKParse(View.GroupDelayAperture,
                        TerminatorType.FreqUnit) - amt;
                    break;
            }

            CommitDelegate();
        }

        protected override void OnTwiddleForWard(object sender)
        {
            string viewPropertyName = (string)sender;

            if (viewPropertyName == null) return;

            switch (viewPropertyName)
            {
                case "GroupDelayAperture":
                    double amt = Twiddler.TwiddleForWard().Invoke();
                    // The step is added to the parsed view text, mirroring the backward case.
                    App.GroupDelay.Aperture = TmUtilities.MSKParse(View.GroupDelayAperture,
                        TerminatorType.FreqUnit) + amt;
                    break;
            }

            CommitDelegate();
        }
    }
}
