/*
 * Builds and caches one VNA hardware channel for each registration name, where the name is an app
 * name followed by a channel suffix. GetVnaHamChannel sets that name, checks the cache, and on a
 * miss registers config, exec, query, control, channel and sweep controller under the name before
 * resolving the channel. The ChannelName property is shared state that every registration reads.
 */
using Funq;

namespace ZENDARO.Ham.Factory
{
    using System.Collections.Generic;
    using ZENDARO.Common;
    using ZENDARO.Configurable;
    using ZENDARO.Core;
    using ZENDARO.Core.Ham;
    using ZENDARO.Ham.Vna;
    using ZENDARO.ObjectContainer;

    internal class VnaHamFactory : AbstractFactory
    {
        /// <summary>
        /// Shared instance, although the internal constructor still lets other code in the assembly
        /// create separate factories.
        /// </summary>
        public static VnaHamFactory Instance = new VnaHamFactory();

        private readonly Container _container;

        private int _channelIndex;

        /// <summary>
        /// Maps each registration name to the channel built for it, so a repeated request for the
        /// same app and index returns that same object.
        /// </summary>
        private readonly Dictionary<string, IHamChannel> _channelsByName = new Dictionary<string, IHamChannel>();

        internal VnaHamFactory()
        {
            // Every registration and resolution in this class goes through this one container.
            _container = ObjectRepository.GetAppObjectStoreContainer();
            VnaHamChannels = new List<IHamChannel>();
        }

        internal int ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            set
            {
                _channelIndex = value;
                // The setter appends rather than replaces, so ChannelName must be reset to the app
                // name first. For example, app "App1" with index 2 gives "App1" followed by
                // ChannelString[2], and setting the index again would append a second suffix.
                ChannelName += MTConstants.ChannelString[ChannelIndex];
            }
        }

        /// <summary>
        /// Holds every channel this factory has built, in creation order; a cache hit is not added
        /// again.
        /// </summary>
        internal List<IHamChannel> VnaHamChannels { get; private set; }

        private string ChannelName { get; set; }

        internal IHamChannel GetVnaHamChannel(string appName, int channelIndex)
        {
            // The name must be reset before the index is set, because the index setter appends its
            // suffix to the current name.
            ChannelName = appName;
            ChannelIndex = channelIndex;
            // The cache is looked up by registration name, so channels may be requested in any
            // order and each app gets its own channel.
            IHamChannel cached;
            if (_channelsByName.TryGetValue(ChannelName, out cached))
            {
                return cached;
            }
            // On a miss, all the per-name registrations are made before the channel is resolved
            // under that name.
            RegistrateDependencies();
            var hw = _container.ResolveNamed<IHamChannel>(ChannelName);
            VnaHamChannels.Add(hw);
            _channelsByName[ChannelName] = hw;
            return hw;
        }

        #region implemented inherited methods

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            // Only the Sonic instrument gets an InstaCal registration.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                _container.Register<IInstaCalModule>(
                    ChannelName, c => new InstaCalModule(c.ResolveNamed<ISweepController>(ChannelName)));
            }

            _container.Register<IHamConfig>(
                    ChannelName, c => new SonicHamConfig(c.ResolveNamed<ISweepController>(ChannelName)));

            _container.Register<IHamExec>(
                    ChannelName, c => new SonicHamExec(c.ResolveNamed<ISweepController>(ChannelName)));

            _container.Register<IHamQuery>(
                    ChannelName, c => new SonicHamQuery());

            // SPA shares this branch but has no InstaCal registration, so TryResolveNamed leaves
            // its InstaCal null. NA gets a control with only PowerCal, and any other instrument
            // gets no IVnaControl registration.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic ||
                SystemConfigurable.InstrumentName == InstrumentEnum.SPA)
            {
                _container.Register<IVnaControl>(
                    ChannelName, c => new VnaControl
                                         {
                                             InstaCal = c.TryResolveNamed<IInstaCalModule>(ChannelName),
                                             PowerCal = PowerCal.Instance
                                         });
            }
            else if (SystemConfigurable.InstrumentName == InstrumentEnum.NA)
            {
                _container.Register<IVnaControl>(
                        ChannelName, c => new VnaControl
                        {
                            PowerCal = PowerCal.Instance
                        });
            }
            
            // This factory resolves config, exec, query and control under the same name, so those
            // registrations must exist by the time the channel is resolved.
            _container.Register<IHamChannel>(
                ChannelName,
                c => new SonicVnaHamChannel(
                         c.ResolveNamed<IHamConfig>(ChannelName),
                         c.ResolveNamed<IHamExec>(ChannelName),
                         c.ResolveNamed<IHamQuery>(ChannelName))
                         {
                             VnaControl = c.ResolveNamed<IVnaControl>(ChannelName)
                         });

            // The sweep controller is attached to the resolved channel through a property rather
            // than passed to its constructor.
            RegistrateSweepController();

            ((SonicVnaHamChannel)_container.ResolveNamed<IHamChannel>(ChannelName)).SweepController 
                = _container.ResolveNamed<ISweepController>(ChannelName);
        }

        private void RegistrateSweepController()
        {
            // An existing controller under this name is kept rather than replaced, and a new one
            // is registered only when none exists.
            var existingController = _container.TryResolveNamed<ISweepController>(ChannelName);
            if (existingController != null)
                return;
            _container.Register<ISweepController>(
                        ChannelName,
                        c => new SonicHamSweepController());
        }

        #endregion
    }
}
