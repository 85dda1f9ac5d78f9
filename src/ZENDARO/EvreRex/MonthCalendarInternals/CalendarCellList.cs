using System.Collections.Generic;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// The 42 day cells of one month grid, row by row, with the year and month the grid shows.
/// </summary>
internal sealed class CalendarCellList : List<CalendarState>
{
	private int year;
	private int month;

	public int GetYear()
	{
		return year;
	}

	public void SetYear(int value)
	{
		year = value;
	}

	public int GetMonth()
	{
		return month;
	}

	public void SetMonth(int value)
	{
		month = value;
	}
}
