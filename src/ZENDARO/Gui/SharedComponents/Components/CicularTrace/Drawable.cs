/*
 * Abstract base for shapes on a circular trace. Subclasses draw themselves and rescale in three
 * ways: from a scaler and points, from a scaler with graphics, an inversion flag and a label
 * brush, or from real and imaginary lists.
 */
namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    using System.Collections.Generic;
    using System.Drawing;

    using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

    using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

    internal abstract class Drawable
    {
        public abstract void Render(Graphics graphics);
        public abstract void ReScale(CircularTraceScaler scaling, List<PointF> data);
        public abstract void ReScale(CircularTraceScaler scaling, Graphics graphics, bool isInverted, Brush labelBrush);
        public abstract void ReScale(List<float> realData, List<float> imagData, int np);
    }
}
