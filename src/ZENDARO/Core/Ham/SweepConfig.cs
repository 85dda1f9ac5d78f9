/*
 * Process-wide defaults (21 points to collect, 259 data points) kept in static fields. A value set
 * through either property is seen by every later read anywhere in the process.
 */
namespace ZENDARO.Core.Ham
{
    public static class SweepConfig
    {
        private static int _pointToCollect = 21;

        public static int PointToCollect
        {
            get { return _pointToCollect; }
            set { _pointToCollect = value; }
        }


        private static uint _numberOfDataPoint = 259;
        public static uint NumberOfDataPoint
        {
            get { return _numberOfDataPoint; }
            set { _numberOfDataPoint = value; }
        }

       
    }
}
