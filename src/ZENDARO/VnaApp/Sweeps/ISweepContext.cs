/*
 * Shared sweep state: active sweep type, frequency list and indexes, time and distance lists, and
 * sweep lists per domain. It also holds band-switch lists, FlexCal and factory variants, discrete
 * sweep, IF bandwidth and source power. Start, stop, point count and full range each have a
 * ValidateAndUpdate method. Changes to lists are signalled by per-list events and a domain-typed
 * SweepListChangedEvent.
 */
using ZENDARO.Common.Validations;
using ZENDARO.Common.Events;
using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface ISweepContext
    {
        VnaEnum.SweepTypeEnum ActiveSweepType { get; }

        List<int> FreqIndexes { get; set; }
        List<double> FreqList { get; set; }
        List<double> TimeList { get; set; }
        List<double> DistanceList { get; set; }
        Dictionary<VnaEnum.SweepDomainEnum, List<double>> SweepLists { get; set; }
        List<double> BandswitchFreqList { get; set; }
        List<double> FlexCalBandswitchFreqList { get; set; }
        List<double> FlexCalFreqList { get; set; }
        /// <summary>
        /// This and GetFwdCoarseAmpDelegate are settable Func delegates. The owner assigns them to
        /// supply the factory frequency list and forward coarse amplitude list when invoked.
        /// </summary>
        Func<List<double>> GetFactoryFreqListDelegate { get; set; }
        Func<List<int>> GetFwdCoarseAmpDelegate { get; set; }
        int FactoryNumPoints { get; set; }
        int FlexCalNumPoints { get; set; }
        bool IsSingleFrequencySweep { get; }
        bool AllowSinglePointSweep { get; }
        int NumPoints { get; set; }
        double StartFreq { get; set; }
        double StopFreq { get; set; }
        double IFBW { get; set; }
        bool IsHighResolutionMode { get; }
        bool RFImmunityOn { get; set; }
        bool FactoryFreqSweepEnabled { get; set; }
        bool DiscreteSweepEnabled { get; set; }
        List<double> DiscreteSweepList { get; set; }
        VnaEnum.PowerLevel SourcePower { get; }
        ISweepValidator<double> SweepValidator { get; set; }
        IValidator<int> NumPointsValidator { get; set; }
        /// <summary>
        /// Settable Action with no arguments, assigned by the owner for frequency index updates.
        /// </summary>
        Action UpdateFreqIndexDelegate { get; set; }

        void InformFreqListUpdated();
        void ValidateAndUpdateStart(double value);
        void ValidateAndUpdateStop(double value);
        void ValidateAndUpdateDataPoints(int value);
        /// <summary>
        /// Takes start, stop and point count together, so all three can be handled as one set.
        /// </summary>
        void ValidateAndUpdateSweepRange(double start, double stop, int datapoints);
        
        event EventHandler FreqListChangedEvent;
        event EventHandler TimeListChangedEvent;
        event EventHandler DistanceListChangedEvent;
        event EventHandler<OneParamEventArg<VnaEnum.SweepDomainEnum>> SweepListChangedEvent;
    }
}
