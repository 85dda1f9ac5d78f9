namespace ZENDARO.Core
{
    using System;

    /// <summary>
    /// Declares basic enumerations used throughout the application.
    /// </summary>
    public class IntMTConstants
    {
        #region Enumerations

        /// <summary>
        /// Values run 0 to 4 in the order the phases are listed, so numeric comparisons follow that
        /// order.
        /// </summary>
        public enum ActionType
        {
            PreLocal = 0,
            PreAction = 1,
            Action = 2,
            PostAction = 3,
            PostLocal = 4
        }
        #endregion
    }
}
