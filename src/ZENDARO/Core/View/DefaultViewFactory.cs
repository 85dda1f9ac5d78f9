using System.Collections.Generic;

using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Extensions;
using ZENDARO.Configurable;
using ZENDARO.Common.Parameters;


namespace ZENDARO.Core.View
{
    /// <summary>
    /// Provides a convenient way to create an instance of the ISystemView interface
    /// 
    /// This factory class provides an _instance by reading the default parameter collection 
    /// where default values are loaded for the _view object.  That _instance is then cached and returned 
    /// to the caller subsequently.
    /// 
    /// GetNewInstance - invokes CreateView to create an single instance of a _view object and returns it after loading the parameters.
    /// </summary>
    static class DefaultViewFactory
    {
        #region Member Field

        static ISystemView _view;

        // view is a one-time thing - when a view instance is needed
        // call for a new instance by calling the CreateView method.
        public static ISystemView GetView()
        {
            if (_view == null)
            {
                // Built once on first call and kept; later calls return the same object.
                _view = CreateView(ParameterFactory.GetParameters());
            }
            return _view;
        }

        /// <summary>
        /// Builds a fresh view each call, but CreateView also overwrites the cached _view, so a
        /// later GetView returns this latest instance.
        /// </summary>
        public static ISystemView GetNewInstance()
        {
            return CreateView(ParameterFactory.GetParameters());
        }

        #endregion

        #region private Method
        static ISystemView CreateView(IParameterCollection paramColl)
        {
            int maxNumBatteries = SysServicesConfigurable.MaxNumberOfBatteries;

            // this sets the view to be the default view
            List<IChannel> newChannels = new List<IChannel>();

            // One channel per configured slot, numbered from zero, so channel i sits at list
            // position i as NotifyActiveChannelChanged expects.
            for (int i = 0; i < SystemConfigurable.MaxNumChannels; i++)
            {
                newChannels.Add(AddApplicationCollection(new Channel((ChannelEnum)i), paramColl));
            }

            // Stores into the shared _view field as well as returning it.
            _view = new SystemView()
            {
                ChannelCollection = new ChannelCollection(newChannels)
                {
                    NumOfDisplayChannels = paramColl.GetInt("NumOfDisplayChannels").DefaultVal,
                    ChannelLayout        = paramColl.GetEnum<CoreGuiEnum.DisplayLayout>("ChannelLayout").DefaultVal,
                    ActiveChannelNumber  = paramColl.GetInt("ActiveChannelNumber").DefaultVal.ToEnum<ChannelEnum>("Ch"),
                },
                SystemControl       = new View(),
            };          
            // The initializer only stores the number; this call is what resolves it to
            // ActiveChannel. If the configured number is out of range, ActiveChannel stays null.
            _view.ChannelCollection.NotifyActiveChannelChanged(_view.ChannelCollection.ActiveChannelNumber);

            return _view;
        }

        /// <summary>
        /// Gives each channel an empty application collection with both application types
        /// Undefined; paramColl is not read here.
        /// </summary>
        private static IChannel AddApplicationCollection(this IChannel channel, IParameterCollection paramColl)
        {
            var newChAppColl = new ApplicationCollection()
            {
                ActiveApplicationType = CoreGuiEnum.ApplicationEnum.Undefined,
                LastApplicationType   = CoreGuiEnum.ApplicationEnum.Undefined,
            };

            channel.ApplicationCollection = newChAppColl;
            return channel;
        }
        
        #endregion
    }
}
