/*
 * Dialog that hosts the application-debug menu controller. The constructor builds the layout and
 * adds the controller. Each OnActivation then copies the dialog's shared services into the
 * controller and hands it the power-meter view that matches the active channel's application.
 */
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.ApplicationDebug
{
    public class PowerMeterApplicationDebugWindow : DialogBaseControl
    {
        #region Members
        private readonly PowerMeterApplicationDebugMenuController _menuCtrl;
        #endregion

        #region Constructors
        public PowerMeterApplicationDebugWindow()
            : base()
        {
            InitializeComponent();
            Title = ResourceManager.Instance.GetString("AppDebug");
            // Created after InitializeComponent and given its services only on activation, so the
            // controller has no context or managers until OnActivation runs.
            _menuCtrl = new PowerMeterApplicationDebugMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PowerMeterApplicationDebug
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Name = "PowerMeterApplicationDebugWindow";
            Size = new System.Drawing.Size(601, 343);
            ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// This is resolved on every read. When the active application of the active channel is not
        /// PowerMeter, the high-accuracy power-meter view is returned. Otherwise the standard
        /// power-meter view is returned.
        /// </summary>
        private IPowerMeterView PowerMeterView
        {
            get
            {
                var currentView = SystemFactory.GetInstance().ViewController.CurrentView;
                if (currentView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType != CoreGuiEnum.ApplicationEnum.PowerMeter)
                {
                    return HiAccuracyPMFactory.GetInstance().GetActiveChannelView();
                }
                else
                {
                    return PowerMeterFactory.GetInstance().GetActiveChannelView();
                }
            }
        }
        #endregion

        #region Methods
        internal override void OnActivation()
        {
            base.OnActivation();

            // Title and view are looked up again on every activation, so a changed resource
            // string, or a different active application since the dialog was last opened, is
            // picked up.
            Title = ResourceManager.Instance.GetString("AppDebug");
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;
            // Set last, after the services; reading the property queries the factories at this
            // moment.
            _menuCtrl.PowerMeterView = PowerMeterView;
        }
        #endregion
    }
}
