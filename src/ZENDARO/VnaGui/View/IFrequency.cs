/*
 * Declares frequency settings as strings: start, stop, centre, span and CW, with a CW flag. It is
 * clonable and has an event for full span.
 */
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IFrequency : System.ICloneable
    {
        string StartFrequency { get; set; }
        string StopFrequency { get; set; }
        string CenterFrequency { get; set; }
        string SpanFrequency { get; set; }
        string CWFreq { get; set; }
        bool IsCWFreq { get; set; }

        event EventHandler SetFullSpan;
    }
}
