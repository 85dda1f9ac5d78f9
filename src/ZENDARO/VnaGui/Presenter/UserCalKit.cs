/*
 * Keeps a calibration kit model in step with a view of text fields. The fields cover the open
 * capacitances, three sets of short inductances, the standard lengths, the waveguide cutoff
 * frequency and the thru length. Each field change calls its setter with a zero step. The setter
 * parses the text with its unit, stores the number in the App model, and writes the formatted
 * number back to the view. A twiddle first installs the step table for its target in the shared
 * Twiddler.AcceleratorProc and then asks the Twiddler for a step. Capacitance and inductance steps
 * are scaled into farads or henries, and the result goes to the same setter with a plus or minus
 * sign.
 */
using ZENDARO.Common;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Presenter over an IUserCalKit view and an ICalKit model, both reached through the View and
    /// App members of PropertyContainer. Every value the presenter writes lands on App.Open,
    /// App.Short, App.Short1, App.Short2, App.Thru or App.WaveguideParams.
    /// </summary>
    internal class UserCalKit : PropertyContainer<IUserCalKit, ICalKit>
    {
        internal UserCalKit(IUserCalKit view, ICalKit app)
            : base(view, app)
        {  
            // Each handler ignores its two arguments and calls the setter with a zero step.
            // Editing a field therefore only re-parses the text, stores it and reformats it,
            // without changing its value.
            Register(view.GetPropertyName(i => i.C0), (v, a) => { SetC0(0); });
            Register(view.GetPropertyName(i => i.C1), (v, a) => { SetC1(0); });
            Register(view.GetPropertyName(i => i.C2), (v, a) => { SetC2(0); });
            Register(view.GetPropertyName(i => i.C3), (v, a) => { SetC3(0); });
            Register(view.GetPropertyName(i => i.OpenLength), (v, a) => { SetOpenLength(0); });
            Register(view.GetPropertyName(i => i.L0), (v, a) => { SetL0(0); });
            Register(view.GetPropertyName(i => i.L1), (v, a) => { SetL1(0); });
            Register(view.GetPropertyName(i => i.L2), (v, a) => { SetL2(0); });
            Register(view.GetPropertyName(i => i.L3), (v, a) => { SetL3(0); });
            Register(view.GetPropertyName(i => i.ShortLength), (v, a) => { SetShortLength(0); });
            Register(view.GetPropertyName(i => i.LL0), (v, a) => { SetLL0(0); });
            Register(view.GetPropertyName(i => i.LL1), (v, a) => { SetLL1(0); });
            Register(view.GetPropertyName(i => i.LL2), (v, a) => { SetLL2(0); });
            Register(view.GetPropertyName(i => i.LL3), (v, a) => { SetLL3(0); });
            Register(view.GetPropertyName(i => i.Short1Length), (v, a) => { SetShort1Length(0); });
            Register(view.GetPropertyName(i => i.LLL0), (v, a) => { SetLLL0(0); });
            Register(view.GetPropertyName(i => i.LLL1), (v, a) => { SetLLL1(0); });
            Register(view.GetPropertyName(i => i.LLL2), (v, a) => { SetLLL2(0); });
            Register(view.GetPropertyName(i => i.LLL3), (v, a) => { SetLLL3(0); });
            Register(view.GetPropertyName(i => i.Short2Length), (v, a) => { SetShort2Length(0); });
            Register(view.GetPropertyName(i => i.CutoffFreq), (v, a) => { SetCutoffFreq(0); });
            Register(view.GetPropertyName(i => i.ThruLength), (v, a) => { SetThruLength(0); });
            // Installs the length table as the starting proc. Twiddles on known targets replace
            // it, but an unknown target leaves whatever proc was installed last.
            SetDefaultStepForTwiddle();
        }

        #region Capacitance set functions

        /// <summary>
        /// Every setter follows this pattern. It parses the text currently in the view with the
        /// setter's unit, adds nextStep, stores the sum in the model, and writes the model value
        /// back as formatted text. With nextStep 0 the displayed text is only normalized.
        /// </summary>
        private void SetC0(double nextStep)
        {
            // The base value comes from the view text, not from the model, so a twiddle always
            // builds on what is shown.
            App.Open.Capacitance0 = GetValue(View.C0, TerminatorType.Farad) + nextStep;
            View.C0 = App.Open.Capacitance0.Format(TerminatorType.Farad);
        }

        private void SetC1(double nextStep)
        {
            App.Open.Capacitance1 = GetValue(View.C1, TerminatorType.Farad) + nextStep;
            View.C1 = App.Open.Capacitance1.Format(TerminatorType.Farad);
        }

        private void SetC2(double nextStep)
        {
            App.Open.Capacitance2 = GetValue(View.C2, TerminatorType.Farad) + nextStep;
            View.C2 = App.Open.Capacitance2.Format(TerminatorType.Farad);
        }

        private void SetC3(double nextStep)
        {
            App.Open.Capacitance3 = GetValue(View.C3, TerminatorType.Farad) + nextStep;
            View.C3 = App.Open.Capacitance3.Format(TerminatorType.Farad);
        }

        private void SetOpenLength(double nextStep)
        {
            App.Open.Length = GetValue(View.OpenLength, TerminatorType.DistanceMeterUnit) + nextStep;
            View.OpenLength = App.Open.Length.Format(TerminatorType.DistanceMeterUnit);
        }

        /// <summary>
        /// Writes to App.Thru even though it sits in the capacitance region. Its twiddle step
        /// reaches it unscaled.
        /// </summary>
        private void SetThruLength(double nextStep)
        {
            App.Thru.Length = GetValue(View.ThruLength, TerminatorType.DistanceMeterUnit) + nextStep;
            View.ThruLength = App.Thru.Length.Format(TerminatorType.DistanceMeterUnit);
        }

        #endregion
        #region Inductance set function

        /// <summary>
        /// L0 to L3 write App.Short, LL0 to LL3 write App.Short1, and LLL0 to LLL3 write
        /// App.Short2, all parsed and formatted in henries.
        /// </summary>
        private void SetL0(double nextStep)
        {
            App.Short.Inductance0 = GetValue(View.L0, TerminatorType.Henry) + nextStep;
            View.L0 = App.Short.Inductance0.Format(TerminatorType.Henry);
        }

        private void SetL1(double nextStep)
        {
            App.Short.Inductance1 = GetValue(View.L1, TerminatorType.Henry) + nextStep;
            View.L1 = App.Short.Inductance1.Format(TerminatorType.Henry);
        }

        private void SetL2(double nextStep)
        {
            App.Short.Inductance2 = GetValue(View.L2, TerminatorType.Henry) + nextStep;
            View.L2 = App.Short.Inductance2.Format(TerminatorType.Henry);
        }

        private void SetL3(double nextStep)
        {
            App.Short.Inductance3 = GetValue(View.L3, TerminatorType.Henry) + nextStep;
            View.L3 = App.Short.Inductance3.Format(TerminatorType.Henry);
        }

        /// <summary>
        /// Writes the length of App.Short. Like the other lengths, it takes the length table's step
        /// without scaling.
        /// </summary>
        private void SetShortLength(double nextStep)
        {
            App.Short.Length = GetValue(View.ShortLength, TerminatorType.DistanceMeterUnit) + nextStep;
            View.ShortLength = App.Short.Length.Format(TerminatorType.DistanceMeterUnit);
        }

        /// <summary>
        /// Same pattern as SetL0, but the target is the App.Short1 set.
        /// </summary>
        private void SetLL0(double nextStep)
        {
            App.Short1.Inductance0 = GetValue(View.LL0, TerminatorType.Henry) + nextStep;
            View.LL0 = App.Short1.Inductance0.Format(TerminatorType.Henry);
        }

        private void SetLL1(double nextStep)
        {
            App.Short1.Inductance1 = GetValue(View.LL1, TerminatorType.Henry) + nextStep;
            View.LL1 = App.Short1.Inductance1.Format(TerminatorType.Henry);
        }

        private void SetLL2(double nextStep)
        {
            App.Short1.Inductance2 = GetValue(View.LL2, TerminatorType.Henry) + nextStep;
            View.LL2 = App.Short1.Inductance2.Format(TerminatorType.Henry);
        }

        private void SetLL3(double nextStep)
        {
            App.Short1.Inductance3 = GetValue(View.LL3, TerminatorType.Henry) + nextStep;
            View.LL3 = App.Short1.Inductance3.Format(TerminatorType.Henry);
        }

        private void SetShort1Length(double nextStep)
        {
            App.Short1.Length = GetValue(View.Short1Length, TerminatorType.DistanceMeterUnit) + nextStep;
            View.Short1Length = App.Short1.Length.Format(TerminatorType.DistanceMeterUnit);
        }
        
        /// <summary>
        /// Same pattern as SetL0, but the target is the App.Short2 set.
        /// </summary>
        private void SetLLL0(double nextStep)
        {
            App.Short2.Inductance0 = GetValue(View.LLL0, TerminatorType.Henry) + nextStep;
            View.LLL0 = App.Short2.Inductance0.Format(TerminatorType.Henry);
        }

        private void SetLLL1(double nextStep)
        {
            App.Short2.Inductance1 = GetValue(View.LLL1, TerminatorType.Henry) + nextStep;
            View.LLL1 = App.Short2.Inductance1.Format(TerminatorType.Henry);
        }

        private void SetLLL2(double nextStep)
        {
            App.Short2.Inductance2 = GetValue(View.LLL2, TerminatorType.Henry) + nextStep;
            View.LLL2 = App.Short2.Inductance2.Format(TerminatorType.Henry);
        }

        private void SetLLL3(double nextStep)
        {
            App.Short2.Inductance3 = GetValue(View.LLL3, TerminatorType.Henry) + nextStep;
            View.LLL3 = App.Short2.Inductance3.Format(TerminatorType.Henry);
        }

        private void SetShort2Length(double nextStep)
        {
            App.Short2.Length = GetValue(View.Short2Length, TerminatorType.DistanceMeterUnit) + nextStep;
            View.Short2Length = App.Short2.Length.Format(TerminatorType.DistanceMeterUnit);
        }

        #endregion

        /// <summary>
        /// The cutoff frequency is stored on App.WaveguideParams. Twiddle steps come from the
        /// cutoff table and are added unscaled, so a level-5 twiddle adds 1000 to the parsed
        /// frequency.
        /// </summary>
        private void SetCutoffFreq(double nextStep)
        {
            App.WaveguideParams.CutOffFreq = GetValue(View.CutoffFreq, TerminatorType.FreqUnit) + nextStep;
            View.CutoffFreq = App.WaveguideParams.CutOffFreq.Format(TerminatorType.FreqUnit);
        }

        /// <summary>
        /// Parses text with the unit's parser and clamps the result to the double range, logging
        /// OutOfAbsoluteRange when it clamps. No finite double can exceed MaxValue or fall below
        /// MinValue, so only positive or negative infinity gets clamped. NaN fails both comparisons
        /// and is returned as is.
        /// </summary>
        private double GetValue(string valString, TerminatorType terminator)
        {
            double val = valString.MSKParse(terminator);
            if (val > double.MaxValue)
            {
                val = double.MaxValue;
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.Parameter, MessageEnum.OutOfAbsoluteRange);
            }
            if (val < double.MinValue)
            {
                val = double.MinValue;
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.Parameter, MessageEnum.OutOfAbsoluteRange);
            }
            return val;
        }

        /// <summary>
        /// Maps an accelerator level to a step for the length fields. Levels in (1,10] and (10,20]
        /// give 0.1, (20,40] gives 0.2, (40,50] gives 0.5, (50,60] gives 0.7 and (60,100] gives
        /// 0.9. Any level at or below 1 or above 100 keeps 1000000. For example, level 55 gives
        /// 0.7.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                double defaultStep = 1000000;
                if (level > 1 && level <= 10) defaultStep = 0.1;
                if (level > 10 && level <= 20) defaultStep = 0.1;
                if (level > 20 && level <= 30) defaultStep = 0.2;
                if (level > 30 && level <= 40) defaultStep = 0.2;
                if (level > 40 && level <= 50) defaultStep = 0.5;
                if (level > 50 && level <= 60) defaultStep = 0.7;
                if (level > 60 && level <= 100) defaultStep = 0.9;
                return defaultStep;
            };
        }
        /// <summary>
        /// Installs the static capacitance table. The capacitance step is raw and is scaled later
        /// in TwiddleMultiplierConversion.
        /// </summary>
        private void SetCapacitanceStepForTwiddle()
        {
            Twiddler.AcceleratorProc = CapacitanceStep;
        }
        /// <summary>
        /// Installs the static inductance table, which is later scaled per coefficient order in
        /// TwiddleMultiplierConversion.
        /// </summary>
        private void SetInductanceStepForTwiddle()
        {
            Twiddler.AcceleratorProc = InductanceStep;
        }
        /// <summary>
        /// Step table for the cutoff frequency. Level 5 gives 1000, levels above 10 up to 40 give
        /// 10000, and (40,50] gives 100000. Both (50,60] and any level outside (1,100] give
        /// 1000000, and (60,100] gives 10000000. The int is widened to double on return.
        /// </summary>
        private void SetCutoffFrequencyStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                int defaultStep = 1000000;
                if (level > 1 && level <= 10) defaultStep = 1000;
                if (level > 10 && level <= 20) defaultStep = 10000;
                if (level > 20 && level <= 30) defaultStep = 10000;
                if (level > 30 && level <= 40) defaultStep = 10000;
                if (level > 40 && level <= 50) defaultStep = 100000;
                if (level > 50 && level <= 60) defaultStep = 1000000;
                if (level > 60 && level <= 100) defaultStep = 10000000;
                return defaultStep;
            };
        }

        /// <summary>
        /// Raw capacitance step by level. For example, 1.5 gives 10, 2.5 gives 100, 10 gives 1000
        /// and 35 gives 4000, while anything outside (1,100] gives 10000.
        /// </summary>
        private static double CapacitanceStep(double level)
        {
            int step = 10000;
            if (level > 1 && level <= 2) step = 10;
            if (level > 2 && level <= 3) step = 100;
            if (level > 3 && level <= 15) step = 1000;
            if (level > 15 && level <= 20) step = 2000;
            if (level > 20 && level <= 30) step = 3000;
            if (level > 30 && level <= 40) step = 4000;
            if (level > 40 && level <= 50) step = 5000;
            if (level > 50 && level <= 60) step = 6000;
            if (level > 60 && level <= 100) step = 7000;
            return step;
        }

        /// <summary>
        /// Uses the same bands and values as CapacitanceStep, applied to the inductance
        /// coefficients.
        /// </summary>
        private static double InductanceStep(double level)
        {
            int step = 10000;
            if (level > 1 && level <= 2) step = 10;
            if (level > 2 && level <= 3) step = 100;
            if (level > 3 && level <= 15) step = 1000;
            if (level > 15 && level <= 20) step = 2000;
            if (level > 20 && level <= 30) step = 3000;
            if (level > 30 && level <= 40) step = 4000;
            if (level > 40 && level <= 50) step = 5000;
            if (level > 50 && level <= 60) step = 6000;
            if (level > 60 && level <= 100) step = 7000;
            return step;
        }
  
        /// <summary>
        /// The cast throws if the sender is not a string, though null passes through. The proc for
        /// this target is installed before the Twiddler is asked for a value. A null target still
        /// calls the Twiddler, then returns without changing any field.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var target = (string)sender;
            HandleDefaultStepForTwiddle(target);
            double val = Twiddler.TwiddleForWard()();
            if (target == null) return;
            val = TwiddleMultiplierConversion(target, val);
            SetNextValue(target, val);
        }

        /// <summary>
        /// Mirrors the forward case but negates the scaled step, so the same setters subtract it.
        /// For example, C0 at level 10 gives a raw step of 1000, which scales to 1E-15. The stored
        /// capacitance then drops by 1E-15 F.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var target = (string)sender;
            HandleDefaultStepForTwiddle(target);
            double val = Twiddler.TwiddleBackward()();
            if (target == null) return;
            val = TwiddleMultiplierConversion(target, val);
            SetNextValue(target, -val);
        }

        /// <summary>
        /// Converts the raw table step to a model increment by dividing by 1000 and multiplying by
        /// a factor for each coefficient order. For example, C1 with step 10 gives 10/1000*1E-27 =
        /// 1E-29, and L0 with step 1000 gives 1E-12. Lengths, the cutoff frequency and unknown
        /// targets fall to the default case and pass through unchanged.
        /// </summary>
        private double TwiddleMultiplierConversion(string target, double val)
        {
            double convertedVal = 0;
            switch (target)
            {
                case "C0":
                    convertedVal = val/1000*1E-15;
                    break;
                case "C1":
                    convertedVal = val/1000*1E-27;
                    break;
                case "C2":
                    convertedVal = val/1000*1E-36;
                    break;
                case "C3":
                    convertedVal = val/1000*1E-45;
                    break;
                case "L0":
                case "LL0":
                case "LLL0":
                    convertedVal = val/1000*1E-12;
                    break;
                case "L1":
                case "LL1":
                case "LLL1":
                    convertedVal = val/1000*1E-24;
                    break;
                case "L2":
                case "LL2":
                case "LLL2":
                    convertedVal = val/1000*1E-33;
                    break;
                case "L3":
                case "LL3":
                case "LLL3":
                    convertedVal = val/1000*1E-42;
                    break;
                default:
                    convertedVal = val;
                    break;
            }
            return convertedVal;
        }

        /// <summary>
        /// Sends the signed step to the setter named by the target. The case labels spell the view
        /// property names exactly as written, and a target that matches no label changes nothing.
        /// </summary>
        private void SetNextValue(string target, double nextValue)
        {
            switch (target)
            {
                case "C0":
                    SetC0(nextValue);
                    break;
                case "C1":
                    SetC1(nextValue);
                    break;
                case "C2":
                    SetC2(nextValue);
                    break;
                case "C3":
                    SetC3(nextValue);
                    break;
                case "OpenLength":
                    SetOpenLength(nextValue);
                    break;
                //short setting
                case "L0":
                    SetL0(nextValue);
                    break;
                case "L1":
                    SetL1(nextValue);
                    break;
                case "L2":
                    SetL2(nextValue);
                    break;
                case "L3":
                    SetL3(nextValue);
                    break;
                case "ShortLength":
                    SetShortLength(nextValue);
                    break;
                //Short1 setting
                case "LL0":
                    SetLL0(nextValue);
                    break;
                case "LL1":
                    SetLL1(nextValue);
                    break;
                case "LL2":
                    SetLL2(nextValue);
                    break;
                case "LL3":
                    SetLL3(nextValue);
                    break;
                case "Short1Length":
                    SetShort1Length(nextValue);
                    break;
                    //Short2 setting
                case "LLL0":
                    SetLLL0(nextValue);
                    break;
                case "LLL1":
                    SetLLL1(nextValue);
                    break;
                case "LLL2":
                    SetLLL2(nextValue);
                    break;
                case "LLL3":
                    SetLLL3(nextValue);
                    break;
                case "Short2Length":
                    SetShort2Length(nextValue);
                    break;
                //waveguide setting
                case "CutoffFreq":
                    SetCutoffFreq(nextValue);
                    break;
                case "ThruLength":
                    SetThruLength(nextValue);
                    break;
            }
        }

        /// <summary>
        /// Picks the step table for the target before the Twiddler is called. Lengths share the
        /// default table, and all twelve inductance coefficients share one table. A null or unknown
        /// target matches no case, so the previous proc remains in place.
        /// </summary>
        private void HandleDefaultStepForTwiddle(string target)
        {
            switch (target)
            {
                case "C0":
                case "C1":
                case "C2":
                case "C3":
                    SetCapacitanceStepForTwiddle();
                    break;
                case "OpenLength":
                case "ShortLength":
                case "Short1Length":
                case "Short2Length":
                case "ThruLength":
                    SetDefaultStepForTwiddle();
                    break;
                case "L0":
                case "L1":
                case "L2":
                case "L3":
                case "LL0":
                case "LL1":
                case "LL2":
                case "LL3":
                case "LLL0":
                case "LLL1":
                case "LLL2":
                case "LLL3":
                    SetInductanceStepForTwiddle();
                    break;
                case "CutoffFreq":
                    SetCutoffFrequencyStepForTwiddle();
                    break;
            }
        }
    }

}
