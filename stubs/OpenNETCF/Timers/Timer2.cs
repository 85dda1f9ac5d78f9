// Stand-in for OpenNETCF.Timers.Timer2, ElapsedEventArgs and ElapsedEventHandler (Smart Device
// Framework): a timer that behaves as System.Timers.Timer, which it wraps; Elapsed is raised on a
// pool thread.
using System;

namespace OpenNETCF.Timers
{
    public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);

    public class ElapsedEventArgs : EventArgs
    {
    }

    public class Timer2
    {
        private readonly System.Timers.Timer _timer;

        public Timer2()
        {
            _timer = new System.Timers.Timer();
            _timer.Elapsed += (sender, e) =>
            {
                var handler = Elapsed;
                if (handler != null) handler(this, new ElapsedEventArgs());
            };
        }

        public Timer2(int interval)
            : this()
        {
            Interval = interval;
        }

        public event ElapsedEventHandler Elapsed;

        public int Interval
        {
            get { return (int)_timer.Interval; }
            set { _timer.Interval = value; }
        }

        public bool AutoReset
        {
            get { return _timer.AutoReset; }
            set { _timer.AutoReset = value; }
        }

        public bool Enabled
        {
            get { return _timer.Enabled; }
            set { _timer.Enabled = value; }
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }
    }
}
