/*
 * Row kinds for the three-column touch list, with explicit values zero to three.
 */
namespace ZENDARO.Gui.Common.Components.TouchList.ThreeColumn
{
    public enum ThreeColumnRowTypes
    {
        TITLE = 0,
        NORMAL = 1,
        EMPTY = 2,
        ERROR = 3
    }
}
