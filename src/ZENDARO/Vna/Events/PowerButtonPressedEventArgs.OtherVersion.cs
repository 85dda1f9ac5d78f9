/*
 * Event data with no fields or properties, so a handler learns only that the event happened.
 */
namespace ZENDARO.Vna.Events
{
    using System;

    public class PowerButtonPressedEventArgs : EventArgs
    {
        #region Construction and Initialization

        /// <summary>
        /// Creates a PowerButtonPressedEventArgs object.
        /// </summary>
        public PowerButtonPressedEventArgs()
            : base()
        {

        }
        #endregion
    }
}
