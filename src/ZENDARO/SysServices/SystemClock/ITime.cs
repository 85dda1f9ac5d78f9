namespace ZENDARO.SysServices.SystemClock
{
    using System;

    /// <summary>
    /// This interface opens up the access to the system clock.
    /// </summary>
    public interface ITime
    {
        /// <summary>
        /// Gets the Current time from the system clock
        /// </summary>
        /// <returns>Current date and time</returns>
        DateTime GetDateTime();

        /// <summary>
        /// Sets the date and time
        /// </summary>
        /// <param name="setDateTime">Date and time to be set</param>
        void SetDataTime(DateTime setDateTime);
    }
}
