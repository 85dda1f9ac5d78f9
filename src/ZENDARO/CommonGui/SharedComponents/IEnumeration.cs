/*
 * A class whose only member is a public parameterless constructor.
 */
using EnumerableExtensions = ZENDARO.CommonGui.SharedComponents.EnumerableExtensions;
namespace ZENDARO.CommonGui.SharedComponents
{
    public class IEnumeration
    {
        public IEnumeration() {}
    }
}
