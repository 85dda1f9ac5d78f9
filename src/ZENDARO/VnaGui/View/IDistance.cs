/*
 * Declares distance and time domain setup for display: start and stop distance and time, window
 * type, distance unit and line type. It also holds cable or waveguide values such as velocity,
 * loss, cutoff, name and index, plus DMax, resolution, frequency span and step. Every numeric
 * value is a string.
 */
using System;

using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.SysServices;

namespace ZENDARO.VnaGui.View
{
    public interface IDistance
    {
        //params for displays
        string StartDistance { get; set; }
        string StopDistance { get; set; }
        string StartTime { get; set; }
        string StopTime { get; set; }
        GuiEnum.TDWindowType WindowType { get; set; }
        SSEnum.DistanceUnit DistanceUnit { get; set; }
        LineType DutLineType { get; set; }
        string PropVelocity { get; set; }
        string CableLoss { get; set; }
        string CableName { get; set; }
        SSEnum.CableInfoEnum CableNameState { get; set; }
        /// <summary>
        /// Read-only, so the cable index changes only through SetCableIndex, while WaveguideIndex
        /// has a plain setter.
        /// </summary>
        int CableNameIndex { get; }
        void SetCableIndex(int index);
        string WaveguideLoss { get; set; }
        string CutoffFrequency { get; set; }
        string WaveguideName { get; set; }
        int WaveguideIndex { get; set; }        
        string DMax { get; set;}
        string Resolution { get; set; }
        string FreqSpan { get; set; }
        string FreqStep { get; set; }

        //events
        event EventHandler DTFAidInfoReadyEvent;
        /// <summary>
        /// Both index events carry an int index.
        /// </summary>
        event EventHandler<OneParamEventArg<int>> CableNameIndexChanged;
        event EventHandler<OneParamEventArg<int>> WaveguideNameIndexChanged;

        /// <summary>
        /// GetDTFAidInfo is declared beside GetDTFAidInfoEvent, and FireDTFAidInfoReadyEvent beside
        /// DTFAidInfoReadyEvent. Neither event carries data.
        /// </summary>
        event EventHandler GetDTFAidInfoEvent;
        void FireDTFAidInfoReadyEvent();
        void GetDTFAidInfo();
        void ClearCableNameIndex();
        void ClearWaveguideNameIndex();
    }


}
