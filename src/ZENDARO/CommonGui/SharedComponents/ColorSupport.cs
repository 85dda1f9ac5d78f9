/*
 * An abstract class with a single member, an empty public constructor.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class ColorSupport
    {
        public ColorSupport() { }
    }
}
