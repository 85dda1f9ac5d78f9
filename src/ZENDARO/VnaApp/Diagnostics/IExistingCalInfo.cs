/*
 * Reports a calibration's timestamp and status, and accepts a status to record through
 * LogCalStatus.
 */
using System;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Diagnostics {
    public interface IExistingCalInfo {
        DateTime TimeStamp { get; }
        VnaEnum.CalStatus CalStatus { get;}
        void LogCalStatus(VnaEnum.CalStatus calStatus);
    }
}
