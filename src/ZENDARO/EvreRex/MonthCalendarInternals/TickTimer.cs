/*
 * Measures elapsed milliseconds from Environment.TickCount since Start, returning the difference
 * or showing it in a message box. GetElapsedAndRestart also resets the start.
 */
using System;
using System.Windows.Forms;

namespace EvreRex.MonthCalendarInternals;

internal sealed class TickTimer
{
	private int startTick;

	public TickTimer()
	{
	}

	public void Start()
	{
		startTick = Environment.TickCount;
	}

	public void ShowElapsed(string msg)
	{
		int elapsed = Environment.TickCount - startTick;
		MessageBox.Show(msg + elapsed.ToString() + StringTable.vx(933696146));
	}

	public int GetElapsed()
	{
		return Environment.TickCount - startTick;
	}

	public int GetElapsedAndRestart()
	{
		int result = Environment.TickCount - startTick;
		Start();
		return result;
	}
}
