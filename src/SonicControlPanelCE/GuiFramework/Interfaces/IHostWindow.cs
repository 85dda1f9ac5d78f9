/*
 * Gives a drawing element the host control, its graphics surface and size, and the trace context
 * and data.
 */
using System.Drawing;
using System.Windows.Forms;
using Sonic.PublicInterfaces.Channels.Application;

namespace GuiFramework.Interfaces
{
    public interface IHostWindow
    {
        Control Control { get; }

        Graphics Graphics { get; }

        int Width { get; }

        int Height { get; } 

        ITraceContext TraceContext { get; set; }

        FinalData FinalData { get; set;}
    }
}
