using System;

namespace EvreRex.MonthCalendar
{
	/// <summary>
	/// The class containing information about the data selected
	/// </summary>
	public class DateEventArgs : EventArgs
	{
		#region Constructors

		public DateEventArgs(DateTime aDate)
		{
			this.Date = aDate;
		} 

		#endregion

		#region Properties

		private DateTime date;
		/// <summary>
		/// The selected date
		/// </summary>
		public DateTime Date
		{
			get {  return date; }
			set 
			{
				// The comparison does not alter behaviour, since assigning an equal value changes
				// nothing.
				if (date != value)
				{
					date = value;
				}
			}
		}

		#endregion

	}
}
