/*
 * Defines the row template kinds a check list can use; Standard, value 0, is its only member.
 */
namespace ZENDARO.Gui.Common.Components
{
    public enum CheckListRowTypes
    {
        Standard = 0,
    }
}
