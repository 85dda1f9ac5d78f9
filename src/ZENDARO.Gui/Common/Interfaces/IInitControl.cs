namespace ZENDARO.Gui.Common.Interfaces
{
    /// <summary>
    /// Controls that need additional initialisation before being shown to the user
    /// should implement this interface and do so when the OnActivation method is called.
    /// </summary>
    public interface IInitControl
    {
        /// <summary>
        /// IFileExplorer declares these same two methods without extending this interface.
        /// </summary>
        void OnActivation();

        void OnDeactivation();
    }
}
