using System;

namespace ZENDARO.VnaApp.Statistics
{
    /// <summary>
    /// Angle constants of the calibration interpolation.
    /// </summary>
    public static class Unit
    {
        public const double pi_2 = 2.0 * Math.PI;

        public const double degToRAD = Math.PI / 180.0;
    }
}
