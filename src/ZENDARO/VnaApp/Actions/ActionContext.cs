/*
 * Gives actions access to the VNA application context, which is fixed in the constructor, and to
 * data-queue and RF-calibration operations whose behaviour comes from delegates the owner assigns
 * after construction.
 */
#region Using directives

using System;
using System.Collections.Generic;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Utilities;
using ZENDARO.Core;
using ZENDARO.Core.Actions;

#endregion

namespace ZENDARO.VnaApp.Actions
{
    internal class ActionContext : IActionContext
    {
        public Action ClearDataQueueDelegate { get; set; }
        public Action EnableDataQueueDelegate { get; set; }

        public ActionContext(IVnaAppContext vnaAppContext)
        {
            VnaAppContext = vnaAppContext;
        }

        #region IActionContext Members

        public IVnaAppContext VnaAppContext { get; private set;}
        
        public List<IRFCalActionContext> RFCalContext 
        { 
            get 
            { 
                // Each read calls the delegate again, so the result reflects the current RF cal
                // contexts; with no delegate assigned the property returns null.
                if (GetRFCalActionContext != null)
                {
                    return GetRFCalActionContext();
                }
                else
                {
                    return null;
                }
            }
        }
        
        internal Func<List<IRFCalActionContext>> GetRFCalActionContext { get; set; }
        
        public void ClearDataQueue()
        {
            // The delegate must be assigned before this is called, as for EnableDataQueue; an
            // unassigned delegate throws NullReferenceException.
            ClearDataQueueDelegate();
        }

        public void EnableDataQueue()
        {
            EnableDataQueueDelegate();
        }

        #endregion
    }
}
