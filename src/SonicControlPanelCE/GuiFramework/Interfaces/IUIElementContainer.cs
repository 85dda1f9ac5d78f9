namespace GuiFramework.Interfaces
{
    // This interface is conveniently used by classes
    // that might need a UIElementCollection
    // Therefore, it saves the time to implement this member :-).
    // e.g. TraceDisplay.

    public interface IUIElementContainer : IUIElement
    {
        /// <summary>
        /// A generic add constrained to IUIElement, so a typed element can be added and returned
        /// again for chaining.
        /// </summary>
        T AddElement<T>(T entry)where T :IUIElement;
        IUIElementCollection UIElements { get; set; }
        
    }
}
