/*
 * Declares a contract for reference-plane rotation: it is configured from an IReferencePlane,
 * applied to complex trace data, and used to estimate a length from measured data.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.ReferencePlaneExtension;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Responses;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    public interface IReferencePlaneExtender
    {
        int GetRotationArraySize();
        void UpdateRotateFreq();
        void RotateClear();
        void RotationSet(IReferencePlane refPlane);
        /// <summary>
        /// Takes a start and stop index into data plus the response type and its numerator and
        /// denominator parameters; it returns void, so the caller's list is the only argument it
        /// can write results into.
        /// </summary>
        void RotationTransform(List<FloatComplex> data, int startIndex, int stopIndex, VnaEnum.ResponseEnum responseType, VnaEnum.ParamDefEnum numerator, VnaEnum.ParamDefEnum denominator);
        double RotationAutoLength(ILineMediaSetup lineMediaSetup, IResponse response, List<FloatComplex> dataIn);
    }
}
