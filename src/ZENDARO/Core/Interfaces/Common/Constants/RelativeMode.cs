/*
 * Relative mode directions; Off is 0 and so is the default.
 */
namespace ZENDARO.Core.Interfaces.Common.Constants
{
    public enum RelativeMode
    {
        Off,
        ForwardOnly,
        ReverseOnly,
        Both
    }
}
