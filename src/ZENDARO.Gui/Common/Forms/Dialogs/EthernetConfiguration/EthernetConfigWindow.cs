/*
 * Hosts an Ethernet configuration dialog that switches between an editor for static address
 * settings and a read-only panel of DHCP details, both fed from the NetworkConnectivity object.
 * Activation reads the current interface state into the fields and the static editor; assigning
 * EthernetType then refreshes the interface and picks which child is visible. Enter writes the
 * chosen type, plus the static addresses when the type is Static, applies them and then runs the
 * escape path. Escape runs that path without applying anything. While the dialog is activated in
 * Dynamic mode, a ten-second timer keeps redrawing the DHCP panel, and deactivation tears that
 * timer down again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui.Common.Components;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    public class EthernetConfigWindow : DialogBaseControl
    {
        #region Instance Variables
        /// <summary>
        /// Locked around each key-down dispatch so that two threads never run the key switch at the
        /// same time.
        /// </summary>
        private readonly Object _lockObj = new object();
        private readonly StaticSettingControl _staticSettingControl;
        private readonly EthernetConfigMenuController _menuCtrl;
        private readonly InfoPanel _infoPanel;
        /// <summary>
        /// Reusable line buffer for the DHCP panel, cleared and refilled on every DHCP redraw and
        /// then handed to the panel as its message.
        /// </summary>
        private readonly List<String> _msgList;

        private IPAddressType _ethernetType;
        private IPAddressType _savedEthernetType;

        /// <summary>
        /// Type read from the interface at the last activation; if it was Static while the view now
        /// shows DHCP, the address shown is marked as not updated.
        /// </summary>
        private IPAddressType _ethernetTypeOnActivation;
        /// <summary>
        /// Created only on activation in Dynamic mode, then disabled, disposed and nulled on
        /// deactivation so the next activation can create a fresh one.
        /// </summary>
        private Timer _ethernetUpdateTimer;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Builds both content controls up front, keeping the static editor hidden and the info
        /// panel shown until the first view update picks one of them.
        /// </summary>
        public EthernetConfigWindow()
        {
            InitializeComponent();
            SuspendLayout();
            DefaultMessage = "DefaultDialogEnterESCMessage";

            _staticSettingControl = new StaticSettingControl {Dock = DockStyle.Fill, Visible = false};
            AddControl(_staticSettingControl);

            _infoPanel = new InfoPanel {Dock = DockStyle.Fill, Visible = true};
            _msgList = new List<string>();
            AddControl(_infoPanel);

            _menuCtrl = new EthernetConfigMenuController(this) {Dock = DockStyle.Fill};
            AddMenu(_menuCtrl);

            HasNumericEntry = true;
        }
        #endregion

        #region Properties

        public INetworkConnectivity NetworkConnectivity { get; set; }

        /// <summary>
        /// Setting this always redraws the view, even when the value is unchanged, so
        /// NetworkConnectivity must be assigned before the first set.
        /// </summary>
        public IPAddressType EthernetType 
        { 
            get { return _ethernetType; } 
            set
            {
                _ethernetType = value; 
                UpdateWindowView();
            }
        }
        #endregion

        #region Private Set Methods

        /// <summary>
        /// Refreshes the interface state and then redraws; a refresh failure only shows an
        /// auto-closing message box, and the finally block still redraws from whatever
        /// NetworkConnectivity reports afterwards.
        /// </summary>
        private void UpdateWindowView()
        {
            try
            {
                NetworkConnectivity.UpdateNetworkInterface();
            }
            catch (Exception)
            {
                MessageBoxHandler msg = DialogMngr.MsgBox;
                msg.Title = "Problem with Ethernet Configuration";
                msg.Text = "There was a problem with updating the ethernet configuration.";
                msg.Buttons = new[] { "Dismiss" };
                msg.AutoCloseDelay = 5;
                msg.DefaultButton = 0;
                msg.ShowDialog(this);
            }
            finally
            {
                // Static shows the editable settings; every other type, Dynamic included, falls
                // through to the DHCP info panel.
                if (_ethernetType == IPAddressType.Static)
                {
                    _infoPanel.Visible = false;
                    _staticSettingControl.Visible = true;
                    DefaultMessage = "DialogMsgStaticSetting";
                }
                else
                {
                    _staticSettingControl.Visible = false;
                    _infoPanel.Visible = true;

                    _msgList.Clear();
                    _infoPanel.MessageFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);

                    _msgList.Add(" ");
                    _msgList.Add(" ");
                    _msgList.Add(ResourceManager.Instance.GetString("DHCP_Header"));

                    var ipStr = "IP Address: " + NetworkConnectivity.CurrentIPAddress;

                    // If the interface was Static when the dialog opened and the view has since
                    // been switched to another type, the address shown is followed by a note that
                    // it was not updated.
                    if (_ethernetTypeOnActivation == IPAddressType.Static)
                    {
                        ipStr += " (Address not updated)";
                    }

                    _msgList.Add(ipStr);
                    _msgList.Add("MAC Address:" + NetworkConnectivity.MacAddress);


                    // The panel receives the same list instance each time, and UpdateMessage
                    // redraws it from that list.
                    _infoPanel.Message = _msgList;
                    _infoPanel.UpdateMessage();

                    DefaultMessage = "DialogMsgDHCPSetting";
                }
                ShowDefaultMessage();
            }
        }

        #endregion

        #region Protected Overrides

        /// <summary>
        /// Order matters: both saved types are captured before EthernetType is set, because its
        /// setter redraws and reads _ethernetTypeOnActivation to decide on the not-updated note.
        /// The editor gets its values before its own OnActivation runs, and the menu controller
        /// gets NetworkConnectivity before it binds its buttons.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            DefaultMessage = "DefaultDialogEnterESCMessage";
            Title = ResourceManager.Instance.GetString("EthernetConfig");
            // Refreshed first so the type and static addresses read below reflect the current
            // interface; unlike UpdateWindowView, a failure here is not caught.
            NetworkConnectivity.UpdateNetworkInterface();

            _savedEthernetType = NetworkConnectivity.IPAddressType;
            _ethernetTypeOnActivation = NetworkConnectivity.IPAddressType;
            EthernetType = NetworkConnectivity.IPAddressType;
            _staticSettingControl.IPAddress = NetworkConnectivity.StaticIPAddress;
            _staticSettingControl.Subnet = NetworkConnectivity.StaticSubnetMask;
            _staticSettingControl.Gateway = NetworkConnectivity.StaticGateway;
            _staticSettingControl.MacAddress = NetworkConnectivity.MacAddress;

            _staticSettingControl.OnActivation();
            _menuCtrl.NetworkConnectivity = NetworkConnectivity;
            _menuCtrl.BindButtons();

            // The null check keeps a repeat activation from adding a second timer. Interval is in
            // milliseconds, so 10000 gives one tick every ten seconds, and a Windows Forms timer
            // ticks on the UI thread.
            if (_ethernetTypeOnActivation == IPAddressType.Dynamic && _ethernetUpdateTimer == null)
            {
                _ethernetUpdateTimer = new Timer {Enabled = true, Interval = 10000};
                _ethernetUpdateTimer.Tick += EthernetUpdateTimerTick;
            }
            
        }

        /// <summary>
        /// Skips the refresh and redraw once the view has been switched away from Dynamic.
        /// </summary>
        private void EthernetUpdateTimerTick(object sender, EventArgs e)
        {
            if (EthernetType != IPAddressType.Dynamic)
                return;
            
            UpdateWindowView();
        
        }




        /// <summary>
        /// The type is always written, the static addresses only for Static, and
        /// ApplyNetworkSetting commits them. The finally block runs the escape path whether or not
        /// applying succeeded, after any error box has been shown.
        /// </summary>
        internal void HandleUpdates()
        {
            try
            {
                NetworkConnectivity.IPAddressType = EthernetType;
                if (EthernetType == IPAddressType.Static)
                {
                    NetworkConnectivity.StaticIPAddress = _staticSettingControl.IPAddress;
                    NetworkConnectivity.StaticGateway = _staticSettingControl.Gateway;
                    NetworkConnectivity.StaticSubnetMask = _staticSettingControl.Subnet;
                }
                NetworkConnectivity.ApplyNetworkSetting();
            }
            catch (Exception err)
            {
                MessageCenter.Instance.LogDebugMessage(this, err);
                MessageBoxHandler msg = DialogMngr.MsgBox;
                msg.Title = "Problem with Ethernet Configuration";
                msg.Text = "There was a problem with updating the ethernet configuration.";
                msg.Buttons = new[] {"Dismiss"};
                msg.AutoCloseDelay = 5;
                msg.DefaultButton = 0;
                msg.ShowDialog(this);
            }
            finally
            {
                OnEscapeKeyPressed();
            }
        }

        /// <summary>
        /// Stops the timer before detaching and disposing it so no tick runs against a deactivated
        /// dialog, then releases the menu bindings and the editor.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            if (_ethernetUpdateTimer!=null)
            {
                _ethernetUpdateTimer.Enabled = false;
                _ethernetUpdateTimer.Tick -= EthernetUpdateTimerTick;
                _ethernetUpdateTimer.Dispose();
                _ethernetUpdateTimer = null;
            }
            
            _menuCtrl.UnBindButtons();
            _staticSettingControl.OnDeactivation();
        }

        /// <summary>
        /// Arrow keys and F4/F5 reach the static editor only while it is visible, but they are
        /// still marked handled when it is hidden; only keys outside the switch stay unhandled for
        /// other handlers.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            var retFlag = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                    case Keys.F4:
                    case Keys.F5:
                        if (_staticSettingControl.Visible)
                            _staticSettingControl.StaticSettingControlKeyDown(this,e);
                        break;
                    case Keys.Enter:
                        HandleUpdates();
                        break;
                    default:
                        retFlag = false;
                        break;
                }
                if (retFlag)
                    e.Handled = true;
            }
        }
        
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes designer components, if any, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            Name = "EthernetConfigWindow";
            Size =  new Size(Screen.PrimaryScreen.Bounds.Width - 100, Screen.PrimaryScreen.Bounds.Height - 200);
            ResumeLayout(false);
        }

        #endregion
    }
}
