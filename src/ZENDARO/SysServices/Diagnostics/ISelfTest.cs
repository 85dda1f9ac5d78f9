namespace ZENDARO.SysServices.Diagnostics
{
    using Common.Events;
    using static SSEnum;
    using System;

    /// <summary>
    /// Runs the self test selected by SelfTestType. Abort only sets an interrupt flag, so results
    /// still arrive through the completion events rather than at once.
    /// </summary>
    public interface ISelfTest
    {
        /// <summary>
        /// Gets or sets the Self Test Type to start
        /// </summary>
        SelfTestType SelfTestType { get; set; }

        /// <summary>
        /// Triggers the selftest
        /// </summary>
        void Start();

        /// <summary>
        /// Sets the interrupt flag on the test
        /// </summary>
        void Abort();

        /// <summary>
        /// Raise when selftest is complete
        /// </summary>
        event EventHandler<SelfTestEventArgs> SelfTestResultsEvent;

        /// <summary>
        /// Raised when selftest is complete - to prove client whether all selftests pass
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> SelfTestPassEvent;
    }
}
