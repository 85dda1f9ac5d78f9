/*
 * Holds an ordered list of DateTime values behind IList and raises PropertyChanged after each
 * mutating call, so an owner can react to any edit through one event. Lookups use full DateTime
 * equality, so a value carrying a time of day does not match the same date at midnight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
    public class DateTimeCollection:IList<DateTime>, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list for all list operations; duplicates are allowed and order is insertion
        /// order.
        /// </summary>
        private List<DateTime> _holidays;

        public DateTimeCollection()
        {
            this._holidays = new List<DateTime>();
        }

        public int IndexOf(DateTime item)
        {
            return _holidays.IndexOf(item);
        }

        public void Insert(int index, DateTime item)
        {
            _holidays.Insert(index, item);
            OnPropertyChanged(EventArgs.Empty);
        }

        public void RemoveAt(int index)
        {
            _holidays.RemoveAt(index);
            OnPropertyChanged(EventArgs.Empty);
        }

        public DateTime this[int index]
        {
            get
            {
                return _holidays[index];
            }
            set
            {
                _holidays[index] = value;
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        public void Add(DateTime item)
        {
            _holidays.Add(item);
            OnPropertyChanged(EventArgs.Empty);
        }

        public void Clear()
        {
            _holidays.Clear();
            OnPropertyChanged(EventArgs.Empty);
        }

        public bool Contains(DateTime item)
        {
            return _holidays.Contains(item);
        }

        public void CopyTo(DateTime[] array, int arrayIndex)
        {
            _holidays.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _holidays.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(DateTime item)
        {
            bool removed;

            removed = _holidays.Remove(item);
            // Notifies even when the value was not present and nothing was removed.
            OnPropertyChanged(EventArgs.Empty);
            return removed;
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            return _holidays.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _holidays.GetEnumerator();
        }

        /// <summary>
        /// Ignores e and sends a null property name, so listeners must assume any part of the list
        /// may have changed.
        /// </summary>
        protected virtual void OnPropertyChanged(EventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
