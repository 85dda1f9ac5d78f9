// Stand-in for Sonic.GuiFramework.UIComponents.DisplayControl, the trace display of the vendor's
// GUI framework library, which is not in the tree: the members the control panel's sweep window
// calls. It draws a graticule and the trace of its FinalData (the points StartIndx to StopIndex
// of dataBuffer, one column per measurement point) with System.Drawing: the reference level on
// the middle line (the sweep window's auto scale centres it on the data), the scale per division
// up and down from it. The trace "TR1" carries the trace colour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Sonic.PublicInterfaces.Channels.Application;

namespace Sonic.GuiFramework.UIComponents
{
    public class DisplayControl : Control
    {
        private const int VerticalDivisions = 10;
        private const float NoData = -9999f;
        private int _measurementPoints;
        private float _referenceLevel;
        private float _scalePerDivision = 10f;
        private int _numberOfDivisions = 10;

        public DisplayControl(int measurementPoints)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.Gray;
            TraceCollection = new UIElementContainer();
            TraceCollection.UIElements.Add(new UIElement { Name = "TR1", Foreground = Color.Yellow });
            SetMeasurementPoints(measurementPoints);
        }

        public FinalData FinalData { get; set; }

        public UIElementContainer TraceCollection { get; set; }

        public void SetMeasurementPoints(int measurementPoints)
        {
            _measurementPoints = Math.Max(1, measurementPoints);
            Invalidate();
        }

        public void SetTraceScaling(float referenceLevel, float scalePerDivision, int numberOfDivisions)
        {
            _referenceLevel = referenceLevel;
            _scalePerDivision = scalePerDivision;
            _numberOfDivisions = Math.Max(1, numberOfDivisions);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle plot = new Rectangle(0, 0, Math.Max(1, Width - 1), Math.Max(1, Height - 1));
            using (Pen grid = new Pen(ForeColor))
            {
                for (int i = 0; i <= _numberOfDivisions; i++)
                {
                    int y = plot.Top + (int)((long)plot.Height * i / _numberOfDivisions);
                    g.DrawLine(grid, plot.Left, y, plot.Right, y);
                }
                for (int i = 0; i <= VerticalDivisions; i++)
                {
                    int x = plot.Left + (int)((long)plot.Width * i / VerticalDivisions);
                    g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                }
            }
            using (Brush text = new SolidBrush(Color.White))
            {
                g.DrawString(string.Format(CultureInfo.InvariantCulture, "Ref {0:0.##} dB  {1:0.##} dB/div", _referenceLevel, _scalePerDivision), Font, text, 2, 2);
            }
            DrawTrace(g, plot);
        }

        private void DrawTrace(Graphics g, Rectangle plot)
        {
            FinalData data = FinalData;
            List<float> buffer = data == null ? null : data.dataBuffer;
            if (buffer == null)
            {
                return;
            }
            int stop = Math.Min(data.StopIndex, buffer.Count - 1);
            float pixelsPerDivision = (float)plot.Height / _numberOfDivisions;
            var line = new List<PointF>();
            using (Pen pen = new Pen(TraceCollection.UIElements["TR1"].Foreground))
            {
                for (int i = Math.Max(0, data.StartIndx); i <= stop; i++)
                {
                    float value = buffer[i];
                    if (value <= NoData || float.IsNaN(value) || float.IsInfinity(value))
                    {
                        DrawLine(g, pen, line);
                        continue;
                    }
                    float x = plot.Left + (_measurementPoints > 1 ? (float)plot.Width * i / (_measurementPoints - 1) : 0f);
                    float y = plot.Top + (plot.Height / 2f) + ((_referenceLevel - value) / _scalePerDivision * pixelsPerDivision);
                    line.Add(new PointF(x, Math.Max(plot.Top, Math.Min(plot.Bottom, y))));
                }
                DrawLine(g, pen, line);
            }
        }

        private static void DrawLine(Graphics g, Pen pen, List<PointF> line)
        {
            if (line.Count > 1)
            {
                g.DrawLines(pen, line.ToArray());
            }
            line.Clear();
        }
    }

    /// <summary>
    /// The display's traces, looked up by name.
    /// </summary>
    public class UIElementContainer
    {
        public UIElementContainer()
        {
            UIElements = new UIElementCollection();
        }

        public UIElementCollection UIElements { get; set; }
    }

    public class UIElementCollection
    {
        private readonly Dictionary<string, UIElement> _elements = new Dictionary<string, UIElement>();

        public void Add(UIElement element)
        {
            _elements[element.Name] = element;
        }

        public UIElement this[string name]
        {
            get { return _elements[name]; }
        }
    }

    public class UIElement
    {
        public string Name { get; set; }
        public Color Foreground { get; set; }
    }
}
