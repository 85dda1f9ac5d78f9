/*
 * Three message levels, Level1 through Level3, numbered from zero.
 */
namespace ZENDARO.Gui.Common.Components.MessageBox
{
    public enum MessageLevel
    {
        Level1 = 0,
        Level2,
        Level3,
    }
}
