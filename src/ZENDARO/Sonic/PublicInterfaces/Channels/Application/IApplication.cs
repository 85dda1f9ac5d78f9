/*
 * Contract for an application run on an AppContext, with a clearable list of post-processing steps
 * and a Status error event.
 */
using System;

namespace Sonic.PublicInterfaces.Channels.Application
{
    public interface IApplication
    {
        FinalData FinalData { get; } 
        void AddProcess(PostProcessing.IPostProcessing postProcess);
        void ClearProcess();
        void OnRun(AppContext appContext);
        void Restart();
        event EventHandler<Status> OnApplicationErrorStatus;
    }
}
