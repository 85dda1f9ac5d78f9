/*
 * Internal states for a marker table, either Compact or Full.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    internal enum MarkerTableState
    {
        Compact,
        Full
    }
}
