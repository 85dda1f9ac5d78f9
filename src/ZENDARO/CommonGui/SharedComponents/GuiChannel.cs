/*
 * The GUI side of one channel. Write-only properties take its button container, ChannelEnum id,
 * name, theme and IGuiTraceDisplay, and Render takes no arguments. These members share their names
 * and types with IGuiChannel's.
 */
using ZENDARO.Core.LogManagement;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Exceptions;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class GuiChannel
    {
        public GuiChannel() { }
        public ControlContainer ButtonArrayGroups { set { } }
        public ChannelEnum ChannelId { set { } }
        public string ChannelName { set { } }
        public GuiChannelThemeEnum ChannelTheme { set { } }
        public IGuiTraceDisplay TraceDisplay { set { } }
        public void Render() { }
    }
}
