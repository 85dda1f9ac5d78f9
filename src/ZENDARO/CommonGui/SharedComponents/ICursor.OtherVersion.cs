/*
 * Contract for a graph cursor that holds start and stop indices, an IScaling and a Pen.
 */
using System.Drawing;
using ZENDARO.Common.Log;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ICursor
    {
        int StartIndex { get; set; }
        int StopIndex { get; set; }
        IScaling Scaling { get; set; }
        Pen CursorPen { get; set; }
    }
}
