/*
 * Describes a cursor by a start and stop index, an IScaling, and the Pen it is drawn with.
 */
using System.Drawing;
using ZENDARO.VnaGui;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;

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
