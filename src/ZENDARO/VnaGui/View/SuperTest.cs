/*
 * Runs a list of tests one after another through the easy-test tool. Run queues the tests,
 * subscribes to the tool's exit event and enters the mode for the first test. Each completed exit
 * stamps that test and starts the next one. The last completion, or any abort, unsubscribes,
 * clears SaveResultPath and raises RunCompletedEvent or RunAbortedEvent. Run reads JobSetLoaded
 * and EasyTestTool, so LoadJob must be called and the tool assigned first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Utilities;


namespace ZENDARO.VnaGui.View
{
    internal class SuperTest : ISuperTest
    {
        private Queue<Test> _testRunQueue;
        IEasyTestTool _easyTest;
        /// <summary>
        /// Records whether the exit handler is attached, so that swapping the tool mid-run moves
        /// the subscription to the new instance.
        /// </summary>
        bool _exitEventSubscribed;
        public IEasyTestTool EasyTestTool
        {
            get { return _easyTest; }
            set
            {
                // Detaching from the old tool before replacing it keeps a stale tool from
                // advancing the queue. Reattaching to the new one lets a running sequence
                // continue.
                if (_exitEventSubscribed)
                    _easyTest.ExitedEttModeEvent -= EasyTestToolExitedEttModeEvent;

                _easyTest = value;

                if (_exitEventSubscribed)
                    _easyTest.ExitedEttModeEvent += EasyTestToolExitedEttModeEvent;
            }
        }

        public JobSet JobSetLoaded { get; set; }

        public Test TestToRun { get; set; }

        public string JobFilePathWithName { get; set; }

        public void LoadJob(string fileName)
        {
            JobFilePathWithName = fileName;
            JobSetLoaded = Common.Utilities.SuperTestFileParser.ReadFromFile(fileName);
        }

        //We need to run this within a background worker thread so that the UI remains responsive
        [Async()]
        public void Run(List<Test> tests)
        {
            //build queue of tests to run
            _testRunQueue = new Queue<Test>(tests.Count);
            foreach(var t in tests)
                _testRunQueue.Enqueue(t);

            // The handler is attached only when there is work, so an empty list returns without
            // subscribing or entering the mode.
            if (_testRunQueue.Count > 0)
            {
                _exitEventSubscribed = true;
                EasyTestTool.ExitedEttModeEvent += EasyTestToolExitedEttModeEvent;
            }

            if (_testRunQueue.Count == 0)
                return;

            TestToRun = _testRunQueue.Dequeue(); 

            EasyTestTool.SaveResultPath = JobSetLoaded.ResultPath;

            EasyTestTool.EnterEttMode(Path.Combine(TestToRun.FilePath, TestToRun.Name), true);
        }

        private void EasyTestToolExitedEttModeEvent(object sender, OneParamEventArg<bool> e)
        {
            // True means the test finished. For example, with three tests, Run dequeues one and
            // leaves two in the queue. The first two completions each dequeue the next test, and
            // the third finds the queue empty and completes the run.
            if (e.Arg1)
            {
                TestToRun.TimeStamp = DateTime.Now;
                TestToRun.IsCompleted = true;

                if (_testRunQueue.Count > 0)
                {
                    TestToRun = _testRunQueue.Dequeue();
                    EasyTestTool.EnterEttMode(Path.Combine(TestToRun.FilePath, TestToRun.Name));
                }
                else
                {
                    _exitEventSubscribed = false;
                    EasyTestTool.ExitedEttModeEvent -= EasyTestToolExitedEttModeEvent;

                    EasyTestTool.SaveResultPath = string.Empty;   
                    RunCompletedEvent.Fire(this);
                }
            }
            else
            {
                // An abort drops every remaining queued test. Tests finished earlier keep their
                // IsCompleted and TimeStamp values.
                _exitEventSubscribed = false;
                EasyTestTool.ExitedEttModeEvent -= EasyTestToolExitedEttModeEvent;

                EasyTestTool.SaveResultPath = string.Empty;
                _testRunQueue.Clear();
                RunAbortedEvent.Fire(this);
            }
        }

        public bool SaveRun()
        {
            // Returns false without writing anything when no job has been loaded.
            if (JobSetLoaded != null)
            {
                var path = Path.GetDirectoryName(JobFilePathWithName);
                // For a job file jobs/run1.job, the job set is written as run1.log in the jobs
                // directory.
                var fileName = Path.GetFileNameWithoutExtension(JobFilePathWithName) + ".log";

                return Common.Utilities.SuperTestFileParser.WriteToFile(JobSetLoaded, path, fileName);
            }
               
            return false;
        }

        public event EventHandler RunCompletedEvent;

        public event EventHandler RunAbortedEvent;
    }
}
