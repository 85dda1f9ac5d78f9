// Stand-in for OpenNETCF.Threading.Thread2 (Smart Device Framework): wraps
// System.Threading.Thread, and converts to it where the code keeps a Thread2 as a Thread.
using System.Threading;

namespace OpenNETCF.Threading
{
    public class Thread2
    {
        private readonly Thread _thread;

        public Thread2(ThreadStart start)
        {
            _thread = new Thread(start);
        }

        public bool IsBackground
        {
            get { return _thread.IsBackground; }
            set { _thread.IsBackground = value; }
        }

        public string Name
        {
            get { return _thread.Name; }
            set { _thread.Name = value; }
        }

        public int ManagedThreadId
        {
            get { return _thread.ManagedThreadId; }
        }

        public void Start()
        {
            _thread.Start();
        }

        public bool Join(int millisecondsTimeout)
        {
            return _thread.Join(millisecondsTimeout);
        }

        public void Abort()
        {
            _thread.Abort();
        }

        public static implicit operator Thread(Thread2 thread)
        {
            return thread._thread;
        }
    }
}
