/*
 * Keeps a thru offset as two linked strings, a time and a distance, and turns rotary knob steps
 * into changes of the time. Setting either string recomputes the other through UnitConversion.
 * Setting the time also writes the distance to CalKit.ThruLength, so CalKit must be assigned
 * before that. A knob step arrives through RaiseProperyStepChangeEvent, which picks a step table
 * for Twiddler from the size of the current time, reads one step and adds it to or subtracts it
 * from the time. RaiseBindingChangeEvent starts and stops Twiddler's deceleration thread around a
 * binding.
 */
using System;
using ZENDARO.Common.Twiddler;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.Common.Terminator;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    [NotifyPropertyChanged]
    internal class ThruOffsetHandler : IPropertyChangedInStep
    {
        private string _thruInTime;
        private string _thruInDistance;

        /// <summary>
        /// Step source shared by every knob turn; its AcceleratorProc is replaced before each step
        /// is read, so the table always matches the current target and time.
        /// </summary>
        protected readonly Twiddle Twiddler = new Twiddle();

        public ThruOffsetHandler()
        {
            // The ceiling function returns its input unchanged.
            Twiddler.ToCeiling = val => val;
        }

        public string ThruInTime
        {
            get { return _thruInTime; }
            // Stores the input parsed and reformatted, so _thruInTime always holds formatted text,
            // and derives the matching distance from the same parsed number.
            set
            {
                _thruInTime = TmUtilities.Format(TmUtilities.MSKParse(value, TerminatorType.HighResolutionTimeUnit), TerminatorType.HighResolutionTimeUnit);
                // The value is parsed again here because _thruInTime now holds formatted text.
                double distance = UnitConversion.ConvertTimeToDistanceMKS(TmUtilities.MSKParse(value, TerminatorType.HighResolutionTimeUnit));
                _thruInDistance = TmUtilities.Format(distance, TerminatorType.DistanceMeterUnit);
                // Runs on every time change, including knob steps; a null CalKit throws here after
                // both backing fields have already been updated.
                CalKit.ThruLength = this._thruInDistance;
            }
        }

        public LineType LineType { get; set; }

        public IUserCalKit CalKit { get; set; }

        public string ThruInDistance
        {
            get
            {
                return _thruInDistance;
            }
            // Stores the text exactly as given and derives the time from it; unlike the time
            // setter, this does not touch CalKit.ThruLength.
            set
            {
                this._thruInDistance = value;
                double time = UnitConversion.ConvertDistanceToTimeMKS(TmUtilities.MSKParse(value, TerminatorType.DistanceMeterUnit));

                _thruInTime = TmUtilities.Format(time, TerminatorType.HighResolutionTimeUnit);
            }
        }

        /// <summary>
        /// Installs a level-to-step table sized to the current time, so small times get small
        /// steps. The time's size picks one of three tables and the knob level picks the step
        /// within it, and levels outside the listed bands get 1e-3. For example, a time of 5e-9
        /// uses the middle table, where level 15 gives 2e-9 and level 65 gives 5e-6.
        /// </summary>
        private void SetTimeDefaultStepForTwiddle(double time)
        {
            Twiddler.AcceleratorProc = level =>
            {
                // The time captured when the table was installed decides which table applies; the
                // level only picks within it.
                var step = time;
                if (step >= 1e-6)
                {
                    if (level > 1 && level <= 20)
                    {
                        step = 1e-6;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        step = 2e-6;
                    }
                    else
                    {
                        step = 1e-3;
                    }
                    return step;
                }

                if (step >= 1e-9)
                {
                    if (level > 1 && level <= 10)
                    {
                        step = 1e-9;
                    }
                    else if (level > 10 && level <= 20)
                    {
                        step = 2e-9;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        step = 1e-8;
                    }
                    else if (level > 30 && level <= 59)
                    {
                        step = 1e-6;
                    }
                    else if (level > 59 && level <= 70)
                    {
                        step = 5e-6;
                    }
                    else
                    {
                        step = 1e-3;
                    }
                    return step;
                }

                if (step >= 1e-12)
                {
                    if (level > 1 && level <= 5)
                    {
                        step = 1e-12;
                    }
                    else if (level > 5 && level <= 10)
                    {
                        step = 2e-12;
                    }
                    else if (level > 10 && level <= 20)
                    {
                        step = 5e-12;
                    }
                    else if (level > 20 && level <= 30)
                    {
                        step = 1e-9;
                    }
                    else if (level > 30 && level <= 50)
                    {
                        step = 5e-9;
                    }
                    else if (level > 50 && level <= 60)
                    {
                        step = 1e-6;
                    }
                    else
                    {
                        step = 1e-3;
                    }
                    return step;
                }
                // Times below 1e-12, zero included, step by 1e-12 whatever the level.
                return 1e-12;
            };
        }

        /// <summary>
        /// Level-only table for any target other than ThruInTime: levels 2 to 20 give 0.1, up to 40
        /// give 0.2, then 0.5, 0.7 and 0.9 up to level 100, and any other level gives 1000000.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                var step = 0.0;
                if (level > 1 && level <= 10)
                {
                    step = 0.1;
                }
                else if (level > 10 && level <= 20)
                {
                    step = 0.1;
                }
                else if (level > 20 && level <= 30)
                {
                    step = 0.2;
                }
                else if (level > 30 && level <= 40)
                {
                    step = 0.2;
                }
                else if (level > 40 && level <= 50)
                {
                    step = 0.5;
                }
                else if (level > 50 && level <= 60)
                {
                    step = 0.7;
                }
                else if (level > 60 && level <= 100)
                {
                    step = 0.9;
                }
                else
                {
                    step = 1000000;
                }
                return step;
            };
        }

        /// <summary>
        /// Handles an anticlockwise step. The table is chosen and the step is read exactly as for a
        /// clockwise step, and only the false flag passed to SetThruTimeToView makes the time go
        /// down.
        /// </summary>
        protected void OnTwiddleBackward(string target)
        {
            double step;
            switch (target)
            {
                case "ThruInTime":
                    {
                        double time = TmUtilities.MSKParse(ThruInTime, TerminatorType.HighResolutionTimeUnit);
                        // Math.Abs makes a negative time use the same table as its positive value.
                        SetTimeDefaultStepForTwiddle(Math.Abs(time));
                    }
                    break;

                default:
                    SetDefaultStepForTwiddle();
                    break;
            }
            // TwiddleForWard returns a delegate, and invoking it yields the step size for the
            // current level.
            step = Twiddler.TwiddleForWard()();
            // A null target still gets the default table and a step read before returning; other
            // targets apart from ThruInTime likewise read a step but change no value.
            if (target == null)
            {
                return;
            }
            switch (target)
            {
                case "ThruInTime":
                    SetThruTimeToView(step, false);
                    break;
            }
        }
        /// <summary>
        /// Clockwise counterpart of OnTwiddleBackward; the step read here is added to the time.
        /// </summary>
        protected void OnTwiddleForWard(string target)
        {
            double step;
            switch (target)
            {
                case "ThruInTime":
                    {
                        double time = TmUtilities.MSKParse(ThruInTime, TerminatorType.HighResolutionTimeUnit);
                        SetTimeDefaultStepForTwiddle(Math.Abs(time));
                    }
                    break;

                default:
                    SetDefaultStepForTwiddle();
                    break;
            }
            step = Twiddler.TwiddleForWard()();
            if (target == null)
            {
                return;
            }
            switch (target)
            {
                case "ThruInTime":
                    SetThruTimeToView(step, true);
                    break;
            }
        }

        /// <summary>
        /// Applies one step to the current time and writes it back through the ThruInTime setter,
        /// which reformats it, recomputes the distance and updates CalKit. For example, 5e-9 with a
        /// step of 2e-9 becomes 7e-9 when increasing and 3e-9 when decreasing.
        /// </summary>
        private void SetThruTimeToView(double nextValue, bool isIncrease)
        {
            double time = TmUtilities.MSKParse(ThruInTime, TerminatorType.HighResolutionTimeUnit);
            if (isIncrease)
            {
                time += nextValue;
            }
            else
            {
                time -= nextValue;
            }
            ThruInTime = TmUtilities.Format(time, TerminatorType.HighResolutionTimeUnit);
        }

        public event EventHandler<PropertyStepChangeArgs> PropertyChangedInStep;
        public event EventHandler BindingChanged;

        /// <summary>
        /// AntiClockwise decreases and Clockwise increases; any other Direction value does nothing.
        /// </summary>
        public void RaiseProperyStepChangeEvent(string propertyName, Direction direction)
        {
            switch (direction)
            {
                case Direction.AntiClockwise:
                    OnTwiddleBackward(propertyName);
                    break;

                case Direction.Clockwise:
                    OnTwiddleForWard(propertyName);
                    break;
            }
        }

        protected void BeginBinding()
        {
            Twiddler.StartDecelerateThread();
        }

        protected void EndBinding()
        {
            Twiddler.StopDecelerateThread();
        }

        /// <summary>
        /// True starts Twiddler's deceleration thread as a binding begins, and false stops it when
        /// the binding ends.
        /// </summary>
        public void RaiseBindingChangeEvent(string propertyName, bool isInitiateBinding)
        {
            if (isInitiateBinding)
            {
                BeginBinding();
            }
            else
            {
                EndBinding();
            }
        }
    }
}
