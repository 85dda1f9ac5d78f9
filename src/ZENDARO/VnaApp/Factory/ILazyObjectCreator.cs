using ZENDARO.VnaApp.Generic;

namespace ZENDARO.VnaApp.Factory
{
    /// <summary>
    /// Creates objects of type S for keys of type T on first request and keeps them.
    /// </summary>
    public interface ILazyObjectCreator<T, S>
    {
        /// <summary>
        /// The object for CurrentType.
        /// </summary>
        S CurrentObject { get; }

        T CurrentType { get; set; }

        IObjectCollection<T, S> ObjectCollection { get; }

        /// <summary>
        /// Late Binding creator. only create on request...
        /// </summary>
        S GetObject(T val);

        /// <summary>
        /// Checks to see whether the object has been created.
        /// </summary>
        bool PeekObject(T val);
    }
}
