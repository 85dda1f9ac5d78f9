#region

using System;

#endregion

namespace ZENDARO.Core.Interfaces.Common.Events
{
    /// <summary>
    ///     Event to let the GUI know a PLL Lock failure has occurred for a point
    /// </summary>
    public class LockFailureEventArgs : EventArgs
    {
        /// <summary>
        ///     Event Arguments to let subscribed class know that an LO LOCK Failure has occurred
        /// </summary>
        /// <param name="lockFail">true = One of the PLL's in the data set out of lock</param>
        /// <param name="pointNumber">
        ///     index point of the data array
        ///     for example a five point sweep will range between 0-4
        /// </param>
        public LockFailureEventArgs(ushort lockFail, ushort pointNumber)
        {
            // Only LockFailFlag 1 means failure. A ushort index widens to int with no loss.
            LockFailFlag = lockFail;
            DatapointIndex = pointNumber;
        }

        /// <summary>
        ///     Gets the DataPoint Index for a Lock Failure
        /// </summary>
        public int DatapointIndex { get; private set; }

        /// <summary>
        ///     Gets the Lock Fail Flag.
        ///     Value of 1, indicates Lock Failure.
        ///     Value of 0, indicates Lock is normal.
        /// </summary>
        public ushort LockFailFlag { get; private set; }
    }
}
