/*
 * Full state of one marker: on and delta flags, data point and position, display index, real and
 * imaginary values, tracking, search, and reference and delta links. Readouts use
 * FormatReadoutString and conversion delegates keyed by readout style. Sweep domain and sweep list
 * changes arrive through the Notify methods, and UpdateMarker takes a start-stop range. Two events
 * carry bool arguments for the on and delta states.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;

namespace ZENDARO.VnaApp.Markers
{
    internal interface IMarkerControl : IRefDeltaMarker
    {
        bool IsOn { get; set; }

        bool IsDeltaMarker { get; set; }

        int MarkerDataPointValue { get; set; }

        float MarkerDisplayIndex { get; }

        double MarkerPosition { get; set; }

        float MarkerRealValue { get; }

        float MarkerImagValue { get; }

        VnaEnum.MarkerEnum MarkerNum { get; }

        string ReadoutString { get; }

        string FormatReadoutString(string position, string value);

        bool IsTrackingOn { get; set; }

        IMarkerSearch MarkerSearch { get; set; }

        IFinalData FinalData { get; set; }

        IRefDeltaMarker ReferenceMarker { get; set; }

        IRefDeltaMarker DeltaMarker { get; set; }

        VnaEnum.MarkerValidState ValidState { get; set; }

        VnaEnum.MarkerReadoutStyle ReadoutStyle { get; set; }

        Dictionary<VnaEnum.MarkerReadoutStyle, Func<float, float, FloatComplex>> MarkerConversionDelegates { get; set; }

        void NotifySweepDomainChanged(VnaEnum.SweepDomainEnum sweepDomain);

        void NotifySweepListChanged();

        void UpdateMarker(int start, int stop);

        double GetMarkerPosition(float displayIndex);

        event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;

        event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;
    }
}
