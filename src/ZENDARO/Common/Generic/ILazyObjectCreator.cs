namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// This interface is used by a generic lazy object creator to create the object 
    /// used by a designer.  'T' corresponds to the type of the key, and
    /// 'S' corresponds to the type of object the creator creates.
    /// </summary>
    public interface ILazyObjectCreator<T, S>
    {
        /// <summary>
        /// Returns the object for CurrentType, which is created lazily on first use.
        /// </summary>
        S CurrentObject { get; }
        T CurrentType { get; set; }
        IObjectCollection<T, S> ObjectCollection { get; }
        S GetObject(T val);
        /// <summary>
        /// Reports whether an object exists for the key, without creating one.
        /// </summary>
        bool PeekObject(T val);
    }
}
