using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	/// <summary>
	/// Collection of DateTimes - Strongly typed Collection for managing dates
	/// </summary>
	public class DateTimeCollection : CollectionBase, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Mirrors the list with midnight dates as keys, so Contains is a hash lookup and
		/// duplicates appear only once here.
		/// </summary>
		private Hashtable _dateTimes;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public DateTimeCollection()
		{
			_dateTimes = new Hashtable();
		}

		#endregion

		#region Public functions

		/// <summary>
		/// Add an element to the collection
		/// </summary>
		public int Add(DateTime value)
		{
			return base.List.Add(value);
		}

		/// <summary>
		/// Returns the index of an element 
		/// </summary>
		public int IndexOf(DateTime value)
		{
			return base.List.IndexOf(value);
		}  

		/// <summary>
		/// Insert an element at the collection 
		/// </summary>
		public void Insert(int index, DateTime value)
		{
			base.List.Insert(index, value);
		} 

		/// <summary>
		/// Removes a specific element from the collection
		/// </summary>
		public void Remove(DateTime value)
		{
			// Removes the midnight form, because inserted values are stored without their time of
			// day.
			DateTime d = value.Subtract(value.TimeOfDay);
			base.List.Remove(d);
		} 

		/// <summary>
		/// Returns if the collection contains a certain date
		/// </summary>
		public bool Contains(DateTime value)
		{
			// Queries the hash table rather than the list, and any time of day matches its date.
			value = value.Subtract(value.TimeOfDay);
			return _dateTimes.Contains(value);
		}

		#endregion

		#region Up-Down

		/// <summary>
		/// Fires every time an element is being added to the collections
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			DateTime d;
			DateTime tempDt = (DateTime)value;
			d = tempDt.Subtract(((DateTime)value).TimeOfDay);

			// Overwrites the stored value with its date part, so the list never holds a time of
			// day.
			base.List[index] = d;

			try
			{
				// A duplicate date throws ArgumentException; it is ignored, so the list may hold
				// the date twice while the table holds it once.
				_dateTimes.Add(d,d);
			}
			catch (ArgumentException)
			{
			}

			base.OnInsertComplete(index,d);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}  

		/// <summary>
		/// Fires every time an element is being removed from the collection
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// Drops the key only when no other copy of the date remains in the list, which keeps
			// Contains true while one copy is left.
			if (!List.Contains(value))
			{
				_dateTimes.Remove(value);
			}

			base.OnRemoveComplete(index,value);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		protected override void OnClear()
		{
			_dateTimes.Clear();
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		#endregion

		#region BCL implementors

		/// <summary>
		/// Public indexer property for accessing the dates
		/// </summary>
		public DateTime this[int index]  
		{
			get
			{
				if (index>=0 && index < List.Count)
				{
					return (DateTime)this.List[index]; 	
				}
				else
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			set 
			{
				// Replaces the date at index, so Count stays the same.
				if (index>=0 && index < List.Count)
				{
					this.RemoveAt(index);
					this.Insert(index, value); 	
				}
				else
				{
					throw new ArgumentOutOfRangeException();
				}
			}
		}	

		#endregion

		#region INotifyPropertyChanged Members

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

		#endregion
	}
}
