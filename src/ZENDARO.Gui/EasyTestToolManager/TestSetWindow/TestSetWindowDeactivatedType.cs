/*
 * How the test set window closed: by escape, value 0, or by an action.
 */
namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    public enum TestSetWindowDeactivatedType
    { 
        Esc = 0,
        Action,
    }
}
