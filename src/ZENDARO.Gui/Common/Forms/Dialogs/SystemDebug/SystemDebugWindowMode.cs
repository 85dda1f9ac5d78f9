/*
 * System debug window modes: default, value 0, or option setting.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug
{
    public enum SystemDebugWindowMode
    { 
        Default = 0,
        OptionSetting,
    }
}
