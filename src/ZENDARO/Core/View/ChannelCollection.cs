/*
 * Holds the channel list, the display settings shared by the channels, and which channel is
 * active. It raises PropertyChanged and ActiveChannelChangedEvent when these change. A ChannelEnum
 * value is used as a position in the list, and NotifyActiveChannelChanged turns that number into
 * the ActiveChannel reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Core.View
{
    internal class ChannelCollection : IChannelCollection, System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        private List<IChannel> _channels;  
        
        #endregion

        #region Constructors

        public ChannelCollection()
        {
            _channels = new List<IChannel>();
        }

        public ChannelCollection(IEnumerable<IChannel> itemAsEnum)
        {
            Channels = itemAsEnum;
        }
        #endregion

        #region Properties
        [NotifyPropertyChanged]
        public IEnumerable<IChannel> Channels
        {
            get { return _channels; }
            // ToList copies the sequence into a new list, so later changes to the caller's
            // sequence do not show here; a null sequence throws.
            private set { _channels = value.ToList(); }
        }

        [NotifyPropertyChanged]
        public IChannel ActiveChannel
        {
            get; private set;
        }      
      
        [NotifyPropertyChanged]
        [LogUserSetProperty]
        public ChannelEnum ActiveChannelNumber
        {
            get; set;
        }

        [NotifyPropertyChanged]
        public int NumOfDisplayChannels
        {
            get; set;
        }

        [NotifyPropertyChanged]
        public CoreGuiEnum.DisplayLayout ChannelLayout
        {
            get; set;
        }
       #endregion

        #region EventHandler
        public void NotifyActiveChannelChanged(ChannelEnum channelNum)
        {
            // The enum is used as a list index, and an out-of-range value gives null instead of
            // throwing; with four channels, value 4 gives null.
            IChannel activeChannel = (channelNum >= 0 && (int)channelNum < _channels.Count) ? _channels[(int)channelNum] : null;

            // An invalid number, or the channel that is already active, fires nothing, so repeated
            // calls with one number raise the event once.
            if (activeChannel == null || activeChannel == ActiveChannel)
                return;
          
            ActiveChannel = _channels[(int)channelNum];
            ActiveChannelChangedEvent.Fire(this, channelNum);
        }

        public event EventHandler ActiveChannelChangedEvent;
        #endregion

        #region Interface ImplementationDep

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged.Fire(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Forwards to the public event, so handlers added either way share one invocation list.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        #endregion
    }
}
