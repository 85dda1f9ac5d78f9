/*
 * Combines IResponse, IResponseSetting and IAveraging. It adds a bit field, a sync lock, settable
 * averaging flag, count and response type, and CalculateResponse over a start–stop index range.
 */
using System;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Responses
{
    public interface IIResponse: IResponse, IResponseSetting, IAveraging
    {
        IResponseTableBitField BitField { get; set; }
        object SyncLock { get; set; }
        /// <summary>
        /// IAveraging declares IsAveragingOn and AveragingCount get-only; here both get setters.
        /// </summary>
        Boolean IsAveragingOn { get; set; }
        int AveragingCount { get;  set; }
        VnaEnum.ResponseEnum ResponseType { get; set; }
        void CalculateResponse(int start, int stop);
    }
}
