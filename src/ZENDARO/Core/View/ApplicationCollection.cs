/*
 * Holds a channel's application views, one active view, and the current and previous application
 * type, and raises events when these change. Callers set ActiveApplicationType themselves; the
 * notify methods never change it, and only NotifyActiveApplicationChanged updates
 * ActiveApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Core.View
{
    [NotifyPropertyChanged]
    internal class ApplicationCollection : IIApplicationViewCollection
    {
        List<IApplicationView> _applications;
        CoreGuiEnum.ApplicationEnum _activeApplicationType;
        private EventHandler _activeApplicationTypeChanged;
        private EventHandler _activeApplicationChanged;

        #region constructors

        public ApplicationCollection()
        {
            Applications = new List<IApplicationView>();
        }

        public ApplicationCollection(IEnumerable<IApplicationView> itemAsEnum)
        {
            Applications = itemAsEnum;
        }

        #endregion constructors

        #region properties

        public IEnumerable<IApplicationView> Applications
        {
            get => _applications;
            // ToList stores a private copy, so later changes to the caller's sequence are not
            // seen; a null value makes ToList throw.
            set => _applications = value.ToList();
        }

        public IApplicationView ActiveApplication
        {
            get;
            set;
        }

        public CoreGuiEnum.ApplicationEnum ActiveApplicationType
        {
            get => _activeApplicationType;
            set
            {
                // Only a real change moves the old type into LastApplicationType: going A to B
                // sets it to A, and setting B again keeps A.
                if (value != _activeApplicationType)
                {
                    LastApplicationType = _activeApplicationType;
                    _activeApplicationType = value;
                }
            }
        }
        public CoreGuiEnum.ApplicationEnum LastApplicationType { get; set; }

        #endregion properties

        #region event handling

        public void NotifyActiveApplicationTypeChanged(CoreGuiEnum.ApplicationEnum appType)
        {
            // The appType argument is ignored; subscribers get only this instance as sender.
            _activeApplicationTypeChanged.Fire(this);
        }

        public void NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum appType)
        {
            IApplicationView appView = null;
            // Any is checked first because Single throws when nothing matches; Single still throws
            // if two views share a type.
            if (_applications.Any(a => a.ApplicationType == appType))
            {
                appView = _applications.Single(a => a.ApplicationType == appType);
            }

            // Fires only for a found view that differs from the current one, so repeating a type
            // raises nothing.
            if (null != appView && appView != ActiveApplication)
            {
                ActiveApplication = appView;
                _activeApplicationChanged.Fire(this, appType);
            }
        }

        public event EventHandler ActiveApplicationTypeChangedEvent
        {
            // Synchronized locks this instance, so concurrent subscribes and unsubscribes don't
            // lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _activeApplicationTypeChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _activeApplicationTypeChanged -= value; }
        }

        public event EventHandler ActiveApplicationChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _activeApplicationChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _activeApplicationChanged -= value; }
        }

        #endregion event handling
    }
}
