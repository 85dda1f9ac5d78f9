/*
 * Holds the colors of a trace: a live and a memory trace color, each in a normal and an invert
 * variant, all settable.
 */
using System;
using System.Drawing;

namespace ZENDARO.SysServices.Config
{
    public interface ITraceColor
    {
        #region Memory Trace Colors

        Color MemTraceInvert { get; set; }

        Color MemTraceNormal { get; set; }

        #endregion Memory Trace Colors

        #region Live Trace Colors

        Color TraceInvert { get; set; }

        Color TraceNormal { get; set; }

        #endregion Live Trace Colors
    }
}
