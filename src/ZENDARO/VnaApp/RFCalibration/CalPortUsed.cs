/*
 * Keeps one boolean flag per port in a list, indexed by the port enum's integer value. The list is
 * sized once at construction, and its length never changes afterwards. The indexer reads and
 * writes single flags, SetAllValues overwrites all of them, and enumeration yields them in port
 * order.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class CalPortUsed: ICalPortUsed
    {
        public bool this[PortNumberEnum key]
        {
            get { return _coll[(int) key]; }
            set { _coll[(int) key] = value; }
        }
        private readonly List<bool> _coll;

        public CalPortUsed(PortNumberEnum maxPort)
        {
            _coll = new List<bool>();
            // The loop is inclusive, so a maxPort whose value is 2 gives three flags for values 0,
            // 1 and 2; an index above maxPort throws from the list.
            for (PortNumberEnum i = 0; i <= maxPort; i++)
            {
                _coll.Add(false);
            }
        }

        #region IEnumerable<bool> Members

        public IEnumerator<bool> GetEnumerator()
        {
            return _coll.GetEnumerator();
        }

        #endregion

        #region Collection Members

        public int Count
        {
            get
            {
                return _coll.Count;
            }
        }

        internal void SetAllValues(bool val)
        {
            for(int i = 0; i < Count; i++)
            {
                _coll[i] = val;
            }
        }

        #endregion
    }
}
