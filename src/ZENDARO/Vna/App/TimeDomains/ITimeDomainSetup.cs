/*
 * Time domain setup: window shape, line media, distance and time start and stop values, trip path,
 * DMax, negative-range permission and auto mode. Each start and stop value has its own change
 * event. The distance and time lists are read-only, with separate sweep list events, and
 * UpdateTimeList takes a data point count. MessageIsOn comes from IValidationMessage and
 * ActionNeededEvent from INotifyAction.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.LineMediaSetup;

namespace ZENDARO.Vna.App.TimeDomains
{
    public interface ITimeDomainSetup : IValidationMessage, ZENDARO.VnaApp.Actions.INotifyAction
    {
        TDWindowShapeEnum Windowing { get; set; }
        ILineMediaSetup LineMediaSetup { get; } 
        double DistStart { get; set; }
        double DistStop { get; set; }
        double TimeStart { get; set; }
        double TimeStop { get; set; }
        bool AllowNegativeRange { get; set; }
        TDTripDefinitionEnum TripPath { get; set; }
        double DMax { get; set; }
        bool CalculateMessageActivated { get; }
        void UpdateTimeList(int dataPoints);
        List<double> DistanceList { get; }
        List<double> TimeList { get; }
        /// <summary>
        /// AutoOn is settable, but AutoResponseType is read-only here and has its own change event.
        /// </summary>
        bool AutoOn { get; set; }
        TDResponseType AutoResponseType { get; }

        event EventHandler<OneParamEventArg<TDTripDefinitionEnum>> TripPathChangedEvent;
        event EventHandler<OneParamEventArg<TDWindowShapeEnum>> WindowShapeChangedEvent;
        event EventHandler<OneParamEventArg<double>> DistStartChangedEvent;
        event EventHandler<OneParamEventArg<double>> DistStopChangedEvent;
        event EventHandler<OneParamEventArg<double>> TimeStartChangedEvent;
        event EventHandler<OneParamEventArg<double>> TimeStopChangedEvent;
        event EventHandler DistSweepListChangedEvent;
        event EventHandler TimeSweepListChangedEvent;
        event EventHandler<OneParamEventArg<TDResponseType>> AutoResponseTypeChangedEvent;
    }
}
