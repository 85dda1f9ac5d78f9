/*
 * Lists the seven kinds of item that IMarkerTableItem.Name can take.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    public enum MarkerTableItemEnum
    {
        MakerNumber,
        Reference,
        Delta,
        ReferenceX,
        ReferenceY,
        DeltaX,
        DelatY
    }
}
