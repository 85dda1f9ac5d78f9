/*
 * Declares a step-by-step test mode that is entered with a file name, moved to the next step, and
 * ended by abort or completion. It also holds result paths and flags for whether a step is running
 * and whether the mode is on.
 */
using System;

using ZENDARO.Common;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IEasyTestTool
    {
        EttStep NextStep { get; set; }

        string FullPath { get; set; }

        string FileName { get; set; }

        string DefaultResultDirectory { get; set; }

        string SaveResultPath { get; set; }

        bool StepInProcess { get; set; }

        bool InEttState { get; set; }

        void EnterEttMode(string fileName);

        /// <summary>
        /// This overload adds forceSaveLoc; the other takes only the file name.
        /// </summary>
        void EnterEttMode(string fileName, bool forceSaveLoc);

        void AbortEttMode();

        void CompletedEttMode();

        void MoveToNextStep();

        event EventHandler EnteredEttModeEvent;
        /// <summary>
        /// The exit event carries one bool, the only data given on exit, while the step event
        /// carries the EttStep reached.
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> ExitedEttModeEvent;
        event EventHandler<OneParamEventArg<EttStep>> NextStepEvent;
    }
}
