/*
 * Holds the real and imaginary value lists plus one lock object. The lock is exposed so callers
 * can share it around the lists, and RawData itself never locks.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaGui.View
{
	class RawData : IRawData
	{
	    private object syncObject = new object();

        public RawData()
		{
		}

        #region IRawData Members

        public List<float> ImagValues {get; set;}

        public List<float> RealValues { get; set; }

        public object SyncObject
        {
            get { return syncObject; }
        }
        #endregion
	}
}
