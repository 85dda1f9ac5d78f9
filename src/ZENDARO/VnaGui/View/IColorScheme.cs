/*
 * Declares a colour scheme as two colour tables, one keyed by ColorSchemEnum roles and one by
 * PlacementEnum. It also holds the scheme selector, a commit call and a change event.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Members take implicit codes 0 to 12 in declaration order, ActiveFrameColor 0 through
    /// CursorColor 12, so inserting or reordering a member renumbers every later one.
    /// GradiculecsColor and GradiculesColor are separate keys.
    /// </summary>
    public enum ColorSchemEnum
    {
        ActiveFrameColor,
        AnnotationColor,
        BackgroundColor,
        GradiculecsColor,
        GradiculesColor,
        MemoryTraceColor,
        LiveTraceColor,
        MarkerNumberColor,
        MarkerFrameColor,
        MarkerThickLineColor,
        MarkerThinLineColor,
        MarkerTextColor,
        CursorColor
    };

    public interface IColorScheme
    {
        GuiEnum.ColorScheme CurrenColorScheme { get; set; }

        IDictionary<ColorSchemEnum, Color> BasicColorSchemeEntries { get; set; }

        IDictionary<PlacementEnum, Color> DomainTextColors { get; set; }

        void CommitColorChange();

        event EventHandler ColorSchemeChanged;
    }
}
