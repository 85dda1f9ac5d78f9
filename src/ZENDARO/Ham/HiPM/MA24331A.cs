
/*
 * Same as MA24330A: MA24218A behaviour with the same raised maximum.
 */
namespace ZENDARO.Ham.HiPM
{
    internal class MA24331A : MA24218A
    {
        public override double MaxFrequency { get { return 33000000000; } }
    }
}
