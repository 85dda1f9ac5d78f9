using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Gui.SharedComponents.Components.CicularTrace;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace SmithChart
{
    /// <summary>
    /// The grid labels of a circular chart (the capacitive, reactive and resistive label sets):
    /// the words built on the last resize, drawn by Render.
    /// </summary>
    public abstract class GracticuleAnnotations
    {
        private readonly List<AnnotationWord> _annotationTable = new List<AnnotationWord>();

        protected Font LabelFont { get; set; }

        protected List<AnnotationWord> AnnotationTable
        {
            get { return _annotationTable; }
        }

        /// <summary>
        /// A resize invalidates the words placed for the old size; a label set rebuilds them here
        /// from the new scaler.
        /// </summary>
        public virtual void OnResize(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints, Brush labelBrush)
        {
            AnnotationTable.Clear();
        }

        public virtual void Render(Graphics graphics)
        {
            foreach (var word in AnnotationTable)
            {
                word.Render(graphics);
            }
        }
    }

    /// <summary>
    /// One grid label: its text, the rectangle it is drawn in and the action that draws it.
    /// </summary>
    public class AnnotationWord
    {
        public AnnotationWord(string content, Rectangle dim)
        {
            Content = content;
            Dim = dim;
        }

        public string Content { get; private set; }

        public Rectangle Dim { get; private set; }

        public Action<Graphics> Render { get; set; }
    }
}
