/*
 * Kinds of key action: a text string, space, enter or delete.
 */
namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public enum KeyPressedActionTypeEnum
    { 
        String = 0,
        Space,
        Enter,
        Delete
    }
}
