/*
 * Lists text wrapping modes; ThreeDots is another name for Shorten.
 */
namespace EvreRex.Common.TextRenderer
{
    public enum TextWrappingModes
    {
        Auto,
        NoWrap,
        Shorten,
        ThreeDots = Shorten
    }
}
