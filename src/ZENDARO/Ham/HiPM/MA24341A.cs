/*
 * Identical to MA24340A: inherited behaviour with the same maximum frequency.
 */
using ZENDARO.Common;

namespace ZENDARO.Ham.HiPM
{
    internal class MA24341A : MA24218A
    {
        public override double MaxFrequency { get { return 40000000000; } }
    }
}
