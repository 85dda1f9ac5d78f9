/*
 * Elements reachable by name or by index, with a plain and a generic add.
 */
namespace GuiFramework.Interfaces
{
    public interface IUIElementCollection
    {
        void Add(IUIElement element);
        IUIElement this[string name] { get; }
        IUIElement this[int index] { get; }
        T Add<T>(T entry);
        
    }
}
