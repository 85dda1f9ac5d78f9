/*
 * Sign of one coordinate step, as recorded by the touch direction filter.
 */
namespace EvreRex.Common.TouchInput
{
    public enum MovingDirection
    {
        Negative,
        Positive,
        Zero
    }
}
