/*
 * Connects three objects for one trace's limit lines: a limit-line view, the limit-line
 * application model, and a display controller that draws limit segments and failed points on the
 * graph. The constructor registers handlers that pass view property changes to the app. The app's
 * events flow back into the view and the display controller. Classic mode uses one on/off switch
 * and one value; advanced mode keeps separate upper and lower lines and lets the user edit
 * segments. The shared IsUpdatingView flag is set while the presenter writes the view itself, so
 * the registered handlers do not send those writes back. The display controller's segment lists
 * are kept in the same order as the app's, so a segment index means the same segment in both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.LimitLines;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaGui.View;
using IMessageCenter = ZENDARO.Common.MessageCenters.IMessageCenter;
using ITrace = ZENDARO.VnaApp.Traces.ITrace;
using IScaling = ZENDARO.VnaApp.Scalings.IScaling;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// The base receives the view and app objects in the constructor, and View and App below refer
    /// to them. Registered handlers take the view as v and the app as a.
    /// </summary>
    public class LimitLineLinker : PropertyContainer<ILimitLineController, ILimitLineMediator>
    {
        /// <summary>
        /// Bit flags for the native PlaySound call, combined with | and cast to int. AliasID and
        /// Resource each combine two bits.
        /// </summary>
        public enum PlaySoundFlags
        {
            Synchronous = 0x0000,
            Asynchronous = 0x0001,
            NoDefault = 0x0002,
            Memory = 0x0004,
            Loop = 0x0008,
            NoStop = 0x0010,
            NoWait = 0x00002000,
            Alias = 0x00010000,
            AliasID = (0x00010000 | 0x00100000),
            Filename = 0x00020000,
            Resource = (0x00040000 | 0x00000004)
        }

        /// <summary>
        /// Platform invoke of PlaySound from coredll.dll, the Windows CE core library. SetLastError
        /// lets Marshal.GetLastWin32Error read the failure code. SoundAlarm ignores the int result.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern int WinCEPlaySound(string szSound, IntPtr hModule, int flags);

        /// <summary>
        /// Display controller for this trace. Its upper and lower segment lists are rebuilt or
        /// edited by index from the app's lines, so their order must match the app's.
        /// </summary>
        private readonly IDisplayLimitLineController _dc;
        /// <summary>
        /// Fixed at construction. It selects which view properties get handlers and which coupling
        /// delegate the app receives.
        /// </summary>
        private readonly bool _isClassicMode;

        /// <summary>
        /// Runs only while the alarm is on. _startTime holds its elapsed milliseconds at the last
        /// sound played, and SoundAlarm uses it to throttle repeats.
        /// </summary>
        private readonly Stopwatch _alarmTimer = new Stopwatch();
        private long _startTime;

        /// <summary>
        /// Shared by all instances. Each new linker takes the current value as its InstanceId, so
        /// the first one gets 0.
        /// </summary>
        private static int _counter;
        public int InstanceId;

        private ITrace Trace { get; set; }

        /// <summary>
        /// Read through the trace on every access, so a scale change on the trace is seen at once.
        /// </summary>
        private IScaling Scaling => Trace.Scaling;
        /// <summary>
        /// Unit terminator of the trace's Y scale, used both to parse typed limit values and to
        /// format values written back to the view.
        /// </summary>
        internal TerminatorType ScaleTerminator => Trace.ScaleType.ToYTerminator();
        /// <summary>
        /// Casts the display controller on each access. If it does not implement ITouchControl,
        /// touch enabling throws InvalidCastException.
        /// </summary>
        internal ITouchControl LimitLineTouch => (ITouchControl) _dc;

        internal LimitLineLinker(ILimitLineController view, ILimitLineMediator app, ITrace trace, IDisplayLimitLineController dcLimitLine, bool isClassicMode)
            : base(view, app)
        {
            // Post-increment: the instance gets the old counter value and the counter moves on by
            // one.
            InstanceId = _counter++;
            Trace = trace;
            _dc = dcLimitLine;
            _isClassicMode = isClassicMode;
            _dc.SingleLimitMode = true;
            _dc.SingleLimitMode = isClassicMode;

            // Classic mode ignores the mode chosen in the view and always applies Single.
            Register(view.GetPropertyName(i => i.LimitLineMode), (v, a) => SetLimitMode(_isClassicMode ? LimitLineMode.Single : v.LimitLineMode));
            Register(view.GetPropertyName(i => i.HasAlarm), (v, a) =>
            {
                a.SetLimitAlarm(v.HasAlarm == OnOffStatus.On);
            });

            Register(view.GetPropertyName(i => i.ShowMessage), (v, a) => a.SetShowMessage(v.ShowMessage == OnOffStatus.On));

            if (isClassicMode)
            {
                // Classic on/off handler. It is skipped while the presenter is writing the view,
                // so app-driven state changes do not loop back into the app.
                Register(view.GetPropertyName(i => ((ILimitLineClassic)i).IsOn), (v, a) =>
                {
                    if (IsUpdatingView) return;

                    // Switching the limit on for a Smith chart is refused. The app state is forced
                    // off and the user gets a message.
                    if (VerifySmithChartGraphType(((ILimitLineClassic)v).IsOn))
                    {
                        a.State = false;
                        ShowMessage("Limit Not Available", "Limit is not available for this graph type.");
                    }
                    else
                    {
                        a.State = ((ILimitLineClassic)v).IsOn == OnOffStatus.On;
                    }
                });

                Register(view.GetPropertyName(i => ((ILimitLineClassic)i).SingleLimitValue), (v, a) =>
                {
                    // Typed values are ignored while the limit is off, so they do not create or
                    // move segments.
                    if (IsUpdatingView || ((ILimitLineClassic) v).IsOn == OnOffStatus.Off) return;

                    // Parses the text in the scale's unit and narrows it to float, because segment
                    // Y values are float.
                    float value = (float) ((ILimitLineClassic) v).SingleLimitValue.MSKParse(ScaleTerminator);
                    var llc = a.LimitLines;
                    // The current line is read from LimitLines, not LazyLimitLines. A null
                    // collection ends the handler with no change.
                    if (llc == null) return;
                    var line = llc.Current;
                    // The single value only drives a flat line of zero or one segment. A line with
                    // several segments is left as it is.
                    if (line.Segments.Count <= 1)
                    {
                        // The test type comes from reference equality between the current line and
                        // the collection's upper line.
                        var type = (line == llc.Upper) ? LimitTestType.Upper : LimitTestType.Lower;
                        // Passes the value through the collection's range validator. An
                        // out-of-absolute-range value is also logged.
                        var newValue = ValidateYValues(value, llc);
                        // If the app refuses the add or an edit, the view is not reformatted, so
                        // it keeps the typed text.
                        if (!UpdateLineWithOffset(line, newValue, type)) return;
                        UpdateViewOffsets(type, newValue);
                    }
                });

                // In classic mode the app copies the view's message and alarm settings when it
                // couples parameters.
                app.SetCouplingDelegate(UpdateCoupledParameters);
            }
            else
            {
                // Advanced mode keeps the app's own message and alarm settings when it couples
                // parameters.
                app.SetCouplingDelegate(UpdateDecoupledParameters);

                // Unlike the classic handler, this one also runs while IsUpdatingView is set, so
                // app-driven state reaches the app. Only user changes make the line active.
                Register(view.GetPropertyName(i => ((ILimitLineAdvanced)i).UpperIsOn), (v, a) =>
                {
                    if (VerifySmithChartGraphType(((ILimitLineAdvanced)v).UpperIsOn))
                    {
                        a.SetUpperLimitLineState(false);
                        ShowMessage("Limit Not Available", "Upper Limit is not available for this graph type.");
                    }
                    else
                    {
                        a.SetUpperLimitLineState(Convert.ToBoolean(((ILimitLineAdvanced)v).UpperIsOn));
                        if (!IsUpdatingView && ((ILimitLineAdvanced)v).UpperIsOn == OnOffStatus.On)
                        {
                            // Turning the upper line on makes it the current line, so twiddling
                            // and default segments then apply to it.
                            ChangeActiveLimitLine(a.LazyLimitLines, LimitTestType.Upper);
                        }
                    }
                });

                Register(view.GetPropertyName(i => ((ILimitLineAdvanced)i).LowerIsOn), (v, a) =>
                {
                    if (VerifySmithChartGraphType(((ILimitLineAdvanced)v).LowerIsOn))
                    {
                        a.SetLowerLimitLineState(false);
                        ShowMessage("Limit Not Available", "Lower Limit is not available for this graph type.");
                    }
                    else
                    {
                        a.SetLowerLimitLineState(Convert.ToBoolean(((ILimitLineAdvanced)v).LowerIsOn));
                        if (!IsUpdatingView && ((ILimitLineAdvanced)v).LowerIsOn == OnOffStatus.On)
                        {
                            // Turning the lower line on makes it the current line.
                            ChangeActiveLimitLine(a.LazyLimitLines, LimitTestType.Lower);
                        }
                    }
                });

                // Upper offset handler. It shifts every upper segment so the first segment's start
                // Y equals the typed value. It does nothing while the line is off or the presenter
                // is writing the view.
                Register(view.GetPropertyName(i => ((ILimitLineAdvanced)i).UpperLimitOffset), (v, a) =>
                {
                    if (IsUpdatingView || ((ILimitLineAdvanced)v).UpperIsOn == OnOffStatus.Off)
                    {
                        return;
                    }
                    var val = (float) ((ILimitLineAdvanced) v).UpperLimitOffset.MSKParse(ScaleTerminator);
                    var llc = a.LazyLimitLines;
                    if (llc == null) return;
                    var newValue = ValidateYValues(val, llc);
                    // Works on the upper line whichever line is current.
                    if (!UpdateLineWithOffset(llc.Upper, newValue, LimitTestType.Upper)) return;
                    UpdateViewOffsets(LimitTestType.Upper, newValue);
                });

                Register(view.GetPropertyName(i => ((ILimitLineAdvanced)i).LowerLimitOffset), (v, a) =>
                {
                    if (IsUpdatingView || ((ILimitLineAdvanced)v).LowerIsOn == OnOffStatus.Off)
                    {
                        return;
                    }
                    var val = (float) ((ILimitLineAdvanced) v).LowerLimitOffset.MSKParse(ScaleTerminator);
                    var llc = a.LazyLimitLines;
                    if (llc == null) return;
                    var newValue = ValidateYValues(val, llc);
                    // Works on the lower line whichever line is current.
                    if (!UpdateLineWithOffset(llc.Lower, newValue, LimitTestType.Lower)) return;
                    UpdateViewOffsets(LimitTestType.Lower, newValue);
                });

                ((ILimitLineControllerPresenter)view).AddLimitSegmentDelegate = View_AddingLimitSegment;
                ((ILimitLineControllerPresenter)view).EditLimitSegmentDelegate = View_EditingLimitSegment;
                ((ILimitLineControllerPresenter)view).DeleteLimitSegmentDelegate = View_DeletingLimitSegment;
            }

            ((ILimitLineControllerPresenter)view).PresetLimitsDelegate = View_PresettingLimitLines;
            ((ILimitLineControllerPresenter)view).LimitTouchEnablingChangedEvent += View_LimitTouchEnablingChangedEvent;
            ((ILimitLineControllerPresenter)view).ChangeActiveLimitTypeEvent += View_ChangeActiveLimitTypeEvent;
            ((ILimitLineControllerPresenter)view).GetDefaultLimitSegmentEvent += View_GetDefaultLimitSegmentEvent;

            // Initial step table: it maps the twiddle acceleration level to a fixed step. For
            // example, level 15 gives 0.1, level 80 gives 1, and level 1 or below, or above 100,
            // gives 5. SetDefaultStepForTwiddle replaces this table before every twiddle.
            Twiddler.AcceleratorProc = level =>
            {
                if (level > 1 && level <= 10)
                    return 0.01;
                if (level > 10 && level <= 20)
                    return 0.1;
                if (level > 20 && level <= 30)
                    return 0.5;
                if (level > 30 && level <= 40)
                    return 0.5;
                if (level > 40 && level <= 50)
                    return 1;
                if (level > 50 && level <= 60)
                    return 1;
                if (level > 60 && level <= 100)
                    return 1;

                return 5;
            };

            // Identity ceiling: twiddled values are not rounded.
            Twiddler.ToCeiling = val => val;
        }

        /// <summary>
        /// Applies the limit mode to the app, then redraws the display from the app's upper and
        /// lower lines.
        /// </summary>
        private void SetLimitMode(LimitLineMode limitMode)
        {
            App.IsSingleMode = limitMode == LimitLineMode.Single;

            // Only lines that exist are collected, so a null upper or lower line is skipped
            // instead of dereferenced.
            var collection = new Dictionary<LimitTestType, ILimitLine>();
            if (App.LazyLimitLines.Upper != null) collection.Add(LimitTestType.Upper, App.LazyLimitLines.Upper);
            if (App.LazyLimitLines.Lower != null) collection.Add(LimitTestType.Lower, App.LazyLimitLines.Lower);
            
            foreach (var line in collection)
            {
                _dc.ClearLimitSegments(line.Key);

                foreach (var segment in line.Value.Segments)
                {
                    _dc.AddLimitLine(segment.Start.DisplayIndex, segment.Stop.DisplayIndex, segment.Start.Y,
                        segment.Stop.Y, line.Key);
                }
            }

            // Clears and rebuilds both display lists from the app. It also recomputes fail-point
            // drawing, which depends on the IsSingleMode value set above.
            DC_SyncLimitValues(App.LazyLimitLines);
            DC_UpdateTraceFailPointsDraw();
        }

        /// <summary>
        /// Order matters here. The app is preset to empty, and the default-parameter delegate is
        /// installed so the app can build defaults. Then the view's stored segments are replayed
        /// into the app and the display, and only after that does the base initialisation run.
        /// </summary>
        public override void InitApp()
        {
            App.LimitPreset();
            App.SetDefaultInfoDelegate(GetDefaultParams);
            RecallViewLimitLines();
            base.InitApp();
            App.SetDefaultInfoDelegate(GetDefaultParams);
        }

        /// <summary>
        /// Detaches the view events attached in the constructor and clears the app's
        /// default-parameter delegate, so the app no longer calls into this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            ((ILimitLineControllerPresenter)View).LimitTouchEnablingChangedEvent -= View_LimitTouchEnablingChangedEvent;
            ((ILimitLineControllerPresenter)View).ChangeActiveLimitTypeEvent -= View_ChangeActiveLimitTypeEvent;
            ((ILimitLineControllerPresenter)View).GetDefaultLimitSegmentEvent -= View_GetDefaultLimitSegmentEvent;
            App.SetDefaultInfoDelegate(null);
        }

        /// <summary>
        /// InitializeLimitLinesDelegate is assigned, not added, so only the last subscribed linker
        /// receives collection initialisation.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            App.CollectionStateChanged += App_CollectionStateChanged;
            App.AlarmStateChanged += App_AlarmStateChanged;
            App.ShowMessageStateChanged += App_ShowMessageStateChanged;
            App.ResultReady += App_LimitLinesResultReady;
            App.UpdatedDisplayIndicesEvent += App_UpdatedDisplayIndicesEvent;
            App.InitializeLimitLinesDelegate = AppInitializedLimitLines;
        }

        public override void UnSubscribeAppEvents()
        {
            App.CollectionStateChanged -= App_CollectionStateChanged;
            App.AlarmStateChanged -= App_AlarmStateChanged;
            App.ShowMessageStateChanged -= App_ShowMessageStateChanged;
            App.ResultReady -= App_LimitLinesResultReady;
            App.UpdatedDisplayIndicesEvent -= App_UpdatedDisplayIndicesEvent;
            App.InitializeLimitLinesDelegate = null;
        }

        /// <summary>
        /// Pushes the app's on, alarm and message state to the display. Per-line enabling then
        /// follows the view's switches.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            _dc.IsOn = App.State;
            _dc.HasAlarm = App.HasAlarm;
            _dc.ShowMessage = App.ShowMessage;
            DC_SyncLimitLineState();
        }

        #region Twiddler

        /// <summary>
        /// Step table scaled by the trace's resolution. With resolution 0.5, level 5 gives 0.05,
        /// level 20 gives 0.1, level 50 gives 0.25, level 60 gives 0.5 and level 80 gives 1.0.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            float resValue = Scaling.Resolution;

            Twiddler.AcceleratorProc = level =>
            {
                if (level > 1 && level <= 10)
                    return resValue/10f;
                if (level > 10 && level <= 35)
                    return resValue/5f;
                if (level > 35 && level <= 45)
                    return resValue/4f;
                if (level > 45 && level <= 55)
                    return resValue/2f;
                if (level > 55 && level <= 75)
                    return (double)resValue;

                return (double)(resValue*2f);
            };
        }

        /// <summary>
        /// Moves the whole current line down by one twiddle step. Every segment shifts by the same
        /// amount, so the line keeps its shape.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            if (!App.State)
                return;

            if (App.LazyLimitLines == null) return;
            // An empty current line has no reference point, so twiddling does nothing.
            if (App.LazyLimitLines.Current.Segments.Count == 0) return;

            // The first segment's start Y is the reference value that is clamped and shown as the
            // offset.
            float currValue = App.LazyLimitLines.Current.Segments[0].Start.Y;
            SetDefaultStepForTwiddle();

            // TwiddleBackward returns a function that is called at once to get the step for the
            // current acceleration level.
            float step = (float)Twiddler.TwiddleBackward()();
            // Example: with the reference at 3, a step of 0.25 and a scale of -10 to 10, final is
            // 2.75 and difference is -0.25. Only the reference is clamped, and the other points
            // move by the same difference.
            float final = KeepTwiddledValueWithinScaleBounds(currValue - step);
            float difference = final - currValue;

            for (int i = 0; i < App.LazyLimitLines.Current.Segments.Count; i++)
            {
                var segment = App.LazyLimitLines.Current.Segments[i];
                // X values are kept as they are, and only Y moves. Each edit also updates the
                // display segment at the same index.
                EditSegment(i, App.LazyLimitLines.LimitType, segment.Start.X, segment.Start.Y + difference, segment.Stop.X, segment.Stop.Y + difference);
            }

            // Writes the new reference value to the offset text and copies the new Y values into
            // the view's segments.
            UpdateViewOffsets(App.LazyLimitLines.LimitType, final);
        }

        /// <summary>
        /// Mirror of OnTwiddleBackward that moves the current line up by one step.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            if (!App.State)
                return;

            if (App.LazyLimitLines == null) return;
            if (App.LazyLimitLines.Current.Segments.Count == 0) return;

            float currValue = App.LazyLimitLines.Current.Segments[0].Start.Y;
            SetDefaultStepForTwiddle();

            float step = (float)Twiddler.TwiddleForWard()();
            float final = KeepTwiddledValueWithinScaleBounds(currValue + step);
            float difference = final - currValue;

            for (int i = 0; i < App.LazyLimitLines.Current.Segments.Count; i++)
            {
                var segment = App.LazyLimitLines.Current.Segments[i];
                EditSegment(i, App.LazyLimitLines.LimitType, segment.Start.X, segment.Start.Y + difference, segment.Stop.X, segment.Stop.Y + difference);
            }

            UpdateViewOffsets(App.LazyLimitLines.LimitType, final);
        }

        /// <summary>
        /// Clamps a value to the displayed scale, whichever way the axis runs. Example: top -10 and
        /// bottom 10 give ll = -10 and ul = 10, so 12 becomes 10 and -3 stays -3.
        /// </summary>
        private float KeepTwiddledValueWithinScaleBounds(float newValue)
        {
            float final;
            float ll = Scaling.IsTopGreaterThanBottom ? Scaling.BottomValue : Scaling.TopValue;
            float ul = Scaling.IsTopGreaterThanBottom ? Scaling.TopValue : Scaling.BottomValue;

            if (newValue > ul)
                final = ul;
            else if (newValue < ll)
                final = ll;
            else
                final = newValue;

            return final;
        }
        #endregion

        /// <summary>
        /// Writes the value to both the classic and the advanced text fields while IsUpdatingView
        /// is set, so the registered handlers do not treat the writes as user input. It then brings
        /// the view's segment Y values into line with the app.
        /// </summary>
        private void UpdateViewOffsets(LimitTestType limitType, float finalValue)
        {
            IsUpdatingView = true;
            string formattedValue = TmUtilities.Format((double)finalValue, ScaleTerminator);
            ((ILimitLineClassic)View).SingleLimitValue = formattedValue;

            ILimitLine app;
            IViewLimitLine view;
            if (limitType == LimitTestType.Upper)
            {
                ((ILimitLineAdvanced)View).UpperLimitOffset = formattedValue;
                app = App.LazyLimitLines.Upper;
                view = View.LimitLines.Upper;
            }
            else
            {
                ((ILimitLineAdvanced)View).LowerLimitOffset = formattedValue;
                app = App.LazyLimitLines.Lower;
                view = View.LimitLines.Lower;
            }

            // If the segment counts match, only the Y values are copied and the view's X values
            // stay. Otherwise the view's lines are rebuilt from the whole collection.
            if (app.Segments.Count == view.Segments.Count)
            {
                for (int i = 0; i < app.Segments.Count; i++)
                {
                    view.Segments[i].Start.Y = app.Segments[i].Start.Y;
                    view.Segments[i].Stop.Y = app.Segments[i].Stop.Y;
                }
            }
            else
            {
                ((ILimitLineControllerPresenter)View).InitLimitLines(App.LazyLimitLines); //reinitialize the whole thing
            }
            // Must be cleared here, or every later user edit would be ignored by the handlers.
            IsUpdatingView = false;
        }

        /// <summary>
        /// Replays the view's stored segments into an empty app and display. In advanced mode, a
        /// None mode is temporarily switched to Single so the view exposes lines to read, and the
        /// original mode is restored afterwards.
        /// </summary>
        private void RecallViewLimitLines()
        {
            _dc.TermType = ScaleTerminator;
            _dc.ClearLimitSegments(LimitTestType.Upper);
            _dc.ClearLimitSegments(LimitTestType.Lower);
            if (!_isClassicMode)
            {
                var previousLimitLineMode = View.LimitLineMode;
                var currentLimitLineMode = previousLimitLineMode;

                if (previousLimitLineMode == LimitLineMode.None)
                {
                    currentLimitLineMode = LimitLineMode.Single;
                }

                // Without view lines nothing can be replayed. This return skips the restore and
                // the second recall as well.
                if (View.LimitLines == null) return;

                View.LimitLineMode = currentLimitLineMode;
                RecallViewCurrentModeLimitLines();
                View.LimitLineMode = previousLimitLineMode;
            }

            // Runs in both modes. In advanced mode it runs a second time, under the restored view
            // mode.
            RecallViewCurrentModeLimitLines();
        }

        /// <summary>
        /// Requires View.LimitLines to be non-null. Each segment goes through AddSegment, so it
        /// reaches the app and the display together and is refused on Smith charts.
        /// </summary>
        private void RecallViewCurrentModeLimitLines()
        {
            if (View.LimitLines.Upper != null)
            {
                foreach (IViewLimitLineSegment segment in View.LimitLines.Upper.Segments)
                {
                    AddSegment(LimitTestType.Upper, segment.Start.X, segment.Start.Y, segment.Stop.X, segment.Stop.Y);
                }
            }

            if (View.LimitLines.Lower != null)
            {
                foreach (IViewLimitLineSegment segment in View.LimitLines.Lower.Segments)
                {
                    AddSegment(LimitTestType.Lower, segment.Start.X, segment.Start.Y, segment.Stop.X, segment.Stop.Y);
                }
            }
        }

        #region App Event Handlers

        /// <summary>
        /// Arg1 is the upper line's state and Arg2 the lower's. The classic switch shows On if
        /// either line is on.
        /// </summary>
        private void App_CollectionStateChanged(object sender, TwoParamEventArgs<bool, bool> e)
        {
            IsUpdatingView = true;
            ((ILimitLineClassic) View).IsOn = e.Arg1 || e.Arg2 ? OnOffStatus.On : OnOffStatus.Off;

            var getUpperOnOffStatus = e.Arg1 ? OnOffStatus.On : OnOffStatus.Off;
            var getLowerOnOffStatus = e.Arg2 ? OnOffStatus.On : OnOffStatus.Off;

            ((ILimitLineAdvanced)View).UpperIsOn = getUpperOnOffStatus;
            ((ILimitLineAdvanced)View).LowerIsOn = getLowerOnOffStatus;
            IsUpdatingView = false;

            // Enables the display, then per-line enabling follows the view switches just written.
            _dc.IsOn = e.Arg1 || e.Arg2;
            DC_SyncLimitLineState();

            // If a line just turned on but the view holds no segments for it, the view and display
            // are refilled from the app's collection.
            if ((getUpperOnOffStatus == OnOffStatus.On && View.LimitLines.Upper != null && View.LimitLines.Upper.Segments.Count == 0) ||
                (getLowerOnOffStatus == OnOffStatus.On && View.LimitLines.Lower != null && View.LimitLines.Lower.Segments.Count == 0))
            {
                AppInitializedLimitLines(App.LazyLimitLines);
            }
        }

        /// <summary>
        /// The stopwatch runs only while the alarm is on, so SoundAlarm's 400 ms spacing counts
        /// alarm-on time only.
        /// </summary>
        private void App_AlarmStateChanged(object sender, OneParamEventArg<bool> e)
        {
            View.HasAlarm = e.Arg1 ? OnOffStatus.On : OnOffStatus.Off;
            if (e.Arg1)
            {
                _alarmTimer.Start();
            }
            else
            {
                _alarmTimer.Stop();
            }
            _dc.HasAlarm = e.Arg1;
        }

        private void App_ShowMessageStateChanged(object sender, OneParamEventArg<bool> e)
        {
            View.ShowMessage = e.Arg1 ? OnOffStatus.On : OnOffStatus.Off;
            _dc.ShowMessage = e.Arg1;
        }

        /// <summary>
        /// Combines test results from every line. A full-sweep failure on any line sets the view's
        /// Fail flag. A chunk or full-sweep failure sounds the alarm, if it is on.
        /// </summary>
        private void App_LimitLinesResultReady(object sender, TwoParamEventArgs<ILimitLineCollection, bool> e)
        {
            bool fullSweepFail = false,
                chunkFail = false;

            // Lines without a result are skipped. After a flag is true, later lines cannot clear
            // it.
            foreach (ILimitLine lineLimit in e.Arg1)
            {
                if (lineLimit.Result != null)
                {
                    if (!fullSweepFail)
                        fullSweepFail = lineLimit.Result.IsFullSweepFailed;
                    if (!chunkFail)
                        chunkFail = lineLimit.Result.IsChunkFailed;
                }
            }

            // Marks failed segments in the display before sounding the alarm and setting the flag.
            DC_UpdateLimitLinesResult(e.Arg1);

            SoundAlarm(chunkFail || fullSweepFail);

            ((ILimitLineControllerPresenter)View).SetLimitLinePassedFlag(fullSweepFail
                                            ? LimitLineResultEnum.Fail
                                            : LimitLineResultEnum.Pass);
        }

        /// <summary>
        /// Resends every app segment's display indices and Y values to the display segment at the
        /// same index, so the drawing follows the app's index mapping. Null lines are skipped.
        /// </summary>
        private void App_UpdatedDisplayIndicesEvent(object sender, EventArgs e)
        {
            Dictionary<LimitTestType,ILimitLine> uls = new Dictionary<LimitTestType, ILimitLine>
                                                                    {
                                                                        {LimitTestType.Upper,App.LazyLimitLines.Upper},
                                                                        {LimitTestType.Lower,App.LazyLimitLines.Lower}
                                                                    };
            foreach (var ul in uls)
            {
                if (ul.Value != null)
                {
                    var count = ul.Value.Segments.Count;

                    for (int i = 0; i < count; i++)
                    {
                        var segment = ul.Value.Segments[i];
                        _dc.EditLimitSegment(ul.Key, i, segment.Start.DisplayIndex, segment.Stop.DisplayIndex,
                                             segment.Start.Y, segment.Stop.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the offset texts from each line's first segment start Y, reloads the view's lines,
        /// and then rebuilds the display. Each check guards against a null collection, line or
        /// segment list.
        /// </summary>
        private void AppInitializedLimitLines(ILimitLineCollection llc)
        {
            IsUpdatingView = true;
            if (llc != null && llc.Upper != null && llc.Upper.Segments != null && llc.Upper.Segments.Count > 0)
                ((ILimitLineAdvanced) View).UpperLimitOffset = TmUtilities.Format((decimal)llc.Upper.Segments[0].Start.Y, ScaleTerminator);
            if (llc != null && llc.Lower != null && llc.Lower.Segments != null && llc.Lower.Segments.Count > 0)
                ((ILimitLineAdvanced) View).LowerLimitOffset = TmUtilities.Format((decimal)llc.Lower.Segments[0].Start.Y, ScaleTerminator);
            // The single value is written only in classic mode, where it comes from the current
            // line.
            if (llc != null && _isClassicMode && llc.Current != null && llc.Current.Segments != null && llc.Current.Segments.Count > 0)
                ((ILimitLineClassic) View).SingleLimitValue = TmUtilities.Format((decimal)llc.Current.Segments[0].Start.Y,
                                                                              ScaleTerminator);
            ((ILimitLineControllerPresenter) View).InitLimitLines(llc);
            IsUpdatingView = false;
            // Runs after the flag is cleared. It works on the display only, not the view.
            DC_SyncLimitValues(llc);
        }

        #endregion

        #region View Event Handlers

        /// <summary>
        /// View delegate used when the user adds a segment. It returns whether the app accepted it.
        /// </summary>
        private bool View_AddingLimitSegment(ISampleLimitSegment segment)
        {
            return AddSegment(segment.LimitType, segment.StartXValue, segment.StartYValue, segment.StopXValue,
                              segment.StopYValue);
        }

        /// <summary>
        /// Adds a segment to the app and then draws it. The app decides whether it is accepted. The
        /// new segment is read back as the last one in its line, and its display indices, not the
        /// given X values, are sent to the display.
        /// </summary>
        private bool AddSegment(LimitTestType limitType, double startX, float startY, double stopX, float stopY)
        {
            if (IsCircularGraphType())
            {
                ShowMessage("Limit Not Available", "Limit is not available for this graph type.");
                return false;
            }

            var isAdded = App.AddSegment(limitType, startX, startY, stopX, stopY);
            if (isAdded)
            {
                var llc = (limitType == LimitTestType.Upper)
                    ? App.LazyLimitLines.Upper
                    : App.LazyLimitLines.Lower;
                // Reading the last segment assumes the app appends new segments at the end of the
                // list.
                var segment = llc.Segments[llc.Segments.Count - 1];
                var startIndex = segment.Start.DisplayIndex;
                var startValue = segment.Start.Y;
                var stopIndex = segment.Stop.DisplayIndex;
                var stopValue = segment.Stop.Y;
                _dc.AddLimitLine(startIndex, stopIndex, startValue, stopValue, limitType);
                DC_UpdateTraceFailPointsDraw();
            }
            return isAdded;
        }

        private bool View_EditingLimitSegment(int segmentIndex, ISampleLimitSegment segment)
        {
            return EditSegment(segmentIndex, segment.LimitType, segment.StartXValue, segment.StartYValue, segment.StopXValue,
                              segment.StopYValue);
        }

        /// <summary>
        /// Edits a segment in the app and then updates the display segment at the same index with
        /// the values the app stored. Callers that shift whole lines rely on the false result to
        /// stop early.
        /// </summary>
        private bool EditSegment(int segmentIndex, LimitTestType limitType, double startX, float startY, double stopX, float stopY)
        {
            if (IsCircularGraphType())
            {
                ShowMessage("Limit Not Available", "Limit is not available for this graph type.");
                return false;
            }

            bool isEdited = App.EditSegment(segmentIndex, limitType, startX, startY, stopX, stopY);
            if (isEdited)
            {
                ILimitLine line;
                if (limitType == LimitTestType.Upper)
                {
                    line = App.LazyLimitLines.Upper;
                }
                else
                {
                    line = App.LazyLimitLines.Lower;
                }

                var segment = line.Segments[segmentIndex];
                var startIndex = segment.Start.DisplayIndex;
                var startValue = segment.Start.Y;
                var stopIndex = segment.Stop.DisplayIndex;
                var stopValue = segment.Stop.Y;

                _dc.EditLimitSegment(limitType, segmentIndex, startIndex, stopIndex, startValue, stopValue);
                DC_UpdateTraceFailPointsDraw();
            }

            return isEdited;
        }

        private bool View_DeletingLimitSegment(int segmentIndex, LimitTestType limitType)
        {
            return DeleteSegment(segmentIndex, limitType);
        }

        /// <summary>
        /// Removes the segment from the app first. The display copy is removed only if that
        /// succeeds, so both lists keep the same indices. Unlike add and edit, there is no
        /// graph-type check.
        /// </summary>
        private bool DeleteSegment(int segmentIndex, LimitTestType limitType)
        {
            bool isDeleted = App.DeleteSegment(segmentIndex, limitType);
            if (isDeleted)
            {
                _dc.RemoveLimitLine(limitType, segmentIndex);
                DC_UpdateTraceFailPointsDraw();
            }
            return isDeleted;
        }

        /// <summary>
        /// The sender carries the new enabled state as a boxed bool. Any other sender type throws
        /// InvalidCastException.
        /// </summary>
        private void View_LimitTouchEnablingChangedEvent(object sender, EventArgs e)
        {
            var enable = (bool) sender;

            if (enable)
                LimitLineTouch.EnableTouch();
            else
                LimitLineTouch.DisableTouch();
        }

        /// <summary>
        /// Clears the display lines only if the app preset succeeds, so a refused preset leaves
        /// both sides unchanged.
        /// </summary>
        private bool View_PresettingLimitLines()
        {
            var isPreset = App.LimitPreset();
            if(isPreset)
            {
                _dc.ClearLimitSegments(LimitTestType.Upper);
                _dc.ClearLimitSegments(LimitTestType.Lower);
            }
            return isPreset;
        }

        /// <summary>
        /// Switches the active line only when the app holds a collection for the trace's current
        /// scale type.
        /// </summary>
        private void View_ChangeActiveLimitTypeEvent(object sender, OneParamEventArg<LimitTestType> e)
        {
            if (App.LLCollectionDictionary.ContainsKey(Trace.ScaleType))
            {
                ChangeActiveLimitLine(App.LazyLimitLines, e.Arg1);
            }
        }

        /// <summary>
        /// After selecting, the view shows whichever line the collection actually made current. It
        /// shows Upper unless Current is the lower line, so a refused selection is still shown
        /// correctly.
        /// </summary>
        private void ChangeActiveLimitLine(ILimitLineCollection llc, LimitTestType activeType)
        {
            if (llc == null) return;
            var limitTestType = activeType;
            llc.SelectLimitLine(limitTestType);
            LimitTestType activeLimitType = LimitTestType.Upper;
            if (llc.Current == llc.Lower)
            {
                activeLimitType = LimitTestType.Lower;
            }
            View.ActiveLimit = activeLimitType;
        }

        /// <summary>
        /// Builds a flat default segment that spans the sweep. With both lines, it sits 20% of the
        /// scale span above or below the middle. Example: top 10 and bottom -10 give middle 0 and
        /// shift 4, so upper is at 4, lower at -4, and a single line at 0. If top is less than
        /// bottom, the shift is negative and the two swap sides.
        /// </summary>
        private void View_GetDefaultLimitSegmentEvent(object sender, TwoParamEventArgs<LimitTestType, IViewLimitLineSegment> e)
        {
            ILimitLineParams parameters = GetDefaultParams(Trace.ScaleType);
            var segment = e.Arg2;
            var middle = (parameters.Top + parameters.Bottom)/2f;
            var shift = (parameters.Top - parameters.Bottom)*0.2f;
            float yValue;

            if (parameters.HasBothLines)
            {
                yValue = (e.Arg1 == LimitTestType.Upper) ? middle + shift : middle - shift;
            }
            else
            {
                yValue = middle;
            }

            segment.Start = View.CreateLimitPoint(parameters.Start, yValue);
            segment.Stop = View.CreateLimitPoint(parameters.Stop, yValue);
            ((ILimitLineControllerPresenter)View).DefaultLimitSegment = segment;
        }
        #endregion

        /// <summary>
        /// Plays the alarm sound asynchronously, at most once per 400 ms of alarm-on time. Example:
        /// with the last sound at 1000 ms, a failure at 1300 ms is silent, and one at 1450 ms plays
        /// and sets _startTime to 1450.
        /// </summary>
        private void SoundAlarm(bool playSound)
        {
            if (!App.HasAlarm) return;

            if (playSound)
            {
                var delta = _alarmTimer.ElapsedMilliseconds - _startTime;
                if (delta > 400)
                {
                    _startTime = _alarmTimer.ElapsedMilliseconds;
                    WinCEPlaySound("\\Windows\\LimitAlarm.wav", IntPtr.Zero, (int) (PlaySoundFlags.Filename | PlaySoundFlags.Asynchronous));
                }
            }
        }

        #region DISPLAY CONTROLLER

        /// <summary>
        /// Copies each app segment's fail result to the display segment at the same index. This
        /// happens only for enabled display lines whose segment count matches the app's, so a
        /// mismatch leaves the old marks.
        /// </summary>
        private void DC_UpdateLimitLinesResult(ILimitLineCollection limitLines)
        {
            if (limitLines == null) return;

            if (_dc.UpperLimits.Enabled)
            {
                if (limitLines.Upper != null)
                {
                    ILimitLine upper = limitLines.Upper;

                    if (upper.Result != null && upper.Segments.Count == _dc.UpperLimits.Limits.Count)
                    {
                        for (int i = 0; i < upper.Segments.Count; i++)
                        {
                            _dc.UpperLimits.Limits[i].Result.IsDataFailed = upper.Result.IsSegmentFailed(i);
                        }
                    }
                }
            }
            if (_dc.LowerLimits.Enabled)
            {
                if (limitLines.Lower != null)
                {
                    ILimitLine lower = limitLines.Lower;

                    if (lower.Result != null && lower.Segments.Count == _dc.LowerLimits.Limits.Count)
                    {
                        for (int i = 0; i < lower.Segments.Count; i++)
                        {
                            _dc.LowerLimits.Limits[i].Result.IsDataFailed = lower.Result.IsSegmentFailed(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the state from the view. When the classic switch is off, both display lines are
        /// disabled. Otherwise each follows its own advanced switch, and only then is the message
        /// flag passed on.
        /// </summary>
        private void DC_SyncLimitLineState()
        {
            if (((ILimitLineClassic) View).IsOn == OnOffStatus.Off)
            {
                _dc.UpperLimits.Enabled = false;
                _dc.LowerLimits.Enabled = false;
            }
            else
            {
                _dc.UpperLimits.Enabled = ((ILimitLineAdvanced) View).UpperIsOn == OnOffStatus.On;
                _dc.LowerLimits.Enabled = ((ILimitLineAdvanced) View).LowerIsOn == OnOffStatus.On;
                _dc.ShowMessage = View.ShowMessage == OnOffStatus.On;
            }
        }

        /// <summary>
        /// Clears both display lists before the null check, so a null collection leaves the display
        /// empty. The lists are then rebuilt in app order.
        /// </summary>
        private void DC_SyncLimitValues(ILimitLineCollection limitLines)
        {
            _dc.TermType = ScaleTerminator;
            _dc.ClearLimitSegments(LimitTestType.Upper);
            _dc.ClearLimitSegments(LimitTestType.Lower);

            if (limitLines == null) return;
            try
            {
                if (limitLines.Upper != null && limitLines.Upper.Segments != null)
                {
                    foreach (var segment in limitLines.Upper.Segments)
                    {
                        _dc.AddLimitLine(segment.Start.DisplayIndex, segment.Stop.DisplayIndex, segment.Start.Y,
                                         segment.Stop.Y, LimitTestType.Upper);
                    }
                }

                if (limitLines.Lower != null && limitLines.Lower.Segments != null)
                {
                    foreach (var segment in limitLines.Lower.Segments)
                    {
                        _dc.AddLimitLine(segment.Start.DisplayIndex, segment.Stop.DisplayIndex, segment.Start.Y,
                                         segment.Stop.Y, LimitTestType.Lower);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // Fully qualified because the Trace property of this class would otherwise hide
                // System.Diagnostics.Trace.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            
            DC_UpdateTraceFailPointsDraw();
        }

        /// <summary>
        /// Failed points on the trace are drawn only when both display lines are empty or are one
        /// flat segment across the full sweep, in single mode.
        /// </summary>
        private void DC_UpdateTraceFailPointsDraw()
        {
            _dc.EnableTraceFailPointsDraw = IsSingleLimit(_dc.UpperLimits.Limits) &&
                                                               IsSingleLimit(_dc.LowerLimits.Limits);
        }

        /// <summary>
        /// True in single mode for an empty list, or for one segment from display index 0 to
        /// NumPoints - 1 with equal end Y values. Example: with 201 points, X1 = 0, X2 = 200 and Y1
        /// = Y2 qualifies. Any null coordinate, or more than one segment, gives false.
        /// </summary>
        private bool IsSingleLimit(List<IDisplayLimitLine> limitLine)
        {
            if (!App.IsSingleMode) return false;

            if (limitLine.Count == 0)
                return true;

            if (limitLine.Count == 1)
            {
                var ll = limitLine[0];

                if (ll.X1 != null && ll.X2 != null && ll.Y1 != null && ll.Y2 != null)
                {
                    if (ll.X1.Value.EssentiallyEqual(0) && ll.X2.Value.EssentiallyEqual(Trace.NumPoints - 1) && ll.Y1.Value.EssentiallyEqual(ll.Y2.Value))
                        return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Default-segment inputs come from the trace's current scaling and sweep. The scaleType
        /// argument sets only the test type and, in classic mode, the active type. The validator
        /// uses the scaling's Min and Max values, not the displayed Top and Bottom.
        /// </summary>
        private ILimitLineParams GetDefaultParams(ScaleTypeEnum scaleType)
        {
            // Classic mode has a single line, and advanced mode has both.
            var hasBothLines = !_isClassicMode;
            var testType = scaleType.ToLimitTestType();
            var activeType = _isClassicMode ? scaleType.ToClassicModeActiveLimitType() : View.ActiveLimit;
            var start = Trace.DisplayMode.SweepStart;
            var stop = Trace.DisplayMode.SweepStop;

            var parameters = new LimitLineParams
            {
                Top = Scaling.TopValue,
                Bottom = Scaling.BottomValue,
                IsTopGreaterThanBottom = Scaling.IsTopGreaterThanBottom,
                HasBothLines = hasBothLines,
                ActiveLimitType = activeType,
                TestType = testType,
                Start = start,
                Stop = stop,
                RangeValidator = new RangeValidator<float>(new ValidationSpec<float>(Scaling.MinValue, Scaling.MaxValue))
            };

            return parameters;
        }

        /// <summary>
        /// Returns the value the validator produces, and logs an out-of-absolute-range message when
        /// the validator reports that result.
        /// </summary>
        private static float ValidateYValues(float newValue, ILimitLineCollection llc)
        {
            float validatedValue;
            if (llc.RangeValidator.Validate(newValue, out validatedValue) == ValidationResult.OutOfAbsoluteRange)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.TraceNumber,
                                                      MessageEnum.OutOfAbsoluteRange);
            }
            return validatedValue;
        }

        /// <summary>
        /// True only when a line is being switched on while the trace is a Smith chart. Switching
        /// off always passes.
        /// </summary>
        private bool VerifySmithChartGraphType(OnOffStatus isOn)
        {
            if (isOn == OnOffStatus.On)
            {
                if (Trace.GraphType == GraphTypeEnum.SmithChartImpedance || Trace.GraphType == GraphTypeEnum.SmithChartAdmitance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Smith impedance and admittance charts count as circular. Adding and editing segments are
        /// refused on them.
        /// </summary>
        private bool IsCircularGraphType()
        {
            bool isCircularGraph = false;

            if (Trace.GraphType == GraphTypeEnum.SmithChartImpedance || Trace.GraphType == GraphTypeEnum.SmithChartAdmitance)
            {
                isCircularGraph = true;
            }

            return isCircularGraph;
        }

        /// <summary>
        /// Shows a message box with a single Dismiss button.
        /// </summary>
        private void ShowMessage(string title, string message)
        {
            IMessageCenter messageCenter = MessageCenter.Instance;
            messageCenter.ShowMessageBox(title, message, 5, new List<string> { "Dismiss" });
        }

        /// <summary>
        /// Shifts a line so its first segment starts at offset Y. An empty line first gets a flat
        /// full-sweep segment at offset. Example: a first start of 2 and an offset of 5 give diff
        /// 3, so a segment from 2 to 4 becomes 5 to 7. It stops at the first refused edit, and
        /// segments already moved stay moved.
        /// </summary>
        private bool UpdateLineWithOffset(ILimitLine limitLine, float offset, LimitTestType limitType)
        {
            if (limitLine.Segments.Count == 0)
            {
                var parameters = GetDefaultParams(Trace.ScaleType);
                var isAdded = AddSegment(limitType, parameters.Start, offset, parameters.Stop, offset);

                if (!isAdded)
                    return false;
            }

            float diff = offset - limitLine.Segments[0].Start.Y;

            for (int i = 0; i < limitLine.Segments.Count; i++)
            {
                var segment = limitLine.Segments[i];
                var isEdited = EditSegment(i, limitType, segment.Start.X, segment.Start.Y + diff, segment.Stop.X, segment.Stop.Y + diff);

                if (!isEdited)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Coupling delegate for classic mode: it copies the view's message and alarm switches into
        /// the app.
        /// </summary>
        private void UpdateCoupledParameters()
        {
            App.SetShowMessage(View.ShowMessage == OnOffStatus.On);
            App.SetLimitAlarm(View.HasAlarm == OnOffStatus.On);
        }

        /// <summary>
        /// Coupling delegate for advanced mode: it re-applies the app's own message and alarm
        /// values, so the view's switches do not override them.
        /// </summary>
        private void UpdateDecoupledParameters()
        {
            App.SetShowMessage(App.ShowMessage);
            App.SetLimitAlarm(App.HasAlarm);
        }
    }
}
