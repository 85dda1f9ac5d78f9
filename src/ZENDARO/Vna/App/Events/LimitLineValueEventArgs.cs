using System;

namespace ZENDARO.Vna.App.Events
{
    /// <summary>
    /// Provides data for the Limit Line value changed event
    /// </summary>
    public class LimitLineValueEventArgs : EventArgs
    {
        /// <summary>
        /// New limit value reported with the change.
        /// </summary>
        public float LimitValue { get; set; }
    }
}
