/*
 * Computes an S-parameter as the pointwise ratio of numerator to denominator data over an
 * inclusive index range and writes the same value into the raw and post-process buffers. With
 * averaging, each new ratio is blended into the running value already held in the raw buffer.
 * DataInterface reads and writes the post-process interface, so both names refer to one object.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.Responses;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    internal class SParameter : Response, ISParamDataInterface
    {
        #region ISParamDataInterface Members

        public IRatioData PostProcessDataInterface { get; set; }
        public IRatioData RawDataInterface { get; set; }

        #endregion

        internal SParameter(ResponseEnum paramName, IResponseTableBitField bitField, Dictionary<PortNumberEnum,List<ITracePoint>> tracePoints)
            : base(bitField, tracePoints)
        {
            this.paramName = paramName;
            label = paramName.ToString();
        }

        public IRatioData CorrectedDataInterface { get; set; }

        public override IRatioData DataInterface
        {
            get
            {
                return PostProcessDataInterface;
            }
            set
            {
                PostProcessDataInterface = value;
            }
        }

        protected override void CalculateResponseWithoutAveraging(int start, int stop)
        {
            for (int i = start; i <= stop; i++)
            {
                // Both loops include stop, so start 0 and stop 200 process 201 points.
                FloatComplex result = NumeratorDataCollection[i]/DenominatorDataCollection[i];
                RawDataInterface.DataBuffer[i] = //s
                    PostProcessDataInterface.DataBuffer[i] =	//s'
						result;
            }
        }

        protected override void CalculateResponseWithAveraging(int start, int stop)
        {
            for (int i = start; i <= stop; i++)
            {
                FloatComplex result = NumeratorDataCollection[i]/DenominatorDataCollection[i];
                // Running mean: with AveragingCount 3, a stored value 1.0 and a new ratio 2.0 give
                // (3*1.0+2.0)/4 = 1.25 in both buffers. The whole right side, including the old
                // raw value, is evaluated before either store happens.
                RawDataInterface.DataBuffer[i] =//s
                    PostProcessDataInterface.DataBuffer[i] =//s'
						((float)AveragingCount*RawDataInterface.DataBuffer[i]+ result)/(float)(AveragingCount+1);
            }
        }
    }
}
