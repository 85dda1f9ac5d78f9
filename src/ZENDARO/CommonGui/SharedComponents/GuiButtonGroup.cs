namespace ZENDARO.CommonGui.SharedComponents
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    // Create a GuiButtonGroup class that inherit the basic class GuiButtonGroupBase.

    public class GuiButtonGroup : GuiButtonGroupBase
    {
        public GuiButtonGroup()
        {
        }
    }
}
