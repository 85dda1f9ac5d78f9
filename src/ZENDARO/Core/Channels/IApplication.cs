/*
 * A measurement application on a channel. It offers sweep start, stop, hold and resume, idle entry
 * and exit, preset, Commit and Send, and a processing controller. Its events report dequeued
 * processing, held or resumed sweeps and a completed preset.
 */
using System;

using ZENDARO.Core.PostProcessings;

namespace ZENDARO.Core.Channels
{
    public interface IApplication 
    {
        void ResumeSweep();

        void HoldSweep();
        
        void EnterIdleState();
        
        void ExitIdleState();

        void Commit();
        
        void Send();

        void Preset();
        
        void StopSweep();
        
        void StartSweep();

        void InitApplication();

        IApplicationProcessingController ProcessingController { get; }

        bool IsAlive();

        MTEnum.ApplicationEnum ApplicationType { get; }

        bool SynchronizeGlobally { get; set; }

        event EventHandler DequeueProcessingEvent;

        event EventHandler OnResumeSweepEvent;

        event EventHandler OnHoldSweepEvent;

        event EventHandler PresetCompletedEvent;
    }
}
