namespace ZENDARO.VnaApp.CMath
{
    using System;
    using System.Linq;

    /// <summary>
    /// Inclusive index range. NumElements is set once in the constructor.
    /// </summary>
    public class Range
    {
        /// <summary>
        /// This field is never read. The Interval property has its own backing and starts at 0.
        /// </summary>
        int interval = 1;
        /// <summary>
        /// Define the range from start to stop (the range is INCLUSIVE ). 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        public Range(int start, int stop)
        {
            Start = start;
            Stop = stop;
            // Inclusive count: a range from 2 to 5 gives 4 elements. If stop is less than start
            // the count comes out zero or negative.
            NumElements = stop - start + 1;
        }

        /// <summary>
        /// Index of the first element
        /// </summary>
        public int Start
        {
            get;
            set;
        }
        /// <summary>
        /// Index of the last element
        /// </summary>
        public int Stop
        {
            // Changing Start or Stop after construction does not update NumElements.
            get;
            set;
        }
        /// <summary>
        /// The number of elements in the range
        /// </summary>
        public int NumElements
        {
            get;
            set;
        }
        /// <summary>
        /// The increment or sampling frequency to elements in the range
        /// </summary>
        public int Interval
        {
            get;
            set;
        }
    }
}
