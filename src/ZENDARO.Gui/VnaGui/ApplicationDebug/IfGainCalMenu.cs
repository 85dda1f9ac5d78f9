/*
 * Offers a debug menu that runs a factory IF gain calibration, exports the stored calibration
 * file, pages the shared text viewer and, on one instrument series, opens a diagnostics form. Only
 * button releases trigger actions, and the sending button selects which one runs. A calibration
 * run subscribes to the diagnostics completion event before starting. The handler removes that
 * subscription and rewrites the viewer with pass or fail. Export copies the file to the last USB
 * drive found, if there is one, and then lists the file's lines on screen. Activating the menu
 * clears the viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common;
using static ZENDARO.VnaApp.VnaEnum;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{
    public class IFGainCalMenu : CollapsibleMenu
    {
        /// <summary>
        /// Set from outside; the calibration and its result display do nothing while this or
        /// TouchTextViewerCtrl is null.
        /// </summary>
        public IDiagnostics DiagnosticsView { get; set; }
        /// <summary>
        /// Shared on-screen viewer; each action shows its output by replacing the viewer's
        /// ItemList.
        /// </summary>
        public TouchTextViewer TouchTextViewerCtrl { get; set; }

        #region properties
        private MenuButton _menuFactoryIFGainCal;
        private MenuButton _exportFactoryIFGainCalButton;
        private MenuButton _menuPageUp;
        private MenuButton _menuPageDown;
        private MenuButton _menuDiagnostics;
        #endregion

        #region constructor
        public IFGainCalMenu() { KeyName = "IFGainCalMen"; }
        #endregion

        #region methods

        /// <summary>
        /// Creates five buttons but adds four or five: the diagnostics button is added only on the
        /// S33000Series instrument, after the two page buttons.
        /// </summary>
        protected override void InitializeMenus()
        {
            _menuFactoryIFGainCal = new MenuButton(ButtonType.Action)
                                        {
                                            ImageResx = ActionButtonImageResx,
                                            MenuKeyName = "FactoryIFGainCal",
                                            ShortcutAllowed = false
                                        };
            AddControl(_menuFactoryIFGainCal);

            _exportFactoryIFGainCalButton = new MenuButton(ButtonType.Action)
                                                {
                                                    MenuKeyName = "ExportIFGainCal",
                                                    ImageResx = ActionButtonImageResx,
                                                    ShortcutAllowed = false
                                                };
            AddControl(_exportFactoryIFGainCalButton);

            // The page and diagnostics buttons get no MenuKeyName, so UpdateLanguages looks up
            // their headers by fixed resource keys.
            _menuPageUp = new MenuButton(ButtonType.Action)
                              {
                                  ImageResx = ActionButtonImageResx,
                                  ShortcutAllowed = false
                              };

            _menuPageDown = new MenuButton(ButtonType.Action)
                                {
                                    ImageResx = ActionButtonImageResx,
                                    ShortcutAllowed = false
                                };

            _menuDiagnostics = new MenuButton(ButtonType.Action)
                                   {
                                       ImageResx = ActionButtonImageResx,
                                       ShortcutAllowed = false
                                   };
            AddControl(_menuPageUp);
            AddControl(_menuPageDown);
            
            // On other instruments the diagnostics button is still created and given a header, but
            // it is never added to the menu.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.S33000Series)
                AddControl(_menuDiagnostics);
        }

        /// <summary>
        /// Must run after InitializeMenus, because it writes every button's header, including the
        /// diagnostics button when it was not added.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("IFGainCal");
            _menuFactoryIFGainCal.Header = ResourceManager.Instance.GetString(_menuFactoryIFGainCal.MenuKeyName);
            _exportFactoryIFGainCalButton.Header = ResourceManager.Instance.GetString(_exportFactoryIFGainCalButton.MenuKeyName);
            _menuPageUp.Header = ResourceManager.Instance.GetString("PageUp");
            _menuPageDown.Header = ResourceManager.Instance.GetString("PageDown");
            _menuDiagnostics.Header = ResourceManager.Instance.GetString("Diagnostics");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Any state other than Released stops after the base handler has run.
            if (e.Arg2 != ButtonState.Released) return;

            // The page buttons cast MenuCtrl to VnaApplicationDebugMenuController, so under any
            // other controller type they throw an InvalidCastException.
            if (sender == _menuFactoryIFGainCal)
            {
                PerformFactoryIFGainCal();
            }
            else if (sender == _exportFactoryIFGainCalButton)
            {
                ExportIfGainCalDataToUsb();
            }
            else if (sender == _menuPageUp)
            {
                ((VnaApplicationDebugMenuController)MenuCtrl).AppCtrl.PageUp();
            }
            else if (sender == _menuPageDown)
            {
                ((VnaApplicationDebugMenuController)MenuCtrl).AppCtrl.PageDown();
            }
            else if (sender == _menuDiagnostics)
            {
                // Opens the diagnostics form with the same diagnostics object that is used for
                // calibration.
                MenuCtrl.DialogHandler.LoadIFGainDiagnosticsForm(DiagnosticsView);
            }
        }

        /// <summary>
        /// Picks the export target. With no USB drive, the user can cancel, or continue with an
        /// empty path, which shows the data without copying it. A false result from the worker
        /// means the data file is missing, and a dialog tells the user so.
        /// </summary>
        private void ExportIfGainCalDataToUsb()
        {
            List<string> usbDrivesFoundList;
            if (!FileManager.IsUsbDriveConnected(out usbDrivesFoundList))
            {
                MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;
                msg.Buttons = new[] { "Continue", "Cancel" };
                msg.Title = "USB Drive Not Found";
                msg.Text = "Select 'Continue' to display the data on-screen.";
                msg.AutoCloseDelay = 0;

                msg.ShowDialog(this);
                // Index 1 is Cancel in the button array above.
                if (msg.ClickedButtonIndex == 1) return;
            }

            // An empty path tells the worker to skip the copy. With several drives the last one in
            // the list is used, so drives [A, B] export to B.
            var pathOnFlash = string.Empty;
            if (usbDrivesFoundList.Count > 0)
                pathOnFlash = usbDrivesFoundList[usbDrivesFoundList.Count - 1];
            if (!ExportIfGainCalDataToUsb(pathOnFlash))
            {
                MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;
                msg.Buttons = new[] { "Dismiss" };
                msg.Title = "IF Gain DacPot Data Not Found";
                msg.Text = "Please run a Factory IF Gain Cal";
                msg.AutoCloseDelay = 0;

                msg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Returns false only when the data file is absent from the root directory. Otherwise it
        /// builds a title row, copies the file and adds confirmation rows when a folder is given,
        /// appends each line of the file, and replaces the viewer's list.
        /// </summary>
        private bool ExportIfGainCalDataToUsb(string exportToFolder)
        {
            var filestring = "IfDacPotData.txt";
            var filename = Constants.S33LRootDirectory + filestring;
            if (!File.Exists(filename))
            {
                return false;
            }

            var textItems = new List<TouchTextViewerItem>();
            var item = new TouchTextViewerItem("Factory IF Gain Cal Export")
                           {
                               RowType = TouchTextViewerRowTypes.NormalLarge,
                               SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                           };
            textItems.Add(item);

            // Any non-empty path is treated as a USB root to copy into, under a fixed nested
            // folder.
            if (exportToFolder != "")
            {
                // copy the file to USB drive
                exportToFolder = exportToFolder + "\\" + "Rendalor\\S820E\\IFGainCal\\";
                // The nested folder is created when missing, so the copy has a target directory.
                if (!Directory.Exists(exportToFolder))
                    Directory.CreateDirectory(exportToFolder);

                // An existing copy is deleted first, because File.Copy without overwrite throws
                // when the target file already exists.
                if (File.Exists(exportToFolder + filestring))
                    File.Delete(exportToFolder + filestring);

                File.Copy(Constants.S33LRootDirectory + filestring, exportToFolder + filestring);
                // The confirmation rows are added only when both properties are set, but the copy
                // has already happened either way.
                if (DiagnosticsView != null && TouchTextViewerCtrl != null)
                {
                    item = new TouchTextViewerItem("Export completed successfully");
                    item.RowType = TouchTextViewerRowTypes.ColumnNormalMedium;
                    item.SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium;
                    textItems.Add(item);

                    item = new TouchTextViewerItem(exportToFolder + filestring);
                    item.RowType = TouchTextViewerRowTypes.ColumnNormalMedium;
                    item.SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium;
                    textItems.Add(item);
                }
            }

            // read and show the file in a TextViewerControl on screen
            using (TextReader tr = File.OpenText(filename))
            {
                var line = tr.ReadLine();
                while (line != null)
                {
                    // Commas become four spaces so comma-separated values read as columns; for
                    // example "a,b" is shown as "a    b".
                    line = line.Replace(",", "    ");

                    item = new TouchTextViewerItem(line);
                    item.RowType = TouchTextViewerRowTypes.ColumnNormalSmall;
                    item.SelectedRowType = TouchTextViewerRowTypes.ColumnNormalSmall;
                    textItems.Add(item);

                    line = tr.ReadLine();
                }
            }
            // Replaces the list rather than appending to it, so the title, any export rows and the
            // file lines are shown together.
            TouchTextViewerCtrl.ItemList = textItems;
            return true;
        }
        /// <summary>
        /// Does nothing unless both DiagnosticsView and TouchTextViewerCtrl are set. After the user
        /// confirms the setup prompt, it shows a waiting message, subscribes to completion and
        /// starts the run. The result arrives later through HardwareCalFactoryIFCalCompletedEvent.
        /// </summary>
        private void PerformFactoryIFGainCal()
        {
            if (DiagnosticsView != null && TouchTextViewerCtrl != null)
            {
                MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;

                msg.Buttons = new[] { "Continue", "Cancel" };
                msg.Title = "Factory IF Gain Calibration";
                // The setup prompt depends on the instrument: a through line between the two ports
                // on S33000Series, and an empty RF port otherwise.
                if (SystemConfigurable.InstrumentName == InstrumentEnum.S33000Series)
                {
                    msg.Text = "Connect a Through Line between Port 1 and Port 2.";
                }
                else
                {
                    msg.Text = "Remove all devices from the RF Out/Reflect In Port.";
                }
                msg.AutoCloseDelay = 0;

                msg.ShowDialog(this);
                // Cancel returns before the event subscription, so no handler is left attached.
                if (msg.ClickedButtonIndex == 1) return;

                var textItems = new List<TouchTextViewerItem>();
                var item = new TouchTextViewerItem(ResourceManager.Instance.GetString("FactoryIFGainCal"))
                               {
                                   RowType = TouchTextViewerRowTypes.NormalLarge,
                                   SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                               };
                textItems.Add(item);
                item = new TouchTextViewerItem("Performing Factory IF Gain Cal...Please wait.")
                           {
                               RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                               SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium
                           };
                textItems.Add(item);

                TouchTextViewerCtrl.ItemList = textItems;
                // Subscribing before StartFactoryIFCal lets a completion raised during that call
                // still reach the handler. The handler removes this subscription again.
                DiagnosticsView.FactoryIFCalCompletedEvent += HardwareCalFactoryIFCalCompletedEvent;
                DiagnosticsView.StartFactoryIFCal();
            }
        }

        private void DisplayFactoryIFGainCalResult(EventArgs e)
        {
            if (DiagnosticsView == null || TouchTextViewerCtrl == null) {return; }
            var textItems = new List<TouchTextViewerItem>();

            // Removing the handler here keeps repeated runs from stacking subscriptions, since
            // each run adds one.
            DiagnosticsView.FactoryIFCalCompletedEvent -= HardwareCalFactoryIFCalCompletedEvent;
            var item = new TouchTextViewerItem(ResourceManager.Instance.GetString("FactoryIFGainCal"))
                           {
                               RowType = TouchTextViewerRowTypes.NormalLarge,
                               SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                           };
            textItems.Add(item);

            // The args are cast to OneParamEventArg<CalStatus>, so args of any other type throw
            // here.
            var calStatus = ((OneParamEventArg<CalStatus>)e).Arg1;
            // Any status other than CalPass is reported with the failure text.
            item = (calStatus == CalStatus.CalPass) ? new TouchTextViewerItem("Factory IF Gain Cal completed successfully.") : new TouchTextViewerItem("Factory IF Gain Cal Failed.");
            item.RowType = TouchTextViewerRowTypes.ColumnNormalMedium;
            item.SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium;
            textItems.Add(item);

            TouchTextViewerCtrl.ItemList = textItems;
            // Only CalFail gets the error style, on row 1, which is the status row. The styles are
            // then redrawn and the view scrolls to the end.
            if (calStatus == CalStatus.CalFail)
            {
                TouchTextViewerCtrl.ItemList[1].SelectedRowType = TouchTextViewerRowTypes.ErrorMedium;
                TouchTextViewerCtrl.UpdateRowStyles();
                TouchTextViewerCtrl.BottomOfList();
            }
        }

        /// <summary>
        /// The completion handler only forwards its args to DisplayFactoryIFGainCalResult.
        /// </summary>
        [CrossThreadMethod]
        void HardwareCalFactoryIFCalCompletedEvent(object sender, EventArgs e)
        {
            DisplayFactoryIFGainCalResult(e);
        }

        /// <summary>
        /// Each activation empties the viewer, so output from an earlier action does not stay on
        /// screen.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            if (TouchTextViewerCtrl != null)
            {
                TouchTextViewerCtrl.ClearUnderlyingList();
            }
        }
        #endregion
    }
}
