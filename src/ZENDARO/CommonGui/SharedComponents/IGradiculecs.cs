/*
 * Contract for the graticule behind a trace. It holds its type, an IAnnotation, frame and
 * grid-line pens, top and bottom margins, and the BitmapInvalid, GraphInvalid and
 * pending-trace-active flags. It is drawn by OnRender, resized by OnResize, and also draws its
 * outer frame and unmarks a reference line.
 */
using ZENDARO.Common.Log;
using System;
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    ///     This manages the painting of the rendering surface
    /// </summary>
    public interface IGradiculecs
    {
        GraticuleType Type { get; set; }
        IAnnotation Annotation { get; set; }
        Pen OuterFramePen { get; set; }
        Pen GridLinePen { get; set; }
        float TopMargin { get; set; }
        float BottomMargin { get; set; }
        bool BitmapInvalid { get; set; }
        bool GraphInvalid { get; set; }
        bool IsPendingForTraceActive { get; set; }
        /// <summary>
        /// Takes two Graphics, a parent one and a background one, which is the same pair that
        /// ITrace.RenderBackground receives.
        /// </summary>
        void OnRender(System.Drawing.Graphics parentGraphics, System.Drawing.Graphics backgroundGraphics);
        void OnResize(Size size);
        void DrawOuterFrame(Graphics backgroundGraphics, Pen pen);
        void UnMarkReferenceLine(System.Drawing.Graphics g);
    }
}
