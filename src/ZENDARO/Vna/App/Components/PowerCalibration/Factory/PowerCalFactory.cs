using ZENDARO.Configurable;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.PowerCalibration;

namespace ZENDARO.Vna.App.Components.PowerCalibration.Factory
{
    /// <summary>
    ///     This class provides the BNA specific method to control a power calibration.
    /// </summary>
    public class PowerCalFactory
    {
        private static IPowerCalController _instance;

        /// <summary>
        ///     This method serves as the Class factory for all of the Power Cal classes.
        /// </summary>
        /// <returns>A power calibration object.</returns>
        public static IPowerCalController GetPowerCalibrator(IPowerCal powerCalHam)
        {
            // Only the BNA instrument gets a controller; every other model gets null and callers
            // must allow for it.
            if ((SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk))
            {
                // One controller is shared; powerCalHam is used only on the first call and ignored
                // afterwards. The check is not locked, so concurrent first calls can each build
                // one.
                if (_instance == null)
                {
                    _instance = new PowerCalController(powerCalHam);
                }

                return _instance;
            }

            return null;
        }
    }
}
