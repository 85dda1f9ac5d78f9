/*
 * A domain text label is an IAnnotation with placement, visibility, text, scaling, bold and font
 * size settings, and measured width and height. Content changes and size changes are committed by
 * separate calls. Separate events cover text updates and showing or hiding.
 */
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IDomainTextLabel : IAnnotation
    {
        PlacementEnum Placement { get; set; }
        bool Show { get; set; }
        string Text { get; set; }
        IScaling Scaling { get; set; }
        bool IsBold { get; set; }
        float FontSize { get; set; }
        float TextWidth { get; set; }
        float TextHeight { get; set; }

        void CommitUpdates();

        void CommitSizeChange();

        event EventHandler TextUpdatedEvent;
        event EventHandler TextOnOffEvent;
    }
}
