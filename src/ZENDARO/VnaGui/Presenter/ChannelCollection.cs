using System.Collections.Generic;
using System.Linq;
using System.Collections;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Validations;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.Enums;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// VNA's ChannelCollection
    /// </summary>
    public class ChannelCollection : PropertyContainer<ZENDARO.Core.View.IChannelCollection, ZENDARO.Core.Channels.IChannelCollection>
    {
        /// <summary>
        /// Field, List of Channel
        /// </summary>
        private readonly List<Channel> _channels;

        /// <summary>
        /// Field, Active Channel Number
        /// </summary>
        private int _activeChannelNum;

        /// <summary>
        /// Field, Number of Display Channel
        /// </summary>
        private int _numOfDisplayChannel;

        /// <summary>
        /// Create From SourceCode
        /// </summary>
        /// <param name="view"></param>
        /// <param name="app"></param>
        /// <param name="dc"></param>
        /// <param name="channelNumValidator"></param>
        /// <param name="activeChannelNumValidator"></param>
        /// <param name="viewSystemControl"></param>
        public ChannelCollection(ZENDARO.Core.View.IChannelCollection view, ZENDARO.Core.Channels.IChannelCollection app, IDisplayChannelCollection dc, IValidator<int> channelNumValidator, IValidator<int> activeChannelNumValidator, ISystemControl viewSystemControl)
            : base(view, app)
        {
            _channels = new List<Channel>();
            foreach (var channelView in view.Channels)
            {
                // Each presenter channel pairs the channel view with the application channel at
                // the same channel number, so the app indexer must accept every number the view
                // lists.
                _channels.Add(new Channel(view.Channels.Select(channelView.ChannelNumber), app[(int) channelView.ChannelNumber], viewSystemControl));
            }
            this.ChannelNumberValidator = channelNumValidator;
            this.ActiveChannelNumberValidator = activeChannelNumValidator;
            // The active channel number and the display channel count both start at the
            // channel-number spec's default value.
            _activeChannelNum = this.ChannelNumberValidator.ValidationSpec.DefaultVal;
            _numOfDisplayChannel = this.ChannelNumberValidator.ValidationSpec.DefaultVal;

            string activeChannelNumberPName = view.GetPropertyName(i => i.ActiveChannelNumber);
            Register(activeChannelNumberPName, (v, a) => //PropertyChanged handler Registration.
            {
                // Converts the view's enum value to an int by its "Ch" name prefix. The validated
                // result then goes back into the view, so an out-of-range choice is replaced by
                // the value the validator returns.
                var chNum = v.ActiveChannelNumber.ToInt<ChannelEnum>("Ch");
                ActiveChannelNumberValidator.Validate(chNum, out _activeChannelNum);
                var activeChannelNumberChanged = _activeChannelNum.ToEnum<ChannelEnum>("Ch");
                v.ActiveChannelNumber = activeChannelNumberChanged;

                v.NotifyActiveChannelChanged(activeChannelNumberChanged);
            });

            string numOfDisplayChannelsPName = view.GetPropertyName(i => i.NumOfDisplayChannels);
            Register(numOfDisplayChannelsPName, (v, a) => //PropertyChanged handler Registration.
            {
                var numOfDisplayChannels = v.NumOfDisplayChannels;
                // The validated display count becomes the upper bound for the active channel, so
                // it cannot point at a channel that is not displayed.
                ChannelNumberValidator.Validate(numOfDisplayChannels, out _numOfDisplayChannel);
                // This handler writes nothing back to the view, so an adjusted count is kept only
                // in the presenter field.
                ActiveChannelNumberValidator.ValidationSpec.Max = _numOfDisplayChannel;

            });

            string channelLayoutPName = view.GetPropertyName(i => i.ChannelLayout);
            Register(channelLayoutPName, (v, a) => //PropertyChanged Handler Registration.
            {
                dc.ChannelLayout = GetChannelDisplayLayout(v.ChannelLayout);
            });
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Child channels are disposed after the base has released its registrations.
            _channels.ForEach(ch=>ch.Dispose());
        }

        /// <summary>
        /// Get Channel's Count
        /// </summary>
        public int Count
        {
            get { return _channels.Count; }
        }

        /// <summary>
        /// Get or Set, Channel 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Channel this[int index]
        {
            get { return _channels[index]; }
            set { _channels[index] = value; }
        }

        /// <summary>
        /// Add Channel
        /// </summary>
        /// <param name="channel"></param>
        public void Add(Channel channel)
        {
            _channels.Add(channel);
        }

        /// <summary>
        /// Get Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Channel> GetEnumerator()
        {
            return _channels.GetEnumerator();
        }

        /// <summary>
        /// Get or Set, Channel Number Validator
        /// </summary>
        internal IValidator<int> ChannelNumberValidator { get; set; }

        /// <summary>
        /// Get or Set, Active Channel Number Validator
        /// </summary>
        internal IValidator<int> ActiveChannelNumberValidator { get; set; }

        /// <summary>
        /// Get Display Layout, Channel
        /// </summary>
        /// <param name="displayLayout"></param>
        /// <returns></returns>
        private WindowLayoutEnum GetChannelDisplayLayout(CoreGuiEnum.DisplayLayout displayLayout)
        {
            switch (displayLayout)
            {
                // Every layout except Overlay, including ones added later, falls back to Tile.
                default:
                    return WindowLayoutEnum.R1C1;

                case CoreGuiEnum.DisplayLayout.R1C1:
                    return WindowLayoutEnum.R1C1;
            }
        }
    }
}
