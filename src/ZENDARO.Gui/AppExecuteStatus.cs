namespace ZENDARO.Gui
{
    /// <summary>
    /// Indicate status of Application when calling run();
    /// </summary>
    public enum AppExecuteStatus
    {
        /// <summary>
        /// Application is continuing
        /// </summary>
        Continue = 0,
        /// <summary>
        /// Application could complete
        /// </summary>
        Complete = 1,
        /// <summary>
        /// Application failed to execute
        /// </summary>
        Failure = 2,
    }
}
