/*
 * Hosts the system service menu in a dialog and reports FPGA programming progress in a shared text
 * viewer. The constructor creates a SystemServiceMenuController and adds it as a menu.
 * OnActivation hands that controller the dialog's sync context, parameter entry box, app manager
 * and dialog manager, attaches and clears the viewer, and subscribes to the FPGA menu's action
 * event. OnDeactivation undoes the subscription and detaches the viewer. Each FPGA action calls
 * the hardware in line, so a "please wait" row is replaced by the result row once the call
 * returns; SystemControlView must be set before an action is pressed.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemService
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Common.Components.TextViewer;
    using ZENDARO.VnaGui.View;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

    /// <summary>
    /// Dialog providing the system service functions.
    /// </summary>
    public class SystemServiceWindow : DialogBaseControl
    {
        private readonly SystemServiceMenuController _menuCtrl;
        /// <summary>
        /// Starts true so the shared menus are created on the first activation only; every later
        /// activation just updates them.
        /// </summary>
        private bool _requiredSharedMenus = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemServiceWindow"/> class.
        /// </summary>
        public SystemServiceWindow()
        {
            InitializeComponent();
            _menuCtrl = new SystemServiceMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
            _requiredSharedMenus = true;
        }

        /// <summary>
        /// Gets or sets the system control view.
        /// </summary>
        public ISystemControl SystemControlView { get; set; }

        /// <summary>
        /// Called when the dialog is activated.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("SystemService");

            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.ClearRows();
            // The menu buttons use these through MenuCtrl: keypad and touchscreen tests go to
            // DialogHandler, and serial number entry goes to the parameter entry box, so they must
            // be assigned before any button is pressed.
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;

            if (_requiredSharedMenus)
            {
                // Creation has to come before the UpdateSharedMenus call below, and the flag is
                // cleared so a second activation does not create the menus again.
                _menuCtrl.CreateSharedMenus();
                _requiredSharedMenus = false;
            }
            _menuCtrl.UpdateSharedMenus();
            TouchTextViewerCtrl.OnActivation();

            // Pairs with the removal in OnDeactivation; each activation needs one matching
            // deactivation, otherwise the handler runs once per extra subscription.
            _menuCtrl.FPGAProgMenu.ActionButtonClickedEvent += FPGAProgMenuActionButtonClickedEvent;
        }

        /// <summary>
        /// Called when the dialog is deactivated.
        /// </summary>
        internal override void OnDeactivation()
        {
            // Removed before the viewer is deactivated and detached, so no FPGA action is handled
            // while the viewer is being taken away.
            _menuCtrl.FPGAProgMenu.ActionButtonClickedEvent -= FPGAProgMenuActionButtonClickedEvent;

            TouchTextViewerCtrl.OnDeactivation();
            TouchTextViewerCtrl.Visible = true;

            RemoveControl(TouchTextViewerCtrl);
        }

        /// <summary>
        /// Handles the FPGA programming menu actions.
        /// </summary>
        private void FPGAProgMenuActionButtonClickedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<string, ButtonState> e)
        {
            // The menu raises this event on every state change; only the change to Active starts
            // an action, so other states are ignored.
            if (e.Arg2 != ButtonState.Active)
            {
                return;
            }

            switch (e.Arg1)
            {
                // One list instance is shown, cleared and refilled, and ItemList is assigned again
                // after refilling so the viewer is handed the final result row.
                case "ProgramUserFPGA":
                    var programUserFPGAList = new List<TouchTextViewerItem>();

                    var programingItem = new TouchTextViewerItem("Programming FPGA. Please wait......")
                                             {
                                                 RowType = TouchTextViewerRowTypes.NormalLarge,
                                                 SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                                             };
                    programUserFPGAList.Add(programingItem);
                    TouchTextViewerCtrl.ItemList = programUserFPGAList;
                    // The returned flag picks the result row: true shows the success text, false
                    // shows the failure text.
                    var status = SystemControlView.Debug.ProgramFpgaUserConfiguration(true);

                    programUserFPGAList.Clear();
                    if (status)
                    {
                        var programedItem = new TouchTextViewerItem("Programming FPGA completed successfully.")
                                                    {
                                                        RowType = TouchTextViewerRowTypes.NormalLarge,
                                                        SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                                                    };
                        programUserFPGAList.Add(programedItem);
                    }
                    else
                    {
                        var progrFailedItem = new TouchTextViewerItem("Programming FPGA failed.")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        };
                        programUserFPGAList.Add(progrFailedItem);
                    }
                    
                    TouchTextViewerCtrl.ItemList = programUserFPGAList;
                    break;
                // The factory reconfiguration call returns no status, so unlike the user FPGA case
                // there is no failure branch here.
                case "ReconfigureFactoryFPGA":
                    
                    var rflist = new List<TouchTextViewerItem>();
                    var rcItem = new TouchTextViewerItem("Reconfigured Factory FPGA. Please wait......")
                                             {
                                                 RowType = TouchTextViewerRowTypes.NormalLarge,
                                                 SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                                             };
                    rflist.Add(rcItem);
                    TouchTextViewerCtrl.ItemList = rflist;
                    // Whatever happens in this call, the completion row below is shown once it
                    // returns.
                    SystemControlView.Debug.TriggerFPGAFactoryReconfiguration();

                    rflist.Clear();
                    var rcITItem = new TouchTextViewerItem("Reconfigured Factory FPGA completed.")
                    {
                        RowType = TouchTextViewerRowTypes.NormalLarge,
                        SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                    };
                    rflist.Add(rcITItem);
                    TouchTextViewerCtrl.ItemList = rflist;
                    break;
            }

        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SystemServiceWindow
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Name = "SystemServiceWindow";
            Size = new Size(Screen.PrimaryScreen.Bounds.Width - 8, Screen.PrimaryScreen.Bounds.Height - 8);
            ResumeLayout(false);

        }
    }
}
