/*
 * Describes an inclusive integer span from Start to Stop, with a count and a step held in
 * independently settable properties.
 */
namespace ZENDARO.VnaApp.CMath
{
    public class Range
    {
        private int start;
        private int stop;
        private int numElements;
        private int interval;


        public Range(int start, int stop)
        {
            Start = start;
            Stop = stop;
            // Counts both ends, so Range(2, 5) gives 4; later setters never recompute it.
            NumElements = stop - start + 1;
            interval = 1;
        }

        public int Start
        {
            get { return start; }
            set { start = value; }
        }

        public int Stop
        {
            get { return stop; }
            set { stop = value; }
        }

        public int NumElements
        {
            get { return numElements; }
            set { numElements = value; }
        }

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }
    }
}
