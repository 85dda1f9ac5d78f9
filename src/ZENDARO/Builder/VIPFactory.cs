/*
 * Hands out the VIP view, one shared VIP application object and VIP save/recall handlers through a
 * single instance reached by GetInstance. A channel's view is looked up in its application
 * collection, and a new one is created and registered with the ViewController only when no VIP
 * entry exists. Save/recall works two ways: AddAppSaveRecallHandlers puts a new setup handler into
 * a caller's per-application dictionary, while UpdateVIPSaveRecallHandler swaps two entries of the
 * shared handler table for cached VIP handlers and returns the displaced ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core;
using ZENDARO.Core.Channels;
using ZENDARO.Core.View;
using ZENDARO.Core.Actions;
using ZENDARO.Gui.Presenter;
using ZENDARO.Core.Interfaces;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.VIP.SaveRecall;
using System.Windows.Forms;
using IChannel = ZENDARO.Core.View.IChannel;
using SaveRecallSetup = ZENDARO.VIP.SaveRecall.SaveRecallSetup;
using SaveRecallMeasurement = ZENDARO.VIP.SaveRecall.SaveRecallMeasurement;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;


namespace ZENDARO.Builder
{
    public class VIPFactory
    {
        /// <summary>
        /// Separate locks make each check-then-create sequence atomic without making view creation
        /// and application creation wait on each other.
        /// </summary>
        private readonly object _viewCreationLock = new object();
        private readonly object _appCreationLock = new object();

        private static VIPFactory _instance;

        /// <summary>
        /// Created on the first GetApp call and shared by every channel after that.
        /// </summary>
        private VIPApplication _vipApp;

        private IntPtr _displayCtrl;

        private ISaveRecall _saveRecallSetupHandler;
        private ISaveRecall _saveRecallMeasurementHandler;

        #region public IVIPView GetActiveChannelView()

        public IVIPView GetActiveChannelView()
        {
            return GetView((int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber);
        }

        #endregion

        #region public IVIPView GetView(IChannel channel)

        public IVIPView GetView(IChannel channel)
        {
            lock (_viewCreationLock)
            {
                var chan = channel;
                // If a VIP entry exists it is returned. Single throws InvalidOperationException
                // when the collection holds more than one, and the as-cast yields null if that
                // entry is not an IVIPView.
                if (chan.ApplicationCollection.Applications.Any(a => a.ApplicationType == ApplicationEnum.VIP))
                {
                    return chan.ApplicationCollection.Applications.Single(a => a.ApplicationType == ApplicationEnum.VIP) as IVIPView;
                }
                // With no VIP entry yet, a new default view bound to the VipManager singleton is
                // registered with the channel through the ViewController.
                var v = VIPDefaultView.GetNewInstance(VipManager.GetInstance());
                ViewController.GetController().AddApplication(channel, v);
                return v;
            }
        }

        #endregion

        #region public IVIPView GetView(int channelIndex)

        public IVIPView GetView(int channelIndex)
        {
            // ElementAt takes channelIndex as a zero-based position in the current view's channel
            // list and throws ArgumentOutOfRangeException past its end.
            var ch = SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.Channels.ElementAt(channelIndex);
            return GetView(ch);
        }

        #endregion

        #region public IApplication GetApp(string instrumentName, int channelIndex)

        public IApplication GetApp(string instrumentName, int channelIndex)
        {
            ZENDARO.Core.Channels.IChannel channel;
            lock (_appCreationLock)
            {
                if (_vipApp == null)
                {
                    _vipApp = new VIPApplication();
                }
                channel = SystemControl.ChannelCollection[channelIndex];

                var activeVnaApps = channel.ApplicationCollection;
                var vnaApps = new List<IApplication>();
                vnaApps.Add(_vipApp);
                // Concat appends the shared object to the channel's applications, and each call
                // appends it again, so two calls for one channel list it twice.
                channel.ApplicationCollection = activeVnaApps.Concat(vnaApps);
            }
            return _vipApp;
        }

        #endregion

        #region public IntPtr DisplayCtrl { get; set; }

        public IntPtr DisplayCtrl
        {
            get { return _displayCtrl; }
            set
            {
                _displayCtrl = value;
                // Each assignment is also forwarded to the VipManager singleton as its
                // VideoHandle.
                VipManager.GetInstance().VideoHandle = _displayCtrl;
            }
        }

        #endregion       

        #region public void StartApplication()

        public void StartApplication()
        {
        }

        #endregion

        #region internal void StartChannel()

        internal void StartChannel()
        {
        }

        #endregion

        #region public static VIPFactory GetInstance()

        public static VIPFactory GetInstance()
        {
            return _instance ?? (_instance = new VIPFactory());
        }

        

        #endregion                

        #region internal void AddAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)

        internal void AddAppSaveRecallHandlers(FileType fileType, Dictionary<ApplicationEnum, IAppSaveRecall> appHandlers)
        {            
            // Only AllSetup and ActiveAppSetup files get a VIP entry. Add throws ArgumentException
            // if the dictionary already holds a VIP key.
            if (fileType == FileType.AllSetup || fileType == FileType.ActiveAppSetup)
            {
                var activeq = GetHandler(fileType);
                appHandlers.Add(ApplicationEnum.VIP, activeq);
            }
        }

        #endregion        

        #region GetHandler(FileType fileType)

        private IAppSaveRecall GetHandler(FileType fileType)
        {
            // Every file type falls to the default branch, so the result is always a new setup
            // handler.
            switch (fileType)
            {                
                default:
                    return GetVIPSaveRecallAllSetupHandler();
            }
        }

        #endregion

        #region public IAppSettingsSaveRecall GetVIPSaveRecallAllSetupHandler()
        
        public IAppSettingsSaveRecall GetVIPSaveRecallAllSetupHandler()
        {            
            return new VIPSaveRecallSetup();            
        }
        
        #endregion

        /// <summary>
        /// Copies the current Measurement and ActiveAppSetup entries into a new dictionary,
        /// overwrites them with the cached VIP handlers and returns the copies, which a caller can
        /// write back. If the argument is not a SaveRecallHandler, the as-cast gives null and
        /// reading Handlers throws NullReferenceException.
        /// </summary>
        public Dictionary<FileType,ISaveRecall> UpdateVIPSaveRecallHandler(ISaveRecallHandler saveRecallHandler)
        {
            var handlers = (saveRecallHandler as SaveRecallHandler).Handlers;
            var stateHandlers = new Dictionary<FileType, ISaveRecall>
            {
                {FileType.Measurement, handlers[FileType.Measurement]},
                {FileType.ActiveAppSetup, handlers[FileType.ActiveAppSetup]}
            };
            handlers[FileType.Measurement] = GetSaveRecallMeasurementHandler();
            handlers[FileType.ActiveAppSetup] = GetSaveRecallActiveSetupHandler();
            return stateHandlers;
        }
        
        #region internal ISaveRecall GetSaveRecallActiveSetupHandler()
       
        internal ISaveRecall GetSaveRecallActiveSetupHandler()
        {
            // Built once and cached. Its GetVIPView delegate resolves the view at channel position
            // 0 each time it runs, not when the handler is built.
            return _saveRecallSetupHandler ?? (_saveRecallSetupHandler = new SaveRecallSetup
            {
                GetVIPView = () => GetView(0)
            });
        }
        
        #endregion        

        #region internal ISaveRecall GetSaveRecallMeasurementHandler()
        
        internal ISaveRecall GetSaveRecallMeasurementHandler()
        {
            return _saveRecallMeasurementHandler ?? (_saveRecallMeasurementHandler = new SaveRecallMeasurement
            {
                GetVIPView = () => GetView(0)
            });
        }
        
        #endregion       

        internal ISystemServices SysServices { get; set; }
        /// <summary>
        /// GetApp reads its ChannelCollection, so this must be assigned before that call.
        /// </summary>
        internal ISystemControl SystemControl { get; set; }
    }
}
