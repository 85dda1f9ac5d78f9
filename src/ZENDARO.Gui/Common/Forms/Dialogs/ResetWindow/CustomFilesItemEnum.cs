/*
 * Custom file kinds for reset; MaxItem, value 4, counts the four kinds.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    public enum CustomFilesItemEnum
    { 
        Keyboard = 0,
        MenuShortcut,
        CableList,
        WaveguideList,


        MaxItem,
    }
}
