/*
 * Holds a month calendar's selected date, day colour settings, appointment list and background
 * image behind paired get and set methods. Nothing is computed or checked. Getters hand back the
 * stored object itself, so every caller shares the same list and bitmap instances. Setters store
 * whatever is passed, null included, and the inequality check only skips assigning an equal value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvreRex.MonthCalendar;

namespace EvreRex.MonthCalendarInternals;

internal sealed class CalendarState : Object
{
    private DateTime selectedDate;
    private ColorSettingsDay dayColors;
    private List<Appointment> appointments;
    private Bitmap backgroundImage;

    /// <summary>
    /// The reference fields start null, and the selected date stays at default(DateTime),
    /// DateTime.MinValue, until SetSelectedDate runs.
    /// </summary>
    public CalendarState()
    {
        dayColors = null;
        backgroundImage = null;
        appointments = null;
    }

    public void SetSelectedDate(DateTime value)
    {
        if (selectedDate != value)
        {
            selectedDate = value;
        }
    }

    public DateTime GetSelectedDate()
    {
        return selectedDate;
    }

    public Bitmap GetBackgroundImage()
    {
        return backgroundImage;
    }

    public void SetBackgroundImage(Bitmap value)
    {
        if (backgroundImage != value)
        {
            backgroundImage = value;
        }
    }

    public void SetDayColors(ColorSettingsDay value)
    {
        if (dayColors != value)
        {
            dayColors = value;
        }
    }

    public ColorSettingsDay GetDayColors()
    {
        return dayColors;
    }

    public List<Appointment> GetAppointments()
    {
        return appointments;
    }

    public void SetAppointments(List<Appointment> value)
    {
        if (appointments != value)
        {
            appointments = value;
        }
    }
}
