/*
 * Pairs a double key and float value with a flag that marks the last calibration point.
 */
using System.Collections.Generic;

namespace ZENDARO.PowerMeter.View
{
    public class PowerCalFrequencyPowerPair
    {
        public KeyValuePair<double, float> KeyAndValue { get; set; }
        public bool IsLastCalPoint { get; set; }
    }
}
