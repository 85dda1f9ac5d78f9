/*
 * Groups three settable IRatioData views of one data set: raw, corrected and post-processed.
 */
using ZENDARO.VnaApp.Datas;


namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public interface ISParamDataInterface
    {
        IRatioData CorrectedDataInterface { get; set; }
        IRatioData PostProcessDataInterface { get; set; }
        IRatioData RawDataInterface { get; set; }
    }
}
