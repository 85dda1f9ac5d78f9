using System;

namespace ZENDARO.Core.View
{
    /// <summary>
    /// Arguments for stepping a test step in a property
    /// </summary>
    public class PropertyStepChangeArgs : EventArgs
    {
        /// <summary>
        /// Direction to step the test step index
        /// </summary>
        public Direction Direction { get; set; }
    }
}
