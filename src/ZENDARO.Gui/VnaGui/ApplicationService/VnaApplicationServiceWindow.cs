/*
 * Hosts the application service dialog with its menu controller and the shared touch text viewer.
 * Each activation resets the title, attaches the text viewer and passes the controller its
 * context, dialog services, diagnostics view and text viewer; deactivation detaches the text
 * viewer again. Shared menus are created once, on the first activation, and updated on every
 * activation.
 */
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Builder;
using OpenNETCF.Windows.Forms;
using ZENDARO.Builder;


namespace ZENDARO.Gui.VnaGui.ApplicationService
{
    public class VnaApplicationServiceWindow : DialogBaseControl
    {
        private VnaApplicationServiceMenuController _menuCtrl;
        /// <summary>
        /// Cleared after the first CreateSharedMenus call so it runs once per window.
        /// </summary>
        private bool _requiredSharedMenus = true;

        public VnaApplicationServiceWindow()
        {
            InitializeComponent();
            Title = ResourceManager.Instance.GetString("AppService");
            _menuCtrl = new VnaApplicationServiceMenuController(this) { Dock = DockStyle.Top };
            AddMenu(_menuCtrl);
            _requiredSharedMenus = true;
        }

        /// <summary>
        /// Dependent value setup
        /// </summary>
        public IDiagnostics Diagnostics
        {
            // Looked up on each access from the active channel's active application view rather
            // than cached.
            get { return VnaFactory.GetInstance().GetActiveChannelActiveAppView().Diagnostics; }
        }
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // VnaApplicationServiceWindow
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Name = "VnaApplicationServiceWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 8, Screen.PrimaryScreen.Bounds.Height - 8);
            ResumeLayout(false);
        }

        /// <summary>
        /// The text viewer is attached before it is handed to the controller, which passes it on to
        /// the IF gain calibration menu.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            Title = ResourceManager.Instance.GetString("AppService");

            TouchTextViewerCtrl.Parent = this;    
            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.OnActivation();
            //
            // Initial menu controller state
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;
            _menuCtrl.DiagnosticsView = Diagnostics;
            _menuCtrl.TouchTextViewerCtrl = TouchTextViewerCtrl;
            

            if (_requiredSharedMenus)
            {
                _menuCtrl.CreateSharedMenus();
                _requiredSharedMenus = false;
            }
            _menuCtrl.UpdateSharedMenus();
            
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            TouchTextViewerCtrl.OnDeactivation();
            RemoveControl(TouchTextViewerCtrl);
        }
    }
}
