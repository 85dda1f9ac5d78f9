using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaGui.View;
using IScaling = ZENDARO.CommonGui.SharedComponents.IScaling;

namespace ZENDARO.Gui.DisplayControl.DisplayTraceWindow
{
    /// <summary>
    /// The text labels of a trace window, drawn around the graticule frame of the trace.
    /// </summary>
    internal class DomainLabelManager : IDomainLabelManager
    {
        public DomainLabelManager(List<IDomainTextLabel> textLabels)
        {
            TextLabels = textLabels;
        }

        public List<IDomainTextLabel> TextLabels { get; set; }

        /// <summary>
        /// Each shown label is measured, then drawn at its place around the frame; a centre label
        /// may take the width the side labels of its row leave free.
        /// </summary>
        public void Render(Graphics graphics, IScaling scaling)
        {
            if (TextLabels == null || scaling == null)
                return;

            var shown = TextLabels.Where(l => l.Show).ToList();
            foreach (var label in shown)
            {
                label.Scaling = scaling;
                var size = graphics.MeasureString(label.Text, label.Font);
                label.TextWidth = size.Width;
                label.TextHeight = size.Height;
            }

            var frameWidth = scaling.GradiculeFrame.Width;
            foreach (var label in shown)
            {
                var top = IsTop(label);
                var sideWidth = shown.Where(l => l != label && IsTop(l) == top && IsSide(l)).Sum(l => l.TextWidth);
                label.OnRender(graphics, frameWidth - sideWidth);
            }
        }

        private static bool IsTop(IDomainTextLabel label)
        {
            return label.Placement == PlacementEnum.TopLeft || label.Placement == PlacementEnum.TopCenter
                || label.Placement == PlacementEnum.TopRight || label.Placement == PlacementEnum.TopRight2;
        }

        private static bool IsSide(IDomainTextLabel label)
        {
            return label.Placement != PlacementEnum.TopCenter && label.Placement != PlacementEnum.BottomCenter;
        }
    }
}
