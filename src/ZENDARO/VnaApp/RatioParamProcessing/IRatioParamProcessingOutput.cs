/*
 * Output side of ratio parameter processing: a method returning its post-processing control, plus
 * the response controller and the S-parameter data collection.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public interface IRatioParamProcessingOutput
    {
        IPostProcessingControl GetRatioParamProcessingControl();
        IResponseController ResponseController { get; }        
        ISParamDataCollection SParamDataCollection { get; }
    }
}
