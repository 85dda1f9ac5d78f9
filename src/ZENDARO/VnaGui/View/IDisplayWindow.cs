/*
 * Shared window layout: domain text labels, read-only top and bottom text margins, a settable text
 * rectangle and an active flag.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayWindow
    {
        IEnumerable<IDomainTextLabel> DomainTexts { get; set; }
        float TopTextMargin { get; }
        float BottomTextMargin { get; }
        Rectangle TextRectangle { get; set; }
        bool IsActive { get; set; }
    }
}
