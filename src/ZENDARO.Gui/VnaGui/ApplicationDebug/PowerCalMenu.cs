/*
 * Provides a debug menu for RF power calibration on a chosen port and for exporting calibration
 * data to USB, with a text viewer that shows each port's status and time stamp. Launching asks for
 * confirmation, then subscribes to progress events, status events and menu key presses before
 * starting the calibration. A Complete or Aborted status removes those three subscriptions and
 * refreshes the info. Pressing Escape during a run aborts it. Activating the menu also refreshes
 * the info, so DiagnosticsView and TouchTextViewerCtrl must be set before then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui.Common.Forms;
using static ZENDARO.VnaGui.View.GuiEnum;
using Microsoft.WindowsCE.Forms;

namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{

    public class PowerCalMenu : CollapsibleMenu
    {
        public IDiagnostics DiagnosticsView { get; set; }
        public TouchTextViewer TouchTextViewerCtrl { get; set; }

        #region properties
        /// <summary>
        /// IValue 0 is labelled "1" and shown as Port 1 in the prompt; the raw IValue is cast to
        /// PortNumberEnum for the run.
        /// </summary>
        public ToggleButton CalPortButton { get; private set; }

        private MenuButton _launchPowerCalButton;
        private MenuButton _enablePowerCalButton;
        private MenuButton _exportPowerCalButton;
        #endregion

        #region constructor
        public PowerCalMenu() { KeyName = "PowerCalMenu"; }
        #endregion

        #region methods

        protected override void InitializeMenus()
        {
            CalPortButton = new ToggleButton
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "CalPortNumber"
            };
            AddControl(CalPortButton);

            _launchPowerCalButton = new MenuButton(ButtonType.Action) { MenuKeyName = "LaunchPowerCal", ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            AddControl(_launchPowerCalButton);

            _enablePowerCalButton = new MenuButton(ButtonType.Action) { MenuKeyName = "ReEnablePowerCal", ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            AddControl(_enablePowerCalButton);

            _exportPowerCalButton = new MenuButton(ButtonType.Action) { MenuKeyName = "ExportPowerCal", ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            AddControl(_exportPowerCalButton);

        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("PowerCal");
            _enablePowerCalButton.Header = ResourceManager.Instance.GetString(_enablePowerCalButton.MenuKeyName);
            _exportPowerCalButton.Header = ResourceManager.Instance.GetString(_exportPowerCalButton.MenuKeyName);
            _launchPowerCalButton.Header = ResourceManager.Instance.GetString(_launchPowerCalButton.MenuKeyName);
            // The toggle labels are literal digits rather than resource strings, so they stay the
            // same in every language.
            CalPortButton.Header = ResourceManager.Instance.GetString("PortNumber");
            CalPortButton.Name1 = "1";
            CalPortButton.Name2 = "2";
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Only a release starts an action.
            if (e.Arg2 != ButtonState.Released) return;

            if (sender == _launchPowerCalButton)
            {
                // Cancel ends the launch here, before any event is subscribed.
                if (!PromptToRunPowerCal()) return;

                // These three subscriptions pair with the removals in
                // PowerCalPowerCalStatusUpdatedEvent, which run only on Complete or Aborted.
                DiagnosticsView.PowerCal.PowerCalProgressUpdatedEvent += PowerCal_PowerCalProgressUpdatedEvent;
                DiagnosticsView.PowerCal.PowerCalStatusUpdatedEvent += PowerCalPowerCalStatusUpdatedEvent;
                MenuCtrl.MenuKeyPressedEvent += MenuCtrlMenuKeyPressedEvent;
                // The run starts last, after all handlers are attached.
                StartCalibration();
            }
            else if (sender == _exportPowerCalButton)
            {
                List<string> usbDrivesFoundList;
                if (FileManager.IsUsbDriveConnected(out usbDrivesFoundList))
                {
                    // Uses the last drive found and writes into a PowerCal folder at its root,
                    // creating it when missing; a drive path D gives D\PowerCal\.
                    var pathOnFlash = usbDrivesFoundList[usbDrivesFoundList.Count - 1];
                    pathOnFlash += "\\PowerCal\\";
                    if (!Directory.Exists(pathOnFlash))
                        Directory.CreateDirectory(pathOnFlash);
                    DiagnosticsView.PowerCal.ExportPowerCalDataToFile(pathOnFlash);
                }
                else
                {
                    MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;
                    msg.Buttons = new[] {"Retry", "Cancel"};
                    msg.Title = "USB Drive Not Found";
                    msg.Text = "Insert USB drive and press Retry to continue with export.";
                    msg.AutoCloseDelay = 0;

                    msg.ShowDialog(this);
                    // Index 0 is Retry; the export is attempted again.
                    if (msg.ClickedButtonIndex == 0)
                        menuButton_StateChangedEvent(sender, e);
                }
            }
        }

        /// <summary>
        /// Returns false only for Cancel, at index 1. The prompt shows IValue + 1, so IValue 0 asks
        /// for Port 1.
        /// </summary>
        private bool PromptToRunPowerCal()
        {
            MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;

            msg.Buttons = new[] {"Continue", "Cancel"};
            msg.Title = "RF Power Calibration";
            msg.Text = "Connect the power sensor to Port " + (CalPortButton.IValue + 1) + "\n";
            msg.Text += "(This will overwrite the existing cal data)";
            msg.AutoCloseDelay = 0;

            msg.ShowDialog(this);
            if (msg.ClickedButtonIndex == 1) return false;
            return true;
        }

        /// <summary>
        /// Attached only during a run. Escape aborts the calibration and marks the key as handled;
        /// other keys are left alone.
        /// </summary>
        private void MenuCtrlMenuKeyPressedEvent(object sender, MenuKeysEventArgs e)
        {
            if (e.KeyCode != MenuKeysCode.KEY_ESCAPE) return;

            DiagnosticsView.PowerCal.AbortCalibration();
            e.Handled = true;
        }

        /// <summary>
        /// Intermediate statuses are ignored. The final status unhooks all three handlers, so a
        /// later launch does not attach duplicates, and then redraws the info.
        /// </summary>
        private void PowerCalPowerCalStatusUpdatedEvent(object sender, OneParamEventArg<PowerCalStatus> e)
        {
            if (e.Arg1 == PowerCalStatus.Complete || e.Arg1 == PowerCalStatus.Aborted)
            {
                DiagnosticsView.PowerCal.PowerCalProgressUpdatedEvent -= PowerCal_PowerCalProgressUpdatedEvent;
                DiagnosticsView.PowerCal.PowerCalStatusUpdatedEvent -= PowerCalPowerCalStatusUpdatedEvent;
                MenuCtrl.MenuKeyPressedEvent -= MenuCtrlMenuKeyPressedEvent;
                RefreshPowerCalInfo();
            }
        }

        void PowerCal_PowerCalProgressUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            // Each progress value is logged as a percentage message; for example, 40 is logged as
            // "40%".
            MessageCenter.Instance.LogMessage(SourceEnum.MT, e.Arg1 + "%", MessageEnum.PowerCalCompleted);
        }

        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            RefreshPowerCalInfo();
        }

        [Async]
        private void StartCalibration()
        {
            // The port is read from the toggle when the run starts.
            DiagnosticsView.PowerCal.StartCalibration((PortNumberEnum)CalPortButton.IValue);
        }

        /// <summary>
        /// Reloads the info before reading it, then replaces the viewer's list with a title row
        /// and, for each of the two ports, a status row and a time-stamp row.
        /// </summary>
        [CrossThreadMethod]
        private void RefreshPowerCalInfo()
        {
            DiagnosticsView.PowerCal.GetPowerCalInfo();
            IPowerCalInfo info = DiagnosticsView.PowerCal.PowerCalInfo;
            var textItems = new List<TouchTextViewerItem>();

            textItems.Add(new TouchTextViewerItem
                              {
                                  Text = "Power Calibration Info",
                                  RowType = TouchTextViewerRowTypes.NormalLarge,
                                  SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                              });
            textItems.Add(new TouchTextViewerItem("Port 1: " + info.Port1Status));
            textItems.Add(new TouchTextViewerItem("Time stamp: " + info.Port1TimeStamp));
            textItems.Add(new TouchTextViewerItem("Port 2: " + info.Port2Status));
            textItems.Add(new TouchTextViewerItem("Time stamp: " + info.Port2TimeStamp));

            TouchTextViewerCtrl.ItemList = textItems;
        }

        #endregion
    }
}
