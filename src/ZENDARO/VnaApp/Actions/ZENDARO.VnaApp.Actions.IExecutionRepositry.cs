/*
 * Declares a set of parameterless operations with no return value, plus one that returns a
 * delegate. The interface carries no state and fixes no call order between the operations;
 * ordering and any hardware interaction are left to each implementation.
 */
using System;
using ZENDARO.VnaApp.Actions;

namespace ZENDARO.VnaApp.Actions
{
    public interface IExecutionRepositry
    {
        #region Methods

        void ResetChannelSync();

        void ClearDataBuffer();

        void ReconfigureDataBuffer();

        void RegeneratePCFromZero();

        void SendHoldSweep();

        void SendMeasConfig();

        void SendStartSweep();

        void SendStopSweep();

        void SendUnHoldSweep();

        void UpdateFreqList();

        void UpdateFreqIndex();

        void UpdateTimeList();

        void SendSweepConfig();

        void SendNonFreqConfig();

        void StartFactoryIFCal();

        void StartPowerLevelCal();

        void SetFreqRefDACValue();

        void SendTimeDomainConfig();

        void InitializeBaseCal();

        void PerformCal();

        void PerformInterpCal();

        void AppFreqChange();

        void RecallBaseCal();

        void RefreshTraceProcessingList();

        void UpdateSweepAveraging();

        void ZeroSensor();

        void UpdateResponses();

        void CalculateRotation();

        void ReferencePlaneDispose();

        /// <summary>
        /// Returns an Action instead of acting directly, so a caller can keep the delegate and
        /// invoke it later or from another place.
        /// </summary>
        Action GetAbortTDDelegate();

        #endregion
        
    }
}
