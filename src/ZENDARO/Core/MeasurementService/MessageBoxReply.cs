namespace ZENDARO.Core.MeasurementService
{
    /// <summary>
    /// The replies a message box offers; a reply's name is the caption of its button.
    /// </summary>
    public enum MessageBoxReply
    {
        Dismiss
    }
}
