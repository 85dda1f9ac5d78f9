/*
 * Advanced calibration window modes: step, setup, selection list or kit editor.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public enum AdvanceCalibrationWindowMode
    {
        CalStep = 0,
        CalSetup,
        CalSelectionList,
        CalKitEditor,
    }
}
