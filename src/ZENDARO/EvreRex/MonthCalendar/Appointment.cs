using System;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
    /// <summary>
    /// A span of time shown as a bar in the day cells it covers. Each change is reported through
    /// PropertyChanged with the property's name.
    /// </summary>
    public class Appointment : INotifyPropertyChanged
    {
        private DateTime _startTime;
        private DateTime _endTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
