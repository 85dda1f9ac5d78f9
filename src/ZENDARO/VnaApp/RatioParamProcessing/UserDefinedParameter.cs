using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Responses;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.DataQueues;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    /// <summary>
    /// This class represents a user-defined ratio parameter which generates data response.
    /// </summary>
    internal class UserDefinedParameter : Response
    {
        #region C'tor
        internal UserDefinedParameter(ResponseEnum responseType,
                                       IResponseTableBitField bitField,
                                       Dictionary<PortNumberEnum, List<ITracePoint>> tracePoints)
             : base(bitField, tracePoints)
        {
            paramName = responseType;
            label = paramName.ToString();
        }
        #endregion

        #region Update responses

        /// <summary>
        /// It performs response calculation without averaging.
        /// </summary>
        /// <param name="start">Start index of trace point collection</param>
        /// <param name="stop">Stop index of trace point collection</param>
        protected override void CalculateResponseWithoutAveraging(int start, int stop)
        {
            // The stop index is inclusive, so start 0 and stop 9 compute 10 points; both
            // collections and the buffer must cover stop.
            for (int i = start; i <= stop; ++i)
            {
                FloatComplex response = NumeratorDataCollection[i] / DenominatorDataCollection[i];
                
                // Save it to response table.
                DataInterface.DataBuffer[i] = response;
            }
        }

        /// <summary>
        /// It performs response calculation with averaging.
        /// </summary>
        /// <param name="start">Start index of trace point collection</param>
        /// <param name="stop">Stop index of trace point collection</param>
        protected override void CalculateResponseWithAveraging(int start, int stop)
        {
            for (int i = start; i <= stop; ++i)
            {
                // A zero denominator value produces whatever the FloatComplex division gives, with
                // no check here.
                FloatComplex response = NumeratorDataCollection[i] / DenominatorDataCollection[i];
                
                // Save it to response table.
                DataInterface.DataBuffer[i] = ((float)AveragingCount * DataInterface.DataBuffer[i] + response) / (float)(AveragingCount + 1);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// This method updates label upon numerator/denominato  change event.
        /// </summary>
        public override void UpdateLabel()
        {
            base.UpdateLabel();

            // Complex one is shown as "1", so a numerator of one gives a label such as 1/B2.
            var numParam = Numerator == ParamDefEnum.One ? "1" : Numerator.ToString();
            var denParam = Denominator == ParamDefEnum.One ? "1" : Denominator.ToString();
            // Set label to numerator/denominator. For example, S21/S12.
            label = numParam + "/" + denParam;
        }
        #endregion
    }
}
