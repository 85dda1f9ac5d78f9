namespace ZENDARO.Core.View
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Maps view event names to handlers, so the presenter can reach view events by name; callbacks
    /// registered through RegistrateCallBackToPresenter supply the source object for those
    /// handlers.
    /// </summary>
    public interface IReverseControl
    {
        /// <summary>
        /// This property is used to retrieve the event handler 
        /// </summary>
        IDictionary<string, Action<object, EventArgs>> ViewEventInvokers { get; }

        /// <summary>
        /// This is to registrate the callback invoker. 
        /// The callback invoker can be used to provide an event handler, the returned object can 
        /// be retrieved from IWeakEventAdapter.SourceObject.
        /// </summary>
        /// <param name="propertyName">
        /// The event name, eg. NameList
        /// </param>
        /// <param name="callBack">The callback completes the event handler creation normally.</param>
        void RegistrateCallBackToPresenter(string propertyName, Func<object> callBack);
    }
}
