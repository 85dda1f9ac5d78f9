/*
 * Views of every application, with the active view settable as an object or by CoreGuiEnum type,
 * and a LastApplicationType kept alongside.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.View
{
    public interface IApplicationViewCollection
    {
        CoreGuiEnum.ApplicationEnum ActiveApplicationType { get; set; }
        CoreGuiEnum.ApplicationEnum LastApplicationType { get; set; }

        IApplicationView ActiveApplication { get; set; }
        IEnumerable<IApplicationView> Applications { get; }

        event EventHandler ActiveApplicationChangedEvent;
    }
}
