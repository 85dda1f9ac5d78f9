/*
 * A trace view that holds the data to draw and can render it, with or without paint arguments,
 * plus an image and a progress indicator.
 */
using System.Windows.Forms;
using System.Drawing;
using Sonic.PublicInterfaces.Channels.Application;


namespace GuiFramework.Interfaces
{
    public interface IGuiTraceDisplay
    {
        FinalData FinalData {get;set;}
        int Width { get; }
        int Height { get; }
        IUIElementContainer TraceCollection { get; set; }

        void SetImage(Image image);

        void Render(PaintEventArgs e);
        void Render();

        void ShowProgress();
        void HideProgress();
    }
}
