/*
 * Keeps a current theme and a palette built for it, and copies that palette into a month
 * calendar's paint settings on request. SetTheme rebuilds the palette only when the theme changes,
 * mapping Custom to the Default colours. ApplyPalette must be called afterwards for a calendar to
 * see the change. CreatePalette builds a new ColorPalette on each call, accepting only Default and
 * Custom, which give identical colours. Under Custom, ApplyPalette writes nothing and leaves the
 * calendar's existing colours.
 */
using System;
using EvreRex.MonthCalendar;
using System.Drawing;

namespace EvreRex.MonthCalendarInternals;

internal sealed class ThemeManager
{
    /// <summary>
    /// Stays at default(Theme) until SetTheme runs; the constructor builds a Default palette
    /// without assigning this field.
    /// </summary>
    private Theme theme;
    /// <summary>
    /// The palette last built by CreatePalette. Its palette part feeds the paint settings and its
    /// color part the control's ForeColor.
    /// </summary>
    private PaletteColor currentPalette;

    public ThemeManager()
    {
        currentPalette = CreatePalette(Theme.Default);
    }

    public Theme GetTheme()
    {
        return theme;
    }

    /// <summary>
    /// Equal values return early, so repeating the current theme neither rebuilds nor resets the
    /// palette. theme is assigned before CreatePalette runs. A rejected value therefore leaves
    /// theme changed while currentPalette keeps the old colours as the ArgumentException
    /// propagates.
    /// </summary>
    public void SetTheme(Theme value)
    {
        if (theme != value)
        {
            theme = value;
            if (theme == Theme.Custom)
            {
                // Custom has no palette of its own; the Default colours are kept so GetPalette
                // still returns usable values.
                currentPalette = CreatePalette(Theme.Default);
            }
            else
            {
                currentPalette = CreatePalette(theme);
            }
        }
    }

    public PaletteColor GetPalette()
    {
        return currentPalette;
    }

    /// <summary>
    /// Custom and Default share one case and produce the same colours; any other theme throws
    /// ArgumentException. Each call builds a new ColorPalette.
    /// </summary>
    public static PaletteColor CreatePalette(Theme value)
    {
        PaletteColor result;
        ColorPalette palette;
        switch (value)
        {
            case Theme.Custom:
            case Theme.Default:
                result = default(PaletteColor);
                palette = new ColorPalette();
                // The three-argument Color.FromArgb gives full opacity, so every colour here is
                // opaque. For example, (218, 239, 255) is alpha 255 with those red, green and blue
                // values.
                palette.Appointments.GradientBackground.Color1 = Color.FromArgb(218, 239, 255);
                palette.Appointments.GradientBackground.Color2 = Color.FromArgb(170, 207, 243);
                palette.CurrentMonthDay.GradientBackground.Color1 = Color.White;
                palette.CurrentMonthDay.GradientBackground.Color2 = Color.FromArgb(231, 231, 231);
                palette.CurrentMonthDay.ForeColor = Color.Black;
                palette.DaysBackground.GradientBackground.Color1 = Color.White;
                palette.DaysBackground.GradientBackground.Color2 = Color.FromArgb(222, 222, 222);
                palette.DaysBackground.ForeColor = Color.Black;
                palette.GridColor = Color.FromArgb(165, 165, 165);
                palette.HeaderBackground.GradientBackground.Color1 = Color.FromArgb(41, 41, 41);
                palette.HeaderBackground.GradientBackground.Color2 = Color.FromArgb(16, 16, 16);
                palette.HeaderBackground.ForeColor = Color.White;
                palette.HolidaysColors.GradientBackground.Color1 = Color.FromArgb(255, 231, 231);
                palette.HolidaysColors.GradientBackground.Color2 = Color.FromArgb(240, 212, 216);
                palette.HolidaysColors.ForeColor = Color.Black;
                palette.OtherMonthsDay.GradientBackground.Color1 = Color.FromArgb(239, 239, 239);
                palette.OtherMonthsDay.GradientBackground.Color2 = Color.FromArgb(214, 214, 214);
                palette.OtherMonthsDay.ForeColor = Color.FromArgb(99, 99, 99);
                palette.OtherMonthsHolidays.GradientBackground.Color1 = Color.FromArgb(240, 212, 216);
                palette.OtherMonthsHolidays.GradientBackground.Color2 = Color.FromArgb(217, 194, 197);
                palette.OtherMonthsHolidays.ForeColor = Color.FromArgb(99, 99, 99);
                palette.SelectedDateColors.GradientBackground.Color1 = Color.FromArgb(140, 210, 40);
                palette.SelectedDateColors.GradientBackground.Color2 = Color.FromArgb(90, 160, 10);
                palette.SelectedDateColors.ForeColor = Color.White;
                palette.SelectedDateColors.BorderColor = Color.FromArgb(100, 100, 100);
                // Both gradient stops are Color.Green, so today's cell gets one flat colour rather
                // than a visible gradient.
                palette.TodayColors.GradientBackground.Color1 = Color.Green;
                palette.TodayColors.GradientBackground.Color2 = Color.Green;
                palette.TodayColors.ForeColor = Color.Black;
                palette.TodayColors.BorderColor = Color.FromArgb(100, 100, 100);
                // The palette goes in the palette field and Color.Black in color, which
                // ApplyPalette later sets as the calendar's ForeColor.
                result.palette = palette;
                result.color = Color.Black;
                break;
            default:
                throw new ArgumentException();
        }
        return result;
    }

    /// <summary>
    /// Copies each colour field by field into calendar.PaintSettings. Color is a value type, so
    /// later changes to currentPalette do not reach the calendar until this runs again.
    /// </summary>
    public void ApplyPalette(EvreRex.MonthCalendar.MonthCalendar calendar)
    {
        // Under Custom the calendar is left untouched, including its ForeColor, so colours set
        // directly on PaintSettings survive.
        if (theme != Theme.Custom)
        {
            // Every entry CreatePalette sets is copied, the grid colour included. The final
            // ForeColor assignment goes through a cast to Control, so the Control property is the
            // one set.
            calendar.PaintSettings.Appointments.GradientBackground.Color1 = currentPalette.palette.Appointments.GradientBackground.Color1;
            calendar.PaintSettings.Appointments.GradientBackground.Color2 = currentPalette.palette.Appointments.GradientBackground.Color2;
            calendar.PaintSettings.CurrentMonthDay.GradientBackground.Color1 = currentPalette.palette.CurrentMonthDay.GradientBackground.Color1;
            calendar.PaintSettings.CurrentMonthDay.GradientBackground.Color2 = currentPalette.palette.CurrentMonthDay.GradientBackground.Color2;
            calendar.PaintSettings.CurrentMonthDay.ForeColor = currentPalette.palette.CurrentMonthDay.ForeColor;
            calendar.PaintSettings.DaysBackground.GradientBackground.Color1 = currentPalette.palette.DaysBackground.GradientBackground.Color1;
            calendar.PaintSettings.DaysBackground.GradientBackground.Color2 = currentPalette.palette.DaysBackground.GradientBackground.Color2;
            calendar.PaintSettings.DaysBackground.ForeColor = currentPalette.palette.DaysBackground.ForeColor;
            calendar.PaintSettings.HeaderBackground.GradientBackground.Color1 = currentPalette.palette.HeaderBackground.GradientBackground.Color1;
            calendar.PaintSettings.HeaderBackground.GradientBackground.Color2 = currentPalette.palette.HeaderBackground.GradientBackground.Color2;
            calendar.PaintSettings.HeaderBackground.ForeColor = currentPalette.palette.HeaderBackground.ForeColor;
            calendar.PaintSettings.HolidaysColors.GradientBackground.Color1 = currentPalette.palette.HolidaysColors.GradientBackground.Color1;
            calendar.PaintSettings.HolidaysColors.GradientBackground.Color2 = currentPalette.palette.HolidaysColors.GradientBackground.Color2;
            calendar.PaintSettings.HolidaysColors.ForeColor = currentPalette.palette.HolidaysColors.ForeColor;
            calendar.PaintSettings.OtherMonthsDay.GradientBackground.Color1 = currentPalette.palette.OtherMonthsDay.GradientBackground.Color1;
            calendar.PaintSettings.OtherMonthsDay.GradientBackground.Color2 = currentPalette.palette.OtherMonthsDay.GradientBackground.Color2;
            calendar.PaintSettings.OtherMonthsDay.ForeColor = currentPalette.palette.OtherMonthsDay.ForeColor;
            calendar.PaintSettings.OtherMonthsHolidays.GradientBackground.Color1 = currentPalette.palette.OtherMonthsHolidays.GradientBackground.Color1;
            calendar.PaintSettings.OtherMonthsHolidays.GradientBackground.Color2 = currentPalette.palette.OtherMonthsHolidays.GradientBackground.Color2;
            calendar.PaintSettings.OtherMonthsHolidays.ForeColor = currentPalette.palette.OtherMonthsHolidays.ForeColor;
            calendar.PaintSettings.SelectedDateColors.GradientBackground.Color1 = currentPalette.palette.SelectedDateColors.GradientBackground.Color1;
            calendar.PaintSettings.SelectedDateColors.GradientBackground.Color2 = currentPalette.palette.SelectedDateColors.GradientBackground.Color2;
            calendar.PaintSettings.SelectedDateColors.ForeColor = currentPalette.palette.SelectedDateColors.ForeColor;
            calendar.PaintSettings.SelectedDateColors.BorderColor = currentPalette.palette.SelectedDateColors.BorderColor;
            calendar.PaintSettings.TodayColors.GradientBackground.Color1 = currentPalette.palette.TodayColors.GradientBackground.Color1;
            calendar.PaintSettings.TodayColors.GradientBackground.Color2 = currentPalette.palette.TodayColors.GradientBackground.Color2;
            calendar.PaintSettings.TodayColors.ForeColor = currentPalette.palette.TodayColors.ForeColor;
            calendar.PaintSettings.TodayColors.BorderColor = currentPalette.palette.TodayColors.BorderColor;
            calendar.PaintSettings.GridColor = currentPalette.palette.GridColor;
            ((System.Windows.Forms.Control)calendar).ForeColor = currentPalette.color;
        }
    }
}
