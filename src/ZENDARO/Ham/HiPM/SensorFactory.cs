/*
 * Maps a sensor model value to a newly built controller for that model. Every call creates a fresh
 * instance and nothing is cached. Any value without a case yields null, so callers must check the
 * result before using it. The model value usually comes from SimpleSensor.GetSensorModelNum, which
 * turns the model field of an identity reply into this enum.
 */
namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// encapsulate sensor model creation
    /// </summary>
    internal static class SensorFactory
    {
        public static ISensorController CreateObject(SensorModelEnum sensorModel)
        {
            switch (sensorModel)
            {
                case SensorModelEnum.PSN50:
                    return new PSN50();
                case SensorModelEnum.MA24106A:
                    return new MA24106A();
                case SensorModelEnum.MA24118A:
                    return new MA24118A();
                case SensorModelEnum.MA24108A:
                    return new MA24108A();
                case SensorModelEnum.MA24126A:
                    return new MA24126A();
                case SensorModelEnum.MA24240A:
                    return new MA24240A();
                case SensorModelEnum.MA24104A:
                    return new MA24104A();
                case SensorModelEnum.MA24105A:
                    return new MA24105A();
                case SensorModelEnum.MA24140A:
                    return new MA24240A();
                case SensorModelEnum.MA24208A:
                    return new MA24208A();
                case SensorModelEnum.MA24218A:
                   return new MA24218A();
                case SensorModelEnum.MA24330A:
                    return new MA24330A();
                case SensorModelEnum.MA24331A:
                    return new MA24331A();
                case SensorModelEnum.MA24340A:
                    return new MA24340A();
                case SensorModelEnum.MA24341A:
                    return new MA24341A();
                case SensorModelEnum.MA24350A:
                    return new MA24350A();
                case SensorModelEnum.MA24351A:
                    return new MA24351A();
                // SC8268 has no controller class of its own here and is served by an MA24126A
                // controller.
                case SensorModelEnum.SC8268:
                    return new MA24126A();
                // Unknown, which GetSensorModelNum returns for an unrecognized model string, falls
                // through to here and yields null.
                default:
                    return null;
            }
        }
    }
}
