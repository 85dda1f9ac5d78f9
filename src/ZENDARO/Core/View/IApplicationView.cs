/*
 * A cloneable view of one application type that can be preset, with PresetEvent.
 */
using System;

namespace ZENDARO.Core.View
{
    public interface IApplicationView : ICloneable
    {
        CoreGuiEnum.ApplicationEnum ApplicationType { get; }
        void Preset();

        event EventHandler PresetEvent;
    }
}
