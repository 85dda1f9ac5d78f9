/*
 * Contract for a trace drawn on rectangular axes. It holds an IScaling, a Point array, a colour
 * and an IFinalData, along with show, sync, graph-type and down-sampling flags, a read-only
 * ICursor, a Decimator and point counts. It exposes two scaling actions, renders, resizes, draws
 * limit lines, and updates from an ITraceContext.
 */
using System;
using System.Drawing;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IRectiLinearTrace
    {
        IScaling Scaling { get; set; }
        bool IsTraceSyncWithScaling { get; set; }
        /// <summary>
        /// IScaling.LogicalToScreenPosition takes a Point array of this kind together with float
        /// data values.
        /// </summary>
        Point[] TracePoints { get; set; }
        Color Foreground { get; set; }
        IFinalData ViewFinalData { get; set; }
        bool ShowTrace { get; set; }
        bool ShowMarkers { get; set; }
        bool GraphTypeChange { get; set; }
        bool IsDownSamplingOn { get; set; }
        ICursor GraphCursor { get; }
        Decimator Decimator { get; set; }
        int NumOfDecimationPtsPerDataSlot { get; set; }
        int PointsToProcess { get; set; }
        /// <summary>
        /// Two parameterless actions, one for trace points and one for all trace points, so callers
        /// can run either scaling without knowing how it is done.
        /// </summary>
        Action ScaleTracePointsDelegate { get; }
        Action ScaleAllTracePointsDelegate { get; }
        void Render(Graphics g);
        void Resize(Size size);
        void Update(ITraceContext context);
        void OnDrawLimitLines(Graphics g);
    }
}
