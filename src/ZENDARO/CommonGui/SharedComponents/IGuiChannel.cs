using ZENDARO.Core.LogManagement;
using ZENDARO.Common.Events;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    ///     A channel is made up of a collection of traces, one or more buttons
    /// </summary>
    public interface IGuiChannel
    {
        ControlContainer ButtonArrayGroups { get; set; }
        ChannelEnum ChannelId { get; }
        string ChannelName { get; set; }
        GuiChannelThemeEnum ChannelTheme { get; set; }
        IGuiTraceDisplay TraceDisplay { get; set; }
        void Render();
    }
}
