/*
 * Keeps sweep settings in step both ways between a view and an app object. Edits to view
 * properties go through handlers registered by property name, which parse the text and write it
 * into the app. App change events are formatted back into the view, but only after
 * SubscribeAppEvents and until UnSubscribeAppEvents.
 */
using System;
using System.Linq.Expressions;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Events;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Presenter
{
    public class Sweep2:PropertyContainer<ISweepControl,ISweepConfiguration>
    {
        const TerminatorType FreqTerminator = TerminatorType.FreqUnit;
        internal Sweep2(ISweepControl view, ISweepConfiguration app, Action commitDelegate) :
            base(view, app, commitDelegate)
        {
            // The key is the property name taken from the lambda, so it follows the property if it
            // is renamed.
            Register(LinqExressionExtension.GetPropertyName(view, i => i.IFBW),
              (v, a) =>
              {
                  // The IFBW text is parsed with frequency-unit terminators, and the result is
                  // narrowed to float for the app.
                  a.IFBW = (float)TmUtilities.MSKParse(v.IFBW, TerminatorType.FreqUnit);
              }
              );

            Register(LinqExressionExtension.GetPropertyName(view, i => i.IsHighResolutionMode),
              (v, a) =>
              {
                  a.IsHighResolutionMode = v.IsHighResolutionMode;
              }
              );
        }

        private void AppHighResolutionModeChangeEvent(object sender, OneParamEventArg<bool> e)
        {
            // This reads the app's current value instead of the event argument.
            View.IsHighResolutionMode = App.IsHighResolutionMode;
        }

        private void AppIfbwChangeEvent(object sender, OneParamEventArg<double> e)
        {
            // The value is formatted with the same frequency terminator that is used for parsing
            // IFBW.
            View.IFBW = TmUtilities.Format(e.Arg1, FreqTerminator);
        }

        public override void SubscribeAppEvents()
        {
            App.IFBWChangeEvent += AppIfbwChangeEvent;
            App.HighResolutionModeChangeEvent += AppHighResolutionModeChangeEvent;
        }

        public override void UnSubscribeAppEvents()
        {
            App.IFBWChangeEvent -= AppIfbwChangeEvent;
            App.HighResolutionModeChangeEvent -= AppHighResolutionModeChangeEvent;
        }
    }
}
