/*
 * Contract for adding and clearing post-processing steps and for running an execution pass on an
 * AppContext.
 */
using Sonic.PublicInterfaces.Channels.Application.PostProcessing;

namespace Sonic.PublicInterfaces.Channels.Application
{
    public interface IPostProcessingController
    {
        void AddProcess(IPostProcessing postProcess);
        void Clear();
        void Exec(AppContext context);
    }
}
