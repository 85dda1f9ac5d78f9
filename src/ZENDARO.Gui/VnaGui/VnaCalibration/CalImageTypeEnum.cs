/*
 * Calibration images: the OSL open, short, load and apply steps, then Instacal, thru sensor and
 * zeroing.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public enum CalImageTypeEnum
    { 
        OSLOpen = 0,
        OSLShort,
        OSLLoad,
        OSLApply,
        Instacal,
        ThruSensor,
        Zeroing,
    }
}
