namespace EvreRex
{
    /// <summary>
    /// The TouchList library's name for a transparent png image: EvreRex.Common's PngImage.
    /// </summary>
    public class TImage : EvreRex.Common.PngImage
    {
    }
}
