/*
 * Supplies the TransmissionReflection, TRClassic and Vna views of a channel, the per-channel VNA
 * application with IsVVMMode set to false, and the save/recall handlers of those three application
 * types through one instance reached by GetInstance. GetVnaView finds a view by application type
 * or creates one of the three supported kinds. The active-channel helpers choose that type from
 * the channel's active or last application. GetApp resolves or builds the application exactly as
 * VVMFactory.GetApp does, under the same repository name, but clears the VVM flag.
 * StartApplication and StartChannel both start the shared render control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core;
using ZENDARO.Core.Channels;
using ZENDARO.Core.View;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Ham;
using ZENDARO.Gui.Presenter;
using ZENDARO.Core.Interfaces;
using ZENDARO.Configurable;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.ObjectContainer;
using ZENDARO.Ham;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Factory;
using ZENDARO.VnaApp.SaveRecall;
using ZENDARO.VnaGui.View;
using ZENDARO.Vna.App;
using ZENDARO.Vna.View;
using IChannel = ZENDARO.Core.View.IChannel;
using ISystemControl = ZENDARO.Core.ISystemControl;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;


namespace ZENDARO.Builder
{
    public class VnaFactory
    {
        private readonly VnaAppFactory _vnaFactory = new VnaAppFactory();

        private readonly object _viewCreationLock = new object();
        private readonly object _appCreationLock = new object();

        private static VnaFactory _instance;

        #region public IVnaApplication GetSonicActiveChannelApp()

        public IVnaApplication GetSonicActiveChannelApp()
        {
            var instrumentName = InstrumentEnum.Sonic.ToString();
            return GetApp(instrumentName, (int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber, SystemFactory.RenderControl);
        }

        #endregion

        #region public IVnaView GetActiveChannelActiveAppView()

        public IVnaView GetActiveChannelActiveAppView()
        {
            var channelCollection = SystemFactory.GetInstance().SystemView.ChannelCollection;
            // Picks the view type from the active channel's active application type. A type that
            // GetVnaView cannot create, such as VIP, throws when no view of that type exists yet.
            var viewType = channelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType;
            return GetView((int)channelCollection.ActiveChannelNumber, viewType);
        }

        #endregion

        #region public IVnaView GetActiveChannelLastAppView()

        public IVnaView GetActiveChannelLastAppView()
        {
            var channelCollection = SystemFactory.GetInstance().SystemView.ChannelCollection;
            // Same lookup, but keyed on the channel's last application type instead of its active
            // one.
            var viewType = channelCollection.ActiveChannel.ApplicationCollection.LastApplicationType;
            return GetView((int)channelCollection.ActiveChannelNumber, viewType);
        }

        #endregion

        #region public IVnaApplication GetApp(string instrumentName, int channelIndex, IRenderControl renderControl)

        public IVnaApplication GetApp(string instrumentName, int channelIndex, IRenderControl renderControl)
        {
            lock (_appCreationLock)
            {
                var repo = ObjectRepository.GetAppObjectStoreContainer();
                // Same name that VVMFactory.GetApp builds, for example "Sonic" + "VnaTR" +
                // ChannelString[channelIndex]. A repository hit returns early, without touching
                // the channel's application list.
                var appName = instrumentName + ZENDARO.Core.MTEnum.ApplicationEnum.VnaTR + MTConstants.ChannelString[channelIndex];
                var channel = SystemControl.ChannelCollection[channelIndex];

                var app = repo.TryResolveNamed<IApplication>(appName);
                if (app != null)
                {
                    return SetVnaMode(app);
                }

                // ElementAt(0) throws if the VnaTR entry has no HAM channels. A channel that is
                // not an IVnaHamChannel reaches GetVnaApp as null.
                var hamChannel = Ham.ApplicationChannels[ZENDARO.Core.MTEnum.ApplicationEnum.VnaTR].HamChannels.ElementAt(0);
                app = _vnaFactory.GetVnaApp(appName, channel, hamChannel as IVnaHamChannel, SysServices, renderControl);

                var activeVnaApps = channel.ApplicationCollection;
                var vnaApps = new List<IApplication>();
                vnaApps.Add(app);
                channel.ApplicationCollection = activeVnaApps.Concat(vnaApps);

                // A null app yields null without passing through SetVnaMode.
                return app != null ? SetVnaMode(app) : null;
            }
        }

        /// <summary>
        /// Clears the flag that VVMFactory.SetVVMMode sets, and returns null when app is not an
        /// IVnaApplication.
        /// </summary>
        private IVnaApplication SetVnaMode(IApplication app)
        {
            var vna = app as IVnaApplication;
            if (vna != null)
            {
                vna.IsVVMMode = false;
            }
            return vna;
        }

        #endregion

        #region public IVnaView GetVnaView(IChannel channel, ApplicationEnum viewType)

        public IVnaView GetVnaView(IChannel channel, ApplicationEnum viewType)
        {
            lock (_viewCreationLock)
            {
                var chan = channel;
                // An existing view of the requested type is returned. Single throws
                // InvalidOperationException if two entries share that type, and the as-cast yields
                // null if the entry is not an IVnaView.
                if (chan.ApplicationCollection.Applications.Any(a => a.ApplicationType == viewType))
                {
                    return chan.ApplicationCollection.Applications.Single(a => a.ApplicationType == viewType) as IVnaView;
                }

                IVnaView v;
                // Only three types can be created. For example, viewType Vna with no Vna entry on
                // the channel yields a new VnaDefaultView, while any other type throws, and the
                // lock is released as the exception leaves the block.
                switch (viewType)
                {
                    case ApplicationEnum.TransmissionReflection:
                        v = CADefaultView.GetNewInstance();
                        break;
                    case ApplicationEnum.Vna:
                        v = VnaDefaultView.GetNewInstance();
                        break;
                    case ApplicationEnum.TRClassic:
                        v = CAClassicDefaultView.GetNewInstance();
                        break;
                    default:
                        throw new Exception("Vna view type not supported");
                }
                ViewController.GetController().AddApplication(channel, v);
                return v;
            }
        }

        #endregion

        #region public IVnaView GetView(int channelIndex, ApplicationEnum viewType)

        public IVnaView GetView(int channelIndex, ApplicationEnum viewType)
        {
            // ElementAt throws ArgumentOutOfRangeException when channelIndex is past the end of
            // the current view's channel list.
            var ch = SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.Channels.ElementAt(channelIndex);
            return GetVnaView(ch, viewType);
        }

        #endregion

        #region void ValidateView(ref IVnaView vnaView)

        internal void ValidateView(ref IVnaView vnaView)
        {
        }

        #endregion

        #region internal void StartApplication()

        internal void StartApplication()
        {
            // The VnaAppFactory is started before StartRender is called; StartChannel only calls
            // StartRender.
            _vnaFactory.StartApplication();
            SystemFactory.RenderControl.StartRender();
        }

        #endregion

        #region internal void StartChannel()

        internal void StartChannel()
        {
            SystemFactory.RenderControl.StartRender();
        }

        #endregion

        #region public static VnaFactory GetInstance()

        public static VnaFactory GetInstance()
        {
            return _instance ?? (_instance = new VnaFactory());
        }

        #endregion                

        #region internal void AddCAAAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)

        internal void AddCAAAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)
        {            
            // TransmissionReflection gets no entry for S2P or ActiveAppSetup files. Add throws if
            // that key is already in the dictionary.
            if (fileType == FileType.S2P || fileType == FileType.ActiveAppSetup)
            {                
                return;
            }

            var handler = GetHandler(fileType);
            appHandlers.Add(ApplicationEnum.TransmissionReflection, handler);
        }

        #endregion

        /// <summary>
        /// Same filter and handler choice as AddCAAAppSaveRecallHandlers, but keyed under
        /// TRClassic.
        /// </summary>
        internal void AddClassicCAAAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)
        {
            if (fileType == FileType.S2P || fileType == FileType.ActiveAppSetup)
            {
                return;
            }
            var handler = GetHandler(fileType);
            appHandlers.Add(ApplicationEnum.TRClassic, handler);
        }

        #region internal void AddVnaAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)

        internal void AddVnaAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)
        {            
            // Unlike the two TR variants, the Vna application also takes an S2P handler; only
            // ActiveAppSetup is skipped.
            if (fileType == FileType.ActiveAppSetup)
            {
                return;
            }

            var handler = GetHandler(fileType);
            appHandlers.Add(ApplicationEnum.Vna, handler);
        }

        #endregion        

        #region GetHandler(FileType fileType)

        /// <summary>
        /// Measurement, S2P and Text map to their own handlers, and every other type gets the setup
        /// handler built with SysServices' MBTemperatureAccess. Within this class, S2P arrives only
        /// through AddVnaAppSaveRecallHandlers.
        /// </summary>
        private IAppSaveRecall GetHandler(FileType fileType)
        {
            switch (fileType)
            {
                case FileType.Measurement:
                    return _vnaFactory.GetVnaSaveRecallMeasurementHandler();

                case FileType.S2P:
                    return _vnaFactory.GetVnaSaveRecallS2PHandler();

                case FileType.Text:
                    return _vnaFactory.GetVnaSaveRecallTextHandler();

                default:
                    return _vnaFactory.GetVnaSaveRecallSetupHandler(SysServices.MBTemperatureAccess);
            }
        }

        #endregion

        internal ISystemServices SysServices { get; set; }
        internal ISystemControl SystemControl { get; set; }
        /// <summary>
        /// GetApp reads this for the HAM channels of the VnaTR entry.
        /// </summary>
        internal IHardwareAbstrationModule Ham { get; set; }
    }
}
