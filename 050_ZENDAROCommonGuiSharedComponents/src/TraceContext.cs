using ZENDARO.Common.Log;
using ZENDARO.Core.Validation;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class TraceContext
    { 
        public TraceContext() { }
        public IFinalData ViewFinalData { set { } }
        public IScaling Scaling { set { } }
    }
}
