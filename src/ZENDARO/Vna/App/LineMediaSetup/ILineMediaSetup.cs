/*
 * Holds one ILineMedia per LineType in LineMediaCollection, exposes LineMedia beside the settable
 * LineType, and raises LineMediaTypeChangedEvent.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LineMediaSetup
{
    public interface ILineMediaSetup
    {
        LineType LineType { get; set; }

        ILineMedia LineMedia { get; }

        Dictionary<LineType, ILineMedia> LineMediaCollection { get; }

        event EventHandler<OneParamEventArg<LineType>> LineMediaTypeChangedEvent;
    }
}
