/*
 * Carries a settable start and stop index pair for a post-processing pass.
 */
namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Postprocessing parameter
    /// </summary>
    public interface IPostProcessingParam
    {
        int StartIndex { get; set;}
        int StopIndex { get; set; }
    }
}
