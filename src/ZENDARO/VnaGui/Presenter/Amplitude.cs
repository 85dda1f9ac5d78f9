/*
 * Connects an amplitude-scale view, an application scaling object and a display control (DC). It
 * runs in one of two modes, fixed at construction: site-master mode edits Top/Bottom, and VNA mode
 * edits Resolution, RefValue and RefLine. Text typed into the view is parsed with the current
 * terminator and written to the app through registered property actions. App change events format
 * values back into the view and refresh the DC. Twiddle requests nudge the value currently shown
 * in the view by a step chosen from an accelerator level. The mode flag decides which properties
 * are registered, which app events are hooked and which branch every override takes.
 */
using System;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using IScaling = ZENDARO.VnaApp.Scalings.IScaling;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Presenter for one amplitude scale, binding an IAmplitude view to an IScaling app object,
    /// with an extra View.IScaling DC that receives the drawing values.
    /// </summary>
    public class Amplitude : PropertyContainer<IAmplitude, IScaling>
    {
        /// <summary>
        /// Read once from the view's validator and never refreshed; in site-master mode it sets
        /// whether Bottom or Top is pushed first.
        /// </summary>
        readonly bool _isTopGreaterBottom;
        readonly bool _isSiteMasterMode;
        /// <summary>
        /// Accelerator used only for RefLine twiddles; its steps are whole numbers because the
        /// reference line is stepped as an int.
        /// </summary>
        readonly Func<double, double> _refLineAcceleratorProc;

        /// <summary>
        /// The mode flag chooses which view properties get Register actions; SubscribeAppEvents and
        /// UnSubscribeAppEvents later branch on the same flag, so the two sets always match.
        /// </summary>
        internal Amplitude(IAmplitude view, IScaling app, View.IScaling dc,
            Action commitDelegate, TerminatorType terminator, bool isSiteMasterMode)
            : base(view, app, commitDelegate)
        {
            Terminator = terminator;
            DC = dc;
            AmplitudeType = view.AmplitudeType;
            _isTopGreaterBottom = view.ScaleValidator.IsTopGreaterThanBottom;
            _isSiteMasterMode = isSiteMasterMode;

            // Setup the drop down response events
            if (isSiteMasterMode)
            {
                // Each registered action parses the view's text with the terminator, casts it to
                // float and assigns the matching app property; ResolveViewChange in InitApp runs
                // these same actions.
                Register(LinqExressionExtension.GetPropertyName(view, i => i.SiteMasterScale.Top),
                    (v, a) => a.TopValue =
                        (float) TmUtilities.MSKParse(v.SiteMasterScale.Top, Terminator));
                Register(LinqExressionExtension.GetPropertyName(view, i => i.SiteMasterScale.Bottom),
                    (v, a) => a.BottomValue =
                        (float) TmUtilities.MSKParse(v.SiteMasterScale.Bottom, Terminator));
            }
            else
            {
                Register(LinqExressionExtension.GetPropertyName(view, i => i.VnaScale.Resolution),
                    (v, a) => a.Resolution =
                        (float) TmUtilities.MSKParse(v.VnaScale.Resolution, Terminator));
                Register(LinqExressionExtension.GetPropertyName(view, i => i.VnaScale.RefValue),
                    (v, a) => a.ReferenceValue =
                        (float) TmUtilities.MSKParse(v.VnaScale.RefValue, Terminator));
                // RefLine is copied as is with no parsing, unlike the other VNA fields.
                Register(LinqExressionExtension.GetPropertyName(view, i => i.VnaScale.RefLine),
                    (v, a) => a.ReferenceLine = v.VnaScale.RefLine);
            }

            // Setup View event handlers bring view->app->view
            view.AutoScaleEvent += ViewAutoScale;
            // These three handlers are detached again in Dispose.
            view.FullScaleEvent += ViewFullScale;
            view.PresetScaleEvent += ViewPresetScaleEvent;

            // Default Twiddler
            Twiddler.AcceleratorProc = delegate(double level)
            {
                // Default step per accelerator level: levels up to 20 give 0.1, up to 40 give 0.5,
                // up to 60 give 1.0, and above 60 give 1.0E6; a level of 1 or below also falls
                // through to 1.0E6. For example, level 25 gives a step of 0.5.
                if (level > 1 && level <= 10)
                    return 0.1;
                else if (level > 10 && level <= 20)
                    return 0.1;
                else if (level > 20 && level <= 30)
                    return 0.5;
                else if (level > 30 && level <= 40)
                    return 0.5;
                else if (level > 40 && level <= 50)
                    return 1.0;
                else if (level > 50 && level <= 60)
                    return 1.0;
                else if (level > 60 && level <= 100)
                    return 1.0E6;
                else
                    return 1.0E6;
            };

            // Identity function, so twiddled values are not rounded to any ceiling.
            Twiddler.ToCeiling = delegate(double val)
            {
                return val;
            };

            // Ref Line Twiddler
            _refLineAcceleratorProc = delegate(double level)
            {
                // Reference line steps: 1 up to level 20, 2 up to 40, and 5 above that or at level
                // 1 or below.
                if (level > 1 && level <= 20)
                    return 1;
                else if (level > 20 && level <= 40)
                    return 2;
                else if (level > 40 && level <= 60)
                    return 5;
                else
                    return 5;
            };
        }

        internal ScaleTypeEnum AmplitudeType { get; set; }

        internal TerminatorType Terminator { get; set; }

        /// <summary>
        /// Display control that receives top, bottom, resolution and marker settings for drawing.
        /// </summary>
        internal View.IScaling DC { get; set; }

        /// <summary>
        /// Set from outside; it must be assigned before the view raises AutoScaleEvent, since
        /// ViewAutoScale calls it directly.
        /// </summary>
        internal VnaApp.Traces.ITrace AppTrace { get; set; }

        /// <summary>
        /// Unregister events
        /// </summary>
        public override void Dispose()
        {
            // Need to call base class to unregister View->Driver Handlers
            base.Dispose();
            // Removes the same handlers added in the constructor, so the view no longer holds this
            // presenter through them.
            View.AutoScaleEvent -= ViewAutoScale;
            View.FullScaleEvent -= ViewFullScale;
            View.PresetScaleEvent -= ViewPresetScaleEvent;
        }

        /// <summary>
        /// Pushes the view's current text into the app by replaying the registered actions; in
        /// site-master mode Bottom goes first when top is greater than bottom, and Top goes first
        /// otherwise.
        /// </summary>
        public override void InitApp()
        {
            if (_isSiteMasterMode)
            {
                if (_isTopGreaterBottom)
                {
                    ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.SiteMasterScale.Bottom), View);
                    ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.SiteMasterScale.Top), View);
                }
                else
                {
                    ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.SiteMasterScale.Top), View);
                    ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.SiteMasterScale.Bottom), View);
                }                
            }
            else
            {
                // VNA fields are applied in the fixed order RefLine, RefValue, Resolution.
                ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.VnaScale.RefLine), View);
                ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.VnaScale.RefValue), View);
                ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.VnaScale.Resolution), View);
            }
        }

        /// <summary>
        /// Brings the DC in line with the app, using the same Bottom/Top ordering as InitApp in
        /// site-master mode.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            if (_isSiteMasterMode)
            {
                if (_isTopGreaterBottom)
                {
                    UpdateDCBottom();
                    UpdateDCTop();
                }
                else
                {
                    UpdateDCTop();
                    UpdateDCBottom();
                }
            }
            else
            {
                // In VNA mode, top and bottom are derived values, so both the DC and the view's
                // Top/Bottom are recomputed from the app.
                UpdateDCAndViewTopBottom();
            }
        }

        /// <summary>
        /// Only the events for the active mode are hooked; the other mode's app events are ignored.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            if (_isSiteMasterMode)
            {
                App.TopValueEvent += AppTopValueEvent;
                App.BottomValueEvent += AppBottomValueEvent;
            }
            else
            {
                App.ReferenceLineEvent += AppReferenceLineEvent;
                App.ReferenceValueEvent += AppReferenceValueEvent;
                App.ResolutionEvent += AppResolutionEvent;
            }
        }

        public override void UnSubscribeAppEvents()
        {
            if (_isSiteMasterMode)
            {
                App.TopValueEvent -= AppTopValueEvent;
                App.BottomValueEvent -= AppBottomValueEvent;
            }
            else
            {
                App.ReferenceLineEvent -= AppReferenceLineEvent;
                App.ReferenceValueEvent -= AppReferenceValueEvent;
                App.ResolutionEvent -= AppResolutionEvent;
            }
        }

        /// <summary>
        /// A resolution change shifts both ends of the scale, so the view text is refreshed and
        /// then the derived top/bottom are recomputed.
        /// </summary>
        void AppResolutionEvent(object sender, EventArgs e)
        {
            View.VnaScale.Resolution = TmUtilities.Format((decimal) App.Resolution, Terminator);
            UpdateDCAndViewTopBottom();
        }

        /// <summary>
        /// Same pattern as a resolution change: the view text is reformatted, then top/bottom are
        /// recomputed.
        /// </summary>
        void AppReferenceValueEvent(object sender, EventArgs e)
        {
            View.VnaScale.RefValue = TmUtilities.Format((decimal) App.ReferenceValue, Terminator);
            UpdateDCAndViewTopBottom();
        }

        /// <summary>
        /// RefLine is copied as an int, while the other fields are formatted as text.
        /// </summary>
        void AppReferenceLineEvent(object sender, EventArgs e)
        {
            View.VnaScale.RefLine = App.ReferenceLine;
            UpdateDCAndViewTopBottom();
        }

        /// <summary>
        /// Site-master updates touch only the changed end of the DC, not the whole scale.
        /// </summary>
        void AppBottomValueEvent(object sender, EventArgs e)
        {
            View.SiteMasterScale.Bottom = TmUtilities.Format((decimal) App.BottomValue, Terminator);
            UpdateDCBottom();
        }

        /// <summary>
        /// The app fills top and bottom through ref parameters. The DC then gets its prefix, the
        /// lost-type flag (set when top is not above bottom), the reference position and a visible
        /// reference-line mark before the values are sent.
        /// </summary>
        void UpdateDCAndViewTopBottom()
        {
            decimal top = 0m, bottom = 0m;
            App.CalculateTopBottom(ref top, ref bottom);
            DC.ShowPrefix = NeedShowPrefix();
            DC.IsLostType = !App.IsTopGreaterThanBottom;
            DC.ReferencePosition = App.ReferenceLine;
            DC.MarkReferenceLine = true;
            // Both branches send the same DC update; only the order of the view setters differs,
            // with bottom first when top is greater and top first otherwise.
            if (App.IsTopGreaterThanBottom)
            {
                DC.UpdateTopBottomResolution(top, bottom, App.Resolution);
                ((IPresenterVnaScale) View.VnaScale).SetBottom((float) bottom, Terminator);
                ((IPresenterVnaScale) View.VnaScale).SetTop((float) top, Terminator);
            }
            else
            {
                DC.UpdateTopBottomResolution(top, bottom, App.Resolution);
                ((IPresenterVnaScale) View.VnaScale).SetTop((float) top, Terminator);
                ((IPresenterVnaScale) View.VnaScale).SetBottom((float) bottom, Terminator);
            }
        }

        /// <summary>
        /// Unit prefixes are shown for every terminator except AbsolutePowerUnit and AngleUnit.
        /// </summary>
        bool NeedShowPrefix()
        {
            return Terminator != TerminatorType.AbsolutePowerUnit && Terminator != TerminatorType.AngleUnit;
        }

        /// <summary>
        /// Same view update as UpdateDCAndViewTopBottom but with float values and without touching
        /// the DC.
        /// </summary>
        internal void UpdateViewTopBottom()
        {
            float top = 0, bottom = 0;
            App.CalculateTopBottom(ref top, ref bottom);
            if (App.IsTopGreaterThanBottom)
            {
                ((IPresenterVnaScale) View.VnaScale).SetBottom(bottom, Terminator);
                ((IPresenterVnaScale) View.VnaScale).SetTop(top, Terminator);
            }
            else
            {
                ((IPresenterVnaScale) View.VnaScale).SetTop(top, Terminator);
                ((IPresenterVnaScale) View.VnaScale).SetBottom(bottom, Terminator);
            }
        }

        void AppTopValueEvent(object sender, EventArgs e)
        {
            View.SiteMasterScale.Top = TmUtilities.Format((decimal) App.TopValue, Terminator);
            UpdateDCTop();
        }

        /// <summary>
        /// Writes the app's values for the active mode into the view without touching the DC.
        /// </summary>
        internal void UpdateViewWithApp()
        {
            if (_isSiteMasterMode)
            {
                View.SiteMasterScale.Top = TmUtilities.Format((decimal) App.TopValue, Terminator);
                View.SiteMasterScale.Bottom = TmUtilities.Format((decimal) App.BottomValue, Terminator);
            }
            else
            {
                View.VnaScale.RefLine = App.ReferenceLine;
                View.VnaScale.RefValue = TmUtilities.Format((decimal) App.ReferenceValue, Terminator);
                View.VnaScale.Resolution = TmUtilities.Format((decimal) App.Resolution, Terminator);
            }
        }

        /// <summary>
        /// Site-master DC refresh for the top value; here the reference-line mark is turned off,
        /// unlike in VNA mode.
        /// </summary>
        void UpdateDCTop()
        {
            DC.ShowPrefix = NeedShowPrefix();
            DC.IsLostType = !App.IsTopGreaterThanBottom;
            DC.ReferencePosition = App.ReferenceLine;
            DC.MarkReferenceLine = false;
            DC.TopValue = App.TopValue;
        }

        /// <summary>
        /// Mirror of UpdateDCTop for the bottom value.
        /// </summary>
        void UpdateDCBottom()
        {
            DC.ShowPrefix = NeedShowPrefix();
            DC.IsLostType = !App.IsTopGreaterThanBottom;
            DC.ReferencePosition = App.ReferenceLine;
            DC.MarkReferenceLine = false;
            DC.BottomValue = App.BottomValue;
        }
        
        // All Auto Scale activity should be routed straight through
        // to th Trace Presenter so that all Auto scale events can be vectored and synchronized there.

        void ViewFullScale(object sender, EventArgs e)
        {
            App.Fullscale();
        }

        void ViewAutoScale(object sender, EventArgs e)
        {
            // Auto-scale is handed to the trace, while full-scale and preset below go straight to
            // the scaling app object.
            AppTrace.Autoscale();
        }

        void ViewPresetScaleEvent(object sender, EventArgs e)
        {
            App.Resetscale();
        }

        /// <summary>
        /// The sender is the field name as a string; a null sender returns at once and an unknown
        /// name matches no case and changes nothing. Each case subtracts the step from the value
        /// parsed out of the view's text, not from the app's stored value. For example, Top showing
        /// "10" with a step of 0.5 sets App.TopValue to 9.5.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var type = (string) sender;

            if (type == null)
                return;

            switch (type)
            {
                case "Top":
                {
                    // TwiddleBackward returns a delegate, which is invoked at once to get the step
                    // size.
                    var twiddled = Twiddler.TwiddleBackward()();
                    App.TopValue = (float)TmUtilities.MSKParse(View.SiteMasterScale.Top, Terminator) -
                                        (float) twiddled;
                } break;
                case "Bottom":
                {
                    var twiddled = Twiddler.TwiddleBackward()();
                    App.BottomValue = (float)TmUtilities.MSKParse(View.SiteMasterScale.Bottom, Terminator) -
                                        (float) twiddled;
                } break;
                case "Resolution":
                {
                    // Rebuilds the accelerator from the current resolution before taking the step,
                    // so the step scales with the value.
                    SetDefaultResolutionStepForTwiddle();
                    var twiddled = Twiddler.TwiddleBackward()();
                    App.Resolution = (float)TmUtilities.MSKParse(View.VnaScale.Resolution, Terminator) 
                            - (float) twiddled;
                } break;
                case "RefValue":
                {
                    SetDefaultReferenceValueStepForTwiddle();
                    var twiddled = Twiddler.TwiddleBackward()();
                    App.ReferenceValue = (float)TmUtilities.MSKParse(View.VnaScale.RefValue, Terminator) 
                        - (float) twiddled;
                } break;
                case "RefLine":
                {
                    // Uses the reference-line accelerator and truncates the step to int before
                    // subtracting it from the line index.
                    var twiddled = Twiddler.TwiddleBackward(_refLineAcceleratorProc)();
                    App.ReferenceLine = View.VnaScale.RefLine - (int) twiddled;
                } break;
            }
        }

        /// <summary>
        /// Mirror of OnTwiddleBackward that adds the step instead of subtracting it.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var type = (string)sender;

            if (type == null)
                return;

            switch (type)
            {
                case "Top":
                    {
                        var twiddled = Twiddler.TwiddleForWard()();
                        App.TopValue = (float)TmUtilities.MSKParse(View.SiteMasterScale.Top, Terminator) + 
                                (float) twiddled;
                    } break;
                case "Bottom":
                    {
                        var twiddled = Twiddler.TwiddleForWard()();
                        App.BottomValue = (float)TmUtilities.MSKParse(View.SiteMasterScale.Bottom, Terminator) +
                                        (float)twiddled;
                    } break;
                case "Resolution":
                    {
                        SetDefaultResolutionStepForTwiddle();
                        var twiddled = Twiddler.TwiddleForWard()();
                        App.Resolution = (float)TmUtilities.MSKParse(View.VnaScale.Resolution, Terminator) + 
                                (float) twiddled;
                    } break;
                case "RefValue":
                    {
                        SetDefaultReferenceValueStepForTwiddle();
                        var twiddled = Twiddler.TwiddleForWard()();
                        App.ReferenceValue = (float)TmUtilities.MSKParse(View.VnaScale.RefValue, Terminator) 
                            + (float) twiddled;
                    } break;
                case "RefLine":
                    {
                        var twiddled = Twiddler.TwiddleBackward(_refLineAcceleratorProc)();
                        // The step is truncated to int and added to the current line index.
                        App.ReferenceLine = View.VnaScale.RefLine + (int) twiddled;
                    } break;
            }
        }

        /// <summary>
        /// Always call before incrementing
        /// </summary>
        void SetDefaultReferenceValueStepForTwiddle()
        {
            // Only PowerUnit and TemperatureCelcuis get a value-relative step; for any other
            // terminator the accelerator set earlier is left in place.
            if (Terminator != TerminatorType.PowerUnit && Terminator != TerminatorType.TemperatureCelcuis)
                return;
            // Taken from the app at setup time and captured by the delegate below, so later
            // changes do not alter this accelerator.
            var refValue = App.ReferenceValue;
            // use positive value
            if (refValue < 0)
                refValue = -refValue;
            // if current value is 0, use default value
            if (refValue == 0)
            {
                // A zero value would make every step zero, so a fixed base of 0.000001 for
                // PowerUnit or 1000 for TemperatureCelcuis is used instead.
                switch (Terminator)
                {
                    case TerminatorType.PowerUnit:
                        refValue = 0.000001F;
                        break;
                    case TerminatorType.TemperatureCelcuis:
                        refValue = 1000F;
                        break;
                }
            }

            // no max order of magnitude restrictions
            Twiddler.AcceleratorProc = delegate(double level)
            {              
                // Steps are fractions of the captured magnitude. For a value of -20 the magnitude
                // is 20: level 5 gives 0.02, level 30 gives 1, level 50 gives 4 and level 80 gives
                // 10.
                if (level > 1 && level <= 10)
                    return refValue/1000;
                else if (level > 10 && level <= 25)
                    return refValue/100;
                else if (level > 25 && level <= 35)
                    return refValue/20;
                else if (level > 35 && level <= 45)
                    return refValue/10;
                else if (level > 45 && level <= 65)
                    return refValue/5;
                else if (level > 65 && level <= 100)
                    return refValue/2;
                // A level of 1 or below, or above 100, gives a step equal to the whole magnitude.
                return refValue;
            };
        }

        /// <summary>
        /// Always Call before incrementing the value
        /// </summary>
        void SetDefaultResolutionStepForTwiddle()
        {
            if (Terminator != TerminatorType.PowerUnit && Terminator != TerminatorType.TemperatureCelcuis)
                return;
            // Unlike the reference value, the resolution is not made positive and not replaced
            // when zero, so a resolution of 0 gives a step of 0 at every level.
            var resValue = App.Resolution;
            // no max order of magnitude restrictions
            Twiddler.AcceleratorProc = delegate(double level)
            {
                // For a resolution of 10: level 5 gives 0.01, level 20 gives 0.1, level 40 gives 1
                // and level 70 gives 5.
                if (level > 1 && level <= 10)
                    return resValue/1000;
                else if (level > 10 && level <= 25)
                    return resValue/100;
                else if (level > 25 && level <= 35)
                    return resValue/20;
                else if (level > 35 && level <= 45)
                    return resValue/10;
                else if (level > 45 && level <= 65)
                    return resValue/5;
                else if (level > 65 && level <= 100)
                    return resValue/2;
                // A level of 1 or below, or above 100, steps by the full resolution.
                return resValue;
            };
        }
    }
}
