using System.Drawing;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaGui.View;
using Xunit;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The shared graph components (018) as the display builds a trace: the factory's composite
    /// trace, sized by its window and updated with a trace context, turns the final data into the
    /// screen points it draws; a trace window (037 TraceDisplayWindow) zoomed on shows the trace
    /// it holds; a menu list (037 CtMenu) whose first row has no text yet draws and keeps its other
    /// rows.
    /// </summary>
    public class SharedGraphComponentsTests
    {
        private static CompositeTrace Trace(float[] values, bool downSampling)
        {
            var trace = (CompositeTrace)Factory.GetDefaultTrace(TraceEnum.Tr1);
            ((IDisplayTrace)trace).IsDownSamplingOn = downSampling;
            trace.ViewFinalData = new MokViewFinalData(values) { PointsToProcess = values.Length };
            trace.Resize(new Size(640, 400));
            trace.Update(new TraceContext { Scaling = trace.Scaling });
            return trace;
        }

        private static Point[] Points(CompositeTrace trace) => ((IRectiLinearTrace)trace.Gradicule).TracePoints;

        [Fact]
        public void DataRangeSpansTheGraticuleFrameAndIsDrawnThere()
        {
            // The default trace shows a loss: 0 dB at the top of the frame, 60 dB at the bottom; a
            // ramp over the range runs corner to corner.
            const int n = 201;
            var trace = Trace(Enumerable.Range(0, n).Select(i => 60f * i / (n - 1)).ToArray(), false);
            var frame = trace.Scaling.GradiculeFrame;
            var points = Points(trace);

            Assert.Equal(n, points.Length);
            for (int i = 0; i < n; i++)
            {
                Assert.InRange(points[i].X, frame.Left + frame.Width * i / (n - 1) - 1, frame.Left + frame.Width * i / (n - 1) + 1);
                Assert.InRange(points[i].Y, frame.Top + frame.Height * i / (n - 1) - 1, frame.Top + frame.Height * i / (n - 1) + 1);
            }

            using (var bitmap = new Bitmap(640, 400))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Black);
                trace.Render(graphics);
                var middle = points[n / 2];
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(middle.X, middle.Y).ToArgb());
            }
        }

        [Fact]
        public void ManyPointsAreDecimatedToThePixelWidthKeepingAPeak()
        {
            // 10001 points on a frame some 600 pixels wide: each pixel column keeps the minimum and
            // the maximum of its points, so a one-point peak still reaches the top of the frame.
            const int n = 10001, peak = 7000;
            var values = Enumerable.Repeat(60f, n).ToArray();
            values[peak] = 0f;
            var trace = Trace(values, true);
            var frame = trace.Scaling.GradiculeFrame;
            var points = Points(trace);

            Assert.InRange(points.Length, frame.Width, 3 * frame.Width);
            Assert.All(points, p => Assert.InRange(p.X, frame.Left, frame.Right));
            var top = Assert.Single(points, p => p.Y == frame.Top);
            Assert.InRange(top.X, frame.Left + frame.Width * peak / n - 2, frame.Left + frame.Width * peak / n + 2);
        }

        [Fact]
        public void TheMouseMovingOverATraceGivenItsDataBeforeItsMarkersPassesWithoutAnError()
        {
            // The trace's final data is set, its marker collection not yet.
            var trace = Trace(new[] { 10f, 20f, 30f }, false);
            Assert.Null(Record.Exception(() => trace.OnMouseMove(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 320, 200, 0))));
        }

        [Fact]
        public void ClearingTheUpperLimitKeepsTheLinkBetweenTheLowerLimitsSegments()
        {
            // Two lower segments meeting at X = 5 are joined by one link.
            var trace = Trace(new[] { 10f, 20f, 30f }, false);
            trace.AddLimitLine(0, 5, 10, 10, LimitTestType.Lower);
            trace.AddLimitLine(5, 10, 20, 20, LimitTestType.Lower);
            trace.ClearLimitSegments(LimitTestType.Upper);
            Assert.Single(trace.LowerLinkSegments);
        }

        [Fact]
        public void AWindowZoomedOnShowsItsTraceThoughTheTraceWasNotActiveWhenAdded()
        {
            // As the trace manager deals the traces of the dual layout (037 DisplayControlFactory):
            // the second window takes the second trace, which is not the active one.
            var trace = (CompositeTrace)Factory.GetDefaultTrace(TraceEnum.Tr2);
            trace.IsActive = false;
            trace.Visible = false;
            using (var window = new ZENDARO.CommonGui.DisplayControl.TraceDisplayWindow())
            {
                window.Add(trace);
                // The window's trace list, as the trace manager's UpdateDisplayTraces makes it.
                window.DisplayTraces = new System.Collections.Generic.List<ZENDARO.CommonGui.SharedComponents.ITrace> { trace };
                window.ShowSingleTraceForZoomWindow();
                Assert.Same(trace, Assert.Single(window.DisplayTraces));
                Assert.True(trace.Visible);
            }
        }

        [Fact]
        public void AMenuWhoseFirstRowHasNoTextYetDrawsAndKeepsItsOtherRows()
        {
            // As the marker table fills its rows with readouts, the first not yet set.
            using (var menu = new CtMenu { Size = new Size(300, 100) })
            using (var bitmap = new Bitmap(300, 100))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                menu.Items.Add(null);
                menu.Items.Add("M2;1 GHz");
                typeof(System.Windows.Forms.Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(menu, new object[] { new System.Windows.Forms.PaintEventArgs(graphics, menu.ClientRectangle) });
                Assert.Equal("M2;1 GHz", menu.Items[1]);
            }
        }
    }
}
