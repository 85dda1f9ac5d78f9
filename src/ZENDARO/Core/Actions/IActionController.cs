/*
 * Contract for a component that holds the current action list, reports whether it is alive, takes
 * tasks to run, and raises events around setting changes and post-processing abort and resume.
 */
using System;
using ZENDARO.Common.Generic;

namespace ZENDARO.Core.Actions
{
    public interface IActionController
    {
        IActionList CurrentActions { get; set; }
        bool IsAlive { get; }
        void SettingChanges();

        void RegisterTask(Func<TaskContext, Action> registerOperation);

        event EventHandler OnSettingChanges;
        event EventHandler DequeueProcessingEvent;
        event EventHandler OnPostProcessingAbort;
        event EventHandler OnPostProcessingResume;
    }
}
