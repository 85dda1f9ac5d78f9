#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.RFCalibration; 

#endregion

namespace ZENDARO.VnaApp.Actions
{
    /// <summary>
    /// Provides context for performing actions.
    /// </summary>
    public interface IActionContext
    {
        /// <summary>
        /// Method for clearning data queue.
        /// </summary>
        Action ClearDataQueueDelegate { get; set; }

        /// <summary>
        /// Method for enabling data queue.
        /// </summary>
        Action EnableDataQueueDelegate { get; set; }

        /// <summary>
        /// Vna application contetxt.
        /// </summary>
        IVnaAppContext VnaAppContext { get; }

        /// <summary>
        /// An ordered list of RF cal context. Sorted from index 
        /// 0 representing port 1 onwards to subsequent ports.
        /// </summary>
        List<IRFCalActionContext> RFCalContext { get; }

        #region Methods

        /// <summary>
        /// Clear data queue then perform recover.
        /// </summary>
        void ClearDataQueue();
        /// <summary>
        /// Delete queued data and recover data queue lock object.
        /// </summary>
        void EnableDataQueue();

        #endregion
    }

}
