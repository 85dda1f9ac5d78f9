using System.Collections.Generic;
using ZENDARO.VnaGui.View;
using EnumerableExtensions = ZENDARO.CommonGui.SharedComponents.EnumerableExtensions;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Not a logical element for the view, but all VisualSources must inherit from this
    /// in order to support the visual collection
    /// </summary>
    public abstract class UIElementContainer : UIElement
    {
        public UIElementContainer(object[] owner) { }
        public IUIElementCollection UIElements { get; }
        public virtual void Add(UIElement element) { }
        public abstract void InvalidateChild(IUIElement child);
    }

    /// <summary>
    /// Note we do NOT inherit from the VisualSource
    /// </summary>
    public sealed class VisualCollection: List<IUIElement>
    {
        public void Add(IUIElement visual) { }
        /// <summary>
        /// The name indexer returns IUIElement, not a position, so duplicate names cannot be told
        /// apart.
        /// </summary>
        public IUIElement this[string name] { get { return null; } }
    }
}
