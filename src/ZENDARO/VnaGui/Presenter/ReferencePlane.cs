/*
 * Presents the reference-plane extension as one child presenter per port and switches every port
 * between entering its length as time or as distance. The constructor builds the ports, registers
 * the time/distance mode rule and attaches view events that Dispose later detaches. App event
 * subscription and unsubscription are passed down to each port. Time shown in a port depends on
 * propagation velocity, so a velocity change refreshes every port's time text.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaGui.Presenter;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.ReferencePlaneExtension;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Comparison;
using ZENDARO.Core.Presenter;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Core.View.LinqExressionExtension;
using ITraceCollection = ZENDARO.VnaApp.Traces.ITraceCollection;

namespace ZENDARO.VnaGui.Presenter
{
    public class ReferencePlane : PropertyContainer<IPresenterReferencePlane, ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePlane>
    {
        /// <summary>
        /// Indexed by trace in the auto-extension handler, so it must be assigned before that view
        /// event fires.
        /// </summary>
        internal ITraceCollection AppTraces;
        internal ReferencePlane(IPresenterReferencePlane view, ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePlane app,
            Distance distance, Action commitDelegate) : base(view, app, commitDelegate)
        {
            ReferencePorts = new List<ReferencePort>();
            // Pairs view and app ports by index, so the app must have at least as many ports as
            // the view. All ports share the distance settings and commit delegate, and each starts
            // in the view's current mode.
            for (int i = 0; i < view.ReferencePorts.Count; i++)
            {
                ReferencePorts.Add(new ReferencePort(view.ReferencePorts[i], app.ReferencePorts[i], distance, commitDelegate, view.IsRefExtensionInTime));
            }

            var name = view.GetPropertyName(i => i.IsRefExtensionInTime);
            Action<IPresenterReferencePlane, ZENDARO.Vna.App.ReferencePlaneExtension.IReferencePlane> action = (v, a) =>
            {
                // Each port swaps which of its two length handlers is active. Switching to time
                // also rewrites the time text from the app's distance, which is the only length
                // the app stores.
                if (v.IsRefExtensionInTime)
                {
                    foreach (var refPort in ReferencePorts)
                    {
                        refPort.UnregisterDistanceProperty();
                        refPort.RegisterTimeProperty();
                        refPort.UpdateViewTime();
                    }
                }
                else
                {
                    foreach (var refPort in ReferencePorts)
                    {
                        refPort.UnregisterTimeProperty();
                        refPort.RegisterDistanceProperty();
                    }
                }
            };
            Register(name, action);            
            
            view.GetReferencePlaneStatus += ViewGetReferencePlaneStatus;
            view.AutoRefPlaneExtensionEvent += ViewAutoRefPlaneExtensionEvent;
        }

        /// <summary>
        /// Runs the app's automatic extension for the chosen trace, then commits.
        /// </summary>
        void ViewAutoRefPlaneExtensionEvent(object sender, OneParamEventArg<TraceEnum> e)
        {
            App.AutoReference(AppTraces[e.Arg1]);
            CommitDelegate();
        }

        /// <summary>
        /// Answers a view query by copying whether the app currently applies the extension.
        /// </summary>
        void ViewGetReferencePlaneStatus(object sender, EventArgs e)
        {
            View.IsOn = App.IsApplied;
        }

        internal List<ReferencePort> ReferencePorts { get; set; }

        public override void InitApp()
        {
            // In time mode each port first resolves its time text into the app, and only after
            // InitApp is its time display refreshed from the resulting distance.
            if (View.IsRefExtensionInTime)
            {
                foreach (var refPort in ReferencePorts)
                {
                    refPort.InitTime();
                    refPort.InitApp();
                    refPort.UpdateViewTime();
                }
            }
            else
            {
                foreach (var refPort in ReferencePorts)
                {
                    refPort.InitDistance();
                    refPort.InitApp();
                }
            }
        }

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();

            foreach (var refPort in ReferencePorts)
            {
                refPort.SubscribeAppEvents();
            }

            App.PropVelocityChangedEvent += AppPropVelocityChangedEvent;
        }

        private void AppPropVelocityChangedEvent(object sender, EventArgs e)
        {
            foreach (var refPort in ReferencePorts)
            {
                refPort.UpdateViewTime();
            }
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();

            foreach (var refPort in ReferencePorts)
            {
                refPort.UnSubscribeAppEvents();
            }

            App.PropVelocityChangedEvent -= AppPropVelocityChangedEvent;
        }

        public override void Dispose()
        {
            base.Dispose();
            View.GetReferencePlaneStatus -= ViewGetReferencePlaneStatus;
            View.AutoRefPlaneExtensionEvent -= ViewAutoRefPlaneExtensionEvent;
        }
    }
}
