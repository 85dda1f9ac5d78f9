/*
 * Gives the presenter a request-and-notify surface for a stepwise test mode. Calls such as
 * EnterEttMode, AbortEttMode, CompletedEttMode and MoveToNextStep only raise events for a
 * subscriber to act on. The Fire methods let that subscriber announce that the mode was entered or
 * exited, or that the next step is ready. The exit events carry a flag where true means completed
 * and false means aborted.
 */
using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaGui.View
{
    internal class EasyTestTool : IPresenterEasyTestTool
    {
        public event EventHandler<OneParamEventArg<string>> EnteringEttModeEvent;
        public event EventHandler EnteredEttModeEvent;
        public event EventHandler<OneParamEventArg<bool>> ExitingEttModeEvent;
        public event EventHandler<OneParamEventArg<bool>> ExitedEttModeEvent;
        public event EventHandler MoveToNextStepEvent;
        public event EventHandler<OneParamEventArg<EttStep>> NextStepEvent;
        public bool InEttState { get; set; }
        public string FullPath { get; set; }
        public string FileName { get; set; }
        public string SaveResultPath { get; set; }

        public void EnterEttMode(string fileName)
        {
            EnteringEttModeEvent.Fire(this, fileName);
        }

        public void EnterEttMode(string fileName, bool forceSaveLoc)
        {
            EnteringEttModeEvent.Fire(this, fileName);
        }

        public void AbortEttMode()
        {
            // Passes false so exit handlers, such as the one in SuperTest, treat the run as
            // aborted and stop.
            ExitingEttModeEvent.Fire(this, false);
        }

        public void CompletedEttMode()
        {
            ExitingEttModeEvent.Fire(this, true);
        }

        public void MoveToNextStep()
        {
              MoveToNextStepEvent.Fire(this);
        }

        public void FireNextStepEvent()
        {
            // Sends whatever NextStep holds at call time, so NextStep must be assigned before this
            // is called.
            NextStepEvent.Fire(this, NextStep);
        }

        public String DefaultResultDirectory { get; set; }

        public void FireEnteredEttModeEvent()
        {
            EnteredEttModeEvent.Fire(this);
        }

        public void FireExitedEttModeEvent(bool isEasyTestComplete)
        {
            ExitedEttModeEvent.Fire(this, isEasyTestComplete);
        }

        public bool StepInProcess { get; set; }
        public EttStep NextStep { get; set; }
    }
}
