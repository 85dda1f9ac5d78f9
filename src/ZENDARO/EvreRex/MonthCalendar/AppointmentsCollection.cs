using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	/// <summary>
	/// Collection of appointments - Strongly typed Collection for managing tasks
	/// </summary>
	public class AppointmentsCollection : CollectionBase, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Maps a midnight DateTime key to the List of appointments that touch that day, so a day
		/// lookup does not scan every appointment.
		/// </summary>
		private Hashtable _appointments;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public AppointmentsCollection()
		{
			_appointments = new Hashtable();
		}

		#endregion

		#region Public functions

		/// <summary>
		/// Add an element to the collection
		/// </summary>
		public int Add(Appointment value)
		{
			return base.List.Add(value);
		}

		/// <summary>
		/// Returns the index of an element 
		/// </summary>
		public int IndexOf(Appointment value)
		{
			return base.List.IndexOf(value);
		}  

		/// <summary>
		/// Insert an element at the collection 
		/// </summary>
		public void Insert(int index, Appointment value)
		{
			base.List.Insert(index, value);
		} 

		/// <summary>
		/// Removes a specific element from the collection
		/// </summary>
		public void Remove(Appointment value)
		{
			base.List.Remove(value);
		} 

		/// <summary>
		/// Returns if the collection contains a certain appointment
		/// </summary>
		public bool Contains(Appointment value)
		{
			return base.List.Contains(value);
		}

		/// <summary>
		/// Returns all appointments for a specified day
		/// </summary>
		/// <param name="date">the specified day</param>
		/// <returns>list of appointments or null if none found</returns>
		public List<Appointment> GetAppointments (DateTime date)
		{
			// Strips the time of day so any moment of a day finds the same midnight key that
			// OnInsertComplete stored.
			date = date.Subtract(date.TimeOfDay);

			if (_appointments.Contains(date))
			{
				// Returns the shared per-day list itself, so a caller that edits it changes the
				// day index without going through the collection.
				return ((List<Appointment>)_appointments[date]);
			}
			else
			{
				return null;
			}
		}

		#endregion
		 			
		#region BCL implementors

		/// <summary>
		/// Public indexer property for accessing the elements
		/// </summary>
		public Appointment this[int index]  
		{
			get
			{
				if (index>=0 && index < List.Count)
				{
					return (Appointment)this.List[index]; 	
				}
				else
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			// The setter removes the element at index and inserts the new one there, so the day
			// index and the change handlers follow the replacement.
			set 
			{
				if (index>=0 && index < List.Count)
				{
					this.List.RemoveAt(index);
					this.Insert(index, value); 	
				}
				else
				{
					throw new ArgumentOutOfRangeException();
				}
			}
		}	

		#endregion

		#region Up-Down

		/// <summary>
		/// Fires every time an element is being added to the collections
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			Appointment a = (Appointment)value;
			// Relays each appointment's own changes as "AppointmentChanged" notices;
			// OnRemoveComplete and OnClear unhook the handler again.
			a.PropertyChanged += new PropertyChangedEventHandler(Appointment_PropertyChanged);

			// Walks day by day from midnight of StartTime while the day is before EndTime, so 10
			// Mar 22:00 to 12 Mar 01:00 is filed under 10, 11 and 12 Mar.
			DateTime day = a.StartTime;
			day = day.Subtract(day.TimeOfDay);
			// An appointment whose EndTime is at or before midnight of its start day is filed
			// under no day at all.
			while (day < a.EndTime)
			{
				List<Appointment> aps;

				if (!_appointments.ContainsKey(day))
				{
					aps = new List<Appointment>();
					_appointments.Add(day,aps);
				}
				else
				{
					aps = (List<Appointment>)_appointments[day];
				}

				// Keeps an appointment at most once per day even if it is inserted twice.
				if (!aps.Contains(a))
				{
					aps.Add(a);
				}

				day = day.AddDays(1);
			}

			base.OnInsertComplete(index,value);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}  

		protected override void OnClear()
		{
			// Unhooks every appointment before the list empties, because OnRemoveComplete does not
			// run on Clear.
			foreach (Appointment a in base.List)
			{
				a.PropertyChanged -= new PropertyChangedEventHandler(Appointment_PropertyChanged);
			} 
			_appointments.Clear();
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		/// <summary>
		/// Fires every time an element is being removed from the collection
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			Appointment a = (Appointment)value;
			a.PropertyChanged -= new PropertyChangedEventHandler(Appointment_PropertyChanged);

			DateTime day = a.StartTime;
			day = day.Subtract(day.TimeOfDay);
			// Uses the same day walk as insertion, so StartTime and EndTime must not change while
			// the appointment is in the collection or some days keep a stale entry.
			while (day < a.EndTime)
			{
				if (_appointments.ContainsKey(day))
				{
					List<Appointment> aps = (List<Appointment>)_appointments[day];
					// Emptied day lists stay in the table, so GetAppointments can return an empty
					// list rather than null for such a day.
					aps.Remove(a);
				}

				day = day.AddDays(1);
			}

			base.OnRemoveComplete(index,value);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when the collection or one of its appointments changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Fires the PropertyChanged event if there is any object listening for it
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Handles appointment property changed event
		/// </summary>
		void Appointment_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs("AppointmentChanged"));
		}

		#endregion
	}
}
