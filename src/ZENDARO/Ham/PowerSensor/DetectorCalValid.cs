/*
 * Two-state detector calibration flag; INVALID is zero and therefore the default.
 */
namespace ZENDARO.Ham.PowerSensor
{
    public enum DetectorCalValid
    {
        INVALID = 0,
        VALID = 1
    }
}
