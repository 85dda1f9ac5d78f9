/*
 * Contract carrying the IFinalData and IScaling that ITrace.Update and Reset receive.
 */
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ITraceContext
    {
        IFinalData ViewFinalData { get; set; }
        IScaling Scaling { get; set; }
      
    }
}
