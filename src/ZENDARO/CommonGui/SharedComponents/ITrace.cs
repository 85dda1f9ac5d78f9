/*
 * Contract for one trace. It holds its graticule, an active flag, down-sampling and limit-line
 * flags, line width, markers, limit-line controller, IFinalData and graph group. It draws its
 * background and cursor, updates or resets from an ITraceContext, and can invoke clipping.
 */
using System.Drawing;
using ZENDARO.VnaApp.VnaApp;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ITrace
    {
        IGradiculecs Gradicule { get; set; }
        bool IsActive { get; set; }
        bool IsDownSamplingOn { get; set; }
        int LineWidth { get; set; }
        bool ShowLimitLines { get; set; }
        IDisplayMarkerCollection MarkerCollection { get; set; }
        IDisplayLimitLineController LimitLineController { get; }
        IFinalData ViewFinalData { get; set; }
        GraphTypeGroup GraphGroup { get; set; }
        void RenderBackground(Graphics parentGraphics, Graphics bitmapGraphics);
        void DrawCursor(Graphics graphics);
        void Update(ITraceContext context);
        void Reset(ITraceContext context);
        void InvokeClipping();
    }
}
