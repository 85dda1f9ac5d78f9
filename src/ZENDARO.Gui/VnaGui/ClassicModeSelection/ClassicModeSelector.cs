/*
 * Shows a dialog where the user picks a measurement mode from a touch list and applies it as the
 * trace type of the active trace. The constructor builds two lookups for the instrument model:
 * list row to mode, and mode to trace type. Setting VnaView preselects the row that matches the
 * active trace's current type. OnActivation fills the list and hooks its double tap. Double tap,
 * the Enter key and the menu's Enter button all call HandleUpdates, which writes the trace type
 * and then takes the Escape key's path. OnDeactivation unhooks the list and raises
 * DeactivatedEvent with the mode at the stored row, so VnaView must be set before any selection is
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using OpenNETCF.Windows.Forms;
using Enumerations = ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.VnaGui.ClassicModeSelection
{
    /// <summary>
    /// This class allows the user to select the different modes of the Vector Network Analyzer (VNA) instrument.
    /// When the user selects a mode from the list this class sets the trace type of the back end VNA instrument
    /// to the user's selection.
    /// </summary>
    public class ClassicModeSelector : DialogBaseControl
    {
        #region Class Data
        /// <summary>
        /// Menu controller that fills the dialog; its Enter button calls HandleUpdates through
        /// AppCtrl.
        /// </summary>
        private readonly ClassicModeSelectorMenuController _menuCtrl;
        /// <summary>
        /// Created on the first UpdateList and then cleared and refilled on each activation, so the
        /// same list instance is handed to TouchListCtrl each time.
        /// </summary>
        private List<SelectableTouchItem> _itemList;
        /// <summary>
        /// List row of the last applied or preselected mode; it stays 0 (FreqSWR in both layouts)
        /// when VnaView finds no matching trace type. OnDeactivation and HandleUpdates use it as a
        /// key into _touchListGuiLinkDict.
        /// </summary>
        private int _selectedIndex;
        private IVnaView _vnaView;
        /// <summary>
        /// Serialises key handling in DialogBaseControlKeyDown.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Mode to trace type, stored as the int value of TraceTypeEnum.
        /// </summary>
        private readonly Dictionary<ClassicModeSelectorEnum, int> _guiViewLinkDict;
        /// <summary>
        /// List row to mode; keys run from 0 without gaps, so a row index from TouchListCtrl can be
        /// used directly as a key.
        /// </summary>
        private readonly Dictionary<int, ClassicModeSelectorEnum> _touchListGuiLinkDict;
        #endregion

        #region Interfaces
        /// <summary>
        /// This EventHandler notifies the associated parent, ModalDialogCtrl, when this control gets
        /// deactivated.  This is required to reset the state of the parent.
        /// </summary>
        public event EventHandler<OneParamEventArg<ClassicModeSelectorEnum>> DeactivatedEvent;
        #endregion

        #region Construction & Destruction
        /// <summary>Initializes a new instance of the ClassicModeSelector class.</summary>
        /// <param name="instrument">Classic instrument type VNA or ScalarNA.</param>
        public ClassicModeSelector(InstrumentEnum instrument)
        {
            InitializeComponent();

            // Title and message are set here and set again in OnActivation so they follow the
            // current culture.
            Title = ResourceManager.Instance.GetString("MeasurementMode");
            Model = instrument;
            DefaultMessage = "DialogMeasurementMode";
            _menuCtrl = new ClassicModeSelectorMenuController(this)
            {
                Dock = DockStyle.Fill,
            };
            AddMenu(_menuCtrl);

            _guiViewLinkDict = new Dictionary<ClassicModeSelectorEnum, int>();
            _touchListGuiLinkDict = new Dictionary<int, ClassicModeSelectorEnum>();

            //Maps the selectable modes to trace types and list positions for the instrument model
            if (Model == InstrumentEnum.VnaNA)
            {
                // The VnaNA layout has six modes, including TwoPCL mapped to Transmission, at rows
                // 0 to 5.
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.FreqSWR, (int) TraceTypeEnum.SWR);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.FreqRL, (int) TraceTypeEnum.ReturnLoss);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.CableLoss, (int) TraceTypeEnum.CableLoss);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.TwoPCL, (int)TraceTypeEnum.Transmission);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.DTFSWR, (int) TraceTypeEnum.DTFSwr);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.DTFRL, (int) TraceTypeEnum.DTFReturnLoss);

                _touchListGuiLinkDict.Add(0, ClassicModeSelectorEnum.FreqSWR);
                _touchListGuiLinkDict.Add(1, ClassicModeSelectorEnum.FreqRL);
                _touchListGuiLinkDict.Add(2, ClassicModeSelectorEnum.CableLoss);
                _touchListGuiLinkDict.Add(3, ClassicModeSelectorEnum.TwoPCL);
                _touchListGuiLinkDict.Add(4, ClassicModeSelectorEnum.DTFSWR);
                _touchListGuiLinkDict.Add(5, ClassicModeSelectorEnum.DTFRL);

            }
            else
            {
                // Other models leave out TwoPCL, so the DTF modes move up one row: row 3 is TwoPCL
                // for VnaNA but DTFSWR here.
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.FreqSWR, (int) TraceTypeEnum.SWR);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.FreqRL, (int) TraceTypeEnum.ReturnLoss);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.CableLoss, (int) TraceTypeEnum.CableLoss);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.DTFSWR, (int) TraceTypeEnum.DTFSwr);
                _guiViewLinkDict.Add(ClassicModeSelectorEnum.DTFRL, (int) TraceTypeEnum.DTFReturnLoss);

                _touchListGuiLinkDict.Add(0, ClassicModeSelectorEnum.FreqSWR);
                _touchListGuiLinkDict.Add(1, ClassicModeSelectorEnum.FreqRL);
                _touchListGuiLinkDict.Add(2, ClassicModeSelectorEnum.CableLoss);
                _touchListGuiLinkDict.Add(3, ClassicModeSelectorEnum.DTFSWR);
                _touchListGuiLinkDict.Add(4, ClassicModeSelectorEnum.DTFRL);
            }

        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies the base instrument model of VNA.
        /// </summary>
        private InstrumentEnum Model { get; set; }

        /// <summary>
        /// Specifies the view associated with this dialog class.
        /// </summary>
        public IVnaView VnaView
        {
            set
            {
                _vnaView = value;
                // Needs a non-null view with an active trace; otherwise this throws.
                int graphType = (int) _vnaView.LiveTraces.ActiveTrace.TraceType;

                // When the trace type has no mapped mode, _selectedIndex keeps its earlier value.
                if (_guiViewLinkDict.ContainsValue(graphType))
                {
                    // Reverse lookup from trace type to mode, then from mode to row. Example:
                    // DTFSwr gives DTFSWR, which is row 4 for VnaNA and row 3 for other models.
                    ClassicModeSelectorEnum mappedVal = (from kp in _guiViewLinkDict
                                                         where kp.Value == graphType
                                                         select kp).First().Key;
                    int index = (from kp in _touchListGuiLinkDict
                                 where kp.Value == mappedVal
                                 select kp).First().Key;
                    _selectedIndex = index;
                }
            }
        }
        #endregion

        #region Method

        #region Private Method

        private void UpdateList()
        {
            // Reuses the existing list so the instance given to TouchListCtrl does not change.
            if (_itemList == null)
            {
                _itemList = new List<SelectableTouchItem>();
            }
            else
            {
                _itemList.Clear();
            }

            //Builds the touch list items in list order
            foreach (KeyValuePair<int, ClassicModeSelectorEnum> kp in _touchListGuiLinkDict)
            {
                // One item per dictionary entry, added in the order the dictionary enumerates. The
                // row shown at index n matches key n only while that order follows the order in
                // which rows were added.
                SelectableTouchItem tmp = new SelectableTouchItem();
                switch (kp.Value)
                {
                    case ClassicModeSelectorEnum.CableLoss:
                        tmp.Text = ResourceManager.Instance.GetString("CableLossOnePort");
                        break;
                    case ClassicModeSelectorEnum.DTFSWR:
                        tmp.Text = ResourceManager.Instance.GetString("DTFSWR");
                        break;
                    case ClassicModeSelectorEnum.DTFRL:
                        tmp.Text = ResourceManager.Instance.GetString("DTFRL");
                        break;
                    case ClassicModeSelectorEnum.FreqRL:
                        tmp.Text = ResourceManager.Instance.GetString("FreqRL");
                        break;
                    case ClassicModeSelectorEnum.FreqSWR:
                        tmp.Text = ResourceManager.Instance.GetString("FreqSWR");
                        break;
                    case ClassicModeSelectorEnum.TwoPCL:
                        tmp.Text = ResourceManager.Instance.GetString("CableLossTwoPort");
                        break;
                    // An unknown mode still adds an item with no text, which keeps later rows
                    // aligned with their keys.
                    default:
                        break;
                }
                _itemList.Add(tmp);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "ClassicModeSelector";
            this.Size = new System.Drawing.Size(706, 386);
            this.ResumeLayout(false);
        }

        #endregion

        #region Internal Method

        /// <summary>
        /// Method to be called by the parent class, ModalDialogCtrl, in this case whenever this controller's
        /// menu is displayed.  This method sets some initial state, adds the controls to this class, populates
        /// the data structure being passed down to the TouchListController and updates the GUI component with
        /// said data.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            // Read again on every activation so a language change since construction is shown.
            Title = ResourceManager.Instance.GetString("MeasurementMode");
            DefaultMessage = "DialogMeasurementMode";
            // Rebuilds the item texts from resources in the current culture.
            UpdateList();

            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = this;
            AddControl(TouchListCtrl);
            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            TouchListCtrl.ItemList = _itemList;
            TouchListCtrl.SelectedIndex = _selectedIndex;
            TouchListCtrl.SelectedIndex = _selectedIndex;
            // Subscribed on each activation and removed in OnDeactivation. Without that pairing, a
            // double tap would run HandleUpdates once for each extra subscription.
            TouchListCtrl.RowItemDoubleClickedEvent += TouchListCtrlRowItemDoubleClickedEvent;
            TouchListCtrl.OnActivation();
        }

        /// <summary>
        /// This event handler is called when a user double taps the list on an item in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TouchListCtrlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            HandleUpdates();
        }

        /// <summary>
        /// This event handler notifies the parent class, ModalDialogCtrl, that this class and controller are
        /// being deactivated.
        /// </summary>
        /// <param name="e"></param>
        public void OnDeactivatedEvent(OneParamEventArg<ClassicModeSelectorEnum> e)
        {
            EventHandler<OneParamEventArg<ClassicModeSelectorEnum>> handler = DeactivatedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method to be called by ModalDialogCtrl when this dialog is being deactivated.  This method
        /// handles unhooking this class and controller's GUI behavior.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();


            // Deactivates the list before unhooking and removing it, reversing the order used in
            // OnActivation.
            TouchListCtrl.OnDeactivation();
            TouchListCtrl.RowItemDoubleClickedEvent -= TouchListCtrlRowItemDoubleClickedEvent;
            RemoveControl(TouchListCtrl);
            // Reports the mode at _selectedIndex. Moving the list without confirming does not
            // change _selectedIndex, so the reported mode is the last applied one or the one
            // preselected from the view.
            OnDeactivatedEvent(new OneParamEventArg<ClassicModeSelectorEnum>(_touchListGuiLinkDict[_selectedIndex]));
        }

        internal void HandleUpdates()          
        {
            // Takes the row currently highlighted in the list; a row outside the dictionary keys
            // throws KeyNotFoundException on the next line.
            _selectedIndex = TouchListCtrl.SelectedIndex;
            ClassicModeSelectorEnum selectedMode = _touchListGuiLinkDict[_selectedIndex];
            // Example for VnaNA: row 3 gives TwoPCL, which gives Transmission.
            int traceTypeValue = _guiViewLinkDict[selectedMode];
            // Writing TraceType changes the measurement of the live active trace; _vnaView must
            // already be set through VnaView.
            _vnaView.LiveTraces.ActiveTrace.TraceType = (TraceTypeEnum)traceTypeValue;   
            // After the mode is applied, the dialog follows the same path as the Escape key.
            OnEscapeKeyPressed();

        }
        #endregion

        #region Protected Method

        /// <summary>
        /// Handles all current key presses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Starts as true; only the default branch clears it, so unlisted keys are left
            // unhandled for other handlers.
            bool handled = true;

            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    // Up and F5 step the list one way; Down and F4 step it the other way.
                    case Keys.Up:
                    case Keys.F5:
                        TouchListCtrl.HandleKeyTwiddle(false);
                        break;
                    case Keys.Down:
                    case Keys.F4:
                        TouchListCtrl.HandleKeyTwiddle(true);
                        break;
                    // Escape leaves the dialog without applying the highlighted row.
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    // Enter applies the highlighted row, the same as a double tap or the menu's
                    // Enter button.
                    case Keys.Enter:
                        HandleUpdates();
                        break;
                    default:
                        handled = false;
                        break;
                }
                if (handled == true)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Builds the dialog's side menu as one collapsible panel that holds ClassicModeSelectorMenu,
    /// and exposes the owning dialog through AppCtrl so the menu can apply the selection.
    /// </summary>
    public class ClassicModeSelectorMenuController : BaseMenuController
    {
        #region Class Data

        private ClassicModeSelectorMenu _menuItem;
        private CollapsiblePanel _menu;
        private readonly ClassicModeSelector _appCtrl;

        #endregion

        #region Construction & Destruction
        public ClassicModeSelectorMenuController(ClassicModeSelector ctrl)
        {
            _appCtrl = ctrl;
        }
        #endregion

        #region Properties

        public ClassicModeSelector AppCtrl
        {
            get { return _appCtrl; }
        }
        #endregion

        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("ClassicModeSelectorMenuController");
            // Setting MenuCtrl lets the menu cast back to this controller and reach AppCtrl.
            _menuItem = new ClassicModeSelectorMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_menuItem);
            _menu.Visible = true;
            // Registered under the panel's key name and added as a child control so it fills the
            // controller.
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// Menu with a single action button, headed "Enter", that applies the highlighted mode.
    /// </summary>
    public class ClassicModeSelectorMenu : CollapsibleMenu
    {
        #region Class Data

        private MenuButton _menuUpdate;
        #endregion

        #region Construction & Destruction
        /// <summary>Initializes a new Instance of ClassicModeSelectorMenu class.</summary>
        public ClassicModeSelectorMenu()
        {
            KeyName = "ClassicModeSelectorMenu";
        }
        #endregion

        #region Method

        #region Protected Method

        protected override void InitializeMenus()
        {
            _menuUpdate =
                new MenuButton(Enumerations.ButtonType.Action)
                {
                    ImageResx = Enumerations.ActionButtonImageResx
                };
            AddControl(_menuUpdate);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // Header texts are read again on each language update so they follow culture changes.
            Header = ResourceManager.Instance.GetString("Mode");
            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ZENDARO.Gui.Common.Menus.Enumerations.ButtonType, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Runs base handling first, then acts only on a press of the update button. The cast
            // relies on MenuCtrl being the ClassicModeSelectorMenuController that CreateMenus
            // assigns.
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == Enumerations.ButtonState.Pressed
                && sender == _menuUpdate)
            {
                ((ClassicModeSelectorMenuController) MenuCtrl).AppCtrl.HandleUpdates();
            }
        }
        #endregion

        #endregion
    }
}
