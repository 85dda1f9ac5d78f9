/*
 * A text label drawn with System.Drawing. Write-only properties take its text, font, size,
 * boldness, colours, brush, StringFormat, placement, annotation side, visibility, measured width
 * and height, and an IScaling. It can be drawn in two ways: OnRender at a horizontal offset, or
 * Render into a bounds Rectangle. It declares the events TextUpdatedEvent and TextOnOffEvent, and
 * CommitUpdates and CommitSizeChange take no arguments and return nothing.
 */
using System;
using System.Drawing;
using ZENDARO.Common;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class DomainTextLabel
    {
        public DomainTextLabel(){}
        public Brush Brush { set { } }
        public Font Font { set { } }
        public float FontSize { set { } }
        public Color Foreground { set { } }
        public bool IsAnnotationAtLeft { set { } }
        public PlacementEnum Placement { set { } }
        public ZENDARO.VnaGui.View.IScaling Scaling { set { } }
        public bool Show { set { } }
        public StringFormat StringFormat { set { } }
        public string Text { set { } }
        public float TextWidth { set { } }
        public float TextHeight { set { } }
        public bool IsBold { set { } }
        public event EventHandler TextUpdatedEvent;
        public event EventHandler TextOnOffEvent;
        public void OnRender(Graphics g, float horizontalOffset) { }
        public void Render(Graphics g, Rectangle bounds) { }
        public void CommitUpdates() { }
        public void CommitSizeChange() { }
    }
}
