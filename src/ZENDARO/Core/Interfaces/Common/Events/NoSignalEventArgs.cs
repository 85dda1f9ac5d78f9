using System;

namespace ZENDARO.Core.Interfaces.Common.Events
{
    /// <summary>
    /// To let the GUI know that no signals have been seen by the Device for a certain period of time.
    /// </summary>
    public class NoSignalEventArgs:EventArgs
    {
        /// <summary>
        /// Carries no data; the event type alone is the signal.
        /// </summary>
        public NoSignalEventArgs()
        {
        }
    }
}
