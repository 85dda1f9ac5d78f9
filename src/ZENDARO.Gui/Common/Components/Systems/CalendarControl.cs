/*
 * Keeps a date-time picker and a month calendar showing the same date, and hands the picker's
 * value to Time.UpdateLocalTime on request. Construction builds the controls and seeds both from
 * Time.LocalTime(). Each change handler copies its new value into the other control. The two
 * handlers share _isProcessed so that copy does not bounce back through the opposite handler.
 * HandleUpdate logs the picker value before applying it, and logs any exception instead of
 * rethrowing it.
 */
using System;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.VnaGui;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Builder;
using ZENDARO.SysServices;

namespace ZENDARO.Gui.Common.Components.Systems
{
	public partial class CalendarControl : UserControl
	{
		#region Initialization
		//--------
		// Constructor
		//--------
		public CalendarControl()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it writes to the picker and calendar
			// created there.
			InitializeDateAndTime();
		}
		#endregion

		public string Message
		{
			set
			{
				_message = value;
				this.tLabel1.Text = _message;
			}
		}

		void DateTimePicker1ValueChanged(object sender, EventArgs e)
		{
			if (!_isProcessed)
			{
				// While set, the calendar handler ignores any SelectedDateChanged raised by the
				// assignments below.
				_isProcessed = true;

				DateTime pickerValue = dateTimePicker1.Value;
				DateTime calendarDate = monthCalendar1.SelectedDate;

				if (pickerValue.CompareTo(calendarDate) != 0)
				{
					monthCalendar1.CurrentMonth = pickerValue;
					monthCalendar1.SelectedDate = pickerValue;
				}
				_isProcessed = false;
			}
		}

		void MonthCalendar1SelectedDateChanged(object sender, EventArgs e)
		{
			if (!_isProcessed)
			{
				_isProcessed = true;

				DateTime calendarDate = monthCalendar1.SelectedDate;
				DateTime pickerValue = dateTimePicker1.Value;

				// CompareTo includes the time of day, so a calendar value at midnight differs from
				// an afternoon picker value even on the same day.
				if (calendarDate.CompareTo(pickerValue) != 0)
				{
					// Only the date comes from the calendar; the picker's hours, minutes, seconds
					// and Kind are kept, so day 5 with picker time 10:15:30 becomes day 5 at
					// 10:15:30.
					dateTimePicker1.Value = new DateTime(calendarDate.Year, calendarDate.Month, calendarDate.Day,
													pickerValue.Hour, pickerValue.Minute, pickerValue.Second, pickerValue.Kind);
				}

				_isProcessed = false;
			}
		}

		public void HandleUpdate(object sender)
		{
			try
			{
				var dateTime = dateTimePicker1.Value;

				// The "s" format writes a sortable ISO-style timestamp to the debug log.
				MessageCenter.Instance.LogDebugMessage(this, "About to set the date time from calendar control (" + dateTime.ToString("s") + ")", MessageTypeEnum.Debug);

				Time.UpdateLocalTime(dateTime);

			}
			catch (Exception ex)
			{
				MessageCenter.Instance.LogDebugMessage(this, ex);
			}
		}

		public void InitializeDateAndTime()
		{
			_currDate = Time.LocalTime();

			try
			{
				// If this assignment throws, the catch falls back to a fixed date and writes it to
				// the system time as UTC.
				dateTimePicker1.Value = _currDate;
			}
			catch (Exception ex )
			{
				MessageCenter.Instance.LogDebugMessage(this, ex);
				_currDate = new DateTime(2011, 6, 29);

				var date = _currDate.ToUniversalTime();
				SystemServicesView.SystemTime.SetDataTime(date);
			}
			finally
			{
				// Runs on both paths, so both controls end up showing _currDate whichever branch
				// was taken.
				monthCalendar1.SelectedDate = _currDate;
				monthCalendar1.CurrentMonth = _currDate;
				dateTimePicker1.Value = _currDate;
			}
		}
		#region Properties

		private ISystemServices SystemServicesView
		{
			get
			{
				// Resolved through the factory on every access; no reference is cached.
				return SystemFactory.GetInstance().SystemServices;
			} 
		}

		#endregion



		#region Paint Event

		private void NorthPaint(object sender, PaintEventArgs e)
		{
		}

		#endregion

		#region Private Members

		private DateTime _currDate;
		private bool _isProcessed;
		private string _message;

		#endregion
	}
}
