/*
 * Contract for a named GUI component that refers to a settable host ControlContainer and a
 * read-only top-level ControlContainer.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IGuiComponent
    {
        string ComponentName { get; set; }
        ControlContainer HostContainer { get; set; }
        ControlContainer TopLevelContainer { get; }
    }
}
