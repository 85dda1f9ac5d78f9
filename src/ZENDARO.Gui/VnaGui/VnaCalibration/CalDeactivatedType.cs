/*
 * How calibration ended: by escape, value 0, or by an action.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public enum CalDeactivatedType
    { 
        Esc = 0,
        Action,
    }
}
