namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using ZENDARO.Common.Events;
    using static ZENDARO.SysServices.SSEnum;

    #endregion

    /// <summary>
    /// Provides interface to the self test UI elements
    /// </summary>
    public interface ISelfTest
    {
        /// <summary>
        /// Starts the self test.
        /// </summary>
        /// <param name="type">The type.</param>
        void StartSelfTest(SelfTestType type);

        /// <summary>
        /// Event raised when user clicks "Check All Item" button
        /// or click on specific item 
        /// </summary>
        event EventHandler<OneParamEventArg<SelfTestType>> StartSelfTestEvent;

        /// <summary>
        /// Fires the result event.
        /// </summary>
        /// <param name="e">The e.</param>
        void FireSelfTestResultEvent(SelfTestEventArgs e);

        /// <summary>
        /// Event raised when a self test result is available
        /// </summary>
        event EventHandler<SelfTestEventArgs> SelfTestResultEvent;
    }
}
