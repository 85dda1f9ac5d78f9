using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Validations;
using ZENDARO.Common.Validations;
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using System.Collections;

namespace ZENDARO.Core.Channels
{
    /// <summary>
    /// Holds the channel list together with the active channel number, the screen layout and the
    /// number of displayed channels. Each change is validated and then reported through its own
    /// event.
    /// </summary>
    internal class ChannelCollection : IChannelCollection
    {
        private ChannelEnum activeChannelNumber;
        private ChannelSubChannelLayoutEnum channelLayout;
        private List<IChannel> channelList;
        private Int32 numberOfDisplayChannels;

        public ChannelCollection(List<IChannel> channelList)
        {
            this.channelList = channelList;
        }

        #region IChannelCollection Members

        /// <summary>
        /// Returns the IChannel object that is current active based in the ActiveChannelNumber.
        /// </summary>
        public IChannel ActiveChannel
        {
            // The enum value is used directly as the list index, so the active channel number must
            // stay below Count.
            get { return ChannelList[(Int32)activeChannelNumber]; }
        }

        public event EventHandler ActiveChannelChangeEvent;
        public event EventHandler ChannelLayoutEvent;
        public event EventHandler NumberOfChanDisplayEvent;

        /// <summary>
        /// Keys are unboxed with a plain cast, so a key that is not a boxed Int32 throws
        /// InvalidCastException.
        /// </summary>
        IChannel IChannelCollection.this[object key]
        {
            get { return ChannelList[(Int32)key]; }
            set { ChannelList[(Int32)key] = value; }
        }

        private IChannel this[object key]
        {
            get { return ChannelList[(Int32)key]; }
            set { ChannelList[(Int32)key] = value; }
        }

        internal IValidator<ChannelEnum> ActiveChannelNumberValidator { get; set; }
        internal ILayoutValidator ChannelLayoutValidator { get; set; }

        /// <summary>
        /// Accesses the current active channel number and sets the current active channel number to a new value.
        /// </summary>
        public ChannelEnum ActiveChannelNumber
        {
            get { return activeChannelNumber; }
            set
            {
                if (value != activeChannelNumber)
                {
                    SetActiveChannelNumber(value);
                }
            }
        }

        /// <summary>
        /// The validator may correct the requested number and return the corrected value in
        /// validChannelNumber. A failed validation forces the change event to fire even when
        /// validChannelNumber equals the current value, so listeners are notified of the rejected
        /// request.
        /// </summary>
        internal void SetActiveChannelNumber(ChannelEnum chanNum)
        {
            // Starts from the current value so that validChannelNumber has a value before the out call.
            var validChannelNumber = activeChannelNumber;
            var isValueDifferent = false;
            var validationResult = ActiveChannelNumberValidator.Validate(chanNum, out validChannelNumber);

            if (validationResult != ValidationResult.Success)
            {
                var message = validationResult.ToMessage();
                // Results that map to MessageEnum.None are not logged, but they still force the
                // event below.
                if (message != MessageEnum.None)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.ChannelNumber, message);
                }

                isValueDifferent = true;
            }

            if (validChannelNumber != activeChannelNumber || isValueDifferent)
            {
                activeChannelNumber = validChannelNumber;
                EventHandlerExtension.Fire<ChannelEnum>(ActiveChannelChangeEvent, this, activeChannelNumber);
            }
        }

        /// <summary>
        /// Accesses the layout of the display channel on the screen, and sets a new layout formation.
        /// </summary>
        public ChannelSubChannelLayoutEnum ChannelLayout
        {
            get { return channelLayout; }
            set
            {
                if (value != channelLayout)
                {
                    // The validator can change numberOfDisplayChannels through the ref argument.
                    // The layout field itself is only assigned from newLayout afterwards.
                    var newLayout = channelLayout;
                    //avoid case that user re-enter same layout
                    var validationResult = ChannelLayoutValidator.ValidateLayout(value, ref numberOfDisplayChannels, out newLayout);

                    if (validationResult != ValidationResult.Success)
                    {
                        var message = validationResult.ToMessage();
                        if (message != MessageEnum.None)
                        {
                            MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.ChannelLayout, message);
                        }

                        // When the validator adjusted the display count, listeners are told about
                        // the new count before the layout event fires.
                        if (message == MessageEnum.Adjusted_AlertShown)
                        {
                            EventHandlerExtension.Fire<Int32>(this.NumberOfChanDisplayEvent, this, numberOfDisplayChannels);
                        }
                    }

                    // The layout event fires on every accepted change, including adjusted ones.
                    channelLayout = newLayout;
                    EventHandlerExtension.Fire<ChannelSubChannelLayoutEnum>(this.ChannelLayoutEvent, this, channelLayout);
                }
            }
        }

        /// <summary>
        /// Returns a list of the channel objects.
        /// </summary>
        public List<IChannel> ChannelList
        {
            get
            {
                return channelList;
            }
            set
            {
                channelList = value;
            }
        }

        /// <summary>
        /// Returns the total number of channel objects in the collection.
        /// </summary>
        public Int32 Count
        {
            get { return ChannelList.Count; }
        }

        /// <summary>
        /// Returns the number of channel objects to be displayed on the screen.
        /// </summary>
        public Int32 NumOfDisplayChannels 
        {
            get { return numberOfDisplayChannels; }
            set 
            {
                if (value != numberOfDisplayChannels)
                {
                    var validDisplayCount = numberOfDisplayChannels;
                    //avoid case that user re-enter same number
                    var validationResult = ChannelLayoutValidator.ValidateNumOfDisplay(value, ref channelLayout, out validDisplayCount);

                    if (validationResult != ValidationResult.Success)
                    {
                        var message = validationResult.ToMessage();
                        if (message != MessageEnum.None)
                        {
                            MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.NumberOfChannel, message);
                        }

                        if (message == MessageEnum.Adjusted_AlertShown)
                        {
                            EventHandlerExtension.Fire<ChannelSubChannelLayoutEnum>(this.ChannelLayoutEvent, this, channelLayout);
                        }
                    }

                    numberOfDisplayChannels = validDisplayCount;

                    // now update all the Channel IsDisplay property
                    this.SetIsDisplay(numberOfDisplayChannels);

                    // The active channel limit follows the display count, and the current active
                    // number is then re-validated against it. The order matters: if the limit is
                    // not set first, an active channel beyond the new count would not be
                    // corrected.
                    this.ActiveChannelNumberValidator.ValidationSpec.Max = EnumExtension.ToEnum<ChannelEnum>(numberOfDisplayChannels, "Ch");
                    this.SetActiveChannelNumber(this.activeChannelNumber);
                    EventHandlerExtension.Fire<Int32>(this.NumberOfChanDisplayEvent, this, numberOfDisplayChannels);
                }
            }
        }

        IEnumerator<IChannel> IChannelCollection.GetEnumerator()
        {
            return ChannelList.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The first numOfDisplays channels are shown and the rest are hidden. For example, 2
        /// displays out of 4 channels shows Ch1 and Ch2.
        /// </summary>
        private void SetIsDisplay(Int32 numOfDisplays)
        {
            for (Int32 i = 0; i < numOfDisplays; i++)
            {
                (ChannelList[i] as Channel).IsDisplay = true;
            }

            for (Int32 i = numOfDisplays; i < this.channelList.Count; i++)
            {
                (ChannelList[i] as Channel).IsDisplay = false;
            }
        }
        #region IEnumerable Members

        public System.Collections.Generic.IEnumerator<IChannel> GetEnumerator()
        {
            return ChannelList.GetEnumerator();

        }
        #endregion

        /// <summary>
        /// Sets the active channel number to the channel number of next channel object, after checking
        /// if the next channel number is smaller than the total number of channels configured in the 
        /// channel layout.
        /// </summary>
        public void NextChanActive()
        {
            // Moving past the last displayed channel wraps around to Ch1.
            if ((Int32)activeChannelNumber < NumOfDisplayChannels - 1)
            {
                ActiveChannelNumber++;
            }
            else
            {
                ActiveChannelNumber = ChannelEnum.Ch1;
            }
        }

        /// <summary>
        /// Sets the active channel number to the channel number of previous channel object, after
        /// checking if the previous channel number is bigger than 0.
        /// </summary>
        public void PrevChanActive()
        {
            // Both ++ and -- go through the ActiveChannelNumber setter, so each step is validated.
            if (activeChannelNumber > 0)
            {
                ActiveChannelNumber--;
            }
            else
            {
                ActiveChannelNumber = (ChannelEnum)(NumOfDisplayChannels - 1);
            }
        }
    }
}
