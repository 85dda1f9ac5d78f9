/*
 * Wraps a list of channels passed in at construction and exposes it as an enumerable, keeping the
 * caller's list by reference.
 */
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    public class HamChannelCollection: IHamChannelCollection
    {

        #region Constructor

        /// <summary>
        /// Constructor of HamChannelCollection
        /// </summary>
        /// <param name="hamChannels"></param>
        public HamChannelCollection(List<IHamChannel> hamChannels)
        {
            this.hamChannels = hamChannels;
        }

        #endregion Constructor

        private List<IHamChannel> hamChannels;

        public  IEnumerable<IHamChannel> HamChannels
        {
            // Returns the stored list itself, not a copy, so later changes the caller makes to
            // that list show through here.
            get { return hamChannels; }
        }

    }
}
