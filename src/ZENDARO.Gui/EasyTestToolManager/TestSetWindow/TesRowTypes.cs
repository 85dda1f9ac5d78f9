/*
 * Row template kinds for the test set window; NormalRow is the only member.
 */
namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    public enum TesRowTypes
    {
        NormalRow = 0,
    }
}
