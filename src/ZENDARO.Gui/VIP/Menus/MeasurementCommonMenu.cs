/*
 * Builds the measurement menu with an analyze action, two on/off toggles (results table and
 * overlay) and a zoom help dialog button, and reacts to their state changes. Analyze runs directly
 * when an image is already captured. Otherwise a message box either reports a missing probe or
 * offers to capture and analyze. While analysis runs, the controller's ProcessingState stays true
 * until the measurement's completion event clears it and posts the result message. On each menu
 * activation, the two toggles are freshly bound to measurement properties, and on deactivation
 * those bindings are disposed, so VIPView must be set before activation or any click.
 */
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VIP;
using ZENDARO.Gui.VIP.VIPDisplay;
using static ZENDARO.SysServices.SSEnum;
using static ZENDARO.VIP.App.VIPEnum;
using ZENDARO.VIP.View;
using Binding = System.Windows.Forms.Binding;

namespace ZENDARO.Gui.VIP.Menus
{
    public class MeasurementCommonMenu : CollapsibleMenu
    {
        /// <summary>
        /// One handler per toggle. Each is created in its Binding method and disposed and nulled in
        /// UnBindingHandler, so null means that toggle is currently unbound.
        /// </summary>
        private GuiToViewBindingHandler<OnOffStatus> _overlayBindingHandler;
        private GuiToViewBindingHandler<OnOffStatus> _resultTableBindingHandler;

        public IVIPView VIPView { get; set; }
        public MenuButton AnalyzeButton { get; private set; }
        public MenuButton ZoomHelpButton { get; private set; }
        public ToggleButton OverlayButton { get; private set; }
        public ToggleButton TableStateButton { get; private set; }

        protected override void InitializeMenus()
        {
            base.InitializeMenus();

            KeyName = "VIPMeasurementCommon";

            AnalyzeButton = new MenuButton(ButtonType.Action)
                                {
                                    ImageResx = ActionButtonImageResx,
                                    MenuKeyName = "Analyze"
                                };
            OverlayButton = new ToggleButton{ImageResx = ToggleButtonImageResx,
                                             MenuKeyName = "MeasurementOverlay" };
            ZoomHelpButton = new MenuButton(ButtonType.Dialog)
                                 {
                                     ImageResx = DialogButtonImageResx,
                                     MenuKeyName = "ZoomControlHelp"
                                 };
            TableStateButton = new ToggleButton
                                   {
                                       ImageResx = ToggleButtonImageResx,
                                       MenuKeyName = "ResultsTable"
                                   };

            // The table toggle is added before the overlay toggle, although the overlay toggle is
            // created first.
            AddControl(AnalyzeButton);
            AddControl(TableStateButton);
            AddControl(OverlayButton);            
            AddControl(ZoomHelpButton);

        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Measurement");

            // Each toggle gets a header plus two state labels: On/Off for the overlay and Auto/Off
            // for the results table.
            OverlayButton.Header = ResourceManager.Instance.GetString("Overlay");
            OverlayButton.Name1 = ResourceManager.Instance.GetString("On");
            OverlayButton.Name2 = ResourceManager.Instance.GetString("Off");
            TableStateButton.Header = ResourceManager.Instance.GetString("ResultsTable");
            TableStateButton.Name1 = ResourceManager.Instance.GetString("Auto");
            TableStateButton.Name2 = ResourceManager.Instance.GetString("Off");
            AnalyzeButton.Header = ResourceManager.Instance.GetString("Analyze");
            ZoomHelpButton.Header = ResourceManager.Instance.GetString("ZoomControlHelp");
        }

        /// <summary>
        /// The base handler runs first, then the sender picks the action. For zoom help, only the
        /// PullDown state does anything, and every other state is ignored.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == AnalyzeButton)
            {
                HandleAnalyzeClicked(e);
            }
            else if(sender == ZoomHelpButton)
            {
                if(e.Arg2 == ButtonState.PullDown)
                {
                    // The display window is hidden and reshown before this dialog opens, the same
                    // step the analyze path takes before its message boxes.
                    FlipVipDisplayWindowWithHideAndShow();

                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                    msgBox.Buttons = new string[] { "Dismiss" };
                    msgBox.AutoCloseDelay = 0;
                    msgBox.Title = "      Zoom Control Help"; 
                    msgBox.Text = "Use the scroll wheel to zoom in/out.  Use the arrow keys to pan in all 4 directions.";
                    msgBox.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Setting the type to Captured happens only on the capture-and-analyze path. The
        /// completion handler is attached before Analyze() is called, so a completion raised during
        /// that call is not missed.
        /// </summary>
        [Async]
        private void PerformAnalyze(bool capturedFirst)
        {
            if (capturedFirst)
            {
                VIPView.Measurement.MeasurementType = MeasurementType.Captured;
            }
            VIPView.Measurement.AnalyzeCompletedEvent += MeasurementAnalyzeCompletedEvent;
            VIPView.Measurement.Analyze();
        }

        /// <summary>
        /// Detaching here keeps exactly one subscription per analyze request. Without it, each
        /// click would add another handler and repeat the result message. It also clears the
        /// ProcessingState set in HandleAnalyzeClicked. For example, Arg1 false reports "Analyzing
        /// failed.".
        /// </summary>
        private void MeasurementAnalyzeCompletedEvent(object sender, OneParamEventArg<bool> e)
        {
            VIPView.Measurement.AnalyzeCompletedEvent -= MeasurementAnalyzeCompletedEvent;
            ((VIPMenuController)MenuCtrl).ProcessingState = false;
            MenuCtrl.DialogHandler.SendMessage(e.Arg1 ? "Analyzing completed." : "Analyzing failed.");
        }

        /// <summary>
        /// Acts only on PullDown and takes one of three paths. With an image captured, it analyzes
        /// at once with capturedFirst false. With no video, it shows a probe error box. Otherwise
        /// it offers capture and analyze, and only index 0 starts PerformAnalyze(true).
        /// </summary>
        private void HandleAnalyzeClicked(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
             if (e.Arg2 == ButtonState.PullDown)
             {
                 if (VIPView.Measurement.ImageCaptured)
                 {
                     // ProcessingState is set before PerformAnalyze and reset only in
                     // MeasurementAnalyzeCompletedEvent.
                     MenuCtrl.DialogHandler.SendMessage("Analyzing. Please wait...", DisplayModeEnum.Always, EventLogNameEnum.Operation);
                     ((VIPMenuController)MenuCtrl).ProcessingState = true;
                     PerformAnalyze(false);
                 }
                 else
                 {
                     FlipVipDisplayWindowWithHideAndShow();
                     MenuCtrl.DialogHandler.Beep();

                     var msgBox = MenuCtrl.DialogHandler.MsgBox;
                     if (VIPView.VideoStatus == VideoStatus.NoVideo)
                     {
                         msgBox.Buttons = new string[] { "Dismiss" };
                         msgBox.AutoCloseDelay = 5;
                         msgBox.Title = "No USB Probe Detected";
                         msgBox.Text = "No USB probe detected.  Please check connection and try again.";
                         // The no-probe box has a single Dismiss button with an auto-close delay
                         // of 5, while the no-image box below uses 0.
                         msgBox.DefaultButton = 0;

                         msgBox.ShowDialog(this);
                     }
                     else
                     {
                         msgBox.Buttons = new string[] { "Capture and Analyze", "Cancel" };
                         msgBox.DefaultButton = 0;
                         msgBox.AutoCloseDelay = 0;
                         msgBox.Title = "      No Image Captured";
                         msgBox.Text = "Image needs to be captured first for it to be analyzed.";

                         msgBox.ShowDialog(this);
                         // Index 0 is the first entry of Buttons, "Capture and Analyze". Choosing
                         // Cancel (index 1) leaves processing state and measurement untouched.
                         if (msgBox.ClickedButtonIndex == 0)
                         {// Capture and Analyze
                             MenuCtrl.DialogHandler.SendMessage("Analyzing. Please wait...", DisplayModeEnum.Always, EventLogNameEnum.Operation);
                             ((VIPMenuController)MenuCtrl).ProcessingState = true;

                             PerformAnalyze(true);
                         }
                     }
                 }
             }
        }

        /// <summary>
        /// Hides the shared display control, waits 30 ms, shows it again and waits 1 ms more. The
        /// calling thread is blocked for about 31 ms in total.
        /// </summary>
        private static void FlipVipDisplayWindowWithHideAndShow()
        {
            VIPDisplayControl displayControl = GuiManagerFactory.Instance.GetVIPDisplayControl();
            displayControl.Hide();

            Thread.Sleep(30);
            displayControl.Show();

            Thread.Sleep(1);
        }

        /// <summary>
        /// Binds the overlay toggle's SelectedValue to Measurement.OverlayStatus. The handler maps
        /// the PullDown state to Off and Pop to On, and it is built only when the field is null.
        /// </summary>
        private void BindingOverlay()
        {
            ToggleButton overlayButton = OverlayButton;

            overlayButton.BindingData = new Binding("SelectedValue", VIPView.Measurement, "OverlayStatus");

            // setup binding handler
            if (_overlayBindingHandler == null)
            {
                _overlayBindingHandler = new GuiToViewBindingHandler<OnOffStatus>(
                                   SyncContext,
                                   new Dictionary<IButton, Dictionary<int, OnOffStatus>>
                                       {
                                           {
                                               overlayButton,
                                               new Dictionary<int, OnOffStatus> { { (int)ButtonState.PullDown, OnOffStatus.Off }, { (int)ButtonState.Pop, OnOffStatus.On } }
                                           }
                                       },
                                   0);
            }
            // The handler is always pointed at the Binding just created, even when an existing
            // handler was reused.
            _overlayBindingHandler.DataBinding = overlayButton.BindingData;
        }

        /// <summary>
        /// Mirrors BindingOverlay for the results table toggle and Measurement.AutoResultTable,
        /// with the same PullDown to Off and Pop to On mapping.
        /// </summary>
        private void BindingResultTable()
        {
            ToggleButton tableStateButton = TableStateButton;

            tableStateButton.BindingData = new Binding("SelectedValue", VIPView.Measurement, "AutoResultTable");

            // setup binding handler
            if (_resultTableBindingHandler == null)
            {
                _resultTableBindingHandler = new GuiToViewBindingHandler<OnOffStatus>(
                    SyncContext,
                    new Dictionary<IButton, Dictionary<int, OnOffStatus>>
                        {
                            {
                                tableStateButton,
                                new Dictionary<int, OnOffStatus> { { (int)ButtonState.PullDown, OnOffStatus.Off }, { (int)ButtonState.Pop, OnOffStatus.On } }
                            }
                        },
                    0);
            }
            _resultTableBindingHandler.DataBinding = tableStateButton.BindingData;
        }

        /// <summary>
        /// Disposes each existing handler and nulls its field, so the next Binding call builds a
        /// new one. A second call in a row finds both fields null and does nothing.
        /// </summary>
        private void UnBindingHandler()
        {
            if (_overlayBindingHandler != null)
            {
                _overlayBindingHandler.Dispose();
                _overlayBindingHandler = null;
            }

            if (_resultTableBindingHandler != null)
            {
                _resultTableBindingHandler.Dispose();
                _resultTableBindingHandler = null;
            }
        }

        /// <summary>
        /// Unbinding first means both null checks in the Binding methods succeed, so every
        /// activation gets new handlers bound to the current VIPView.Measurement.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            UnBindingHandler();
            BindingOverlay();
            BindingResultTable();
        }

        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();

            // After deactivation, both handler fields are null until the next activation binds
            // again.
            UnBindingHandler();
        }
    }
}
