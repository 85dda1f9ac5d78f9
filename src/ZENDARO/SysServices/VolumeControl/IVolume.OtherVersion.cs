/*
 * Offers a mute state as a GUI-layer on/off enum, with an unsigned volume read and write.
 */
using ZENDARO.VnaGui.View;

namespace ZENDARO.SysServices.VolumeControl
{
    public interface IVolume
    {
        GuiEnum.OnOffStatus MuteState { get; set; }

        uint GetVolume();

        void SetVolume(uint volume);
    }
}
