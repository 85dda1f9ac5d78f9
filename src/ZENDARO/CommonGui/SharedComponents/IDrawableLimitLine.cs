/*
 * Describes a limit line held both as logical end points and as screen pixel end points, together
 * with a bounding frame, annotation text, a terminator type, and an OnFrameChanged call.
 */
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using static ZENDARO.Common.Terminator;
using System.Drawing;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.CommonGui.SharedComponents
{
    internal interface IDrawableLimitLine
    {
        PointF LogicalStart { get; set; }

        PointF LogicalStop { get; set; }

        Point ScreenStart { get; set; }

        Point ScreenStop { get; set; }

        Rectangle Frame { get; set; }

        string LimitAnnotation { get; set; }

        TerminatorType TermType { get; set; }

        void OnFrameChanged();
    }
}
