/*
 * Declares the callback signature used to report date-related events.
 */
namespace EvreRex.MonthCalendar
{
    public delegate void DateEventHandler(object sender, DateEventArgs e);
}
