using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Utils
{
    using Diagnostics = System.Diagnostics;

    internal class Tester
    {
		/// <summary>
		/// Shared by all methods, so only one timing can run at a time.
		/// </summary>
		static int startTimerValue = 0;
        /// <summary>
        /// Starts timing a call to a generic method.
        /// </summary>
        [Conditional("DEBUG")]
        public static void StartTimer()
        {
            // Conditional("DEBUG") removes calls from callers built without DEBUG. StopTimer() and
            // RestartTimer() are then measured from 0 or from the last restart.
            startTimerValue = System.Environment.TickCount;
        }
        
        /// <summary>
        /// Shows the elapsed time in milliseconds after the given message.
        /// </summary>
		[Conditional("DEBUG")]
		public static void StopTimer(string message)
        {
            // TickCount wraps after about 24.9 days. The int subtraction still yields the right
            // elapsed time for spans shorter than that.
            int time = System.Environment.TickCount - startTimerValue;
            MessageBox.Show(message +  time + " mseconds");            
        }

		/// <summary>
        /// Returns elapsed time in milliseconds.
        /// </summary>
		public static int StopTimer()
        {
			return System.Environment.TickCount - startTimerValue;
        }
		
		/// <summary>
        /// Returns previous elapsed time in milliseconds and restarts the timer.
        /// </summary>
		public static int RestartTimer()
        {
			int time = System.Environment.TickCount - startTimerValue;
			startTimerValue = System.Environment.TickCount;
			return time;            
        }

    }
}
