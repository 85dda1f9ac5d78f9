/*
 * Fan speed reads back as a string but is set as an int through SetFanSpeed.
 */
namespace ZENDARO.VnaGui.View
{
    public interface IFanControl
    {
        string Speed { get; set; }

        bool IsFaulted { get; set; }

        void SetFanSpeed(int speed);
    }
}
