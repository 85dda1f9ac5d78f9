/*
 * Runs a two-pane setup dialog for a distance-to-fault or time-domain display. The left pane holds
 * a touch list of the current settings, and the right pane switches between an info/hint panel and
 * a cable or waveguide list. On activation it builds the rows for the current ViewType, subscribes
 * to the injected sweep, distance or time-domain views, and hands shared collapsible menus to its
 * menu controller; OnDeactivation undoes these steps. Property changes, index changes, button
 * clicks and the parameter entry box closing all lead to UpdateDTFAidInfo, which starts an info
 * query, rebuilds the row texts and returns the selection to Continue. Choosing a row opens the
 * cable list, leaves the dialog, binds a view property to the entry box, or switches to a
 * selection menu, and _activeType and _menuChangedWatch record which mode Enter, Escape and the
 * arrow keys act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.RoundTextBox;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.Components.CableList;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using static ZENDARO.Common.Utilities.CableList;
using static ZENDARO.Common.Utilities.WaveguideList;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.SysServices;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Gui.VnaGui.DTFAid
{
    /// <summary>
    /// The views, buttons and shared panels must be assigned through the properties below before
    /// OnActivation runs. OnActivation dereferences WindowingButton in every mode and DataPntButton
    /// outside the VNA menu mode.
    /// </summary>
    public class DTFAidSetup : DialogBaseControl, IDataView
    {
        /// <summary>
        /// The right pane stacks the info panel and the cable list, both docked to fill it. The
        /// ActiveType setter keeps exactly one of them visible.
        /// </summary>
        private readonly Panel _rightPanel;
        private readonly Panel _leftPanel;

        /// <summary>
        /// One row per entry of _displayList, in the same order. GatherItemListInfo builds it and
        /// passes it to the touch list, so a touch list index and a _displayList index name the
        /// same setting.
        /// </summary>
        private List<SelectableTouchItem> _itemList;

        /// <summary>
        /// The injected views supply the values shown and are the targets of the bindings handed to
        /// the parameter entry box. Only _distView and _freqView are null-checked before the rows
        /// are built.
        /// </summary>
        private ITimeDomain _timeDomainView;
        private IDistance _distView;
        private IFrequency _freqView;
        private ISweep _sweepView;
        private readonly DTFAidMenuController _menuCtrl;
        private readonly DTFInfoPanel _msgCtrl;
        private readonly CableListControl _cableListControl;
        /// <summary>
        /// This flag is true from the moment GatherDTFInfo subscribes to DTFAidInfoReadyEvent until
        /// the ready handler or UnBindView unsubscribes. While it is set, further refreshes neither
        /// start another query nor add the handler a second time.
        /// </summary>
        private bool _isQuerying;
        /// <summary>
        /// The info and hint lines are reused by GatherDTFInfoResult and HandleParameterSelected.
        /// Each clears both lists before filling them and passes them to the info panel.
        /// </summary>
        private List<string> _infoList;
        private List<string> _hintList;
        /// <summary>
        /// Lists which setting rows appear, and in what order, for the current ViewType.
        /// HandleItemSelected and HandleParameterSelected map the touch list's SelectedIndex
        /// straight into this list.
        /// </summary>
        private List<DTFAidItemEnum> _displayList;
        /// <summary>
        /// Shared menus are created by the menu controller only on the first activation. Later
        /// activations only update them.
        /// </summary>
        private bool _requiredSharedMenus = true;
        private readonly object _lockObj = new object();

        /// <summary>
        /// Collected from the DataPntSelection and WindowingSelectionMenu setters and from
        /// OnActivation, which appends the cable list menu. The list is given to the menu
        /// controller on activation, then removed from it and cleared on deactivation.
        /// </summary>
        private List<CollapsiblePanel> _sharedMenuList;
        private CollapsiblePanel _datePnts;
        private CollapsiblePanel _windowingMenu;
        /// <summary>
        /// Raised with null event args as the last step of OnDeactivation.
        /// </summary>
        public event EventHandler DeactivatedEvent;
        /// <summary>
        /// Set when a row has switched the menu controller away from DTFAidMenu (to the cable list,
        /// data points or windowing menu). While it is set, Enter refreshes instead of opening a
        /// row, and UpdateToDefaultSetup switches the menu back.
        /// </summary>
        private bool _menuChangedWatch;

        /// <summary>
        /// Decides whether the arrow keys and Enter act on the settings touch list (Setup) or on
        /// the cable list (CableList).
        /// </summary>
        private DTFAidActiveType _activeType;


        /// <summary>
        /// Builds the panes and their fixed contents. The touch list is attached to the left pane,
        /// and the menu controller receives its sync context, entry box and managers, only in
        /// OnActivation.
        /// </summary>
        public DTFAidSetup()
        {
            InitializeComponent();
            // Layout is suspended while the panes and child controls are added, so they are
            // arranged once at ResumeLayout.
            SuspendLayout();

            Title = ResourceManager.Instance.GetString("DTFInfo");

            _rightPanel = new Panel();
            _leftPanel = new Panel();

            // The right pane is half the application control panel width plus 25 pixels, at the
            // panel's full height. AdjustControlSize reapplies the same size whenever it resizes
            // the dialog.
            _rightPanel.Size = new Size(AppControlPanel.Width / 2 + 25, AppControlPanel.Height);
            _rightPanel.Dock = DockStyle.Right;
            _rightPanel.BackColor = Color.White;

            _leftPanel.Dock = DockStyle.Fill;
            _leftPanel.BackColor = Color.YellowGreen;

            AddControl(_leftPanel);
            AddControl(_rightPanel);

            // The cable list starts hidden, so the info panel shows first. Setting ActiveType to
            // CableList swaps their visibility.
            _cableListControl = new CableListControl { Dock = DockStyle.Fill, Visible = false };

            // The menu controller gets a reference to this dialog and is registered as the
            // dialog's menu.
            _menuCtrl = new DTFAidMenuController(this) { Dock = DockStyle.Fill};
            AddMenu(_menuCtrl);

            // This is the resource key of the default status message. The ActiveType setter swaps
            // it for a cable or waveguide list message and restores it in Setup mode.
            DefaultMessage = "DialogMsgDTFAid";
            _msgCtrl = new DTFInfoPanel { Dock = DockStyle.Fill };

            _rightPanel.Controls.Add(_msgCtrl);
            _rightPanel.Controls.Add(_cableListControl);
            ResumeLayout();
            _requiredSharedMenus = true;
            _displayList = new List<DTFAidItemEnum>();
        }

        /// <summary>
        /// Sets the initial size to the primary screen size minus 35 pixels in each direction.
        /// AdjustControlSize may later shrink or re-centre the dialog within the dialog manager's
        /// client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // DTFAidSetup
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "DTFAidSetup";
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 35, Screen.PrimaryScreen.Bounds.Height - 35);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Write-only. Each assignment appends the panel to _sharedMenuList and creates the list on
        /// first use. OnDeactivation clears the list, so the panel is offered again only if it is
        /// assigned again.
        /// </summary>
        public CollapsiblePanel DataPntSelection
        {
            set
            {
                _datePnts = value;
                if (_sharedMenuList == null)
                {
                    _sharedMenuList = new List<CollapsiblePanel>();
                }
                _sharedMenuList.Add(_datePnts);
            }
        }

        /// <summary>
        /// Outside the VNA menu mode, OnActivation subscribes to this button's clicks and
        /// OnDeactivation unsubscribes; a click refreshes the displayed info.
        /// </summary>
        public IButton DataPntButton
        {
            get; set;
        }


        /// <summary>
        /// Chooses the dialog title, the row set, the info text, and which view BindView and
        /// UnBindView subscribe to.
        /// </summary>
        public DTFAidViewType ViewType
        {
            get; set;
        }


        /// <summary>
        /// Follows the same rule as DataPntSelection: each assignment appends the windowing panel
        /// to _sharedMenuList.
        /// </summary>
        public CollapsiblePanel WindowingSelectionMenu
        {
            set
            {
                _windowingMenu = value;
                if (_sharedMenuList == null)
                {
                    _sharedMenuList = new List<CollapsiblePanel>();
                }
                _sharedMenuList.Add(_windowingMenu);
            }
        }

        /// <summary>
        /// OnActivation subscribes to this button's clicks in every mode, so it must be set before
        /// activation.
        /// </summary>
        public  IButton WindowingButton
        {
            get; set;
        } 

        /// <summary>
        /// Write-only. Both this view and the distance view must be set, or GatherItemListInfo
        /// produces no rows.
        /// </summary>
        public IFrequency FreqView
        {
            set => _freqView = value;
        }

        public IDistance DistView
        {
            get => _distView;
            set => _distView = value;
        }

        public ITimeDomain TimeDomainView
        {
            get => _timeDomainView;
            set => _timeDomainView = value;
        }

        public ISweep SweepView
        {
            set => _sweepView = value;
        }

        /// <summary>
        /// Subscribes to view notifications by ViewType. The sweep view is always watched. In
        /// DTFAid mode the distance view is watched; in the other modes the time-domain view is,
        /// and it reuses the distance view's index handlers. The explicit casts throw
        /// InvalidCastException if a view object does not implement INotifyPropertyChanged.
        /// </summary>
        public void BindView()
        {
            if(_sweepView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)_sweepView).PropertyChanged += SweepViewPropertyChanged;
            }

            if(ViewType == DTFAidViewType.DTFAid)
            {
                if(_distView != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)_distView).PropertyChanged += DistanceViewPropertyChanged;
                    _distView.CableNameIndexChanged += DistViewCableNameIndexChanged;
                    _distView.WaveguideNameIndexChanged += DistViewWaveguideNameIndexChanged;
                }
            }
            else
            {
                if(_timeDomainView != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)_timeDomainView).PropertyChanged += TimeDomainViewPropertyChanged;
                    _timeDomainView.CableNameIndexChanged += DistViewCableNameIndexChanged;
                    _timeDomainView.WaveguideNameIndexChanged += DistViewWaveguideNameIndexChanged;
                    // Only the time-domain view reports processing type changes. The info text
                    // shows Low pass or Band pass depending on that type.
                    _timeDomainView.ProcessingTypeChangedEvent += TimeDomainViewProcessingTypeChangedEvent;
                }
            }
        }

        /// <summary>
        /// Refreshes because the Transformation processing line in the info text depends on the
        /// processing type.
        /// </summary>
        private void TimeDomainViewProcessingTypeChangedEvent(object sender, EventArgs e)
        {
            UpdateDTFAidInfo();
        }

        /// <summary>
        /// Reverses BindView. It also drops a pending DTFAidInfoReadyEvent subscription and clears
        /// _isQuerying, so the next activation can query again. ViewType must still have the value
        /// it had at BindView time, because the branch chosen here decides which view's handlers
        /// are removed.
        /// </summary>
        public void UnBindView()
        {
            if((_distView != null) && _isQuerying)
            {
                _isQuerying = false;
                _distView.DTFAidInfoReadyEvent -= DistViewDTFAidInfoReadyEvent;
            }
            if(_sweepView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)_sweepView).PropertyChanged -= SweepViewPropertyChanged;
            }
            if(ViewType == DTFAidViewType.DTFAid)
            {
                if(_distView != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)_distView).PropertyChanged -= DistanceViewPropertyChanged;
                    _distView.CableNameIndexChanged -= DistViewCableNameIndexChanged;
                    _distView.WaveguideNameIndexChanged -= DistViewWaveguideNameIndexChanged;
                }
            }
            else
            {
                if(_timeDomainView != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)_timeDomainView).PropertyChanged -= TimeDomainViewPropertyChanged;
                    _timeDomainView.CableNameIndexChanged -= DistViewCableNameIndexChanged;
                    _timeDomainView.WaveguideNameIndexChanged -= DistViewWaveguideNameIndexChanged;
                    _timeDomainView.ProcessingTypeChangedEvent -= TimeDomainViewProcessingTypeChangedEvent;
                }
            }
        }

        /// <summary>
        /// Fits the dialog into the dialog manager's client area minus one fifth of each dimension,
        /// centred. For example, a client area of 800x480 gives dx 160 and dy 96, so the target is
        /// 640x384 at (X+80, Y+48). The first branch resizes when either dimension is below the
        /// target. The second resizes when both reach the target but one exceeds the client area.
        /// Otherwise the size is kept.
        /// </summary>
        private void AdjustControlSize()
        {
            int dx = DialogMngr.ClientRectangle.Width / 5;
            int dy = DialogMngr.ClientRectangle.Height / 5;

            if(!((Size.Width >= (DialogMngr.ClientRectangle.Width - dx)) && (Size.Height >= (DialogMngr.ClientRectangle.Height - dy))))
            {
                Size = new Size(DialogMngr.ClientRectangle.Width - dx, DialogMngr.ClientRectangle.Height - dy);
                Location = new Point(DialogMngr.ClientRectangle.X + dx / 2, DialogMngr.ClientRectangle.Y + dy / 2);
                _rightPanel.Size = new Size(AppControlPanel.Width / 2 + 25, AppControlPanel.Height);
            }
            else if(Size.Width > DialogMngr.ClientRectangle.Width || Size.Height > DialogMngr.ClientRectangle.Height)
            {
                Size = new Size(DialogMngr.ClientRectangle.Width - dx, DialogMngr.ClientRectangle.Height - dy);
                Location = new Point(DialogMngr.ClientRectangle.X + dx / 2, DialogMngr.ClientRectangle.Y + dy / 2);
                _rightPanel.Size = new Size(AppControlPanel.Width / 2 + 25, AppControlPanel.Height);
            }
        }

        /// <summary>
        /// Activation order matters here. GatherDisplayList must run before UpdateDTFAidInfo so
        /// that rows and the Continue index exist. The menu controller needs its context objects
        /// before its shared menus are created or updated. Event subscriptions made here are
        /// removed in OnDeactivation.
        /// </summary>
        internal override void OnActivation()
        {
            AdjustControlSize();
            base.OnActivation();
            switch(ViewType)
            {
                case DTFAidViewType.DTFAid:
                    Title = ResourceManager.Instance.GetString("DTFAid");
                    break;

                case DTFAidViewType.DistanceInfo:
                    Title = ResourceManager.Instance.GetString("DistanceInfo");
                    break;

                case DTFAidViewType.TimeInfo:
                    Title = ResourceManager.Instance.GetString("TimeInfo");
                    break;
            }
            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = _leftPanel;
            // This runs before GatherDisplayList, so it reads the previous activation's list; on
            // the first activation the list is empty and IndexOf gives -1. UpdateDTFAidInfo below
            // sets the selection again once the list has been rebuilt.
            TouchListCtrl.SelectedIndex = _displayList.IndexOf(DTFAidItemEnum.Continue);
            _leftPanel.Controls.Add(TouchListCtrl);
            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            GatherDisplayList();
            UpdateDTFAidInfo();
            BindView();

            // The controller needs the sync context, entry box and managers before it can create
            // or update shared menus.
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;

            // Runs only on the first activation; afterwards the existing shared menus are only
            // refreshed by UpdateSharedMenus.
            if(_requiredSharedMenus)
            {
                _menuCtrl.CreateSharedMenus();
                _requiredSharedMenus = false;
            }
            _menuCtrl.UpdateSharedMenus();

            if(_sharedMenuList == null)
            {
                _sharedMenuList = new List<CollapsiblePanel>();
            }
            // The cable list menu is appended on every activation. OnDeactivation removes and
            // clears the whole list, so the menu is not added twice.
            _sharedMenuList.Add(_cableListControl.CableListMenu);
            _menuCtrl.AddSharedMenus(_sharedMenuList);

            // These three subscriptions are undone in OnDeactivation. Closing the entry box
            // refreshes the rows, and double-clicks on either list open the chosen item.
            ParameterEntryBox.Deactivate += ParameterEntryBoxDeactivate;
            TouchListCtrl.RowItemDoubleClickedEvent += TouchListCtrlRowItemDoubleClickedEvent;
            _cableListControl.CableListDoubleClickedEvent += CableListControlCableListDoubleClickedEvent;
            TouchListCtrl.OnActivation();

            // The controller is told the view type and given the views after they have been bound,
            // so its menus can act on the same objects.
            _menuCtrl.ViewType = ViewType;
            _menuCtrl.DistView = DistView;
            _menuCtrl.TimeDomainView = TimeDomainView;

            // If the controller is not already on DTFAidMenu, assigning the name switches to it.
            // If it already is, the name is not reassigned and HandleActivation is called instead.
            if(!_menuCtrl.ActiveMenuKeyName.Equals("DTFAidMenu"))
            {
                _menuCtrl.ActiveMenuKeyName = "DTFAidMenu";
            }
            else
            {
                _menuCtrl.HandleActivation();
            }

            // Removing the handler before adding it keeps a single subscription if the dialog is
            // activated more than once without a deactivation in between.
            WindowingButton.ButtonClickedEvent -= WindowingButtonButtonClickedEvent;
            WindowingButton.ButtonClickedEvent += WindowingButtonButtonClickedEvent;
            // The data point button is wired only outside the VNA menu mode, matching
            // HandleParameterSelected, which edits data points through a selection menu there and
            // through the entry box in VNA mode.
            if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
            {
                DataPntButton.ButtonClickedEvent -= DataPntButtonButtonClickedEvent;
                DataPntButton.ButtonClickedEvent += DataPntButtonButtonClickedEvent;
            }
        }

        /// <summary>
        /// Refreshes the rows and info after the data point selection menu is used.
        /// </summary>
        void DataPntButtonButtonClickedEvent(object sender, ButtonEventArg e)
        {
            UpdateDTFAidInfo();
        }

        void WindowingButtonButtonClickedEvent(object sender, ButtonEventArg e)
        {
            UpdateDTFAidInfo();
        }

        /// <summary>
        /// Undoes OnActivation: unsubscribes, deactivates the lists and the entry box, unbinds the
        /// views, detaches the touch list from the left pane, and hands the shared menus back. It
        /// raises DeactivatedEvent last, after all teardown is done.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            ParameterEntryBox.Deactivate -= ParameterEntryBoxDeactivate;
            _menuCtrl.DeActivateParameterEntryBox();

            WindowingButton.ButtonClickedEvent -= WindowingButtonButtonClickedEvent;
            if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
            {
                DataPntButton.ButtonClickedEvent -= DataPntButtonButtonClickedEvent;
            }

            TouchListCtrl.RowItemDoubleClickedEvent -= TouchListCtrlRowItemDoubleClickedEvent;
            _cableListControl.CableListDoubleClickedEvent -= CableListControlCableListDoubleClickedEvent;

            TouchListCtrl.OnDeactivation();
            _cableListControl.OnDeactivation();

            UnBindView();
            _leftPanel.Controls.Remove(TouchListCtrl);

            if(_sharedMenuList != null)
            {
                // After this, the list no longer holds the panels given through the setters. A
                // later activation adds only the cable list menu unless those setters are assigned
                // again.
                _menuCtrl.RemovdedSharedMenus(_sharedMenuList);
                _sharedMenuList.Clear();
            }
            _menuCtrl.HandleDeactivation();

            OnDeactivatedEvent(null);
        }

        /// <summary>
        /// Key handling runs under _lockObj. Keys covered by a case mark the event handled, even
        /// when the case does nothing, such as an arrow key while the left pane is disabled. Other
        /// keys leave e.Handled unchanged.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = true;
            lock(_lockObj)
            {
                switch(e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            // Escape from a sub-menu refreshes the rows and returns to DTFAidMenu.
                            // Escape from DTFAidMenu itself leaves the dialog through
                            // OnEscapeKeyPressed.
                            if(!_menuCtrl.ActiveMenuKeyName.Equals("DTFAidMenu"))
                            {
                                UpdateDTFAidInfo();
                                _menuCtrl.ActiveMenuKeyName = "DTFAidMenu";
                            }
                            else
                            {
                                OnEscapeKeyPressed();
                            }
                            break;
                        }

                    case Keys.Enter:
                        {
                            // In cable list mode, Enter acts like a double-click on the selected
                            // cable or waveguide. In setup mode, Enter refreshes if a selection
                            // menu is open, and otherwise opens the selected row.
                            if(_activeType == DTFAidActiveType.CableList)
                            {
                                CableListControlCableListDoubleClickedEvent(this, new OneParamEventArg<int>(_cableListControl.SelectedIndex));
                            }
                            else
                            {
                                if(_menuChangedWatch)
                                {
                                    UpdateDTFAidInfo();
                                }
                                else
                                {
                                    HandleItemSelected();
                                }
                            }
                            break;
                        }
                    // Up and F5 call HandleKeyTwiddle(false), and Down and F4 call it with true,
                    // on whichever list _activeType selects. In Setup mode nothing moves while the
                    // left pane is disabled, as it is while the cable list or a selection menu is
                    // in use.
                    case Keys.Up:
                    case Keys.F5:
                        if(_activeType == DTFAidActiveType.Setup)
                        {
                            if(!_leftPanel.Enabled)
                            {
                                break;
                            }
                            TouchListCtrl.HandleKeyTwiddle(false);
                        }
                        else
                        {
                            _cableListControl.HandleKeyTwiddle(false);
                        }
                        break;

                    case Keys.F4:
                    case Keys.Down:
                        if(_activeType == DTFAidActiveType.Setup)
                        {
                            if(!_leftPanel.Enabled)
                            {
                                break;
                            }
                            TouchListCtrl.HandleKeyTwiddle(true);
                        }
                        else
                        {
                            _cableListControl.HandleKeyTwiddle(true);
                        }

                        break;

                    default:
                        {
                            handled = false;
                            break;
                        }
                }

                if(handled)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Write-only mode switch. It swaps which right-pane control is visible, activates or
        /// deactivates the cable list, and picks the status message key. The CableList branch reads
        /// _distView.DutLineType, so the distance view must be set before switching to it.
        /// </summary>
        private DTFAidActiveType ActiveType
        {
            set
            {
                _activeType = value;
                if(_activeType == DTFAidActiveType.Setup)
                {
                    DefaultMessage = "DialogMsgDTFAid";
                    _msgCtrl.Visible = true;
                    _cableListControl.Visible = false;
                    _cableListControl.OnDeactivation();
                }
                else
                {
                    DefaultMessage = (_distView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide) ? "DialogMsgWaveguideListDefault" : "DialogMsgCableListDefault";
                    _msgCtrl.Visible = false;
                    _cableListControl.Visible = true;
                    _cableListControl.OnActivation();
                }
                // Shows the message for the key just chosen, so the status line matches the new
                // mode at once.
                ShowDefaultMessage();
            }
        }

        /// <summary>
        /// Outside the VNA menu mode the count is formatted by GuiEnum.ToDataPointString. In VNA
        /// mode the raw DataPoints value is shown with ToString.
        /// </summary>
        private string GetDataPoints()
        {
            if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
            {
                return GuiEnum.ToDataPointString(_sweepView.DataPoints);
            }
            return _sweepView.DataPoints.ToString();
                      
        }

        /// <summary>
        /// Looks up the cable entry by its index in the shared cable list; the waveguide lookup
        /// below does the same for the waveguide list.
        /// </summary>
        private CableInformation GetCableInformation(int index)
        {
            return ZENDARO.Common.Utilities.CableList.Instance.GetCableInfo(index);
        }

        private WaveguideInformation GetWaveguideInformation(int index)
        {
            return WaveguideList.Instance.GetWaveguideInfo(index);
        }

        /// <summary>
        /// Maps the window type to an index into WindowingString: Rectangluar 0, Nominal 1, LowSideLobe 2,
        /// MinSideLobe 3. Any other value keeps index 0. Gives "-" when there is no distance view.
        /// </summary>
        private string GetWindowing()
        {
            string result = "-";
            if(_distView != null)
            {
                int index = 0;
                switch(_distView.WindowType)
                {
                    case GuiEnum.TDWindowType.LowSideLobe:
                        index = 2;
                        break;

                    case GuiEnum.TDWindowType.MinSideLobe:
                        index = 3;
                        break;

                    case GuiEnum.TDWindowType.Nominal:
                        index = 1;
                        break;

                    case GuiEnum.TDWindowType.Rectangluar:
                        index = 0;
                        break;
                }
                // The index chosen above picks a resource key from MenuEnum.WindowingString, and
                // the localised text for that key is returned.
                result = ResourceManager.Instance.GetString(ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[index]);
            }
            return result;
        }

        /// <summary>
        /// In MenuCAClassic mode a separate resource key is used with no suffix. Otherwise the
        /// standard label gets a marker, for example the StartDist text followed by " (D1)". The
        /// frequency and stop labels below follow the same pattern.
        /// </summary>
        private string GetStartDist()
        {
            return (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic) ? ResourceManager.Instance.GetString("ClassicDistStart") : ResourceManager.Instance.GetString("StartDist") + " (D1)";
        }

        private string GetStopDist()
        {
            return (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic) ? ResourceManager.Instance.GetString("ClassicDistStop") : ResourceManager.Instance.GetString("StopDist") + " (D2)";
        }

        private string GetStartFreq()
        {
            return (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic) ? ResourceManager.Instance.GetString("ClassicFreqStart") : ResourceManager.Instance.GetString("StartFreq") + " (F1)";
        }

        private string GetStopFreq()
        {
            return (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic) ? ResourceManager.Instance.GetString("ClassicFreqStop") : ResourceManager.Instance.GetString("StopFreq") + " (F2)";
        }

        /// <summary>
        /// Time labels have no classic variant and always carry the T1 or T2 marker.
        /// </summary>
        private string GetStartTime()
        {
            return ResourceManager.Instance.GetString("StartTime") + " (T1)";
        }

        private string GetStopTime()
        {
            return ResourceManager.Instance.GetString("StopTime") + " (T2)";
        }
    

        /// <summary>
        /// Rebuilds the row order. DTFAid and DistanceInfo share the same ten rows, and TimeInfo
        /// has seven. Continue is last in both sets, so UpdateToDefaultSetup selects index 9 or
        /// index 6.
        /// </summary>
        private void GatherDisplayList()
        {
            if(_displayList == null)
            {
                _displayList = new List<DTFAidItemEnum>();
            }
            else
            {
                _displayList.Clear();
            }

            switch (ViewType)
            {
                case DTFAidViewType.DTFAid:
                case DTFAidViewType.DistanceInfo:
                    _displayList.Add(DTFAidItemEnum.StartDistance);
                    _displayList.Add(DTFAidItemEnum.StopDistance);
                    _displayList.Add(DTFAidItemEnum.StartFrequency);
                    _displayList.Add(DTFAidItemEnum.StopFrequency);
                    _displayList.Add(DTFAidItemEnum.DataPoints);
                    _displayList.Add(DTFAidItemEnum.Windowing);
                    _displayList.Add(DTFAidItemEnum.CableName);
                    _displayList.Add(DTFAidItemEnum.PropV);
                    _displayList.Add(DTFAidItemEnum.CableLoss);
                    _displayList.Add(DTFAidItemEnum.Continue);
                    break;

                case DTFAidViewType.TimeInfo:
                    _displayList.Add(DTFAidItemEnum.StartTime);
                    _displayList.Add(DTFAidItemEnum.StopTime);
                    _displayList.Add(DTFAidItemEnum.StartFrequency);
                    _displayList.Add(DTFAidItemEnum.StopFrequency);
                    _displayList.Add(DTFAidItemEnum.DataPoints);
                    _displayList.Add(DTFAidItemEnum.Windowing);
                    _displayList.Add(DTFAidItemEnum.Continue);
                    break;
            }
        }

        /// <summary>
        /// Builds one "label = value" row per _displayList entry, in the same order. If either
        /// _distView or _freqView is null, the list is left empty. For waveguide lines, the
        /// CableLoss, CableName and PropV rows show waveguide loss, waveguide name and cutoff
        /// frequency. The time rows read _timeDomainView, which must be set in TimeInfo mode.
        /// </summary>
        private void GatherItemListInfo()
        {
            if(_itemList == null)
            {
                _itemList = new List<SelectableTouchItem>();
            }
            else
            {
                _itemList.Clear();
            }

            if(_distView != null && _freqView != null)
            {
                SelectableTouchItem item;

                foreach(DTFAidItemEnum itemData in _displayList)
                {
                    item = new SelectableTouchItem();
                    switch(itemData)
                    {
                        case DTFAidItemEnum.CableLoss:

                            if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
                                item.Text = ResourceManager.Instance.GetString("WaveguideLoss") + " = " + _distView.WaveguideLoss.ToPresentationFormat();
                            else
                                item.Text = ResourceManager.Instance.GetString("CableLoss") + " = " + _distView.CableLoss.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.CableName:

                            if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
                                item.Text = ResourceManager.Instance.GetString("WaveguideName") + " = " + GetWaveguideInformation(_distView.WaveguideIndex).WaveguideName;
                            else
                                item.Text = ResourceManager.Instance.GetString("CableName") + " = " + GetCableInformation(_distView.CableNameIndex).CableName;
                            break;

                        case DTFAidItemEnum.DataPoints:
                            item.Text = ResourceManager.Instance.GetString("DataPoints") + " = " + GetDataPoints();
                            break;

                        case DTFAidItemEnum.PropV:
                            if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
                                item.Text = ResourceManager.Instance.GetString("CutoffFreq") + " = " + _distView.CutoffFrequency.ToPresentationFormat();
                            else
                                item.Text = ResourceManager.Instance.GetString("PropVelocity") + " = " + _distView.PropVelocity.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.StartDistance:
                            item.Text = GetStartDist() + " = " + _distView.StartDistance.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.StartFrequency:
                            item.Text = GetStartFreq() + " = " + _freqView.StartFrequency.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.StopDistance:
                            item.Text = GetStopDist() + " = " + _distView.StopDistance.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.StopFrequency:
                            item.Text = GetStopFreq() + " = " + _freqView.StopFrequency.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.Windowing:
                            item.Text = ResourceManager.Instance.GetString("Windowing") + " = " + GetWindowing();
                            break;

                        case DTFAidItemEnum.StartTime:
                            item.Text = GetStartTime() + " = " + _timeDomainView.StartTime.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.StopTime:
                            item.Text = GetStopTime() + " = " + _timeDomainView.StopTime.ToPresentationFormat();
                            break;

                        case DTFAidItemEnum.Continue:
                            item.Text = ResourceManager.Instance.GetString("DTFAidCont");
                            break;
                    }
                    // Every entry adds exactly one item, because each enum value in the display
                    // lists has a case. This keeps the touch list indexes aligned with
                    // _displayList.
                    _itemList.Add(item);
                }
            }
        }

        /// <summary>
        /// Subscribes to the ready event before starting the query, so the result can be handled by
        /// DistViewDTFAidInfoReadyEvent. Calls made while a query is pending return without doing
        /// anything, so several refreshes in a row share one query. The query always goes to the
        /// distance view, whatever the ViewType.
        /// </summary>
        private void GatherDTFInfo()
        {
            if(_distView != null && !_isQuerying)
            {
                _isQuerying = true;
                _distView.DTFAidInfoReadyEvent += DistViewDTFAidInfoReadyEvent;
                ExecuteQueryingDTFInfo();
            }
        }

        /// <summary>
        /// No return value is used. The results are read from the distance and time-domain view
        /// properties in GatherDTFInfoResult once DTFAidInfoReadyEvent fires.
        /// </summary>
        [Async]
        private void ExecuteQueryingDTFInfo()
        {
            _distView.GetDTFAidInfo();
        }

        /// <summary>
        /// Builds the info and hint text for the current ViewType and pushes it to the info panel.
        /// In DistanceInfo and TimeInfo, each transmission value is its reflection value parsed
        /// with MSKParse, doubled and formatted back. For example, a reflection resolution that
        /// parses to 0.5 in the chosen unit is shown as 1.0 in that unit for transmission.
        /// </summary>
        private void GatherDTFInfoResult()
        {
            if(_infoList == null)
            {
                _infoList = new List<string>();
            }
            else
            {
                _infoList.Clear();
            }

            if(_hintList == null)
            {
                _hintList = new List<string>();
            }
            else
            {
                _hintList.Clear();
            }

            // Each info block starts with a blank line before its heading.
            _infoList.Add(" ");
            switch (ViewType)
            {
                case DTFAidViewType.DTFAid:
                    _infoList.Add("DTF Info, based on current setup:");
                    _infoList.Add(" ");
                    _infoList.Add("Distance Resolution = " + _distView.Resolution.ToPresentationFormat());
                    _infoList.Add("Max Usable Distance = " + _distView.DMax.ToPresentationFormat());
                    _infoList.Add("Freq Span = " + _distView.FreqSpan.ToPresentationFormat());
                    _infoList.Add("Freq Step = " + _distView.FreqStep.ToPresentationFormat());
                    _hintList.Add("Hint:");
                    _hintList.Add("To increase Max Usable Distance: increase Data Points or decrease Freq Span.");
                    _hintList.Add(" ");
                    _hintList.Add("To improve Distance Resolution: increase Freq Span.");

                    // The extra DUT line type hint appears only when the configured instrument is
                    // NA.
                    if (Configurable.SystemConfigurable.InstrumentName == Configurable.InstrumentEnum.NA)
                    {
                        _hintList.Add(" ");
                        _hintList.Add("The DUT Line Type settings reflects the type of device that is being measured: Coax or Waveguide(WG). This choice impacts the settings used in the DTF calculation. ");
                    }
                    break;

                case DTFAidViewType.DistanceInfo:
                    _infoList.Add("Distance Info, based on current setup:");
                    _infoList.Add(" ");
                    _infoList.Add((_timeDomainView.ProcessingType == VnaApp.VnaEnum.TDResponseType.Lowpass) ? "Transformation processing = Low pass" : "Transformation processing = Band pass");

                    // Metres are assumed unless the time-domain view's distance unit is feet. The
                    // same unit is used for parsing and for formatting, so doubling does not
                    // change the unit.
                    TerminatorType distanceUnit = TerminatorType.DistanceMeterUnit;
                    if(_timeDomainView.DistanceUnit == SysServices.SSEnum.DistanceUnit.Ft)
                    {
                        distanceUnit = TerminatorType.DistanceFtUnit;
                    }

                    double transResolution = (TmUtilities.MSKParse(_timeDomainView.Resolution, distanceUnit) * 2);
                    string transResolutionText = TmUtilities.Format(transResolution, distanceUnit);
                    _infoList.Add("Distance Resolution (Reflection) = " + _timeDomainView.Resolution.ToPresentationFormat());
                    _infoList.Add("Distance Resolution (Transmission) = " + transResolutionText.ToPresentationFormat());
                    _infoList.Add("Max Usable Distance (Reflection) = " + _timeDomainView.DMax.ToPresentationFormat());
                    double transMaxDistance = (TmUtilities.MSKParse(_timeDomainView.DMax, distanceUnit) * 2);
                    string transMaxDistanceText = TmUtilities.Format(transMaxDistance, distanceUnit);
                    _infoList.Add("Max Usable Distance (Transmission) = " + transMaxDistanceText.ToPresentationFormat());
                    _infoList.Add("Freq Span = " + _timeDomainView.FreqSpan.ToPresentationFormat());
                    _infoList.Add("Freq Step = " + _timeDomainView.FreqStep.ToPresentationFormat());
                    _hintList.Add("Hint:");
                    _hintList.Add("To increase Max Usable Distance: increase Data Points or decrease Freq Span.");
                    _hintList.Add(" ");
                    _hintList.Add("To improve Distance Resolution: increase Freq Span.");
                    _hintList.Add(" ");
                    _hintList.Add("The DUT Line Type settings reflects the type of device that is being measured: Coax or Waveguide(WG). This choice impacts the settings used in the Distance calculation. ");
                    break;

                case DTFAidViewType.TimeInfo:
                    _infoList.Add("Time Info, based on current setup:");
                    _infoList.Add(" ");
                    _infoList.Add((_timeDomainView.ProcessingType == VnaApp.VnaEnum.TDResponseType.Lowpass) ? "Transformation processing = Low pass" : "Transformation processing = Band pass");

                    double transTimeResolution = (TmUtilities.MSKParse(_timeDomainView.TResolution, TerminatorType.TimeUnit) * 2);
                    string transTimeResolutionText = TmUtilities.Format(transTimeResolution, TerminatorType.TimeUnit);
                    _infoList.Add("Time Resolution (Reflection) = " + _timeDomainView.TResolution.ToPresentationFormat());
                    _infoList.Add("Time Resolution (Transmission) = " + transTimeResolutionText.ToPresentationFormat());
                    _infoList.Add("Max Usable Time (Reflection) = " + _timeDomainView.TMax.ToPresentationFormat());
                    double transMaxTime = (TmUtilities.MSKParse(_timeDomainView.TMax, TerminatorType.TimeUnit) * 2);
                    string transMaxTimeText = TmUtilities.Format(transMaxTime, TerminatorType.TimeUnit);
                    _infoList.Add("Max Usable Time (Transmission) = " + transMaxTimeText.ToPresentationFormat());
                    _infoList.Add("Freq Span = " + _distView.FreqSpan.ToPresentationFormat());
                    _infoList.Add("Freq Step = " + _distView.FreqStep.ToPresentationFormat());
                    _hintList.Add("Hint:");
                    _hintList.Add("To increase Max Usable Time: increase Data Points or decrease Freq Span.");
                    _hintList.Add(" ");
                    _hintList.Add("To improve Time Resolution: increase Freq Span.");
                    break;
            }
            // The panel receives the same list instances that are cleared and refilled on the next
            // call. UpdateMessage then redraws it.
            _msgCtrl.Message = _infoList;
            _msgCtrl.Hint = _hintList;
            _msgCtrl.UpdateMessage();
        }

        /// <summary>
        /// Passes the line type and the currently selected index to the cable list control: the
        /// waveguide index for waveguide lines, the cable index otherwise.
        /// </summary>
        private void GatherCableWaveguideInfo()
        {
            int idx;
            ZENDARO.VnaGui.VnaGui.MenuEnum.DutLineType dt = ZENDARO.VnaGui.VnaGui.MenuEnum.DutLineType.Coax;
            if(_distView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
            {
                dt = ZENDARO.VnaGui.VnaGui.MenuEnum.DutLineType.Waveguide;
                idx = _distView.WaveguideIndex;
            }
            else
            {
                idx = _distView.CableNameIndex;
            }
            _cableListControl.DutLineType = dt;
            _cableListControl.GatherCableNameList(idx);
        }

        /// <summary>
        /// Returns when SelectedIndex is negative, which includes the -1 from IndexOf, or above 12.
        /// The CableName row opens the cable or waveguide list, disables the left pane and switches
        /// the menu. The Continue row leaves the dialog like Escape. Any other row edits a
        /// parameter in Setup mode.
        /// </summary>
        private void HandleItemSelected()
        {
            if(TouchListCtrl.SelectedIndex > 12 || TouchListCtrl.SelectedIndex < 0)
            {
                return;
            }

            switch(_displayList[TouchListCtrl.SelectedIndex])
            {
                case DTFAidItemEnum.CableName:
                    ActiveType = DTFAidActiveType.CableList;
                    // The menu has moved to the cable list menu, so the next refresh must switch
                    // it back to DTFAidMenu.
                    _menuChangedWatch = true;
                    GatherCableWaveguideInfo();
                    _menuCtrl.ActiveMenuKeyName = _cableListControl.CableListMenuName;
                    EnabledLeftPanel(false);
                    break;

                case DTFAidItemEnum.Continue:
                    OnEscapeKeyPressed();
                    break;

                default:
                    ActiveType = DTFAidActiveType.Setup;
                    HandleParameterSelected();
                    break;
            }
        }

        /// <summary>
        /// Prepares editing for the selected row. It builds a binding from the entry box's
        /// DataValue to a view property, a terminator type that decides the units, and a heading.
        /// Rows edited through a selection menu instead disable the left pane and set
        /// _menuChangedWatch. The next Enter or Escape then refreshes and returns to DTFAidMenu.
        /// </summary>
        private void HandleParameterSelected()
        {
            // If b stays null the entry box is not opened, as for Windowing and for DataPoints
            // outside VNA mode.
            Binding b = null;
            string h = " ";
            TerminatorType tt = TerminatorType.FreqUnit;
            bool enableTextBox = true;

            // Cleared first, so only a row that switches to a selection menu leaves it set when
            // this method ends.
            _menuChangedWatch = false;
            if(_infoList == null)
            {
                _infoList = new List<string>();
            }
            else
            {
                _infoList.Clear();
            }

            if(_hintList == null)
            {
                _hintList = new List<string>();
            }
            else
            {
                _hintList.Clear();
            }

            switch(_displayList[TouchListCtrl.SelectedIndex])
            {
                case DTFAidItemEnum.CableLoss:
                    if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
                    {
                        // Uses the standard WinForms Binding(propertyName, dataSource, dataMember)
                        // form: the entry box's DataValue is tied to the distance view's
                        // WaveguideLoss.
                        b = new Binding("DataValue", _distView, "WaveguideLoss");
                        // Loss is entered per metre, or per foot when the distance view uses feet.
                        tt = TerminatorType.LossPerMeter;
                        if(_distView.DistanceUnit == SysServices.SSEnum.DistanceUnit.Ft)
                        {
                            tt = TerminatorType.LossPerFt;
                        }
                        h = ResourceManager.Instance.GetString("WaveguideLoss");

                        _hintList.Add("Hint:");
                        _hintList.Add("The Waveguide Loss can be set by choosing the Waveguide under test from the Waveguide list. " +
                                      "Changing the Waveguide Loss will override the Waveguide settings and will set " +
                                      "the Waveguide selection to \"None\".");
                    }
                    else
                    {
                        b = new Binding("DataValue", _distView, "CableLoss");
                        tt = TerminatorType.LossPerMeter;
                        if (_distView.DistanceUnit == SysServices.SSEnum.DistanceUnit.Ft)
                        {
                            tt = TerminatorType.LossPerFt;
                        }
                        h = ResourceManager.Instance.GetString("CableLoss");

                        _hintList.Add("Hint:");
                        _hintList.Add("The Cable Loss can be set by choosing the Cable under test from the Cable list. " +
                                     "The loss value at the frequency closest to the midpoint of the frequency sweep will be used. " +
                                     "Changing the Cable Loss will override the Cable settings and will set " +
                                      "the Cable selection to \"None\".");
                    }
                    break;

                case DTFAidItemEnum.DataPoints:
                    // In VNA mode data points are typed into the entry box. In the other modes
                    // they are chosen from the data points selection menu, whose button is wired
                    // in OnActivation.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
                    {
                        b = new Binding("DataValue", _sweepView, "DataPoints");
                        tt = TerminatorType.UnitLessUnit;
                        h = ResourceManager.Instance.GetString("DataPoints");
                    }
                    else
                    {
                        enableTextBox = false;
                        _menuChangedWatch = true;
                        _menuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_DataPoints_Selection.ToString();
                    }
                   
                    _hintList.Add("Hint:");
                    _hintList.Add("Increase the number of data points to increase the maximum usable distance.");
                    break;

                case DTFAidItemEnum.PropV:
                    if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
                    {
                        // For waveguide lines the PropV row edits the cutoff frequency in Hz
                        // instead of the unitless propagation velocity.
                        b = new Binding("DataValue", _distView, "CutoffFrequency");
                        tt = TerminatorType.Hz;
                        h = ResourceManager.Instance.GetString("CutoffFreq");

                        _hintList.Add("Hint:");
                        _hintList.Add("The Cutoff Frequency can be set by choosing the Waveguide under test from the Waveguide list.  " +
                                      "Changing the Cutoff Frequency " +
                                      "will override the Wavgeguide setting and will set " +
                                      "the Waveguide selection to \"None\".");
                    }
                    else
                    {
                        b = new Binding("DataValue", _distView, "PropVelocity");
                        tt = TerminatorType.UnitLessUnit;
                        h = ResourceManager.Instance.GetString("PropVelocity");

                        _hintList.Add("Hint:");
                        _hintList.Add("The Cable Propagation Velocity can be set by choosing the Cable under test from the Cable list.  " +
                                      "Changing the Propagation Velocity " +
                                      "will override the Cable setting and will set " +
                                      "the Cable selection to \"None\".");
                    }
                    break;

                case DTFAidItemEnum.StartDistance:
                    h = GetStartDist();
                    b = new Binding("DataValue", _distView, "StartDistance");
                    // Start and stop distances are entered in metres, or in feet when the distance
                    // view uses feet.
                    tt = TerminatorType.DistanceMeterUnit;
                    if(_distView.DistanceUnit == SysServices.SSEnum.DistanceUnit.Ft)
                    {
                        tt = TerminatorType.DistanceFtUnit;
                    }

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the distance setting to view the entire length of the cable or zoom in to isolate the faults along the cable.");
                    break;

                case DTFAidItemEnum.StartFrequency:
                    b = new Binding("DataValue", _freqView, "StartFrequency");
                    h = GetStartFreq();
                    tt = TerminatorType.Hz;

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the frequency setting to improve the resolution or increase the maximum usable distance.");
                    break;

                case DTFAidItemEnum.StartTime:
                    b = new Binding("DataValue", _timeDomainView, "StartTime");
                    h = GetStartTime();
                    tt = TerminatorType.TimeUnit;

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the time setting to view the entire length of the cable or zoom in to isolate the faults along the cable.");
                    break;

                case DTFAidItemEnum.StopDistance:
                    h = GetStopDist();
                    b = new Binding("DataValue", _distView, "StopDistance");
                    tt = TerminatorType.DistanceMeterUnit;
                    if(_distView.DistanceUnit == SysServices.SSEnum.DistanceUnit.Ft)
                    {
                        tt = TerminatorType.DistanceFtUnit;
                    }

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the distance setting to view the entire length of the cable or zoom in to isolate the faults along the cable.");
                    break;

                case DTFAidItemEnum.StopFrequency:
                    b = new Binding("DataValue", _freqView, "StopFrequency");
                    h = GetStopFreq();
                    tt = TerminatorType.Hz;

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the frequency setting to improve the resolution or increase the maximum usable distance.");
                    break;

                case DTFAidItemEnum.StopTime:
                    b = new Binding("DataValue", _timeDomainView, "StopTime");
                    h = GetStopTime();
                    tt = TerminatorType.TimeUnit;

                    _hintList.Add("Hint:");
                    _hintList.Add("Change the time setting to view the entire length of the cable or zoom in to isolate the faults along the cable.");
                    break;

                case DTFAidItemEnum.Windowing:
                    // Windowing has no text entry. The windowing selection menu is shown and the
                    // refresh happens when it is left or its button is clicked.
                    enableTextBox = false;
                    _menuChangedWatch = true;
                    _menuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Windowing_Selection.ToString();

                    _hintList.Add("Hint:");
                    _hintList.Add("Windowing trades-off the peak resolution with the side-lobe level.  " +
                        "Rectangular Windowing gives the highest peak resolution but also the highest side-lobe levels.  " +
                        "The Minimum Side-Lobes Window gives the lowest side-lobe levels, but also widens the peak giving the lowest resolution.");
                    break;
            }

            // The info area gets only blank lines here, so the panel shows the hint text for the
            // selected row.
            _infoList.Add("\n\n\n\n\n\n");
            _msgCtrl.Message = _infoList;
            _msgCtrl.Hint = _hintList;
            _msgCtrl.UpdateMessage();

            // The left pane stays disabled until UpdateToDefaultSetup enables it again.
            if(!enableTextBox)
            {
                EnabledLeftPanel(false);
            }

            // The DTFAid menu button is disabled while the entry box is open.
            // ParameterEntryBoxDeactivate enables it again when the box closes.
            if(enableTextBox && b != null)
            {
                _menuCtrl.DeactiveDTFAidMenuButton(true);
                _menuCtrl.ActivateParameterEntryBox(h, b, tt);
            }
        }

        /// <summary>
        /// When the entry box closes, the rows are rebuilt from the edited view values and the
        /// selection goes back to Continue.
        /// </summary>
        private void ParameterEntryBoxDeactivate(object sender, EventArgs e)
        {
            UpdateDTFAidInfo();
            _menuCtrl.DeactiveDTFAidMenuButton(false);
        }

        /// <summary>
        /// Choosing the entry that is already selected only returns to setup. Choosing a different
        /// one sets the index on the distance view, through the property for waveguides and through
        /// SetCableIndex for cables. No explicit return to setup follows here; when the view raises
        /// its index-changed events, the handlers subscribed in BindView call UpdateDTFAidInfo.
        /// </summary>
        private void CableListControlCableListDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            if(_distView == null)
            {
                return;
            }

            if(DistView.DutLineType == VnaApp.VnaEnum.LineType.Waveguide)
            {
                if(_distView.WaveguideIndex == e.Arg1)
                {
                    UpdateToDefaultSetup();
                    return;
                }
                _distView.WaveguideIndex = e.Arg1;
            }
            else
            {
                if(_distView.CableNameIndex == e.Arg1)
                {
                    UpdateToDefaultSetup();
                    return;
                }
                _distView.SetCableIndex(e.Arg1);
            }
        }

        private void DistViewWaveguideNameIndexChanged(object sender, OneParamEventArg<int> e)
        {
            UpdateDTFAidInfo();
        }

        private void DistViewCableNameIndexChanged(object sender, OneParamEventArg<int> e)
        {
            UpdateDTFAidInfo();
        }

        /// <summary>
        /// Only WindowType, DistanceUnit and DutLineType changes cause a refresh here. Edits made
        /// through the entry box are picked up when the box closes.
        /// </summary>
        private void DistanceViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "WindowType" || e.PropertyName == "DistanceUnit" || e.PropertyName == "DutLineType")
            {
                UpdateDTFAidInfo();
            }
        }

        /// <summary>
        /// Uses the same three property names as the distance view handler, applied to the
        /// time-domain view in the non-DTFAid modes.
        /// </summary>
        private void TimeDomainViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "WindowType" || e.PropertyName == "DistanceUnit" || e.PropertyName == "DutLineType")
            {
                UpdateDTFAidInfo();
            }
        }

        /// <summary>
        /// Only a DataPoints change on the sweep view refreshes, since it changes the Data Points
        /// row and the usable range shown.
        /// </summary>
        private void SweepViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "DataPoints")
            {
                UpdateDTFAidInfo();
            }
        }

        public void OnDeactivatedEvent(EventArgs e)
        {
            // Copying the delegate to a local first means the null check and the call use the same
            // subscriber list.
            EventHandler handler = DeactivatedEvent;
            if(handler != null) handler(this, e);
        }

        /// <summary>
        /// Ends the pending query by unsubscribing and clearing _isQuerying before building the
        /// result, so the next refresh may start a new query. The result text is built even if
        /// UnBindView has already cleared the flag.
        /// </summary>
        [CrossThreadMethod]
        private void DistViewDTFAidInfoReadyEvent(object sender, EventArgs e)
        {
            if((_distView != null) && _isQuerying)
            {
                _isQuerying = false;
                _distView.DTFAidInfoReadyEvent -= DistViewDTFAidInfoReadyEvent;
            }
            GatherDTFInfoResult();
        }

        private void TouchListCtrlRowItemDoubleClickedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            HandleItemSelected();
        }

        private void EnabledLeftPanel(bool enable)
        {
            _leftPanel.Enabled = enable;
        }

        /// <summary>
        /// Reopens the selected row unless the parameter entry box is currently visible, so an open
        /// edit is not restarted.
        /// </summary>
        internal void HandleUpdates()
        {
            if(!ParameterEntryBox.Visible)
            {
                HandleItemSelected();
            }
        }

        /// <summary>
        /// The main refresh. It starts the info query, whose result arrives later through the ready
        /// event, and rebuilds the rows and pushes them to the touch list. It then resets the
        /// dialog to its default state. For example, after Stop Distance is edited, closing the
        /// entry box runs this, and the Continue row ends up selected with the new value shown.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateDTFAidInfo()
        {
            GatherDTFInfo();
            GatherItemListInfo();
            TouchListCtrl.ItemList = _itemList;
            UpdateToDefaultSetup();
        }

       /// <summary>
       /// Returns to the default state: Continue is selected, Setup mode is active and the left
       /// pane is enabled. If a row had switched to another menu, the menu goes back to DTFAidMenu.
       /// The flag is then cleared in every case.
       /// </summary>
       internal void UpdateToDefaultSetup()
        {
            TouchListCtrl.SelectedIndex = _displayList.IndexOf(DTFAidItemEnum.Continue);
            ActiveType = DTFAidActiveType.Setup;
            EnabledLeftPanel(true);
            if(_menuChangedWatch)
            {
                _menuCtrl.ActiveMenuKeyName = "DTFAidMenu";
            }
            _menuChangedWatch = false;
        }
    }
}
