namespace EvreRex.iMenu
{
    /// <summary>
    /// The iMenu library's name for the list of transparent png images its items take their
    /// pictures from: EvreRex.Common's PngImageList.
    /// </summary>
    public class iMenuImages : EvreRex.Common.PngImageList
    {
    }
}
