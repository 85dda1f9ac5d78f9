using ZENDARO.CommonGui.SharedComponents;

namespace ZENDARO.Gui.DisplayControl
{
    /// <summary>
    /// Exposes a readable and writable WindowLayoutEnum value for a display layout.
    /// </summary>
    internal interface ILayout
    {
        WindowLayoutEnum WindowLayout { get; set; }
    }
}
