using System;

namespace ZENDARO.Core
{
    /// <summary>
    /// Int Measurement Test Constants
    /// </summary>
    public class IntMTConstants
    {
        /// <summary>
        /// Action Type
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// The listing order is not the order the actions run in.
            /// </summary>
            PreLocal,
            StopAction,
            PreAction,
            Action,
            PostAction,
            CalAction,
            PostCalAction1,
            PostCalAction2,
            StartAction,
            PostLocal,
            Render,
        }
    }
}
