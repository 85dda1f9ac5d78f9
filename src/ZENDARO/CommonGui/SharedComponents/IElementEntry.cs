using System;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Used to provide abstractions over entries whose values can be easily specified anyway.
    /// </summary>
    public interface IElementEntry<T>
    {
        T Element { get; set; }



        /// <summary>
        /// Delegate producing a T, offered alongside the stored Element.
        /// </summary>
        Func<T> Factory { get; set; }
    }
}
