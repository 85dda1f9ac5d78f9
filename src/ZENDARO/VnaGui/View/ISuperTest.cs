namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using ZENDARO.Core.Interfaces.Utilities;

    #endregion

    /// <summary>
    /// Interface Of SuperTest Ui Element
    /// </summary>
    public interface ISuperTest
    {
        /// <summary>
        /// Gets or sets the job set loaded.
        /// </summary>
        /// <value>
        /// The job set loaded.
        /// </value>
        JobSet JobSetLoaded { get; set; }

        /// <summary>
        /// Gets or sets the job file path with name.
        /// </summary>
        /// <value>
        /// The job file path with name.
        /// </value>
        string JobFilePathWithName { get; set; }

        /// <summary>
        /// Gets or sets the test to run.
        /// </summary>
        /// <value>
        /// The test to run.
        /// </value>
        Test TestToRun { get; set; }

        /// <summary>
        /// Gets or sets the easy test tool.
        /// </summary>
        /// <value>The easy test tool.</value>
        IEasyTestTool EasyTestTool { get; set; }

        /// <summary>
        /// Loads the job.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        void LoadJob(string fileName);

        /// <summary>
        /// Runs the specified tests.
        /// This method also handles interrupt and autosave.
        /// </summary>
        /// <param name="tests">The tests.</param>
        void Run(List<Test> tests);

        /// <summary>
        /// Saves the run.
        /// </summary>
        /// <returns>True if the save operation was successful, otherwise false.</returns>
        bool SaveRun();

        /// <summary>
        /// Event raised when run is completed.
        /// </summary>
        event EventHandler RunCompletedEvent;

        /// <summary>
        /// Event raised when the a supertest run is aborted.
        /// </summary>
        event EventHandler RunAbortedEvent;
    }
}
