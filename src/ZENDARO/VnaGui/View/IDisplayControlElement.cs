namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// GUI control elements interface.  THese controls are updated on a timer.
    /// </summary>
    public interface IDisplayControlElement
    {
        /// <summary>
        /// Operations to perform rendering.
        /// </summary>
        void Render();

        /// <summary>
        /// Operations to perform updating.
        /// </summary>
        /// <param name="context">Updating information.</param>
        void Update(object context);
    }
}
