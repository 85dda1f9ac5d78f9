/*
 * A WinForms Panel subclass whose ComponentName, HostContainer and TopLevelContainer share their
 * names and types with IGuiComponent's members. It adds AddItem and SetActiveControl, both taking
 * a Panel, an int indexer that yields object, and a Dispose(bool) override.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System.Windows.Forms;

    using ZENDARO.CommonGui.SharedComponents;

    public class ControlContainer : Panel
    {
        public string ComponentName { set { } }
        public ControlContainer HostContainer { set { } }
        public void AddItem(Panel control) { }
        public void SetActiveControl(Panel node) { }
        protected override void Dispose(bool disposing) { }
        public object this[int index] { get { return null; } }
        public ControlContainer TopLevelContainer { get; }
    }
}
