/*
 * Concrete parameter object; the internal constructor limits its creation to this assembly.
 */
namespace ZENDARO.Core.PostProcessings
{
    public class PostProcessingParam : AbstractPostProcessingParam, IPostProcessingParam
    {
        internal PostProcessingParam()
        {

        }
    }
}
