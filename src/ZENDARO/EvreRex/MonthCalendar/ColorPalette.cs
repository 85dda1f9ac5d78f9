using System;
using System.Drawing;
using System.ComponentModel;
using ColorThemeManager = EvreRex.MonthCalendarInternals.ThemeManager;

namespace EvreRex.MonthCalendar
{
	/// <summary>
	/// Groups every colour setting of the calendar and raises one "Pallete" notice when any nested
	/// setting changes.
	/// </summary>
	public class ColorPalette : INotifyPropertyChanged
	{
		#region Fields

		private Color gridColor;

		private ColorSettingsHeader headerBackground;
		private ColorSettingsDay daysBackground;
		private ColorSettingsDay currentMonthDay;
		private ColorSettingsDay otherMonthsDay;
		private ColorSettingsDay otherMonthsHolidays;
		private ColorSettingsDay holidaysColors;

		private ColorSettingsSelectedDay todayColors;
		private ColorSettingsSelectedDay selectedDateColors;

		private ColorSettings appointments;

		//Parent object
		internal ColorThemeManager Owner;

		#endregion

		#region Constructors

		public ColorPalette()
		{
			headerBackground = new ColorSettingsHeader();
			daysBackground = new ColorSettingsDay();
			currentMonthDay = new ColorSettingsDay();
			otherMonthsDay = new ColorSettingsDay();
			otherMonthsHolidays = new ColorSettingsDay();
			holidaysColors = new ColorSettingsDay();
			todayColors = new ColorSettingsSelectedDay();
			selectedDateColors= new ColorSettingsSelectedDay();
			appointments = new ColorSettings();

			// Every nested setting is wired to the same relay so that one listener on the palette
			// sees all colour changes.
			appointments.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			headerBackground.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			daysBackground.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			otherMonthsDay.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			otherMonthsHolidays.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			currentMonthDay.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			holidaysColors.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			todayColors.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
			selectedDateColors.PropertyChanged += new PropertyChangedEventHandler(theColor_PropertyChanged);
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the holidays colors settings
		/// </summary>
		public ColorSettingsDay HolidaysColors
		{
			get 
			{
				return holidaysColors;
			}
			// Replacing the object keeps the handler on the old instance, so later edits to the
			// new one raise no palette notice.
			set
			{
				if (holidaysColors != value)
				{
					holidaysColors = value;
				}
			}
		}
		/// <summary>
		/// Serialized only when it differs from the owner's current palette, which keeps designer
		/// output to the overridden values.
		/// </summary>
		protected virtual bool ShouldSerializeHolidaysColors()
		{
			// Equals compares colour values, not references, so an equal copy also counts as
			// unchanged.
			return !this.HolidaysColors.Equals(Owner.GetPalette().palette.HolidaysColors);
		}

		/// <summary>
		/// Gets or sets the appointments day style colors.
		/// </summary>
		public ColorSettings Appointments
		{
			get { return appointments; }
		}
		protected virtual bool ShouldSerializeAppointments()
		{
			return !this.Appointments.Equals(Owner.GetPalette().palette.Appointments);
		}

		/// <summary>
		/// Gets or sets the days of the current month style colors.
		/// </summary>
		public ColorSettingsDay CurrentMonthDay
		{
			get { return currentMonthDay; }
		}
		protected virtual bool ShouldSerializeCurrentMonthDay()
		{
			return !this.CurrentMonthDay.Equals(Owner.GetPalette().palette.CurrentMonthDay);
		}

		/// <summary>
		/// Gets or sets the other months days style colors. 
		/// </summary>
		public ColorSettingsDay OtherMonthsDay
		{
			get { return otherMonthsDay; }
		}
		protected virtual bool ShouldSerializeOtherMonthsDay()
		{
			return !this.OtherMonthsDay.Equals(Owner.GetPalette().palette.OtherMonthsDay);
		}

		/// <summary>
		/// Gets or sets the color of the holidays for the other monthns .
		/// </summary>
		public ColorSettingsDay OtherMonthsHolidays
		{
			get { return otherMonthsHolidays; }
		}
		protected virtual bool ShouldSerializeOtherMonthsHolidays()
		{
			return !this.OtherMonthsHolidays.Equals(Owner.GetPalette().palette.OtherMonthsHolidays);
		}

		/// <summary>
		/// Gets or sets the background color of the header of the calendar
		/// </summary>
		public ColorSettingsHeader HeaderBackground
		{
			get { return headerBackground; }
		}
		protected virtual bool ShouldSerializeHeaderBackground()
		{
			  return !this.HeaderBackground.Equals(Owner.GetPalette().palette.HeaderBackground);
		}

		/// <summary>
		/// Gets or sets the background color of the days of the calendar
		/// </summary>
		public ColorSettingsDay DaysBackground
		{
			get { return daysBackground; }
		}
		protected virtual bool ShouldSerializeDaysBackground()
		{
			  return !this.DaysBackground.Equals(Owner.GetPalette().palette.DaysBackground);
		}

		/// <summary>
		/// Gets or sets the grid color of the calendar
		/// </summary>
		public Color GridColor
		{
			get { return gridColor; }
			set 
			{ 
				gridColor = value;
				// Raised as "Pallete" like the nested settings, so listeners need to watch a
				// single property name.
				OnPropertyChanged(new PropertyChangedEventArgs("Pallete"));
			}
		}
		protected virtual bool ShouldSerializeGridColor()
		{
			return !this.GridColor.Equals(Owner.GetPalette().palette.GridColor);
		}

		/// <summary>
		/// Gets or sets the color settings for the selected date.
		/// </summary>
		public ColorSettingsSelectedDay SelectedDateColors
		{
			get { return selectedDateColors; }
		}
		protected virtual bool ShouldSerializeSelectedDateColors()
		{
			return !this.SelectedDateColors.Equals(Owner.GetPalette().palette.SelectedDateColors);
		}

		/// <summary>
		/// Gets or sets the day style colors for the current date.
		/// </summary>
		public ColorSettingsSelectedDay TodayColors
		{
			get { return todayColors; }
		}
		protected virtual bool ShouldSerializeTodayColors()
		{
			return !this.TodayColors.Equals(Owner.GetPalette().palette.TodayColors);
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Turns any nested property name into "Pallete", so listeners cannot tell which setting
		/// changed.
		/// </summary>
		void theColor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs("Pallete"));
		}

		#endregion

		public override string ToString()
		{
			return "ColorPalette";
		}

	}
}
