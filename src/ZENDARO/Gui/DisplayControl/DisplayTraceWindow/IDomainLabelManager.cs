using System.Collections.Generic;
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaGui.View;
using IScaling = ZENDARO.CommonGui.SharedComponents.IScaling;

namespace ZENDARO.Gui.DisplayControl.DisplayTraceWindow
{
    /// <summary>
    /// Holds a replaceable list of domain text labels and draws them onto a Graphics using a
    /// caller-supplied IScaling.
    /// </summary>
    internal interface IDomainLabelManager
    {
        List<IDomainTextLabel> TextLabels { get; set; }

        void Render(Graphics graphics, IScaling scaling);
    }
}
