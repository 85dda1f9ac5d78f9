using EnumerableExtensions = ZENDARO.Common.Extensions.EnumerableExtensions;
namespace ZENDARO.CommonGui.SharedComponents
{
    public class IEnumeration
    {
        public IEnumeration() {}
    }
}
