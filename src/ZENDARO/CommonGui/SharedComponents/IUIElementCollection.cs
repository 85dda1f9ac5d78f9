namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Abstract collection of UI elements. This is returned by the VisualSource
    /// in order to avoid a cyclical dependency between UI element collection and the VisualSource, 
    /// </summary>
    public interface IUIElementCollection
    {
        /// <summary>
        /// Lookup by name or by position.
        /// </summary>
        IUIElement this[string name] { get; }
        IUIElement this[int index] { get; }
    }
}
