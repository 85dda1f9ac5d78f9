/*
 * Holds human-input settings for the view and links it with a presenter both ways: the presenter
 * registers value getters by name, such as IsMouseAttached, and invokes the view's actions through
 * ViewEventInvokers, while PropertyChanged subscriptions go to an aspect object built in the
 * constructor. InitializeAspects must run before anything subscribes, because both event accessors
 * use that object.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using System.ComponentModel;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    public class HidController : IHidController, IReverseControl, INotifyPropertyChanged
    {
        #region Fields

        private bool _enableCursor;
        public event EventHandler OnHidDeviceChanged;
        /// <summary>
        /// Keyed by property name and filled only through RegistrateCallBackToPresenter.
        /// </summary>
        private readonly Dictionary<string, Func<object>> _presenterCallBacks = new Dictionary<string, Func<object>>();

        private readonly Dictionary<string, Action<object, EventArgs>> _eventInvokers = new Dictionary<string, Action<object, EventArgs>>();
        /// <summary>
        /// The touch panel starts enabled; every other flag starts false.
        /// </summary>
        private bool _enableTouchPanel = true;
        private bool _isCursorWrapAround;
        private bool _isCommitSettingsChange;
        private NotifyPropertyChangedAttribute _propertyChanged;
        #endregion
        public HidController()
        {
            InitializeAspects();
            // The first argument must be a boxed bool where false means a USB device is plugged
            // in; for example o = false with EnableCursor true sets EnableCursor to false, and the
            // same o is then forwarded as sender. A null or non-bool o throws when unboxed.
            _eventInvokers.Add("OnHidDeviceChanged", (o, a) =>
                {
                    var isUsbPlugged = !(bool)o;

                    if (isUsbPlugged & EnableCursor)
                    {
                        EnableCursor = false;
                    }

                    if (OnHidDeviceChanged != null)
                    {
                        OnHidDeviceChanged(o, EventArgs.Empty);
                    }
                });
        }
        #region Properties

        public bool EnableCursor
        {
            get { return _enableCursor; }
            set { _enableCursor = value; }
        }

        public bool EnableTouchPanel
        {
            get { return _enableTouchPanel; }
            set { _enableTouchPanel = value; }
        }

        public bool IsCursorWrapAround
        {
            get { return _isCursorWrapAround; }
            set { _isCursorWrapAround = value; }
        }

        public bool CommitSettingsChange
        {
            get { return _isCommitSettingsChange; }
            set { _isCommitSettingsChange = value; }
        }
        #endregion Properties

        public bool IsMouseAttached
        {
            get
            {
                // Throws KeyNotFoundException until the presenter has registered an
                // IsMouseAttached callback, and that callback must return a boxed bool.
                var fnIsMouseAttached = _presenterCallBacks["IsMouseAttached"];
                return (bool)fnIsMouseAttached();
            }
        }

        public void RegistrateCallBackToPresenter(string propertyName, System.Func<object> callBack)
        {
            // Dictionary.Add throws ArgumentException if the same name is registered twice.
            _presenterCallBacks.Add(propertyName, callBack);
        }

        public IDictionary<string, Action<object, EventArgs>> ViewEventInvokers
        {
            // Returns the live dictionary, so callers can invoke or add entries directly.
            get { return _eventInvokers; }
        }


        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            remove { _propertyChanged.PropertyChanged -= value; }
            add { _propertyChanged.PropertyChanged += value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            _propertyChanged.OnPropertyChanged(propertyName);
        }

        #endregion

        #region INotifyPropertyChanged Members

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Forwards to the public event so both routes share one subscriber list on the aspect.
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        #endregion
        #region IReverseControl
        protected virtual void InitializeAspects()
        {
            // Created for this object (as Battery does), so PropertyChanged is raised with this view as sender.
            _propertyChanged = (NotifyPropertyChangedAttribute)new NotifyPropertyChangedAttribute().CreateInstance(new PostSharp.Aspects.AdviceArgs(this));
            _propertyChanged.OnPropertyChangedMethod = OnPropertyChanged;
            _propertyChanged.RuntimeInitializeInstance();
        }
        #endregion
    }
}
