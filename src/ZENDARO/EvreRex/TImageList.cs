namespace EvreRex
{
    /// <summary>
    /// The TouchList library's name for a list of transparent png images, from which the item
    /// styles and row items take their pictures: EvreRex.Common's PngImageList.
    /// </summary>
    public class TImageList : EvreRex.Common.PngImageList
    {
    }
}
