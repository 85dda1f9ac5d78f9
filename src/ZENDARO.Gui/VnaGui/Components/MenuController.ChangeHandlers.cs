/*
 * Keeps the menu set in step with the active trace view. PropertyChangedHandler reacts to single
 * property names: a sweep domain change is passed on as an event, a graph type change sets or
 * clears the circular-limit flag on the limit menus, and a response type change shows or hides the
 * user-defined setup menu in VNA mode. LiveActiveTraceViewChangedHandler unbinds the trace menu,
 * and where needed the measurement type, from the old trace. It runs the update for the current
 * application mode, rebinds, switches the open amplitude menu to fit the graph kind, and then
 * raises the active-trace-changed event.
 */
namespace ZENDARO.Gui.VnaGui.Components
{
    using System;
    using System.ComponentModel;


    using ZENDARO.Common.MessageCenters;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.VnaGui.Components.Menus;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Configurable;
    using ZENDARO.Core.Interfaces;
    using ZENDARO.Core.View;
    using ZENDARO.VnaGui;
    using ZENDARO.VnaGui.View;
    using ZENDARO.Common.Events;
    using ZENDARO.Vna.Extensions;
    using System.Windows.Forms;

    using WaitingBar = EvreRex.WaitingBar.WaitingBar;

    /// <summary>
    /// controller for all gui menus, display order follow menu add sequence.
    /// </summary>
    public partial class MenuController : BaseMenuController
    {
        /// <summary>
        /// handle property changed event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event data</param>
        private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so a renamed property no longer
            // reaches its case; any name not listed here is ignored.
            switch (e.PropertyName)
            {
                case "SweepDomain":
                    OnSweepDomainChangedEvent(new OneParamEventArg<int>(1));
                    break;
                case "GraphType":
                    // Each limit menu is updated only when it is part of this controller's current
                    // menu set, so modes without that menu are skipped.
                    if (ContainsMenu(_menuLimitSingle))
                    {
                        if (IsCircularGraph())
                        {
                            _menuLimitSingle.IsCircularLimit = true;
                            // Switching to a circular graph while the limit line is on logs a
                            // message and turns the limit off. Switching back to a rectangular
                            // graph only clears the flag and does not turn the limit on again.
                            if (ActiveTraceView.LimitLineController.IsOn == CoreGuiEnum.OnOffStatus.On)
                            {
                                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.CircularGraphLimitNotAvailable);
                                ActiveTraceView.LimitLineController.IsOn = CoreGuiEnum.OnOffStatus.Off;
                            }
                        }
                        else
                        {
                            _menuLimitSingle.IsCircularLimit = false;
                        }
                    }
                    // The advanced limit menu only receives the flag; unlike the single limit path
                    // above, this path does not switch the limit line off.
                    if (ContainsMenu(_menuActiveLimitAdvance))
                    {
                        if (IsCircularGraph())
                        {
                            _menuActiveLimitAdvance.IsCircularLimit = true;
                        }
                        else
                        {
                            _menuActiveLimitAdvance.IsCircularLimit = false;
                        }
                    }

                    break;
                case "ResponseType":
                    // The user-defined setup menu is handled only in VNA mode; in other modes, or
                    // when the menu was never created, the change is ignored.
                    if (Main_Gui.AppMode != ApplicationMenus.MenuVna || _menuUserDefineSetup == null) 
                    {
                        break;
                    }

                    _menuUserDefineSetup.Visible = ActiveTraceView.ResponseType.IsUserDefined();

                    break;
            }
        }

        /// <summary>
        /// handle active trace view changed event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event data</param>
        private void LiveActiveTraceViewChangedHandler(object sender, EventArgs e)
        {
            // Unbinding before the mode-specific update and rebinding after it stops the trace
            // menu from keeping bindings to the previous trace.
            _menuTrace.UnbindingButtons();
            if (IsGraphTypeBindByActiveTrace())
            {
                UnBindMeasurementType();
            }

            switch (Main_Gui.AppMode)
            {
                case ApplicationMenus.MenuCAAdvance:
                    LiveActiveTraceChangedAdvance();
                    break;
                case ApplicationMenus.MenuCAClassic:
                    LiveActiveTraceChangedClassic();
                    break;
                case ApplicationMenus.MenuVna:
                    LiveActiveTraceChangedVna();
                    break;
            }

            _menuTrace.BindingButtons(SyncContext);
            if (IsGraphTypeBindByActiveTrace())
            {
                BindMeasurementType();
            }

            // Keeps the open amplitude menu matched to the graph kind. On a circular graph, either
            // rectangular amplitude menu maps to the Smith chart one. Otherwise the Smith chart
            // menu maps back to the VNA amplitude menu if that menu is present, or to the other
            // amplitude menu if not.
            if (IsCircularGraph())
            {
                if (ActiveMenuKeyName.Equals(VnaMenusPanel.CM_Amplitude.ToString()) || ActiveMenuKeyName.Equals(VnaMenusPanel.VnaAmplitude.ToString()))
                {
                    ActiveMenuKeyName = VnaMenusPanel.SmithChartAmplitude.ToString();
                }
            }
            else
            {
                if (ActiveMenuKeyName.Equals(VnaMenusPanel.SmithChartAmplitude.ToString()))
                {
                    ActiveMenuKeyName = ContainsMenu(_menuVnaAmplitude) ? VnaMenusPanel.VnaAmplitude.ToString() : VnaMenusPanel.CM_Amplitude.ToString();
                }
            }
            // Raised last, so subscribers see menus that are already rebound and an amplitude menu
            // that is already switched.
            OnActiveTraceViewChangedEvent(new OneParamEventArg<int>(1));
        }
    }
}
