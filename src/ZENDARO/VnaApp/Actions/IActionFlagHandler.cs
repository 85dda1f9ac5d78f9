namespace ZENDARO.VnaApp.Actions
{
    /// <summary>
    /// The object of a channel that routes the action flags of the application's parts and traces;
    /// the factory registers it under the channel name and attaches it to the application.
    /// </summary>
    public interface IActionFlagHandler
    {
    }
}
