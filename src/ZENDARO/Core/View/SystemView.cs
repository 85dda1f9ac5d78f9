using System;

using static ZENDARO.Core.MTEnum;


namespace ZENDARO.Core.View
{   
    /// <summary>
    /// Holds the channel collection and system control; Clone delegates to SystemViewClone, which
    /// builds an independent copy.
    /// </summary>
    public class SystemView : ISystemView, IView, ICloneable
    {      
        #region ISystemView

        public IChannelCollection ChannelCollection
        {
            get; 
            set;
        }

        public IView SystemControl 
        {
            get;
            set;
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            return SystemViewClone.Clone(this);
        }

        #endregion
    }
}
