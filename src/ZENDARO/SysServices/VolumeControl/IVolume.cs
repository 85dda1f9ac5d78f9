namespace ZENDARO.SysServices.VolumeControl
{
    using ZENDARO.Core.View;

    /// <summary>
    /// This interface opens up the access to the volume control.
    /// </summary>
    public interface IVolume
    {
        /// <summary>
        /// Gets the current volume level
        /// </summary>
        /// <returns>Current volume level</returns>
        uint GetVolume();

        /// <summary>
        /// Sets the current volume level
        /// </summary>
        /// <param name="volume">Volume level to be set</param>
        void SetVolume(uint volume);

        /// <summary>
        /// Gets and sets the Mute state
        /// </summary>
        CoreGuiEnum.OnOffStatus MuteState { get; set; }
    }
}
