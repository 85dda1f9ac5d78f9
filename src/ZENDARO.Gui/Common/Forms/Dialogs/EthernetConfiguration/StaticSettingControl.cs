/*
 * Shows three QuadNumericControls, one each for the fixed IP, the gateway and the subnet, each
 * beside a label, plus a header and a MAC address label. The string properties turn each field's
 * four octets into dotted text and back. OnActivation applies fonts and header text, builds a
 * Twiddle with a level-to-step table, starts its decelerate thread, activates the three fields and
 * attaches one key handler to this control and to each field. That handler runs under a lock and
 * either steps the focused octet by the twiddle amount or moves focus around the ring of twelve
 * octet boxes. OnDeactivation undoes these steps in reverse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Common.Twiddler;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.Gui.Common.Components;
using EvreRex.TransparentControls;
using OpenNETCF;

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    /// <summary>
    /// Edits a fixed IP, gateway and subnet as three QuadNumericControls. Arrow and F4/F5 keys are
    /// routed here only between OnActivation and OnDeactivation.
    /// </summary>
    public class StaticSettingControl : UserControl
    {
        /// <summary>
        /// Null before the first OnActivation and after OnDeactivation; HandleKeyTwiddle checks it
        /// before each use.
        /// </summary>
        private Twiddle _twiddler;
        /// <summary>
        /// Held for the whole of each StaticSettingControlKeyDown call, so concurrent calls apply
        /// their focus and value changes one at a time.
        /// </summary>
        private readonly object _lockObj = new object();

        public StaticSettingControl()
        {
            // Must run first: it creates the three QuadNumericControls whose ranges are set below.
            InitializeComponent();
            // Default Range
            IPSettingControl.MinRange = 0;
            IPSettingControl.MaxRange = 255;

            GatewaySettingControl.MinRange = 0;
            GatewaySettingControl.MaxRange = 255;

            SubnetSettingControl.MinRange = 0;
            SubnetSettingControl.MaxRange = 255;
        }

        private void OnVisibleStateChanged()
        {
            // Hiding the control leaves focus where it is.
            if (base.Visible)
                IPSettingControl.SetFocusToFirstOctet();
        }

        /// <summary>
        /// Read as "a.b.c.d" from the four octets of IPSettingControl.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return IPSettingControl.FirstOctet + "." + IPSettingControl.SecondOctet + "." + IPSettingControl.ThirdOctet + "." + IPSettingControl.FourthOctet;
            }
            set
            {
                // Input without a dot, or with fewer than four dot-separated parts, is ignored and
                // leaves the octets unchanged. Parts after the fourth are ignored. A non-numeric
                // part makes Convert.ToInt32 throw, which can leave earlier octets already
                // assigned.
                if (!value.Contains('.')) return;
                var vals = value.Split('.');
                if (vals.Length < 4) return;
                IPSettingControl.FirstOctet = Convert.ToInt32(vals[0]);
                IPSettingControl.SecondOctet = Convert.ToInt32(vals[1]);
                IPSettingControl.ThirdOctet = Convert.ToInt32(vals[2]);
                IPSettingControl.FourthOctet = Convert.ToInt32(vals[3]);
            }
        }

        /// <summary>
        /// The setter comes before the getter here, but both follow the same octet order as
        /// IPAddress.
        /// </summary>
        public string Gateway
        {
            set
            {
                // Parsed the same way as IPAddress: needs at least four dot-separated numeric
                // parts.
                if (!value.Contains('.')) return;
                var vals = value.Split('.');
                if (vals.Length < 4) return;
                GatewaySettingControl.FirstOctet = Convert.ToInt32(vals[0]);
                GatewaySettingControl.SecondOctet = Convert.ToInt32(vals[1]);
                GatewaySettingControl.ThirdOctet = Convert.ToInt32(vals[2]);
                GatewaySettingControl.FourthOctet = Convert.ToInt32(vals[3]);
            }
            get
            {
                return GatewaySettingControl.FirstOctet + "." + GatewaySettingControl.SecondOctet + "." + GatewaySettingControl.ThirdOctet + "." + GatewaySettingControl.FourthOctet;
            }
        }

        public string Subnet
        {
            get
            {
                return SubnetSettingControl.FirstOctet + "." + SubnetSettingControl.SecondOctet + "." + SubnetSettingControl.ThirdOctet + "." + SubnetSettingControl.FourthOctet;
            }
            set
            {
                // Parsed the same way as IPAddress: needs at least four dot-separated numeric
                // parts.
                if (!value.Contains('.')) return;
                var vals = value.Split('.');
                if (vals.Length < 4) return;
                SubnetSettingControl.FirstOctet = Convert.ToInt32(vals[0]);
                SubnetSettingControl.SecondOctet = Convert.ToInt32(vals[1]);
                SubnetSettingControl.ThirdOctet = Convert.ToInt32(vals[2]);
                SubnetSettingControl.FourthOctet = Convert.ToInt32(vals[3]);
            }
        }

        /// <summary>
        /// Write-only. The value is shown after the fixed prefix and is not parsed or validated.
        /// </summary>
        public string MacAddress
        {
            set { MacAddressLabel.Text = "MAC Address " + value; }
        }

        /// <summary>
        /// This hides Control.Visible. Only assignments made through a StaticSettingControl
        /// reference move focus to the first IP octet. Setting Visible through a Control reference
        /// skips that.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The base value is set first, so OnVisibleStateChanged reads the new state when
                // it decides whether to move focus.
                base.Visible = value;
                OnVisibleStateChanged();
            }
        }

        /// <summary>
        /// Each call sets the fonts again and replaces the designer header text with the
        /// "Static_IPHeader" resource string. A second call without OnDeactivation reuses the
        /// existing twiddler.
        /// </summary>
        internal void OnActivation()
        {
            InfoLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            IPAddressLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            MacAddressLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            GatewayLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            SubnetLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            InfoLabel.Text = ResourceManager.Instance.GetString("Static_IPHeader");

            // The twiddler and its decelerate thread are created once and kept until
            // OnDeactivation.
            if (_twiddler == null)
            {
                // Each range includes its upper bound, so level 5 gives 1 and 5.5 gives 2. Any
                // level above 55 gives 10.
                _twiddler = new Twiddle
                {
                    AcceleratorProc =
                        delegate(double level)
                        {
                            // Maps the twiddle level to a step size, for example level 3 gives 1,
                            // level 7 gives 2 and level 33 gives 6.
                            return
                                (level > 1 && level <= 5) ? 1 :
                                (level > 5 && level <= 10) ? 2 :
                                (level > 10 && level <= 15) ? 3 :
                                (level > 15 && level <= 20) ? 4 :
                                (level > 20 && level <= 30) ? 5 :
                                (level > 30 && level <= 35) ? 6 :
                                (level > 35 && level <= 40) ? 7 :
                                (level > 40 && level <= 45) ? 8 :
                                (level > 45 && level <= 55) ? 9 : 10;
                        }
                };
                // This thread runs until OnDeactivation calls StopDecelerateThread on the same
                // instance.
                _twiddler.StartDecelerateThread();
            }

            // The fields are activated before the key handlers are attached.
            IPSettingControl.OnActivation();
            GatewaySettingControl.OnActivation();
            SubnetSettingControl.OnActivation();

            // Every call adds these handlers again. Calls must alternate with OnDeactivation, or
            // one key press is handled more than once.
            KeyDown += StaticSettingControlKeyDown;
            // The handler is attached to the fields as well as to this control, so a key pressed
            // while a field has focus reaches it too.
            IPSettingControl.KeyDown += StaticSettingControlKeyDown;
            GatewaySettingControl.KeyDown += StaticSettingControlKeyDown;
            SubnetSettingControl.KeyDown += StaticSettingControlKeyDown;
        }

        /// <summary>
        /// Down/F5 decrements and Up/F4 increments the focused octet. Left and Right move between
        /// boxes. Other keys are left unhandled for the default processing.
        /// </summary>
        internal void StaticSettingControlKeyDown(object sender, KeyEventArgs e)
        {
            // Starts as true, so every matched key is consumed. Only the default branch clears it.
            bool handled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                    case Keys.F5:
                        HandleKeyTwiddle(false);
                        break;
                    case Keys.Up:
                    case Keys.F4:
                        HandleKeyTwiddle(true);
                        break;
                    case Keys.Left:
                        MoveFocusToLeft();
                        break;
                    case Keys.Right:
                        MoveFocusNext();
                        break;
                    default:
                        handled = false;
                        break;

                }
                // Unmatched keys keep e.Handled unchanged, so the default handling of the control
                // that raised the event still applies.
                if (handled) e.Handled = true;
            }
        }

        /// <summary>
        /// Removing a handler that was never added does nothing to the event, so this can run
        /// without a matching OnActivation.
        /// </summary>
        internal void OnDeactivation()
        {
            if (_twiddler != null)
            {
                // The thread is stopped before the reference is dropped, so the next OnActivation
                // starts a fresh twiddler.
                _twiddler.StopDecelerateThread();
                _twiddler = null;
            }
            IPSettingControl.KeyDown -= StaticSettingControlKeyDown;
            GatewaySettingControl.KeyDown -= StaticSettingControlKeyDown;
            SubnetSettingControl.KeyDown -= StaticSettingControlKeyDown;
            KeyDown -= StaticSettingControlKeyDown;
            IPSettingControl.OnDeactivation();
            GatewaySettingControl.OnDeactivation();
            SubnetSettingControl.OnDeactivation();
        }

        /// <summary>
        /// Twiddle calls return a delegate, which is then invoked to get the step. A backward step
        /// is negated, so a twiddle value of 3 becomes -3 going down and +3 going up.
        /// </summary>
        private void HandleKeyTwiddle(bool isUp)
        {
            // Always overwritten, either in the try block or in the catch block, before the
            // finally block reads it.
            var incrementBy = 0;
            double newVal = 1;
            try
            {
                if (isUp)
                {
                    if (_twiddler != null)
                        newVal = _twiddler.TwiddleForWard()();
                }
                else
                {
                    if (_twiddler != null)
                        newVal = -_twiddler.TwiddleBackward()();
                }
                // Convert.ToInt32 rounds a fractional step to the nearest integer, with halves
                // going to the even neighbour: 2.5 becomes 2.
                incrementBy = Convert.ToInt32(newVal);
            }
            catch (Exception)
            {
                // If the twiddle call throws, the step falls back to 1.
                incrementBy = 1;
            }
            finally
            {
                // Runs even after an exception. The step goes to the first of IP, Gateway, Subnet
                // whose ActiveCtrlKey is not NONE.
                if (IPSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
                    IPSettingControl.IncrementFocus(incrementBy);
                else if (GatewaySettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
                    GatewaySettingControl.IncrementFocus(incrementBy);
                else if (SubnetSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
                    SubnetSettingControl.IncrementFocus(incrementBy);
            }
        }

          /// <summary>
          /// Subnet is checked first, then Gateway, then IP, so if more than one field reports an
          /// active box, the first in that order wins. When no field is active, nothing moves, but
          /// the key is still marked handled.
          /// </summary>
          private void MoveFocusToLeft()
        {
            // The fields form a ring IP -> Gateway -> Subnet. Moving left from a field's first box
            // goes to the previous field, and IP's first box wraps to Subnet.
            if (SubnetSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                // From Subnet's first box, SetFocusToPrevious on Gateway is expected to land on
                // Gateway's last box.
                if (SubnetSettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FIRST_BOX)
                    GatewaySettingControl.SetFocusToPrevious();
                else
                    SubnetSettingControl.SetFocusToPrevious();
            }
            else if (GatewaySettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                // Same step backwards from Gateway's first box into IP.
                if (GatewaySettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FIRST_BOX)
                    IPSettingControl.SetFocusToPrevious();
                else
                    GatewaySettingControl.SetFocusToPrevious();
            }
            else if (IPSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                // Closes the ring: IP's first box goes back to Subnet.
                if (IPSettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FIRST_BOX)
                    SubnetSettingControl.SetFocusToPrevious();
                else
                    IPSettingControl.SetFocusToPrevious();
            }
        }

        /// <summary>
        /// Checks IP first, then Gateway, then Subnet, which is the reverse of the order used by
        /// MoveFocusToLeft.
        /// </summary>
        private void MoveFocusNext()
        {
            // Moving right from a field's fourth box goes to the next field, and Subnet's fourth
            // box wraps back to IP.
            if (IPSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                // From IP's fourth box, SetFocusToNext on Gateway is expected to land on Gateway's
                // first box.
                if (IPSettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FOURTH_BOX)
                    GatewaySettingControl.SetFocusToNext();
                else
                    IPSettingControl.SetFocusToNext();
            }
            else if (GatewaySettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                if (GatewaySettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FOURTH_BOX)
                    SubnetSettingControl.SetFocusToNext();
                else
                    GatewaySettingControl.SetFocusToNext();
            }
            else if (SubnetSettingControl.ActiveCtrlKey != QuadNumericControl.CTR_KEY.NONE)
            {
                // Closes the ring from Subnet's fourth box back to IP.
                if (SubnetSettingControl.ActiveCtrlKey == QuadNumericControl.CTR_KEY.FOURTH_BOX)
                    IPSettingControl.SetFocusToNext();
                else
                    SubnetSettingControl.SetFocusToNext();
            } 
        }

        /// <summary>
        /// Disposes the designer container when called with disposing true, then lets the base
        /// class release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            InfoLabel = new TLabel();
            IPAddressLabel = new TLabel();
            MacAddressLabel = new TLabel();
            GatewayLabel = new TLabel();
            SubnetLabel = new TLabel();
            StaticSettingPanel = new Panel();
            IPSettingControl = new QuadNumericControl();
            panel1 = new Panel();
            GatewaySettingControl = new QuadNumericControl();
            panel2 = new Panel();
            SubnetSettingControl = new QuadNumericControl();
            StaticSettingPanel.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            InfoLabel.MarginLeftRight = 8;
            InfoLabel.TextAlignVertical = StringAlignment.Center;
            IPAddressLabel.MarginLeftRight = 8;
            IPAddressLabel.TextAlignVertical = StringAlignment.Center;
            MacAddressLabel.MarginLeftRight = 8;
            MacAddressLabel.TextAlignVertical = StringAlignment.Center;
            GatewayLabel.MarginLeftRight = 8;
            GatewayLabel.TextAlignVertical = StringAlignment.Center;
            SubnetLabel.MarginLeftRight = 8;
            SubnetLabel.TextAlignVertical = StringAlignment.Center;
            // 
            // InfoLabel
            // 
            InfoLabel.BackColor = Color.FromArgb(201, 201, 201);
            InfoLabel.Dock = DockStyle.Top;
            InfoLabel.Location = new Point(0, 0);
            InfoLabel.Name = "InfoLabel";
            InfoLabel.Size = new Size(539, 42);
            InfoLabel.Text = "Static IP Address set manually using the following settings.";
            // 
            // StaticSettingPanel
            // 
            StaticSettingPanel.BackColor = Color.FromArgb(201, 201, 201);
            StaticSettingPanel.Controls.Add(IPSettingControl);
            StaticSettingPanel.Controls.Add(IPAddressLabel);
            StaticSettingPanel.Dock = DockStyle.Top;
            StaticSettingPanel.Location = new Point(0, 42);
            StaticSettingPanel.Name = "StaticSettingPanel";
            StaticSettingPanel.Size = new Size(539, 49);
            // 
            // IPSettingControl
            // 
            IPSettingControl.BackColor = Color.FromArgb(201, 201, 201);
            IPSettingControl.Dock = DockStyle.Fill;
            IPSettingControl.Location = new Point(100, 0);
            IPSettingControl.Name = "IPSettingControl";
            IPSettingControl.Size = new Size(439, 49);
            IPSettingControl.TabIndex = 6;
            // 
            // IPAddressLabel
            // 
            IPAddressLabel.BackColor = Color.FromArgb(201, 201, 201);
            IPAddressLabel.Dock = DockStyle.Left;
            IPAddressLabel.Location = new Point(0, 0);
            IPAddressLabel.Name = "IPAddressLabel";
            IPAddressLabel.Size = new Size(100, 49);
            IPAddressLabel.Text = "IP";
            // 
            // MacAddressLabel
            // 
            MacAddressLabel.BackColor = Color.FromArgb(201, 201, 201);
            MacAddressLabel.Dock = DockStyle.Bottom;
            MacAddressLabel.Enabled = false;
            MacAddressLabel.Location = new Point(0, 195);
            MacAddressLabel.Name = "MacAddressLabel";
            MacAddressLabel.Size = new Size(539, 49);
            MacAddressLabel.Text = "MAC ADDRESS 00:00:91:f0:55:6e";
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(201, 201, 201);
            panel1.Controls.Add(GatewaySettingControl);
            panel1.Controls.Add(GatewayLabel);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 91);
            panel1.Name = "panel1";
            panel1.Size = new Size(539, 49);
            // 
            // GatewaySettingControl
            // 
            GatewaySettingControl.BackColor = Color.FromArgb(201, 201, 201);
            GatewaySettingControl.Dock = DockStyle.Fill;
            GatewaySettingControl.Location = new Point(100, 0);
            GatewaySettingControl.Name = "GatewaySettingControl";
            GatewaySettingControl.Size = new Size(439, 49);
            GatewaySettingControl.TabIndex = 7;
            // 
            // GatewayLabel
            // 
            GatewayLabel.BackColor = Color.FromArgb(201, 201, 201);
            GatewayLabel.Dock = DockStyle.Left;
            GatewayLabel.Location = new Point(0, 0);
            GatewayLabel.Name = "GatewayLabel";
            GatewayLabel.Size = new Size(100, 49);
            GatewayLabel.Text = "Gateway";
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(201, 201, 201);
            panel2.Controls.Add(SubnetSettingControl);
            panel2.Controls.Add(SubnetLabel);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 140);
            panel2.Name = "panel2";
            panel2.Size = new Size(539, 49);
            // 
            // SubnetSettingControl
            // 
            SubnetSettingControl.BackColor = Color.FromArgb(201, 201, 201);
            SubnetSettingControl.Dock = DockStyle.Fill;
            SubnetSettingControl.Location = new Point(100, 0);
            SubnetSettingControl.Name = "SubnetSettingControl";
            SubnetSettingControl.Size = new Size(439, 49);
            SubnetSettingControl.TabIndex = 7;
            // 
            // SubnetLabel
            // 
            SubnetLabel.BackColor = Color.FromArgb(201, 201, 201);
            SubnetLabel.Dock = DockStyle.Left;
            SubnetLabel.Location = new Point(0, 0);
            SubnetLabel.Name = "SubnetLabel";
            SubnetLabel.Size = new Size(100, 49);
            SubnetLabel.Text = "Subnet";
            // 
            // StaticSettingControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(201, 201, 201);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(MacAddressLabel);
            Controls.Add(StaticSettingPanel);
            Controls.Add(InfoLabel);
            Name = "StaticSettingControl";
            Size = new Size(539, 244);
            StaticSettingPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Private Fields

        private IContainer components;
        private Panel StaticSettingPanel;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Each field accepts octets from 0 to 255, as set in the constructor. The field with the
        /// active box receives the twiddle steps.
        /// </summary>
        private QuadNumericControl IPSettingControl;
        private QuadNumericControl GatewaySettingControl;
        private QuadNumericControl SubnetSettingControl;
        private TLabel InfoLabel;
        private TLabel MacAddressLabel;
        private TLabel IPAddressLabel;
        private TLabel GatewayLabel;
        private TLabel SubnetLabel;
        #endregion
    }
}
