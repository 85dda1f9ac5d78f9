/*
 * Supplies a seven-label set, from " 0 " through "5" to "~", and changes how inversion mirrors the
 * text box. Measuring, offsetting and rendering are inherited unchanged. CreateAnnotationParams
 * reads annotationPoints 0 to 6, so seven points are required.
 */
using System.Collections.Generic;
using SmithChart;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Drawing;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    class ResistiveGracticuleAnnotations : CapacitiveGracticuleAnnotations
    {
        internal ResistiveGracticuleAnnotations(Font labelFont) : base(labelFont)
        {
        }

        /// <summary>
        /// Unlike the base version, inversion negates only the width. The box flips to the left of
        /// p but still hangs downward, so a 20x12 string at (100,50) gives (100,50,-20,12).
        /// </summary>
        protected override Rectangle CreateAnnotationRect(Graphics graphics, Point p, string str, Font labelFont, bool isInverted)
        {
            var strSize = graphics.MeasureString(str, labelFont);
            var x = p.X;
            var y = p.Y;

            var rect = !isInverted ? new Rectangle(x, y, (int)strSize.Width, (int)strSize.Height) :
                                     new Rectangle(x, y, -(int)strSize.Width, (int)strSize.Height);
            return rect;
        }

        /// <summary>
        /// The first six labels shift by minus their width. Not inverted, a 20-wide box at x 100
        /// moves to span 80..100, left of the point. Inverted, the negative width turns this into a
        /// shift right, spanning 100..120.
        /// </summary>
        protected override List<AnnotationParam> CreateAnnotationParams(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints)
        {
            var annotationParams = new List<AnnotationParam>();

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = " 0 ",
                    IsInverted = isInverted,
                    Location = annotationPoints[0],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = ".2",
                    IsInverted = isInverted,
                    Location = annotationPoints[1],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = ".5",
                    IsInverted = isInverted,
                    Location = annotationPoints[2],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "1",
                    IsInverted = isInverted,
                    Location = annotationPoints[3],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "2",
                    IsInverted = isInverted,
                    Location = annotationPoints[4],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "5",
                    IsInverted = isInverted,
                    Location = annotationPoints[5],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont
                });

            // The last label shifts the other way, by plus its width. A 20-wide box at x 100 moves
            // to span 120..140, which leaves one label width between the point and the text. When
            // inverted it spans 60..80 instead.
            annotationParams.Add(new AnnotationParam
            {
                Graphics = graphics,
                AnnotationString = "~",
                IsInverted = isInverted,
                Location = annotationPoints[6],
                CircularTraceScaler = scaling,
                AdjustFinalPosition = (ref Rectangle r) => r.Offset(r.Width, 0),
                Font = LabelFont
            });

            return annotationParams;
        }
    }
}
