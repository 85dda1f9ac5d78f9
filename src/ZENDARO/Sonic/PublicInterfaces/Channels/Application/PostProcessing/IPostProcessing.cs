/*
 * Contract for one post-processing step run on an AppContext, reporting errors through a Status
 * event.
 */
using System;

namespace Sonic.PublicInterfaces.Channels.Application.PostProcessing
{
    public interface IPostProcessing
    {
        void Exec(AppContext appContext);
        event EventHandler<Status> OnPostProcessErrorStatus;
    }
}
