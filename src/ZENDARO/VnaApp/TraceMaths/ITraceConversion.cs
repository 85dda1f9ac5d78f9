/*
 * Declares a conversion on/off mode and type, each raising a plain EventHandler event that carries
 * no new value.
 */
using static ZENDARO.VnaApp.MTEnum;
using System;

namespace ZENDARO.VnaApp.TraceMaths
{
    public interface ITraceConversion
    {
        bool ConversionMode { get; set; }

        TraceConversionEnum ConversionType { get; set; }

        event EventHandler ConversionModeChangedEvent;

        event EventHandler ConversionTypeChangedEvent;
    }
}
