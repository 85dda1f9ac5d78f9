#region using

using System.Drawing;
using ZENDARO.CommonGui.SharedComponents;

#endregion


namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Static helpers of the scaling; Draw renders an ICursor.
    /// </summary>
    public static class ScalingExtensions
    {
        /// <summary>
        /// The cursor is the vertical line, across the graticule frame, at the last point that the
        /// latest data segment reached (StopIndex, in graph points).
        /// </summary>
        public static void Draw(this ICursor cursor, Graphics g)
        {
            var scaling = cursor.Scaling;
            if (scaling == null || cursor.CursorPen == null)
                return;

            var frame = scaling.GradiculeFrame;
            var x = scaling.ToScreenPosition(cursor.StopIndex, (decimal)scaling.BottomValue).X;
            if (x < frame.Left || x > frame.Right)
                return;

            g.DrawLine(cursor.CursorPen, x, frame.Top, x, frame.Bottom);
        }

        /// <summary>
        /// A data point counts the measured points (DataPoint); with decimation the graph holds
        /// fewer points (NumberOfGraphPoints), so the index is scaled to the graph points before
        /// it is mapped to the screen.
        /// </summary>
        public static Point ToScreenPositionFromDataPoint(this IScaling scaling, SupportLibrary.PointF dataPoint)
        {
            var x = dataPoint.X;
            if (scaling.DataPoint > 1 && scaling.NumberOfGraphPoints != scaling.DataPoint)
            {
                x = x * (scaling.NumberOfGraphPoints - 1) / (scaling.DataPoint - 1);
            }

            return scaling.ToScreenPosition(new SupportLibrary.PointF(x, dataPoint.Y));
        }

        /// <summary>
        /// The data point under a screen position: X counts the measured points (as a marker
        /// position does), Y is the value on the scale, between the values at the top and the
        /// bottom of the frame.
        /// </summary>
        public static SupportLibrary.PointF ToLogicalPosition(this IScaling scaling, Point screenPosition)
        {
            var frame = scaling.DrawSpec.ClientRect;
            var graphPoints = scaling.NumberOfGraphPoints;
            float x = (graphPoints > 1 && frame.Width > 0) ? (screenPosition.X - frame.X) * (float)(graphPoints - 1) / frame.Width : 0f;
            if (scaling.DataPoint > 1 && graphPoints > 1 && graphPoints != scaling.DataPoint)
            {
                x = x * (scaling.DataPoint - 1) / (graphPoints - 1);
            }

            var yTop = scaling.ToScreenPosition(0m, (decimal)scaling.TopValue).Y;
            var yBottom = scaling.ToScreenPosition(0m, (decimal)scaling.BottomValue).Y;
            float y = (yBottom == yTop) ? scaling.TopValue
                : scaling.TopValue + (screenPosition.Y - yTop) * (scaling.BottomValue - scaling.TopValue) / (yBottom - yTop);

            return new SupportLibrary.PointF(x, y);
        }
    }
}
