/*
 * A processing block that starts switched on; its context processing only defers to the base
 * implementation.
 */
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;

namespace ZENDARO.Core.PostProcessings
{
    public class CorePostProcessing : PostProcessingControl
    {
        public CorePostProcessing()
        {
            this.IsOn = true;
        }
        public override void PerformProcessing(IApplicationContext context)
        {
            base.PerformProcessing(context);
        }
    }
}
