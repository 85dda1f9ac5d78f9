/*
 * Declares three internal row kinds; Normal is zero, so it is the default value.
 */
namespace ZENDARO.VnaGui.VnaGui.Components
{
    enum RowTypes
    {
        Normal,
        Selected,
        Header
    }
}
