/*
 * A concrete GuiButtonGroupBase that declares nothing beyond its public parameterless constructor.
 */
using System.Windows.Forms;
using ZENDARO.Common.PackedMarketplace;
using ZENDARO.CommonGui.SharedComponents;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class GuiButtonGroup : GuiButtonGroupBase
    {
        public GuiButtonGroup() { }
    }
}
