/*
 * Time domain settings for a trace: an on switch, display unit, trip path, response types, auto
 * mode and a TimeDomainParams block, with read-only start, stop and sweep list. IsSetupDifferent
 * compares against another setup, and AbortTDProcessing is a read-only delegate. UpdateSetup and
 * ProcessSetupEverySweep are plain flags. Four change events, plus ActionNeededEvent from
 * INotifyAction, report changes.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.VnaHam.ManagedDspTypes;
using static ZENDARO.VnaHam.ManagedDspTypes.DspConst;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.TimeDomains
{
    public interface ITimeDomainTraceSetup : ZENDARO.VnaApp.Actions.INotifyAction
    {
        bool IsTimeDomainOn { get; set; }
        TDDisplayUnitEnum DisplayType { get; set; }
        TDTripDefinitionEnum TripPath { get; set; }
        bool UpdateSetup { get; set; }
        bool ProcessSetupEverySweep { get; set; }
        TimeDomainParams TimeDomainSetup { get; set; }

        double Start { get; }
        double Stop { get; }
        List<double> SweepList { get; }

        bool AutoOn { get; set; }
        TDResponseType AutoResponseType { get; set; }
        TDResponseType ResponseType { get; set; }

        bool IsSetupDifferent(ITimeDomainTraceSetup targetSetup);

        Action AbortTDProcessing { get; }

        event EventHandler<OneParamEventArg<TDDisplayUnitEnum>> DisplayTypeChangedEvent;
        event EventHandler<OneParamEventArg<bool>> TimeDomainIsOnEvent;
        event EventHandler<OneParamEventArg<TDTripDefinitionEnum>> TripPathChangedEvent;
        event EventHandler<OneParamEventArg<TDResponseType>> ResponseTypeChangedEvent;
    }
}
