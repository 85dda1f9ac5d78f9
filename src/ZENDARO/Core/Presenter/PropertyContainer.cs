/*
 * Keeps a view object and an application object in step by listening to PropertyChanged on each
 * and running the action registered under the changed property's name. Subclasses add view-to-app
 * actions with Register, and ResolveViewChange looks them up. When built with a commit delegate,
 * that delegate runs after each handled view change. If the view also implements
 * IPropertyChangedInStep, step events turn into forward or backward hooks, and binding toggles
 * start or stop the Twiddle thread. Dispose removes the handlers the constructors attached and
 * then calls UnSubscribeAppEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using ZENDARO.Common.Twiddler;
using ZENDARO.Core.View;

namespace ZENDARO.Core.Presenter
{
    public abstract class PropertyContainer<TView, TApp> : IDisposable
        where TView : class
        where TApp : class
    {
        /// <summary>
        /// App and View stay null unless both constructor arguments are non-null, and InitApp
        /// relies on View being set.
        /// </summary>
        protected TApp App = null;
        protected TView View = null;
        /// <summary>
        /// Dispose uses whether this is non-null to choose which view handler to detach.
        /// </summary>
        protected Action CommitDelegate = null;
        protected readonly Twiddle Twiddler;

        /// <summary>
        /// Each map holds at most one action per property name; within this class nothing adds to
        /// the callback map, so ResolveAppChange only runs actions that appear there some other
        /// way.
        /// </summary>
        readonly IDictionary<string, Action<TView, TApp>> _explicitActions;
        readonly IDictionary<string, Action<TApp, TView>> _callBackActions;

        protected PropertyContainer(TView view, TApp app)
        {
            this.Twiddler = new Twiddle();
            this._explicitActions = new Dictionary<string, Action<TView, TApp>>();
            this._callBackActions = new Dictionary<string, Action<TApp, TView>>();
            
            // PropertyChanged wiring needs both objects, but step events below are wired from the
            // view argument alone, even when app is null.
            if (view != null && app != null)
            {
                View = view;
                App = app;

                INotifyPropertyChanged vm = view as INotifyPropertyChanged;
                INotifyPropertyChanged m = app as INotifyPropertyChanged;
                if (vm != null)
                {
                    vm.PropertyChanged += ViewPropertyChanged;
                }
                if (m != null)
                {
                    m.PropertyChanged += AppPropertyChanged;
                }
            }
            this._propertyStep = view as IPropertyChangedInStep;
            if (this._propertyStep == null)
            {
                return;
            }
            this._propertyStep.PropertyChangedInStep += this.PropertyChangedInStepHandler;
            this._propertyStep.BindingChanged += this.PropertyStepBindingChanged;
        }

        /// <summary>
        /// Same wiring as the other constructor, except view changes go through
        /// ViewPropertyChangedWithCommit.
        /// </summary>
        protected PropertyContainer(TView view, TApp app, Action commitDelegate)
        {
            this.Twiddler = new Twiddle();
            this._explicitActions = new Dictionary<string, Action<TView, TApp>>();
            this._callBackActions = new Dictionary<string, Action<TApp, TView>>();

            if (view != null && app != null)
            {
                View = view;
                App = app;

                INotifyPropertyChanged vm = view as INotifyPropertyChanged;
                INotifyPropertyChanged m = app as INotifyPropertyChanged;
                if (vm != null)
                {
                    vm.PropertyChanged += ViewPropertyChangedWithCommit;
                }
                if (m != null)
                {
                    m.PropertyChanged += AppPropertyChanged;
                }
            }
            this.CommitDelegate = commitDelegate;

            this._propertyStep = view as IPropertyChangedInStep;
            if (this._propertyStep == null)
            {
                return;
            }
            this._propertyStep.PropertyChangedInStep += this.PropertyChangedInStepHandler;
            this._propertyStep.BindingChanged += this.PropertyStepBindingChanged;
        }

        private readonly IPropertyChangedInStep _propertyStep;
        /// <summary>
        /// Only stored and exposed here; no method in this class reads it.
        /// </summary>
        private bool _isUpdatingView;

        public bool IsUpdatingView
        {
            get { return this._isUpdatingView; }
            set { this._isUpdatingView = value; }
        }

        protected void BeginBinding()
        {
            this.Twiddler.StartDecelerateThread();
        }

        protected void EndBinding()
        {
            this.Twiddler.StopDecelerateThread();
        }

        /// <summary>
        /// The sender itself carries the bool, so a sender that is not a boxed bool throws
        /// InvalidCastException; true starts the thread and false stops it.
        /// </summary>
        protected virtual void PropertyStepBindingChanged(object sender, EventArgs e)
        {
            var b = (bool) sender;
            if (b)
            {
                this.BeginBinding();
                return;
            }
            this.EndBinding();
        }

        protected virtual void PropertyChangedInStepHandler(object sender, PropertyStepChangeArgs e)
        {
            // Any direction other than these two is ignored.
            switch (e.Direction)
            {
                case Direction.AntiClockwise:
                    this.OnTwiddleBackward(sender);
                    break;
                case Direction.Clockwise:
                    this.OnTwiddleForWard(sender);
                    break;
            }
        }

        protected virtual void OnTwiddleForWard(object sender)
        {
        }

        protected virtual void OnTwiddleBackward(object sender)
        {
        }

        /// <summary>
        /// Handlers must be detached with the same delegates the constructor attached, or the view
        /// and app keep this container alive through their events.
        /// </summary>
        public virtual void Dispose()
        {
            INotifyPropertyChanged vm = View as INotifyPropertyChanged;
            INotifyPropertyChanged m = App as INotifyPropertyChanged;
            if (vm != null)
            {
                if (this.CommitDelegate != null)
                {
                    vm.PropertyChanged -= ViewPropertyChangedWithCommit;
                }
                else
                {
                    vm.PropertyChanged -= ViewPropertyChanged;
                }
            }
            if (m != null)
            {
                m.PropertyChanged -= AppPropertyChanged;
            }
            if (this._propertyStep != null)
            {
                this._propertyStep.PropertyChangedInStep -= this.PropertyChangedInStepHandler;
                this._propertyStep.BindingChanged -= this.PropertyStepBindingChanged;
            }
            UnSubscribeAppEvents();
        }

        void ViewPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.ResolveViewChange(e.PropertyName, sender);
        }

        /// <summary>
        /// The commit runs only when an action was registered for the name, so unregistered
        /// property changes never commit.
        /// </summary>
        void ViewPropertyChangedWithCommit(Object sender, PropertyChangedEventArgs e)
        {
            if (this.ResolveViewChange(e.PropertyName, sender))
            {
                this.CommitDelegate();
            }
        }

        void AppPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.ResolveAppChange(e.PropertyName, sender);
        }

        /// <summary>
        /// A second registration for the same name is ignored and the first action is kept.
        /// </summary>
        protected void Register(string propertyName, Action<TView, TApp> action)
        {
            if (!_explicitActions.ContainsKey(propertyName))
            {
                this._explicitActions.Add(propertyName, action);
            }
        }

        /// <summary>
        /// Removing a name that was never registered does nothing.
        /// </summary>
        protected void UnRegister(string propertyName)
        {
            if (this._explicitActions.ContainsKey(propertyName))
            {
                this._explicitActions.Remove(propertyName);
            }
        }

        /// <summary>
        /// The source is cast to TView, and the return value tells callers whether an action ran.
        /// </summary>
        protected bool ResolveViewChange(string name, Object source)
        {
            if (this._explicitActions.ContainsKey(name))
            {
                this._explicitActions[name]((TView)source, App);
                return true;
            }
            return false;
        }

        protected bool ResolveAppChange(string name, Object source)
        {
            if (this._callBackActions.ContainsKey(name))
            {
                this._callBackActions[name]((TApp)source, View);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs every registered action once by walking the public properties of the view's runtime
        /// type; for example, with properties A and B where only B is registered, only B's action
        /// runs, and in reflection order.
        /// </summary>
        public virtual void InitApp()
        {
            PropertyInfo[] props = View.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                ResolveViewChange(prop.Name, View);
            }
        }

        /// <summary>
        /// Empty hooks for subclasses to override.
        /// </summary>
        public virtual void UpdateDCwithApp()
        { 
        }

        public virtual void SubscribeAppEvents()
        {
        }

        public virtual void UnSubscribeAppEvents()
        {
        }

        protected void SetNonFrequencyTwiddlerStep()
        {
            // Maps a level to a step size: 5 gives 0.1, 35 gives 0.2, 45 gives 0.5, 55 gives 1, 80
            // gives 0.5, and any level of 1 or below or above 100 falls through to 1000000.
            this.Twiddler.AcceleratorProc = level =>
            {
                return 1 < level && level <= 10 ? 0.1 :
                    10 < level && level <= 20 ? 0.1 :
                    20 < level && level <= 30 ? 0.2 :
                    30 < level && level <= 40 ? 0.2 :
                    40 < level && level <= 50 ? 0.5 :
                    50 < level && level <= 60 ? 1 :
                    60 < level && level <= 100 ? 0.5 : 1000000;
            };
        }
    }
}
