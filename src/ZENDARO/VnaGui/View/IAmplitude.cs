/*
 * Declares one amplitude scale: its type, a validator and two scale objects. AutoScale, FullScale
 * and PresetScale are each declared beside an event with the same stem.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IAmplitude
    {
        ZENDARO.VnaApp.Scalings.IScaleValidator ScaleValidator { get; }
        ScaleTypeEnum AmplitudeType { get; }
        ISiteMasterScale SiteMasterScale { get; }
        IVnaScale VnaScale { get; }

        void AutoScale();
        void FullScale();
        void PresetScale();

        event EventHandler AutoScaleEvent;
        event EventHandler FullScaleEvent;
        event EventHandler PresetScaleEvent;
    }
}
