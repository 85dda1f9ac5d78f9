/*
 * Keeps a shared view controller that tracks the current, previous and default system views,
 * builds default application and system-control views from registered factories, and puts
 * applications into a channel's collection. Setting CurrentView moves the old view into LastView,
 * selects the active application of the active channel, and then raises ViewChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces;
using CoreGuiEnum = ZENDARO.Core.View.CoreGuiEnum;

namespace ZENDARO.Core.View
{
    public class ViewController : IViewController
    {
        private static IViewController _instance;
        private readonly Object _appSyncObject = new Object();
        private ISystemView _defaultView;
        private ISystemView _lastView;
        private ISystemView _currentView;
        
        public ViewController()
        {
            ApplicationDefaults = new Dictionary<CoreGuiEnum.ApplicationEnum, Func<IApplicationView>>();
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards;
        /// instances made with the public constructor are separate from it.
        /// </summary>
        public static IViewController GetController()
        {
            if (_instance == null)
            {
                _instance = new ViewController();
            }
            return _instance;
        }
        #region IViewController Members

        /// <summary>
        /// Maps each application type to a factory; an unregistered type makes the indexer in
        /// GetApplicationDefault throw KeyNotFoundException.
        /// </summary>
        internal Dictionary<CoreGuiEnum.ApplicationEnum, Func<IApplicationView>> ApplicationDefaults { get; private set; }
        /// <summary>
        /// Must be assigned before GetSystemControlDefault is called, since invoking a null
        /// delegate throws NullReferenceException.
        /// </summary>
        internal Func<IView> SystemControlView { get;set; }

        public ISystemView CurrentView
        {
            get { return _currentView; }
            set
            {
                // The old view is captured before the overwrite so that LastView ends up as the
                // view that was current.
                _lastView = _currentView;
                _currentView = value;
                var appColl = _currentView.ChannelCollection.ActiveChannel.ApplicationCollection;
                // Single throws unless exactly one application matches ActiveApplicationType;
                // AddApplication keeps at most one application per type.
                appColl.ActiveApplication = appColl.Applications.Single(a => a.ApplicationType == appColl.ActiveApplicationType);
                // Raised after the active application is set, so handlers see the updated state.
                ViewChangedEvent.Fire(this);
            }
        }
        public ISystemView DefaultSystemView
        {
            // Built by the factory on the first read and then cached, unlike BlankView, which
            // returns a new instance on every read.
            get { return _defaultView ?? (_defaultView = DefaultViewFactory.GetView()); }
            set { _defaultView = value; }
        }
        public ISystemView BlankView
        {
            get { return DefaultViewFactory.GetNewInstance(); }
        }
        public ISystemView LastView
        {
            get { return _lastView; }
        }
        public IView GetSystemControlDefault()
        {
            return SystemControlView();
        }
        public IApplicationView GetApplicationDefault(CoreGuiEnum.ApplicationEnum appType)
        {
            return ApplicationDefaults[appType]();
        }
        public void AddApplication(int channelIndex, IApplicationView application)
        {
            // The channel is matched by casting ChannelNumber to Int32; if no channel matches,
            // ArgumentException is thrown.
            if (CurrentView.ChannelCollection.Channels.Any(c => (Int32)c.ChannelNumber == channelIndex))
            {
                IChannel channelView = CurrentView.ChannelCollection.Channels.Single(c => (Int32)c.ChannelNumber == channelIndex);
                AddApplication(channelView, application);
            }
            else
            {
                throw new ArgumentException("Invalid Channel");
            }
        }
        public void AddApplication(IChannel channelView, IApplicationView application)
        {
            // The lock covers the read, filter and write-back, so two concurrent additions through
            // this controller cannot overwrite each other's list.
            lock (_appSyncObject)
            {
                // An existing application of the same type is removed first, so adding B' to [A,
                // B] gives [A, B'], with the new one last.
                if (channelView.ApplicationCollection.Applications.Any(a => a.ApplicationType == application.ApplicationType))
                {
                    (channelView.ApplicationCollection as ApplicationCollection).Applications =
                        channelView.ApplicationCollection.Applications.Where(a => a.ApplicationType != application.ApplicationType).ToList();
                }
                (channelView.ApplicationCollection as ApplicationCollection).Applications =
                    channelView.ApplicationCollection.Applications.Concat(new List<IApplicationView>{ application }).ToList();                
            }

        }
        /// <summary>
        /// Raised only from the CurrentView setter.
        /// </summary>
        public event EventHandler ViewChangedEvent;
        #endregion
    }
}
