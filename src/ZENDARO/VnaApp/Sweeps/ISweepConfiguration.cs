/*
 * Groups IF bandwidth, resolution mode, RF immunity, the factory and discrete sweep switches, the
 * discrete frequency list and source power, so subscribers can react to each change through an
 * event whose argument has that setting's type.
 */
using ZENDARO.Common.Events;
using System.Collections.Generic;
using System;

namespace ZENDARO.VnaApp.Sweeps
{
    /// <summary>
    /// Sweep hardware settings, each with a change event.
    /// </summary>
    public interface ISweepConfiguration : ZENDARO.VnaApp.Actions.INotifyAction
    {
        double IFBW { get; set; }
        bool IsHighResolutionMode { get; set; }
        bool RFImmunityOn { get; set; }
        bool FactoryFreqSweepEnabled { get; set; }
        bool DiscreteSweepEnabled { get; set; }
        /// <summary>
        /// Used together with DiscreteSweepEnabled.
        /// </summary>
        List<double> DiscreteSweepList { get; set; }

        VnaEnum.PowerLevel SourcePower { get; set; }

        /// <summary>
        /// These six events have no counterpart for DiscreteSweepList, and
        /// DiscreteFreqSweepEnabledEvent pairs with DiscreteSweepEnabled despite the differing
        /// name.
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> RFImmunityChangeEvent;
        event EventHandler<OneParamEventArg<bool>> HighResolutionModeChangeEvent;
        event EventHandler<OneParamEventArg<double>> IFBWChangeEvent;
        event EventHandler<OneParamEventArg<bool>> FactoryFreqSweepEnabledEvent;
        event EventHandler<OneParamEventArg<VnaEnum.PowerLevel>> SourcePowerChangedEvent;
        event EventHandler<OneParamEventArg<bool>> DiscreteFreqSweepEnabledEvent;
    }
}
