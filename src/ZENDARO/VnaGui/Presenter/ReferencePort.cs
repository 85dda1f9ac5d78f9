/*
 * Presents one port's reference-plane extension: loss, phase offset and length. Length can be
 * edited either as distance in the user's distance unit or as time, while the app stores only a
 * distance. Time is converted to and from distance with the coaxial propagation velocity from the
 * shared distance settings, or with 1 for any other line type. Two flags keep the time and
 * distance handlers from being registered twice, and a distance-unit change re-registers the
 * distance handler. Twiddle events step a field by an amount that grows with the twiddle level,
 * write it to the app and commit.
 */
using System;
using ZENDARO.VnaGui.Presenter;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Comparison;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Vna.App.ReferencePlaneExtension;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.VnaGui.Presenter
{
    public class ReferencePort : PropertyContainer<ZENDARO.VnaGui.View.IReferencePort, ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePort>
    {
        const TerminatorType LossTerminator = TerminatorType.UnitLessUnit;
        const TerminatorType TimeTerminator = TerminatorType.TimeUnit;
        private readonly Distance _distance;
        /// <summary>
        /// Unit used to parse and format distance text. It follows the distance view's
        /// DistanceUnit: meters when that is Meter, feet otherwise.
        /// </summary>
        TerminatorType _distTerminator = TerminatorType.DistanceMeterUnit;

        internal ReferencePort(ZENDARO.VnaGui.View.IReferencePort view, ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePort app,
            Distance distance, Action commitDelegate, bool isLengthInTime) : base(view, app, commitDelegate)
        {
            _distance = distance;
            ((System.ComponentModel.INotifyPropertyChanged)_distance.GetView()).PropertyChanged += DistanceViewPropertyChanged;
            _distTerminator = GetDistanceTerminator(distance.GetView().DistanceUnit);

            RegisterLossProperty();
            // Loss is always editable; the length is bound to whichever of time or distance the
            // plane's mode selects.
            if (isLengthInTime)
            {
                RegisterTimeProperty();
            }
            else
            {
                RegisterDistanceProperty();
            }

            // Default steps for loss and phase twiddles: a level above 1 up to 20 steps by 0.01,
            // up to 40 by 0.1 and up to 100 by 1. Any level outside those bands steps by 5.
            Twiddler.AcceleratorProc = level =>
            {
                if (level > 1 && level <= 20) return .01;
                if (level > 20 && level <= 40) return .1;
                if (level > 40 && level <= 100) return 1;
                return 5;
            };

            // Stepped values pass through unchanged.
            Twiddler.ToCeiling = val => val;

            // Distance has its own table that is finer at most levels; for example, level 30 moves
            // 0.01 here instead of 0.1. It is passed to the twiddler on each distance twiddle
            // rather than installed as the default.
            _distanceAcceleratorProc = level =>
            {
                if (level > 1 && level <= 20) return .001;
                if (level > 20 && level <= 40) return .01;
                if (level > 40 && level <= 60) return .1;
                if (level > 60 && level <= 100) return 1;
                return 5;
            };
        }
        private bool _timeRegistered;
        private bool _distanceRegistered;
        /// <summary>
        /// Passed as the tolerance when comparing an entered length with the app's distance.
        /// </summary>
        private const double MinUnderCeilingStepPercentage = .0001;
        private readonly Func<double, double> _distanceAcceleratorProc;
        

        internal void RegisterTimeProperty()
        {
            // The flag makes repeated calls harmless, which lets mode switches call this without
            // checking the current mode.
            if (_timeRegistered)
                return;

            _timeRegistered = true;

            Register(View.GetPropertyName(i => i.Time),
                (v, a) =>
                    {
                        // The entered time is converted to distance before comparing. When it
                        // matches the stored distance within tolerance, the view text is only
                        // rewritten in normalized format; otherwise the app's distance is updated.
                        var time = TmUtilities.MSKParse(v.Time, TimeTerminator);
                        var distance = ConvertTimeToDistance(time);
                        if (Comparison.EqualTo(a.Distance, distance, MinUnderCeilingStepPercentage))
                        {
                            View.Time = TmUtilities.Format(time, TimeTerminator);
                        }
                        else
                        {
                            a.Distance = distance;
                        }
                    }
                );
        }

        internal void UnregisterTimeProperty()
        {
            UnRegister(View.GetPropertyName(i => i.Time));
            _timeRegistered = false;
        }

        private double ConvertTimeToDistance(double time)
        {
            // The media's velocity value is used only for coaxial lines; every other line type
            // converts with a velocity of 1.
            double propVel = _distance.GetApp().LineMediaSetup.LineType == LineType.Coaxial
                                 ? _distance.GetApp().LineMediaSetup.LineMedia.PropVelOrCutOffFreq
                                 : 1;
            return UnitConversion.ConvertTimeToDistanceWPropVel(time, propVel);
        }

        private double ConvertDistanceToTime(double distance)
        {
            double propVel = _distance.GetApp().LineMediaSetup.LineType == LineType.Coaxial
                                 ? _distance.GetApp().LineMediaSetup.LineMedia.PropVelOrCutOffFreq
                                 : 1;
            return UnitConversion.ConvertDistanceToTimeWPropVel(distance, propVel);
        }
        
        internal void RegisterDistanceProperty()
        {
            if (_distanceRegistered)
                return;
             _distanceRegistered = true;
            Register(View.GetPropertyName(i => i.Distance),
                (v, a) =>
                    {
                        // Same rule as the time handler, except the text is parsed in the current
                        // distance unit and compared with the app's distance without any time
                        // conversion.
                        var viewDistance = TmUtilities.MSKParse(v.Distance, _distTerminator);
                        if (Comparison.EqualTo(viewDistance, a.Distance, MinUnderCeilingStepPercentage))
                        {
                            View.Distance= TmUtilities.Format(viewDistance, _distTerminator);
                        }
                        else
                        {
                            a.Distance = viewDistance;
                        }
                    }
                );
        }

        internal void UnregisterDistanceProperty()
        {
            UnRegister(View.GetPropertyName(i => i.Distance));
            _distanceRegistered = false;
        }

        /// <summary>
        /// Resolves the view's current Distance text as if it had just changed; InitTime does the
        /// same for Time.
        /// </summary>
        internal void InitDistance()
        {
            ResolveViewChange(View.GetPropertyName(i => i.Distance), View);
        }

        internal void InitTime()
        {
            ResolveViewChange(View.GetPropertyName(i => i.Time), View);
        }

        private void RegisterLossProperty()
        {
            Register(View.GetPropertyName(i => i.Loss),
                (v, a) =>
                    {
                        // Writes the app only when the parsed loss differs, storing it as a float.
                        var loss = TmUtilities.MSKParse(v.Loss, LossTerminator);
                        if (!Comparison.EssentiallyEqual(loss, a.Loss))
                        {
                            a.Loss = (float)loss;
                        }
                    }
                );
        }

        /// <summary>
        /// Ignores every property except DistanceUnit. On a unit change it picks the new terminator
        /// and rewrites both distance and time text from the app in the new unit.
        /// </summary>
        void DistanceViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName != "DistanceUnit") return;
            _distTerminator = GetDistanceTerminator(_distance.GetView().DistanceUnit);
            UnregisterDistanceProperty();
            AppDistanceChangedEvent(sender, e);
            // UnregisterDistanceProperty clears _distanceRegistered, so this call registers the
            // handler again.
            RegisterDistanceProperty();
        }

        private TerminatorType GetDistanceTerminator(DistanceUnit distUnit)
        {
            return distUnit == DistanceUnit.Meter ? TerminatorType.DistanceMeterUnit : TerminatorType.DistanceFtUnit;
        }

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();

            App.DistanceChangedEvent += AppDistanceChangedEvent;
            App.LossChangedEvent += AppLossChangedEvent;
            App.PhaseOffsetChangedEvent += AppPhaseOffsetChangedEvent;
        }

        /// <summary>
        /// Detaches the three app handlers that SubscribeAppEvents attached.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            App.DistanceChangedEvent -= AppDistanceChangedEvent;
            App.LossChangedEvent -= AppLossChangedEvent;
            App.PhaseOffsetChangedEvent -= AppPhaseOffsetChangedEvent;
        }

        public override void Dispose()
        {
            base.Dispose();
            ((System.ComponentModel.INotifyPropertyChanged)_distance.GetView()).PropertyChanged -= DistanceViewPropertyChanged;
        }

        /// <summary>
        /// Time text is always derived from the app's distance, so calling this after a velocity
        /// change shows the new conversion.
        /// </summary>
        public void UpdateViewTime()
        {
            var time = ConvertDistanceToTime(App.Distance);
            View.Time = TmUtilities.Format(time, TimeTerminator);
        }

        private void AppPhaseOffsetChangedEvent(object sender, EventArgs e)
        {
            View.PhaseOffset = TmUtilities.Format(App.PhaseOffset, TerminatorType.AngleUnit);
        }

        private void AppLossChangedEvent(object sender, EventArgs e)
        {
            View.Loss = TmUtilities.Format(App.Loss, LossTerminator);
        }

        /// <summary>
        /// Both texts are refreshed because either one may be the field on screen, depending on the
        /// plane's mode.
        /// </summary>
        private void AppDistanceChangedEvent(object sender, EventArgs e)
        {
            View.Distance = TmUtilities.Format(App.Distance, _distTerminator);
            var time = ConvertDistanceToTime(App.Distance);
            View.Time = TmUtilities.Format(time, TimeTerminator);
        }

        /// <summary>
        /// The sender names the field being stepped. A null sender returns before committing, while
        /// any other unlisted name still commits with nothing changed.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var senderString = (string) sender;
            if (senderString == null)
                return;
            double delta;
            switch (senderString)
            {
                case "Time":
                    // Time step sizes depend on the magnitude of the current time, so the table is
                    // rebuilt before each step; the stepped time is then stored as a distance.
                    var time = TmUtilities.MSKParse(View.Time, TimeTerminator);
                    SetTimeDefaultStepForTwiddle(Math.Abs(time));
                    delta = Twiddler.TwiddleBackward()();
                    time -= delta;
                    App.Distance = ConvertTimeToDistance(time);
                    break;
                case "Distance":
                    // Uses the finer distance table for this call only, and computes the new value
                    // from the view text rather than from the app value.
                    delta = Twiddler.TwiddleBackward(_distanceAcceleratorProc)();
                    App.Distance = (float)TmUtilities.MSKParse(View.Distance, _distTerminator) - (float)delta;
                    break;
                case "Loss":
                    // Loss and phase reinstall the default table, since an earlier time twiddle
                    // may have replaced it.
                    SetDefaultStepForTwiddle();
                    delta = Twiddler.TwiddleBackward()();
                    App.Loss = (float)TmUtilities.MSKParse(View.Loss, LossTerminator) - (float)delta;
                    break;
                case "PhaseOffset":
                    SetDefaultStepForTwiddle();
                    delta = Twiddler.TwiddleBackward()();
                    App.PhaseOffset = (float)TmUtilities.MSKParse(View.PhaseOffset, TerminatorType.Radians) - (float)delta;
                        break;
            }
            CommitDelegate();
        }

        /// <summary>
        /// Follows the backward case step for step, adding the delta instead of subtracting it.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var senderString = (string)sender;
            if (senderString == null)
                return;
            double delta;
            switch (senderString)
            {
                case "Time":
                    var time = TmUtilities.MSKParse(View.Time, TimeTerminator);
                    SetTimeDefaultStepForTwiddle(Math.Abs(time));
                    delta = Twiddler.TwiddleBackward()();
                    time += delta;
                    App.Distance = ConvertTimeToDistance(time);
                    break;
                case "Distance":
                    delta = Twiddler.TwiddleBackward(_distanceAcceleratorProc)();
                    App.Distance = (float) TmUtilities.MSKParse(View.Distance, _distTerminator) + (float)delta;
                    break;
                case "Loss":
                    SetDefaultStepForTwiddle();
                    delta = Twiddler.TwiddleBackward()();
                    App.Loss = (float)TmUtilities.MSKParse(View.Loss, LossTerminator) + (float)delta;
                    break;
                case "PhaseOffset":
                    SetDefaultStepForTwiddle();
                    delta = Twiddler.TwiddleBackward()();
                    App.PhaseOffset = (float)TmUtilities.MSKParse(View.PhaseOffset, TerminatorType.Radians) + (float)delta;
                    break;
            }
            CommitDelegate();
        }

        /// <summary>
        /// Installs a step table chosen by the size of the current time. A time of at least 1e-6
        /// uses the coarsest band, at least 1e-9 the middle band and at least 1e-12 the finest, and
        /// anything smaller always steps by 1e-12. Steps grow with level inside each band: a time
        /// of 2e-9 at level 15 steps by 2e-9, and at level 65 by 5e-6.
        /// </summary>
        private void SetTimeDefaultStepForTwiddle(double time)
        {
            Twiddler.AcceleratorProc = level =>
            {
                double twiddleIncrment = time;
                if (twiddleIncrment >= 0.000001)
                {
                    if (level > 1 && level <= 20)
                    {
                        twiddleIncrment = .000001;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        twiddleIncrment = .000002;
                    }
                    else
                    {
                        twiddleIncrment = 0.001;
                    }
                    return twiddleIncrment;
                }

                if (twiddleIncrment >= 0.000000001)
                {
                    if (level > 1 && level <= 10)
                    {
                        twiddleIncrment = .000000001;
                    }
                    else if (level > 10 && level <= 20)
                    {
                        twiddleIncrment = .000000002;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        twiddleIncrment = .00000001;
                    }
                    else if (level > 30 && level <= 59)
                    {
                        twiddleIncrment = .000001;
                    }
                    else if (level > 59 && level <= 70)
                    {
                        twiddleIncrment = .000005;
                    }
                    else
                    {
                        twiddleIncrment = 0.001;
                    }
                    return twiddleIncrment;
                }

                if (twiddleIncrment >= 0.000000000001)
                {
                    if (level > 1 && level <= 5)
                    {
                        twiddleIncrment = .000000000001;
                    }
                    else if (level > 5 && level <= 10)
                    {
                        twiddleIncrment = .000000000002;
                    }
                    else if (level > 10 && level <= 20)
                    {
                        twiddleIncrment = .000000000005;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        twiddleIncrment = .000000001;
                    }
                    else if (level > 30 && level <= 50)
                    {
                        twiddleIncrment = .000000005;
                    }
                    else if (level > 50 && level <= 60)
                    {
                        twiddleIncrment = .000001;
                    }
                    else
                    {
                        twiddleIncrment = 0.001;
                    }
                    return twiddleIncrment;
                }

                return 0.000000000001;
            };
        }

        /// <summary>
        /// Restores the same table the constructor installs.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
                {
                    if (level > 1 && level <= 20) return .01;
                    if (level > 20 && level <= 40) return .1;
                    if (level > 40 && level <= 100) return 1;
                    return 5;
                };

        }
    }
}
