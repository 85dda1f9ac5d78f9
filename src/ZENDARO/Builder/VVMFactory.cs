/*
 * Supplies a channel's VVM view, the channel's VNA application with IsVVMMode set to true, and the
 * VVM save/recall handlers through one instance reached by GetInstance. GetApp first resolves the
 * application by name from the object repository. Only when nothing is registered under that name
 * does it build one through its own VnaAppFactory, using the first HAM channel of the VnaTR entry,
 * and append it to the channel. Views follow a find-or-create rule under a lock. SystemControl,
 * Ham and SysServices must be assigned before GetApp or the save/recall lookup uses them.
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
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Configurable;
using ZENDARO.Ham;
using ZENDARO.Ham.Vna;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Factory;
using ZENDARO.ObjectContainer;
using ZENDARO.Vna.App;
using IChannel = ZENDARO.Core.View.IChannel;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;

namespace ZENDARO.Builder
{
    public class VVMFactory
    {
        private readonly VnaAppFactory _vnaFactory = new VnaAppFactory();

        private readonly object _viewCreationLock = new object();
        private readonly object _appCreationLock = new object();
        
        private static VVMFactory _instance;        

        #region public IApplication GetSonicActiveChannelApp()

        public IApplication GetSonicActiveChannelApp()
        {
            var instrumentName = InstrumentEnum.Sonic.ToString();
            return GetApp(instrumentName, (int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber, SystemFactory.RenderControl);
        }

        #endregion        

        #region public IVVMView GetActiveChannelView()

        public IVVMView GetActiveChannelView()
        {
            return GetView((int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber);
        }

        #endregion

        #region public IVnaApplication GetApp(string instrumentName, int channelIndex, IRenderControl renderControl)

        public IVnaApplication GetApp(string instrumentName, int channelIndex, IRenderControl renderControl)
        {
            lock (_appCreationLock)
            {
                var repo = ObjectRepository.GetAppObjectStoreContainer();
                // The name joins the instrument text, the VnaTR enum name and the channel's
                // ChannelString entry; for instrumentName "Sonic" and channelIndex 0 it is
                // "SonicVnaTR" followed by ChannelString[0]. VnaFactory builds the same name but
                // sets IsVVMMode to false, so an object handed out by both factories carries the
                // flag of the last call.
                var appName = instrumentName + ZENDARO.Core.MTEnum.ApplicationEnum.VnaTR + MTConstants.ChannelString[channelIndex];
                var channel = SystemControl.ChannelCollection[channelIndex];

                var app = repo.TryResolveNamed<IApplication>(appName);
                if (app != null)
                {
                    // A registered app is returned at once, without being appended to the channel
                    // again.
                    return SetVVMMode(app);
                }
                // ElementAt(0) throws if the VnaTR entry has no HAM channels. The as-cast passes
                // null to GetVnaApp when that channel is not an IVnaHamChannel.
                var hamChannel = Ham.ApplicationChannels[ZENDARO.Core.MTEnum.ApplicationEnum.VnaTR].HamChannels.ElementAt(0);
                app = _vnaFactory.GetVnaApp(appName, channel, hamChannel as IVnaHamChannel, SysServices, renderControl);

                var activeVnaApps = channel.ApplicationCollection;
                var vnaApps = new List<IApplication>();
                vnaApps.Add(app);
                channel.ApplicationCollection = activeVnaApps.Concat(vnaApps);

                return app != null ? SetVVMMode(app) : null;
            }
        }

        /// <summary>
        /// Returns null when app is not an IVnaApplication; otherwise it sets the VVM flag and
        /// returns the same object.
        /// </summary>
        private IVnaApplication SetVVMMode(IApplication app)
        {
            var vna = app as IVnaApplication;
            if (vna != null)
            {
                vna.IsVVMMode = true;
            }
            return vna;
        }

        #endregion

        #region public IVVMView GetView(IChannel channel)

        public IVVMView GetView(IChannel channel)
        {
            lock (_viewCreationLock)
            {
                var chan = channel;
                // An existing VVM entry is returned, and Single throws if there are several.
                // Otherwise a new default view is created and registered with the ViewController.
                if (chan.ApplicationCollection.Applications.Any(a => a.ApplicationType == ApplicationEnum.VVM))
                {
                    return chan.ApplicationCollection.Applications.Single(a => a.ApplicationType == ApplicationEnum.VVM) as IVVMView;
                }
                var v = VVMDefaultView.GetNewInstance();
                ViewController.GetController().AddApplication(channel, v);
                return v;
            }
        }

        #endregion                       

        #region public IVVMView GetView(int channelIndex)

        public IVVMView GetView(int channelIndex)
        {
            // channelIndex is a position in the current view's channel list, whereas GetApp
            // indexes SystemControl's channel collection.
            var ch = SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.Channels.ElementAt(channelIndex);
            return GetView(ch);
        }

        #endregion

        #region internal void StartApplication()

        internal void StartApplication()
        {
            // Starts only the VnaAppFactory owned by this instance, which is a separate object
            // from the one VnaFactory holds.
            _vnaFactory.StartApplication();
        }

        #endregion

        #region internal void StartChannel()

        internal void StartChannel()
        {
        }

        #endregion

        #region public static VVMFactory GetInstance()

        public static VVMFactory GetInstance()
        {
            return _instance ?? (_instance = new VVMFactory());
        }

        #endregion

        #region internal void AddAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)

        internal void AddAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)
        {            
            // S2P and ActiveAppSetup files get no VVM entry. Every other type adds one, and Add
            // throws if a VVM key is already present.
            if (fileType == FileType.S2P || fileType == FileType.ActiveAppSetup)
            {
                return;
            }
            var handler = GetHandler(fileType);
            appHandlers.Add(ApplicationEnum.VVM, handler);
        }

        #endregion

        #region private IAppSaveRecall GetHandler(FileType fileType)
        
        private IAppSaveRecall GetHandler(FileType fileType)
        {
            switch (fileType)
            {
                case FileType.Measurement:
                    return _vnaFactory.GetVVMSaveRecallMeasurementHandler();

                case FileType.Text:
                    return _vnaFactory.GetVVMSaveRecallTextHandler();

                default:
                    // AllSetup and every type not listed above land here. The handler receives
                    // SysServices' MBTemperatureAccess, so SysServices must be set first.
                    return _vnaFactory.GetVVMSaveRecallSetupHandler(SysServices.MBTemperatureAccess);
            }            
            
        }  
      
        #endregion

        internal ISystemServices SysServices { get; set; }
        internal ISystemControl SystemControl { get; set; }
        /// <summary>
        /// GetApp reads this to find the HAM channels of the VnaTR entry.
        /// </summary>
        internal IHardwareAbstrationModule Ham { get; set; }        
    }
}
