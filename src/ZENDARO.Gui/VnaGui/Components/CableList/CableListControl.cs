/*
 * Shows a selectable list of cable or waveguide names, with a details panel for the selected
 * entry, and builds the menu panel that drives the list. DutLineType decides which singleton list
 * GatherCableNameList reads and which record InfoPanelPaint draws, and each selection change
 * repaints that panel. CableListMenu's buttons page and jump through the list.
 * CableListEnterMenu's Select button and a row double-click both raise CableListDoubleClickedEvent
 * with the current selected index. The constructor creates _cableListMenu, which the DutLineType
 * setter writes to, so the setter only works after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Common.Utilities;
using static ZENDARO.VnaGui.VnaGui.MenuEnum;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Gui.VnaGui.Components.CableList
{
    public class CableListControl : UserControl
    {
        #region Private Members

        /// <summary>
        /// Created on the first GatherCableNameList call and cleared on later calls rather than
        /// replaced, then handed to the touch list.
        /// </summary>
        private System.Collections.Generic.List<SelectableTouchItem> _itemList;
        private Color _messageColor;
        private Font _messageFont;
        private CableListMenu _cableListMenu;
        private CableListEnterMenu _cableListEnterMenu;
        private CollapsiblePanel _collapsiblePanel;
        /// <summary>
        /// Starts as a 12 px minimum; CalculateStringHeight turns it into the row step that
        /// InfoPanelPaint uses between lines.
        /// </summary>
        private int _itemHeight = 12;
        private DutLineType _dutLineType;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel InfoPanel;
        private SelectableTouchList CableNameTouchList;
        private System.Windows.Forms.Panel panel1;
        private EvreRex.TransparentControls.TLabel tLabel1;

        #endregion

        /// <summary>
        /// The font is assigned before CalculateStringHeight, which measures text in that font.
        /// </summary>
        public CableListControl()
        {
            InitializeComponent();

            _messageColor = Color.Black;
            _messageFont = new Font("Arial", 11, FontStyle.Bold);
            CalculateStringHeight();

            // Unsubscribed again in Dispose.
            CableNameTouchList.RowItemDoubleClickedEvent += CableNameTouchListRowItemDoubleClickedEvent;

            CreateCableListMenu();
        }

        private ZENDARO.Common.Utilities.CableList.CableInformation GetCableInformation(int index)
        {
            return ZENDARO.Common.Utilities.CableList.Instance.GetCableInfo(index);
        }

        private WaveguideList.WaveguideInformation GetWaveguideInformation(int index)
        {
            return WaveguideList.Instance.GetWaveguideInfo(index);
        }

        #region Public Methods

        /// <summary>
        /// Carries the touch list's SelectedIndex, which is -1 or lower when nothing is selected if
        /// the list uses that convention.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> CableListDoubleClickedEvent;

        /// <summary>
        /// This and the following navigation and activation methods forward straight to the touch
        /// list, which owns the selection and scrolling.
        /// </summary>
        internal void HandleKeyTwiddle(bool isUp)
        {
            CableNameTouchList.HandleKeyTwiddle(isUp);
        }

        internal void PageUp()
        {
            CableNameTouchList.PageUp();
        }

        internal void PageDown()
        {
            CableNameTouchList.PageDown();
        }

        internal void TopOfList()
        {
            CableNameTouchList.TopOfList();
        }

        internal void BottomOfList()
        {
            CableNameTouchList.BottomOfList();
        }

        internal void OnActivation()
        {
            CableNameTouchList.OnActivation();
        }

        internal void OnDeactivation()
        {
            CableNameTouchList.OnDeactivation();
        }

        /// <summary>
        /// Called by the Select button in CableListEnterMenu, so it raises the same event as a row
        /// double-click.
        /// </summary>
        internal void HandleUpdate()
        {
            OnCableListDoubleClickedEvent(new OneParamEventArg<int>(CableNameTouchList.SelectedIndex));
        }

        /// <summary>
        /// The header text names the list and shows its version. Each non-null name becomes a row
        /// with a leading space in its text, and null names get no row.
        /// </summary>
        public void GatherCableNameList(int index)
        {
            List<string> names;

            if (DutLineType == DutLineType.Waveguide)
            {
                tLabel1.Text = "Waveguide List (" + WaveguideList.Instance.WaveguideListVersion + ")";
                names = WaveguideList.Instance.WaveguideNameList;
            }
            else
            {
                tLabel1.Text = "Cable List (" + ZENDARO.Common.Utilities.CableList.Instance.CableListVersion + ")";
                names = ZENDARO.Common.Utilities.CableList.Instance.CableNameList;
            }

            if (_itemList == null)
            {
                _itemList = new System.Collections.Generic.List<SelectableTouchItem>();
            }
            else
            {
                _itemList.Clear();
            }

            foreach (string name in names)
            {
                if (name != null)
                {
                    _itemList.Add(new SelectableTouchItem(){Text = " " + name});
                }
            }

            // The items are assigned before the selection, so index refers to the freshly built
            // rows.
            CableNameTouchList.ItemList = _itemList;

            CableNameTouchList.SelectedIndex = index;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs once from the constructor. If "A" measures 17.3 px high, the cast gives 17,
        /// Math.Max with 12 keeps 17, and adding 2 gives 19. A 10 px measurement gives 12 + 2 = 14.
        /// </summary>
        private void CalculateStringHeight()
        {
            using (Graphics g = this.CreateGraphics())
            {
                _itemHeight = Math.Max((int)g.MeasureString("A", _messageFont).Height, _itemHeight) + 2;
                g.Dispose();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// x holds the vertical offset and y the horizontal one, because they are passed to
        /// DrawString in that order. The panel is always cleared, and nothing more is drawn while
        /// no row is selected.
        /// </summary>
        private void InfoPanelPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int x = 4;
            int y = 5;

            g.Clear(InfoPanel.BackColor);

            if (CableNameTouchList.SelectedIndex < 0)
                return;

            using (SolidBrush brush = new SolidBrush(_messageColor))
            {
                // Five lines stacked _itemHeight apart; with a 19 px step their tops fall at 4,
                // 23, 42, 61 and 80.
                if (DutLineType == DutLineType.Waveguide)
                {
                    WaveguideList.WaveguideInformation waveguideInfo = GetWaveguideInformation(CableNameTouchList.SelectedIndex);

                    string nameLine = "Waveguide Name : " + waveguideInfo.WaveguideName;
                    // Dividing by GigaMagnitude shows the value in GHz to three decimals. A
                    // floating-point 2500000000 prints as "2.500 GHz".
                    string cutoffLine = "Cutoff Freq : " + string.Format("{0:0.000}", waveguideInfo.CutoffFrequency / Terminator.GigaMagnitude) + " GHz";
                    // The loss value uses default number formatting, unlike the three frequency
                    // lines.
                    string lossLine = "MidBand Loss : " + waveguideInfo.MidBandLoss + " (dB/m)";
                    string startLine = "Start Freq : " + string.Format("{0:0.000}", waveguideInfo.StartFrequency / Terminator.GigaMagnitude) + " GHz";
                    string stopLine = "Stop Freq : " + string.Format("{0:0.000}", waveguideInfo.StopFrequency / Terminator.GigaMagnitude) + " GHz";

                    g.DrawString(nameLine, _messageFont, brush, y, x);
                    x += _itemHeight;
                    g.DrawString(cutoffLine, _messageFont, brush, y, x);
                    x += _itemHeight;
                    g.DrawString(lossLine, _messageFont, brush, y, x);
                    x += _itemHeight;
                    g.DrawString(startLine, _messageFont, brush, y, x);
                    x += _itemHeight;
                    g.DrawString(stopLine, _messageFont, brush, y, x);
                }
                else
                {
                    // Six lines in all; with a 19 px step the last starts at 4 + 5 × 19 = 99,
                    // inside the 122 px panel.
                    ZENDARO.Common.Utilities.CableList.CableInformation cableInfo = GetCableInformation(CableNameTouchList.SelectedIndex);
                    string line = "Cable Name: " + cableInfo.CableName;
                    g.DrawString(line, _messageFont, brush, y, x);

                    x += _itemHeight;
                    line = "Prop Velocity: " + cableInfo.PropVelocity;
                    g.DrawString(line, _messageFont, brush, y, x);

                    x += _itemHeight;
                    line = "Freq (MHz)     Loss (dB/m)";
                    g.DrawString(line, _messageFont, brush, y, x);

                    x += _itemHeight;
                    // Indents the three frequency and loss rows by 10 px, from 5 to 15.
                    y += 10;
                    // Dividing by MegaMagnitude gives MHz, e.g. 1000000000 shows as 1000. Arial is
                    // proportional, so the fixed spaces only roughly line up the loss column.
                    line = (cableInfo.Frequency1 / Terminator.MegaMagnitude) + "              " + cableInfo.CableLoss1;
                    g.DrawString(line, _messageFont, brush, y, x);

                    x += _itemHeight;
                    line = (cableInfo.Frequency2 / Terminator.MegaMagnitude) + "              " + cableInfo.CableLoss2;
                    g.DrawString(line, _messageFont, brush, y, x);

                    x += _itemHeight;
                    line = (cableInfo.Frequency3 / Terminator.MegaMagnitude) + "              " + cableInfo.CableLoss3;
                    g.DrawString(line, _messageFont, brush, y, x);
                }
            }
        }

        private void CableNameTouchListSelectedIndexChangedEvent(object sender, EventArgs e)
        {
            // Forces InfoPanelPaint to redraw the details for the new selection.
            InfoPanel.Invalidate();
        }

        void OnCableListDoubleClickedEvent(OneParamEventArg<int> e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            EventHandler<OneParamEventArg<int>> handler = CableListDoubleClickedEvent;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        void CableNameTouchListRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            // Reports the list's SelectedIndex rather than the value carried by e.
            OnCableListDoubleClickedEvent(new OneParamEventArg<int>(CableNameTouchList.SelectedIndex));
        }

        #endregion

        public DutLineType DutLineType
        {
            get { return _dutLineType; }
            // Only the menu's HeaderKeyName changes here. The list and the info panel keep their
            // old contents until GatherCableNameList runs or the panel repaints.
            set
            {
                this._dutLineType = value;
                _cableListMenu.HeaderKeyName = value == DutLineType.Waveguide ? "WaveguideList" : "CableList";
            }
        }

        public int SelectedIndex
        {
            get { return CableNameTouchList.SelectedIndex; }
        }

        public string CableListMenuName
        {
            get { return "CableListMenu"; }
        }

        /// <summary>
        /// The null checks make repeated calls do nothing. The navigation menu is added before the
        /// non-collapsible Select menu. The panel starts hidden and docked to fill, so the host
        /// must show and place it.
        /// </summary>
        private void CreateCableListMenu()
        {
            if (_collapsiblePanel == null)
            {
                _collapsiblePanel = new CollapsiblePanel(CableListMenuName);

                //Add the Cable List Controller
                if (_cableListMenu == null)
                    _cableListMenu = new CableListMenu(this){HeaderKeyName = "CableList"};

                _collapsiblePanel.AddCollapsibleMenu(_cableListMenu);
                _cableListEnterMenu = new CableListEnterMenu(this){NonCollapsibleMenu = true};
                _collapsiblePanel.AddCollapsibleMenu(_cableListEnterMenu);

                _collapsiblePanel.Visible = false;
                _collapsiblePanel.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Returns the CollapsiblePanel, not the CableListMenu instance of the same name.
        /// </summary>
        public CollapsiblePanel CableListMenu
        {
            get { return _collapsiblePanel; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaches the handler attached in the constructor.
            CableNameTouchList.RowItemDoubleClickedEvent -= CableNameTouchListRowItemDoubleClickedEvent;

            base.Dispose(disposing);
        }

        /// <summary>
        /// InfoPanel is docked to the bottom at 122 px high. The list, anchored on all sides, runs
        /// from 23 to 108, leaving 6 px above the panel's top at 114.
        /// </summary>
        private void InitializeComponent()
        {
            this.InfoPanel = new System.Windows.Forms.Panel();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.CableNameTouchList = new SelectableTouchList();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // InfoPanel
            // 
            this.InfoPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.InfoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.InfoPanel.Location = new System.Drawing.Point(0, 114);
            this.InfoPanel.Name = "InfoPanel";
            this.InfoPanel.Size = new System.Drawing.Size(205, 122);
            this.InfoPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.InfoPanelPaint);
            // 
            // tLabel1
            // 
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tLabel1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.tLabel1.Location = new System.Drawing.Point(2, 2);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(200, 23);
            this.tLabel1.TabIndex = 3;
            this.tLabel1.Text = "Cable List";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.panel1.Controls.Add(this.CableNameTouchList);
            this.panel1.Controls.Add(this.tLabel1);
            this.panel1.Controls.Add(this.InfoPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(205, 236);
            // 
            // CableNameTouchList
            // 
            this.CableNameTouchList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.CableNameTouchList.BackColor = System.Drawing.Color.Red;
            this.CableNameTouchList.Location = new System.Drawing.Point(2, 23);
            this.CableNameTouchList.Name = "CableNameTouchList";
            this.CableNameTouchList.Size = new System.Drawing.Size(200, 85);
            this.CableNameTouchList.TabIndex = 4;
            this.CableNameTouchList.SelectedIndexChangedEvent += new System.EventHandler(this.CableNameTouchListSelectedIndexChangedEvent);
            // 
            // CableListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Name = "CableListControl";
            this.Size = new System.Drawing.Size(205, 236);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds four navigation buttons that act on the owning CableListControl when released.
    /// </summary>
    public class CableListMenu : CollapsibleMenu
    {
        private MenuButton _menuTop;
        private MenuButton _menuBottom;
        private MenuButton _menuPageUp;
        private MenuButton _menuPageDown;
        private readonly CableListControl _cableListControl;

        public CableListMenu(CableListControl ctrl)
        {
            KeyName = "CableListMenu";
            _cableListControl = ctrl;
        }

        protected override void InitializeMenus()
        {
            _menuTop = new MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "Top",
                ShortcutAllowed = false
            };

            _menuBottom = new MenuButton(Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "Bottom",
                ShortcutAllowed = false
            };

            _menuPageUp = new MenuButton(Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "PageUp",
                ShortcutAllowed = false
            };

            _menuPageDown = new MenuButton(Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "PageDown",
                ShortcutAllowed = false
            };

            AddControl(_menuPageUp);
            AddControl(_menuPageDown);
            AddControl(_menuTop);
            AddControl(_menuBottom);
        }

        /// <summary>
        /// Button headers are looked up with the same resource keys as their MenuKeyName values.
        /// The menu header is then refreshed from HeaderKeyName.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            _menuTop.Header = ResourceManager.Instance.GetString("Top");
            _menuBottom.Header = ResourceManager.Instance.GetString("Bottom");
            _menuPageUp.Header = ResourceManager.Instance.GetString("PageUp");
            _menuPageDown.Header = ResourceManager.Instance.GetString("PageDown");

            UpdateHeaderName();
        }

        public void UpdateHeaderName()
        {
            Header = ResourceManager.Instance.GetString(HeaderKeyName);
        }

        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Common.Menus.Enumerations.ButtonType, Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only a release acts, so pressing a button alone does nothing. The sender is matched
            // by reference against the four buttons.
            if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Released)
            {
                if (sender == _menuBottom)
                    _cableListControl.BottomOfList();
                else if (sender == _menuPageDown)
                    _cableListControl.PageDown();
                else if (sender == _menuPageUp)
                    _cableListControl.PageUp();
                else if (sender == _menuTop)
                    _cableListControl.TopOfList();
            }
        }
    }


    /// <summary>
    ///  The "Select" menu in the menu controller
    /// </summary>
    public class CableListEnterMenu : CollapsibleMenu
    {
        private MenuButton _menuEnter;
        private readonly CableListControl _cableListControl;

        public CableListEnterMenu(CableListControl ctrl)
        {
            _cableListControl = ctrl;
        }

        protected override void InitializeMenus()
        {
            KeyName = "CableListEnterMenu";

            _menuEnter = new MenuButton(Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "Select",
                ShortcutAllowed = false
            };

            AddControl(_menuEnter);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // The header always uses the "CableList" key, whatever DutLineType is set to.
            Header = ResourceManager.Instance.GetString("CableList");
            _menuEnter.Header = ResourceManager.Instance.GetString("Select");
        }

        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Common.Menus.Enumerations.ButtonType, Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // On release, HandleUpdate raises CableListDoubleClickedEvent with the current
            // selection.
            if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Released)
            {
                _cableListControl.HandleUpdate();
            }
        }
    }
}
