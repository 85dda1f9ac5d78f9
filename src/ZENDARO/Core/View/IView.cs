namespace ZENDARO.Core.View
{
    /// <summary>
    /// A view the view controller holds: the system view, an application's view, or a clone of
    /// either. Copies are made through ICloneable.
    /// </summary>
    public interface IView
    {
    }
}
