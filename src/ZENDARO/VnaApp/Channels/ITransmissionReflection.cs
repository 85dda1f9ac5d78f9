/*
 * Describes an application that adds an RF calibrator, an insta-cal object and an S-parameter
 * buffer. It accepts forward and reverse float arrays with an explicit point count.
 */
using ZENDARO.Core.Channels;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Channels
{
    public interface ITransmissionReflection:IApplication
    {
        IRFCalibrator RFCalibrator { get; }

        IRFInstaCal InstaCal { get; }

        ISParamDataCollection SparamBuffer { get; }

        void InputForwardData(float[] A1, float[] B1, float[] B2, int numPoints);

        /// <summary>
        /// The reverse input starts with A2 where the forward one has A1; both take B1 and B2.
        /// </summary>
        void InputReverseData(float[] A2, float[] B1, float[] B2, int numPoints);
    }
}
