/*
 * Concrete button group with no behaviour beyond GuiButtonGroupBase.
 */
using System.Windows.Forms;
namespace GuiFramework.Interfaces
{
    public class GuiButtonGroup : GuiButtonGroupBase
    {
        public GuiButtonGroup()
        {
        }
    }
}
