/*
 * Exposes a constant value of 20 through a static read-only property.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    public static class SystemInformation2
    {
        public static int XShiftMargin
        {
            get { return 20; }
        }
    }
}
