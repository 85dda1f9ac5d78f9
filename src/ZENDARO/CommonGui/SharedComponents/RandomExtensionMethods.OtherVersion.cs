using ZENDARO.Common.Extensions;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// An abstract class that declares nothing except a public parameterless constructor.
    /// </summary>
    public abstract class RandomExtensionMethods
    {
        public RandomExtensionMethods()
        {
        }
    }
}
