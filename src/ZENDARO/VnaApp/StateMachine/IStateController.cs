using System;

namespace ZENDARO.VnaApp.StateMachine
{
    /// <summary>
    /// Drives state changes such as commit, run and setting changes; StateLock is settable, so
    /// every caller has to use the same lock object or their state methods will not exclude each
    /// other.
    /// </summary>
    public interface IStateController
    {
        /// <summary>
        /// Locking object to be used by state related methods for synchronization
        /// </summary>
        object StateLock { get; set; }

        /// <summary>
        /// OnCommit handler
        /// </summary>
        void OnCommit();

        /// <summary>
        /// OnRun handler
        /// </summary>
        /// <param name="rawData"></param>
        void OnRun(object rawData);

        /// <summary>
        /// OnSettingChanged handler
        /// </summary>
        void OnSettingChanged();
      
        /// <summary>
        /// OnSynchronousCommit handler
        /// </summary>
        void OnSynchronousCommit();

        /// <summary>
        /// OnCommandProcessing event to be raised on OnCommandProcessing
        /// </summary>
        event EventHandler OnCommandProcessing;

        /// <summary>
        /// OnPostProcessing event to be raised OnPostProcessing
        /// </summary>
        event EventHandler OnPostProcesing;

        /// <summary>
        /// OnSynchronousCommandProcessing event to be raised on OnSynchronousCommandProcessing
        /// </summary>
        event EventHandler OnSynchronousCommandProcessing;
    }
}
