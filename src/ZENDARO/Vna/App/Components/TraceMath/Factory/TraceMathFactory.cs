using ZENDARO.Vna.App.TraceMath;
using ZENDARO.Vna.App.Shared.TraceMath;

namespace ZENDARO.Vna.App.Components.TraceMath.Factory
{
    /// <summary>
    /// Each call builds a new TraceMath, so no state is shared between callers.
    /// </summary>
    public class TraceMathFactory
    {
        /// <summary>
        /// To intantiate the TraceMath class object.
        /// </summary>
        /// <param name="traceMathInput"></param>
        /// <param name="postProcessingParam"></param>
        /// <returns></returns>
        public static ITraceMathOperation GetProcessingControl(ITraceMathInput traceMathInput,
            VnaApp.PostProcessings.IVnaPostProcessingParam postProcessingParam)
        {
            return new TraceMath(traceMathInput, postProcessingParam);
        }  
    }
}
