/*
 * Hosts the application debug dialog, owning the debug menu controller and a shared touch text
 * viewer and routing key presses between them. Each activation attaches the text viewer, hands the
 * controller its context, dialog services, diagnostics view and text viewer, then activates the
 * controller; deactivation reverses this. The title switches between the debug and service strings
 * depending on the current menu mode.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Components.TextViewer;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Builder;
using OpenNETCF.Windows.Forms;


namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{
#pragma warning disable 67
    public class VnaApplicationDebugWindow : DialogBaseControl
    {
        private readonly VnaApplicationDebugMenuController _menuCtrl;
        /// <summary>
        /// Set until the shared menus have been created, so CreateSharedMenus runs only on the
        /// first activation.
        /// </summary>
        private bool _requiredSharedMenus = true;
        /// <summary>
        /// Serialises the key handling in DialogBaseControlKeyDown.
        /// </summary>
        private readonly object _lockObj = new object();
        public VnaApplicationDebugWindow()
        {
            InitializeComponent();

            Title = ResourceManager.Instance.GetString("AppDebug");
            _menuCtrl = new VnaApplicationDebugMenuController(this) { Dock = DockStyle.Top };
            AddMenu(_menuCtrl);
            _requiredSharedMenus = true;

        }

        /// <summary>
        /// Dependent value setup
        /// </summary>
        public IDiagnostics Diagnostics
        {
            // Read afresh on each access from the active channel's active application view rather
            // than cached.
            get { return VnaFactory.GetInstance().GetActiveChannelActiveAppView().Diagnostics; }
        }
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // VnaApplicationDebugWindow
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Name = "VnaApplicationDebugWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 8, Screen.PrimaryScreen.Bounds.Height - 8);
            ResumeLayout(false);

        }
        #region "Window form key down handling"

        /// <summary>
        /// Escape is first offered to the menu controller as a menu key. Only if the controller
        /// leaves it unhandled does the window treat it as an escape and mark the event handled.
        /// Every other key, and an escape the controller handled, is passed to the text viewer's
        /// key handler.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool keyHandled = false;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Translate key event to menu event. Give controller a 
                        // chance to handle the event first.
                        var args = new MenuKeysEventArgs(MenuKeysCode.KEY_ESCAPE);
                        _menuCtrl.HandleMenuKeysRequest(sender, args);
                        if (!args.Handled)
                        {
                            keyHandled = true;
                            OnEscapeKeyPressed();
                        }
                        break;

                }
            }
            if (keyHandled)
            {
                e.Handled = true;
            }
            else
            {
                //-- call text viewer key handler
                TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
            }
        }
        #endregion

        #region implement methods
        /// <summary>
        /// These navigation helpers forward directly to the text viewer.
        /// </summary>
        internal void TopList()
        {
            TouchTextViewerCtrl.TopOfList();
        }
        internal void BottomList()
        {
            TouchTextViewerCtrl.BottomOfList();            
        }
        internal void PageUp()
        {
            TouchTextViewerCtrl.PageUp();                
        }
        internal void PageDown()
        {
            TouchTextViewerCtrl.PageDown();                
        }
        #endregion
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal override void OnActivation()
        {
            base.OnActivation();
            // The text viewer is parented and added here and removed again in OnDeactivation.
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
            _menuCtrl.OnActivation();

            //Initial the GUI title
            Title = ResourceManager.Instance.GetString(Main_Gui.MenuMode == MenuMode.Debug ? "AppDebug" : "AppService");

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
            _menuCtrl.OnDeactivation();
            TouchTextViewerCtrl.OnDeactivation();
            RemoveControl(TouchTextViewerCtrl);
        }

    }
}
