/*
 * Maps a user-facing brightness step onto the LCD hardware level and keeps the two in step. The
 * constructor turns two parameters into a linear scale: the level range is a ratio range times
 * 255, and the step range is the minimum and maximum of the LCDBrightness parameter. Writing
 * Brightness validates the step, converts it to a level for the hardware and raises
 * BrightnessChangedEvent.
 */
using ZENDARO.Common.Events;
using ZENDARO.Ham;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.SysServices.LCDBrightness
{
    internal class LCDBrightness : ILCDBrightness
    {
        internal LCDBrightness(ISonicHamSystem systemHam)
        {
            _systemHam = systemHam;
            var sysMaxBrightness = 255;
            var lcdBrightnessRatio = ParameterFactory.GetParameters().GetFloat("LCDBrightnessToSysMaxRatio");
            var lcdBrightnessMax = (int) (lcdBrightnessRatio.Max*sysMaxBrightness);
            _brightnessMin = (int) (lcdBrightnessRatio.Min*sysMaxBrightness);
            var lcdBrightness = ParameterFactory.GetParameters().GetInt("LCDBrightness");
            _minStep = lcdBrightness.Min;
            // Example: ratio 0.1 to 1.0 gives levels 25 to 255. Steps 1 to 10 give a count of 10,
            // so each step is (255 - 25) / 10 = 23 in integer division, stored as 23.0.
            var brightnessCount = (lcdBrightness.Max - lcdBrightness.Min) + 1;
            _brightnessPerStep = (lcdBrightnessMax - _brightnessMin)/brightnessCount;
            // A level range narrower than the step count divides to zero, and the throw stops
            // later divisions by the step size.
            if (_brightnessPerStep == 0)
            {
                throw new System.ArgumentException("brightness per step is zero");
            }
            // Converts the current hardware level to a step and clamps it to the step range, so an
            // out-of-range level still yields a valid starting step.
            _lcdBrightness = System.Math.Max(_minStep,
                System.Math.Min(lcdBrightness.Max, GetBrightnessStep(systemHam.LCDBrightness)));
        }

        public int Brightness
        {
            get { return _lcdBrightness; }
            set
            {
                // BrightnessValidator must be assigned before any write that differs from the
                // current step. When validation fails, the message is logged unless it maps to
                // None, and the validator's output is applied even if it equals the current step,
                // which re-sends the level and fires the event.
                if (value != _lcdBrightness)
                {
                    var newValue = _lcdBrightness;
                    var bResetValue = false;
                    var result = BrightnessValidator.Validate(value, out newValue);
                    if (result != ValidationResult.Valid)
                    {
                        var mt = result.ToMessage();
                        if (mt != MessageEnum.None)
                        {
                            MessageCenter.Instance.LogMessage(SourceEnum.SysService,
                                                              ParamEnum.LCDBrightness,
                                                              mt);
                        }
                        bResetValue = true;
                    }
                    if (newValue != _lcdBrightness || bResetValue)
                    {
                        _lcdBrightness = newValue;
                        _systemHam.LCDBrightness = GetBrightnessLevel(_lcdBrightness);
                        _brightnessChangedEvent.Fire(this, _lcdBrightness);
                    }
                }
            }
        }

        private int GetBrightnessLevel(int step)
        {
            // Step to level, e.g. step 10 on the example scale gives 25 + 9 * 23 = 232.
            return (int) (_brightnessMin + ((step - _minStep)*_brightnessPerStep));
        }

        private int GetBrightnessStep(int level)
        {
            // Level to step, the inverse: (232 - 25) / 23.0 = 9, plus 1 gives step 10. Levels that
            // fall between steps are truncated toward zero.
            return (int) (_minStep + (level - _brightnessMin)/_brightnessPerStep);
        }

        // Variable to hold value of event.
        private System.EventHandler<OneParamEventArg<int>>
            _brightnessChangedEvent;

        // Variable to hold value of event.
        public event System.EventHandler<OneParamEventArg<int>>
            BrightnessChangedEvent
        {
            add { _brightnessChangedEvent += value; }
            remove { _brightnessChangedEvent -= value; }
        }


        internal IValidator<int> BrightnessValidator { get; set; }

        private ISonicHamSystem _systemHam;
        private int _lcdBrightness;
        private int _brightnessMin;
        private readonly int _minStep;
        private readonly float _brightnessPerStep;
    }
}
