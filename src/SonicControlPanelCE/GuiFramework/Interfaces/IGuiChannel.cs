/*
 * Channel ids and themes, and the contract for a channel. A channel pairs a container of button
 * groups with a trace display, and can redraw itself.
 */
namespace GuiFramework.Interfaces
{
    /// <summary>
    /// Ch1 to Ch16 name trace channels; System names the main menu container.
    /// </summary>
    public enum ChannelEnum { Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9, Ch10, Ch11, Ch12, Ch13, Ch14, Ch15, Ch16, System }
    public enum GuiChannelThemeEnum { BUTTON_RIGHT_THEME, BUTTON_LEFT_THEME}


 

    public interface IGuiChannel
    {
        ChannelEnum ChannelId               { get; }
        string      ChannelName             { get; set; }
        ControlContainer   ButtonArrayGroups    { get; set; }
        IGuiTraceDisplay    TraceDisplay { get; set; }
        GuiChannelThemeEnum ChannelTheme    { get; set; }        
        void Render();
    }
}
