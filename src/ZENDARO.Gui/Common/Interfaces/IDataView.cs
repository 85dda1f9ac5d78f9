namespace ZENDARO.Gui.Common.Interfaces
{
    /// <summary>
    /// Interface for IDataView
    /// </summary>
    public interface IDataView
    {
        /// <summary>
        /// Call BindView and UnBindView as a pair.
        /// </summary>
        void BindView();
        
        void UnBindView();
    }
}
