/*
 * Names a component and links it to its host and top-level containers.
 */
namespace GuiFramework.Interfaces
{
    public interface IGuiComponent
    {
        ControlContainer HostContainer { get; set; }
        ControlContainer TopLevelContainer { get; }
        string ComponentName { get; set; }
    }
}
