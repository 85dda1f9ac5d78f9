/*
 * Declares the amplitude scales with one active entry, exposed both as a ScaleTypeEnum and as the
 * IAmplitude object, plus an event for when the active entry changes. GroupDelayAperture is held
 * as text.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IAmplitudeCollection
    {
        ScaleTypeEnum ActiveAmplitudeType { get; set; }
        IAmplitude ActiveAmplitude { get; set; }
        IEnumerable<IAmplitude> Amplitudes { get; }
        string GroupDelayAperture { get; set; }
        void NotifyAmplitudeTypeChanged(ScaleTypeEnum amplitudeType);
        event EventHandler ActiveAmplitudeChangedEvent;
    }
}
