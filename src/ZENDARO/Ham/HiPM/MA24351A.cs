/*
 * Identical to MA24350A: inherited behaviour with the same maximum frequency.
 */
using ZENDARO.Common;

namespace ZENDARO.Ham.HiPM
{
    internal class MA24351A : MA24218A
    {
        public override double MaxFrequency { get { return 50000000000; } }
    }
}
