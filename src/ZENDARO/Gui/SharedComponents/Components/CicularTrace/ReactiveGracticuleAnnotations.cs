/*
 * Supplies the positive-valued label set for the base class's layout machinery. It keeps the
 * inherited measuring, inversion and rendering and replaces only the label list and offsets. Five
 * annotation points are required, indexed 0 to 4.
 */
using System.Collections.Generic;
using SmithChart;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Drawing;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    class ReactiveGracticuleAnnotations : CapacitiveGracticuleAnnotations
    {
        internal ReactiveGracticuleAnnotations(Font labelFont) : base(labelFont)
        {
            
        }

        /// <summary>
        /// Every label rises by its height so its bottom edge sits on the point. The first three
        /// also move left by their width, which puts their bottom-right corner on the point. For
        /// example, a 20x12 ".2" box at (100,50) ends at (80,38). The base rect negates both sizes
        /// when inverted, so the same offsets then move the box right and down.
        /// </summary>
        protected override List<AnnotationParam> CreateAnnotationParams(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints)
        {
            var annotationParams = new List<AnnotationParam>();

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = ".2",
                    IsInverted = isInverted,
                    Location = annotationPoints[0],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, -r.Height),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = ".5",
                    IsInverted = isInverted,
                    Location = annotationPoints[1],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, -r.Height),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "1",
                    IsInverted = isInverted,
                    Location = annotationPoints[2],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, -r.Height),
                    Font = LabelFont,
                });

            // From here on, the labels keep their left edge on the point and only rise by their
            // height.
            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "2",
                    IsInverted = isInverted,
                    Location = annotationPoints[3],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(0, -r.Height),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "5",
                    IsInverted = isInverted,
                    Location = annotationPoints[4],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(0, -r.Height),
                    Font = LabelFont,
                });

            return annotationParams;
        }
    }
}
