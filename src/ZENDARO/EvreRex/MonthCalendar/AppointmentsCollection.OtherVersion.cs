/*
 * Keeps an ordered list of appointments behind the IList interface and raises PropertyChanged
 * after every mutating call, so an owner can subscribe once and refresh after any insert, removal,
 * replacement or clear. GetAppointments picks out the appointments that overlap a given calendar
 * day.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvreRex.MonthCalendar
{
    public class AppointmentsCollection:IList<Appointment>,INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list that all list operations delegate to; duplicates are accepted and order is
        /// insertion order.
        /// </summary>
        private List<Appointment> _appointments;

        public AppointmentsCollection()
        {
            this._appointments = new List<Appointment>();
        }

        public int IndexOf(Appointment item)
        {
            return _appointments.IndexOf(item);
        }

        public void Insert(int index, Appointment item)
        {
            _appointments.Insert(index, item);
            OnPropertyChanged(EventArgs.Empty);
        }

        public void RemoveAt(int index)
        {
            _appointments.RemoveAt(index);
            OnPropertyChanged(EventArgs.Empty);
        }

        public Appointment this[int index]
        {
            get
            {
                return _appointments[index];
            }
            set
            {
                _appointments[index] = value;
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        public void Add(Appointment item)
        {
            _appointments.Add(item);
            OnPropertyChanged(EventArgs.Empty);
        }

        public void Clear()
        {
            _appointments.Clear();
            OnPropertyChanged(EventArgs.Empty);
        }

        public bool Contains(Appointment item)
        {
            return _appointments.Contains(item);
        }

        public void CopyTo(Appointment[] array, int arrayIndex)
        {
            _appointments.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _appointments.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Appointment item)
        {
            bool removed;

            removed = _appointments.Remove(item);
            // The notification is raised whether or not the item was found, so listeners also
            // refresh after a removal that changed nothing.
            OnPropertyChanged(EventArgs.Empty);
            return removed;
        }

        /// <summary>
        /// Returns the appointments whose interval overlaps the half-open day from midnight to the
        /// next midnight; the time of day in date is ignored. An appointment from 23:00 on the 1st
        /// to 01:00 on the 2nd is returned for both days, while one ending exactly at midnight of
        /// the 2nd is not returned for the 2nd, because EndTime must be strictly later than
        /// dayStart. A new list in collection order is built on each call.
        /// </summary>
        public List<Appointment> GetAppointments(DateTime date)
        {
            List<Appointment> dayAppointments = new List<Appointment>();
            DateTime dayStart = date.Date;
            DateTime dayEnd = dayStart.AddDays(1);

            foreach (Appointment appointment in _appointments)
            {
                if (appointment.StartTime < dayEnd && appointment.EndTime > dayStart)
                    dayAppointments.Add(appointment);
            }
            return dayAppointments;
        }

        public IEnumerator<Appointment> GetEnumerator()
        {
            return _appointments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _appointments.GetEnumerator();
        }

        /// <summary>
        /// The argument e is ignored; subscribers always get a null property name, so they cannot
        /// tell which operation ran and must treat the whole collection as changed.
        /// </summary>
        protected virtual void OnPropertyChanged(EventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
