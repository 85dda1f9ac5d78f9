/*
 * Contract for a trace display. It has a read-only width and height and an IUIElementContainer of
 * traces. It can look up an ITrace by TraceEnum, render with or without PaintEventArgs, set an
 * Image, and show or hide progress.
 */
using System.Windows.Forms;
using System.Drawing;
using ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IGuiTraceDisplay
    {
        int Height { get; }
        IUIElementContainer TraceCollection { get; set; }
        int Width { get; }
        ITrace GetTrace(TraceEnum traceEnum);
        void HideProgress();
        void Render(PaintEventArgs e);
        void Render();
        void SetImage(Image src);
        void ShowProgress();
    }
}
