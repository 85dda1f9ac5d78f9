/*
 * Contract for a container of UI elements: read its IUIElementCollection, add a UIElement,
 * invalidate one child, and resize.
 */
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IUIElementContainer
    {
        IUIElementCollection UIElements { get; }
        void Add(UIElement element);
        void InvalidateChild(IUIElement child);
        void Resize(Size size);
    }
}
