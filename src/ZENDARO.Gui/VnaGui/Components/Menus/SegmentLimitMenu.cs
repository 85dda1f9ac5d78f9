/*
 * Runs the segment-limit sub-menu. It swaps the application control panel between a table of every
 * upper and lower limit segment and an edit control for a single segment. It turns the Add, Edit,
 * Delete and Done buttons, root-menu keys and the shared Esc/Enter menu into calls on the limit
 * line controller. Add and Edit fill the controller's shared sample segment, which the edit
 * control changes and which Enter validates and then commits. Each refresh rebuilds the table and
 * two cached per-type lists from the controller, and later Add defaults and Edit lookups read
 * those lists. EditMode(true) hooks the event handlers after activation, and EditMode(false)
 * unhooks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VnaApp;
using ZENDARO.Common;
using ZENDARO.Gui.VnaGui.SegmentLimit;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Segment limits editing menu
    /// </summary>
    public class SegmentLimitMenu : CollapsibleMenu
    {
        #region Fields

        private MenuButton _menuAdd;
        private MenuButton _menuEdit;
        private MenuButton _menuDelete;
        private MenuButton _menuComplete;

        private readonly LimitTable _limitTable;
        private readonly LimitEditCtrl _limitEditCtrl;
        private LimitCtrlType _activeCtrlType;
        /// <summary>
        /// PopulateTable rebuilds these lists in ascending start-X order. PopulateAddCtrl reads the
        /// last entry and PopulateEditCtrl searches them by key, so both see the segments as they
        /// were at the last table refresh.
        /// </summary>
        private List<LimitViewItem> _upperLimitItemList;
        private List<LimitViewItem> _lowerLimitItemList;

        /// <summary>
        /// True while this menu is changing segments itself, so the controller's update event does
        /// not repopulate the table partway through a change. The caller then refreshes once by
        /// setting ActiveCtrlType to Table.
        /// </summary>
        private bool _guiUpdatesProcessing;
        #endregion

        #region C'tor
        public SegmentLimitMenu()
        {
            _limitTable = new LimitTable { Dock = System.Windows.Forms.DockStyle.Fill };
            // The MenuCtrl set here is assigned again each time the Add or Edit branch shows this
            // control.
            _limitEditCtrl = new LimitEditCtrl { Dock = System.Windows.Forms.DockStyle.Fill, LimitType = VnaEnum.LimitTestType.Upper, MenuCtrl = (MenuController)MenuCtrl };
            _upperLimitItemList = new List<LimitViewItem>();
            _lowerLimitItemList = new List<LimitViewItem>();
            // Going through the setter with None only deactivates the table. Nothing is added to
            // the control panel until Table, Add or Edit is chosen.
            ActiveCtrlType = LimitCtrlType.None;
        } 
        #endregion

        #region Properties

        /// <summary>
        /// Reference to Limit line controller
        /// </summary>
        public ILimitLineController LimitLineController { private get; set; }

        /// <summary>
        /// Reference to common ESC/Enter menu
        /// </summary>
        public ActionListMenu EscEnterMenu { get; set; }

        /// <summary>
        /// Editing "limit view item"
        /// </summary>
        public LimitViewItem EditLimitViewItem { get; private set; }

        /// <summary>
        /// Control display type for this sub-menu. <seealso cref="LimitCtrlType"/>
        /// </summary>
        public LimitCtrlType ActiveCtrlType
        {
            get
            {
                return _activeCtrlType;
            }

            // Setting this property does the work: each value swaps which control sits in the
            // application control panel and prepares its data.
            set
            {
                switch (value)
                {
                    case LimitCtrlType.Table:
                        _limitEditCtrl.OnDeactivation();    //deactivated segment edit control
                        MenuCtrl.DialogHandler.AddControlToAppCtrlPanel(_limitTable);   //table control
                        _limitTable.OnActivation();
                        _limitTable.Focus();
                        // Every switch to the table rebuilds its rows and the cached per-type
                        // lists from the controller, which is how additions, edits and deletions
                        // become visible.
                        PopulateTable();
                        break;

                    case LimitCtrlType.Add:
                        {
                            // Returns null only when no limit line controller is set. In that case
                            // the table stays active, but the stored type still becomes Add.
                            var limitSegment = PopulateAddCtrl();
                            if (limitSegment != null)
                            {
                                _limitTable.OnDeactivation();
                                _limitEditCtrl.MenuCtrl = (MenuController)MenuCtrl;
                                _limitEditCtrl.LimitSegmentView = limitSegment;
                                MenuCtrl.DialogHandler.AddControlToAppCtrlPanel(_limitEditCtrl);
                                _limitEditCtrl.OnActivation();
                                _limitEditCtrl.EditMode = LimitEditMode.Add;
                                // Switching the active menu to the Esc/Enter menu routes Enter and
                                // Esc to EscEnterMenuActionButtonClickedEvent, which commits or
                                // discards the sample segment.
                                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.EscEnter.ToString();
                                _limitEditCtrl.Focus();
                            }
                            break;
                        }

                    case LimitCtrlType.Edit:
                        {
                            var item = _limitTable.SelectedItem;
                            if (item == null)
                            {
                                var msgBox = MenuCtrl.DialogHandler.MsgBox;
                                msgBox.Buttons = new [] { "Dismiss" };
                                msgBox.AutoCloseDelay = 5;
                                msgBox.Title = "No Segment Selected";
                                msgBox.Text = "No segment is currently selected to be edited.";
                                msgBox.ShowDialog(this);
                                // Returning here skips the assignment at the end of the setter, so
                                // ActiveCtrlType keeps its previous value (normally Table) while
                                // the message box is shown.
                                return;
                            }
                            else
                            {
                                // Returns null when the selected row's key is not found in the
                                // cached per-type list. The return below then also leaves
                                // ActiveCtrlType unchanged.
                                var limitSegment = PopulateEditCtrl(item);
                                if (limitSegment != null)
                                {
                                    _limitTable.OnDeactivation();
                                    _limitEditCtrl.MenuCtrl = (MenuController)MenuCtrl;
                                    _limitEditCtrl.LimitSegmentView = limitSegment;
                                    MenuCtrl.DialogHandler.AddControlToAppCtrlPanel(_limitEditCtrl);
                                    _limitEditCtrl.OnActivation();
                                    _limitEditCtrl.EditMode = LimitEditMode.Edit;
                                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.EscEnter.ToString();
                                    _limitEditCtrl.Focus();
                                }
                                else
                                {
                                    return;
                                }
                            }
                            break;
                        }

                    case LimitCtrlType.None:
                        _limitTable.OnDeactivation();    //deactivated table control
                        break;
                }

                // The new type is stored even when the Add branch did not open the edit
                // control.
                _activeCtrlType = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handle menu key requests from the root menu
        /// </summary>
        /// <param name="e">Menu key intercepted event</param>
        internal void HandleMenuKeyRequest(MenuKeysEventArgs e)
        {
            // take action corresponding for the pressed key
            switch (e.KeyCode)
            {
                case MenuKeysCode.KEY_TWIDDLE_DOWN:
                case MenuKeysCode.KEY_DOWN:
                    // Twiddle and arrow keys move the table selection only while the table is
                    // shown. They are ignored while a segment is being edited.
                    if (ActiveCtrlType == LimitCtrlType.Table)
                        HandleLimitTableTwiddle(true);
                    break;

                case MenuKeysCode.KEY_TWIDDLE_UP:
                case MenuKeysCode.KEY_UP:
                    if (ActiveCtrlType == LimitCtrlType.Table)
                        HandleLimitTableTwiddle(false);
                    break;

                case MenuKeysCode.KEY_ENTER:
                    // Enter and Escape are turned into the same "Enter"/"ESC" events the Esc/Enter
                    // menu buttons raise, and only while that menu is active, so keys and buttons
                    // share one path.
                    if (MenuCtrl.ActiveMenuKeyName.Equals(VnaMenusPanel.EscEnter.ToString()))
                        EscEnterMenuActionButtonClickedEvent(this, new TwoParamEventArgs<string, ButtonState>("Enter", ButtonState.Active));
                    break;

                case MenuKeysCode.KEY_ESCAPE:
                    // Escape has two meanings: while editing it is treated like the ESC button,
                    // and from the segment menu itself it ends segment-limit editing.
                    if (MenuCtrl.ActiveMenuKeyName.Equals(VnaMenusPanel.EscEnter.ToString()))
                        EscEnterMenuActionButtonClickedEvent(this, new TwoParamEventArgs<string, ButtonState>("ESC", ButtonState.Active));
                    else if (MenuCtrl.ActiveMenuKeyName.Equals(VnaMenusPanel.VnaSegmentLimit.ToString()))
                        HandleEditCompleted();
                    break;

                // forward screen snapshot request to dialog handler
                case MenuKeysCode.KEY_F3:
                    // Handled regardless of which control is shown.
                    MenuCtrl.DialogHandler.QuickSnapshot();
                    break;
            }
        }

        /// <summary>
        /// Set segment limit menu to edit mode as forwarded by root menu.
        /// Done after activation of this menu
        /// </summary>
        /// <param name="active"></param>
        internal void EditMode(bool active)
        {
            // Each handler is removed before it is added, so repeated EditMode(true) calls leave
            // exactly one subscription per event instead of firing the handlers several times.
            if (active)
            {
                if (EscEnterMenu != null)
                {
                    EscEnterMenu.ActionButtonClickedEvent -= EscEnterMenuActionButtonClickedEvent;
                    EscEnterMenu.ActionButtonClickedEvent += EscEnterMenuActionButtonClickedEvent;
                }

                if (LimitLineController != null)
                {
                    LimitLineController.LimitSegmentsUpdatedEvent -= LimitLineControllerLimitSegmentsUpdatedEvent;
                    LimitLineController.LimitSegmentsUpdatedEvent += LimitLineControllerLimitSegmentsUpdatedEvent;
                }

                if (_limitTable != null)
                {
                    _limitTable.TableDoubleClickedEvent -= LimitTableTableDoubleClickedEvent;
                    _limitTable.TableDoubleClickedEvent += LimitTableTableDoubleClickedEvent;
                }
            }
            else
            {
                // Leaving edit mode unhooks all three handlers, so controller updates and table
                // double-clicks no longer reach this menu.
                if (EscEnterMenu != null)
                    EscEnterMenu.ActionButtonClickedEvent -= EscEnterMenuActionButtonClickedEvent;

                if (LimitLineController != null)
                    LimitLineController.LimitSegmentsUpdatedEvent -= LimitLineControllerLimitSegmentsUpdatedEvent;

                if (_limitTable != null)
                    _limitTable.TableDoubleClickedEvent -= LimitTableTableDoubleClickedEvent;
            }
        }

        /// <summary>
        /// Event handler for buttons of sub-menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)    
        {
            // The base handler runs first for every state change. Only the change to Active then
            // triggers an action here.
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 != ButtonState.Active)
                return;

            if (sender == _menuAdd)
            {
                ActiveCtrlType = LimitCtrlType.Add;
            }
            else if (sender == _menuEdit)
            {
                ActiveCtrlType = LimitCtrlType.Edit;
            }
            else if (sender == _menuComplete)
            {
                HandleEditCompleted();
            }
            else if (sender == _menuDelete)
            {
                // Each DeleteSegments call can raise the controller's update event. The flag
                // suppresses those repopulations, and the Table assignment afterwards refreshes
                // the table once with the final segment set.
                _guiUpdatesProcessing = true;
                DeleteSegments();
                _guiUpdatesProcessing = false;
                ActiveCtrlType = LimitCtrlType.Table;
            }
        }

        /// <summary>
        /// The handler refreshes the table when the controller reports changed segments, but only
        /// while the table is visible and no change started by this menu is in progress.
        /// </summary>
        [CrossThreadMethod(true)]
        private void LimitLineControllerLimitSegmentsUpdatedEvent(object sender, EventArgs e)
        {
            if (ActiveCtrlType == LimitCtrlType.Table && !_guiUpdatesProcessing)
            {
                PopulateTable();
            }
        }

        private void LimitTableTableDoubleClickedEvent(object sender, OneParamEventArg<string> e)
        {
            // A double-click opens the edit control for the table's selected row, the same as
            // pressing the Edit button.
            ActiveCtrlType = LimitCtrlType.Edit;
        }

        /// <summary>
        /// Check whether current segment can be processed. If not, shows an msg
        /// box to inform the user
        /// </summary>
        /// <returns>True if the segment can be processed</returns>
        private bool CheckSegmentsProcessable()
        {
            // Everything is read from the controller's shared sample segment, which holds the
            // values entered in the edit control.
            var startX = LimitLineController.SampleLimitSegment.StartXValue;
            var stopX = LimitLineController.SampleLimitSegment.StopXValue;
            var xType = LimitLineController.XTerminatorType;

            IViewLimitLineSegment overlapped;
            // EditLimitIndex is -1 when adding and the segment's list index when editing; it is
            // passed along with the chosen limit type to ValidateSegment.
            var validationResult = LimitLineController.SampleLimitSegment.ValidateSegment(EditLimitIndex, _limitEditCtrl.LimitType, out overlapped);
            var currentStart = TmUtilities.Format(startX, xType).ToPresentationFormat();
            var currentStop = TmUtilities.Format(stopX, xType).ToPresentationFormat();
            // Only a Valid result returns true. Each invalid result shows a message box, and any
            // result not handled below returns false without a message.
            var processable = false;

            switch (validationResult)
            {
                case LimitSegValidationResult.Valid:
                    processable = true;
                    break;

                case LimitSegValidationResult.StartGreaterStop:
                {
                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                    msgBox.Buttons = new [] { "Dismiss" };
                    // These error boxes use an AutoCloseDelay of 0, while the "nothing selected"
                    // boxes elsewhere use 5.
                    msgBox.AutoCloseDelay = 0;
                    msgBox.Title = "Start Greater Than Stop";
                    msgBox.Text = "The start value must be less than or equal to the stop value.";
                    msgBox.ShowDialog(this);
                    break;
                }

                case LimitSegValidationResult.OverlapAnotherSegment:
                {
                    // Validation may report an overlap without giving the overlapped segment, so
                    // "--" is shown for its bounds in that case.
                    var overlappedStart = (overlapped != null ? TmUtilities.Format(overlapped.Start.X, xType).ToPresentationFormat() : "--");
                    var overlappedStop = (overlapped != null ? TmUtilities.Format(overlapped.Stop.X, xType).ToPresentationFormat() : "--");
                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                    msgBox.Buttons = new [] { "Dismiss" };
                    msgBox.AutoCloseDelay = 0;
                    msgBox.Title = "Segment Overlaps One Or More Other Segements";
                    msgBox.Text = "Current segment cannot overlap another segment of the same type. "
                                + "Current segment: "
                                + currentStart + " to " + currentStop
                                + " overlapped segment settings: " + overlappedStart + " to " + overlappedStop;
                    msgBox.ShowDialog(this);
                    break;
                }
            }

            return processable;
        }

        private void EscEnterMenuActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
        {
            // Only the change to Active acts, matching the sub-menu buttons' handler.
            if (e.Arg2 != ButtonState.Active) return;

            // While a parameter entry box is open in the edit control, Enter or Esc only closes
            // that box; the segment is neither committed nor discarded.
            if (_limitEditCtrl.ParametryEntryActived)
            {
                MenuCtrl.DeActivateParameterEntryBox();
                return;
            }

            switch (e.Arg1)
            {
                case "Enter":
                    {
                        // The add, delete or edit calls below raise segment updates; the flag
                        // stops the update handler from refreshing the table until this block
                        // finishes.
                        _guiUpdatesProcessing = true;
                        var processable = false;

                        switch (ActiveCtrlType)
                        {
                            case LimitCtrlType.Add:
                                // -1 tells ValidateSegment the sample segment is not an existing
                                // segment.
                                EditLimitIndex = -1;
                                // The type chosen in the edit control is copied to the sample
                                // segment before validation, so overlap checks run against
                                // segments of the chosen type.
                                LimitLineController.SampleLimitSegment.LimitType = _limitEditCtrl.LimitType;
                                processable = CheckSegmentsProcessable();
                                if (processable)
                                {
                                    LimitLineController.AddLimitSegment(LimitLineController.SampleLimitSegment);
                                }
                                break;

                            case LimitCtrlType.Edit:
                                LimitLineController.SampleLimitSegment.LimitType = _limitEditCtrl.LimitType;
                                processable = CheckSegmentsProcessable();
                                if (processable)
                                {
                                    // When the user changed the segment's type, it cannot be
                                    // edited in place: the old segment is deleted from its
                                    // original type (kept in EditLimitViewItem) and the sample is
                                    // added under the new type.
                                    if (_limitEditCtrl.LimitType != EditLimitViewItem.Type)
                                    {
                                        LimitLineController.DeleteLimitSegment(EditLimitIndex, EditLimitViewItem.Type);
                                        LimitLineController.SampleLimitSegment.LimitType = _limitEditCtrl.LimitType;
                                        LimitLineController.AddLimitSegment(LimitLineController.SampleLimitSegment);
                                    }
                                    else
                                    {
                                        // The type is unchanged, so the segment at EditLimitIndex
                                        // is replaced with the sample's values.
                                        LimitLineController.EditLimitSegment(EditLimitIndex, LimitLineController.SampleLimitSegment);
                                    }
                                }
                                break;
                        }

                        // On a validation failure the edit control stays open with its values, so
                        // the user can correct them after dismissing the message. When
                        // ActiveCtrlType is Table or None, Enter does nothing.
                        if (processable)
                        {
                            // The Table assignment rebuilds the table, and switching the menu key
                            // back restores the segment sub-menu in place of Esc/Enter.
                            ActiveCtrlType = LimitCtrlType.Table;
                            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaSegmentLimit.ToString();
                        }
                        _guiUpdatesProcessing = false;
                        break;
                    }

                case "ESC":
                    // ESC returns to the table without changing the controller's segments. Values
                    // left in the sample segment are replaced the next time Add or Edit fills it.
                    ActiveCtrlType = LimitCtrlType.Table;
                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaSegmentLimit.ToString();
                    break;
            }
        }

        /// <summary>
        /// Handle key twiddle from root menu
        /// </summary>
        /// <param name="isUp">If true, KEY_TWIDDLE_UP was pressed down. Otherwise, KEY_TWIDDLE_DOWN was pressed down</param>
        private void HandleLimitTableTwiddle(bool isUp)
        {
            if (_limitTable != null)
                _limitTable.HandleKeyTwiddle(isUp);
        }

        #region Virtual overrides
        protected override void InitializeMenus()
        {
            // Assigns the menu's key name, then creates and registers the four action buttons that
            // menuButton_StateChangedEvent tells apart by reference.
            KeyName = "SegmentLimitMenu";

            // add menu
            _menuAdd = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrPreset"
            };
            AddControl(_menuAdd);

            // edit menu
            _menuEdit = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrPreset"
            };
            AddControl(_menuEdit);

            // delete menu
            _menuDelete = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrPreset"
            };
            AddControl(_menuDelete);

            // edit complete menu
            _menuComplete = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrPreset"
            };
            AddControl(_menuComplete);
        }

        protected override void UpdateLanguages()
        {
            // The base method runs first, then the menu header and each button label are taken
            // from the resource manager.
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Segments");
            _menuAdd.Header = ResourceManager.Instance.GetString("AddSegment");
            _menuEdit.Header = ResourceManager.Instance.GetString("EditSegment");
            _menuDelete.Header = ResourceManager.Instance.GetString("DeleteSegment");
            _menuComplete.Header = ResourceManager.Instance.GetString("LimitEditDone");
        }
        #endregion

        /// <summary>
        /// Perform things needed to transit limit line menu from edit mode to non-edit mode
        /// </summary>
        private void HandleEditCompleted()
        {
            ((MenuController)MenuCtrl).SegmentLimitEditActived = false;
            // Clears the controller's segment-edit flag and switches the active menu to the limit
            // menu, which leaves this sub-menu.
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Limit.ToString();
        }

        #region Table logic

        /// <summary>
        /// Populate current editing "sample segment" when adding segment. This function
        /// determine the segment type (upper/lower) base on the selected radio button and
        /// take the "previous" segment data to prepare new segment
        /// </summary>
        /// <returns></returns>
        private ISampleLimitSegment PopulateAddCtrl()
        {
            // Without a controller there is no sample segment to fill, so null tells the Add
            // branch not to open the edit control.
            if (LimitLineController == null)
                return null;

            VnaEnum.LimitTestType limitType;
            var startX = 0.0;
            // The stop X defaults to the X validator's maximum. Only the branch with no segments
            // of this type replaces it, with the default segment's stop.
            var stopX = LimitLineController.XValidator.ValidationSpec.Max;
            var startY = 0.0f;
            var stopY = 0.0f;

            if (_limitEditCtrl.LimitType == VnaEnum.LimitTestType.Upper)
            {
                limitType = VnaEnum.LimitTestType.Upper;
                // With no segments of the chosen type, the new segment takes all four values from
                // the controller's default segment for that type.
                if (_upperLimitItemList.Count == 0)
                {
                    // take lines's default values
                    var defaultUpper = LimitLineController.GetDefaultLimitSegment(limitType);
                    startX = defaultUpper.Start.X;
                    startY = defaultUpper.Start.Y;
                    stopX = defaultUpper.Stop.X;
                    stopY = defaultUpper.Stop.Y;
                }
                else
                {
                    // take values from last upper segment added in
                    var index = _upperLimitItemList.Count - 1;
                    // The cached list is sorted by start X, so the last entry is the segment that
                    // starts highest. The new segment starts at that segment's stop point and
                    // stays flat up to the validator maximum. Example: a last segment ending at
                    // (5, -10) gives a sample from (5, -10) to (max, -10).
                    startX = _upperLimitItemList[index].StopX;
                    startY = _upperLimitItemList[index].StopY;
                    stopY = startY;
                }
            }
            else
            {
                limitType = VnaEnum.LimitTestType.Lower;
                if (_lowerLimitItemList.Count == 0)
                {
                    // take lines's default values
                    var defaultLower = LimitLineController.GetDefaultLimitSegment(limitType);
                    startX = defaultLower.Start.X;
                    startY = defaultLower.Start.Y;
                    stopX = defaultLower.Stop.X;
                    stopY = defaultLower.Stop.Y;
                }
                else
                {
                    // take values from last lower segment added in
                    var index = _lowerLimitItemList.Count - 1;
                    startX = _lowerLimitItemList[index].StopX;
                    startY = _lowerLimitItemList[index].StopY;
                    stopY = startY;
                }
            }

            // Both coupling flags are passed as false.
            InitializedSampleLimitSegment(startX, stopX, startY, stopY, limitType, false, false);
            return LimitLineController.SampleLimitSegment;
        }

        /// <summary>
        /// Index of the segment being edited in the controller's own, unsorted segment list for its
        /// type, or -1 while adding. Both validation and the edit and delete calls in the Enter
        /// handler use it.
        /// </summary>
        private int EditLimitIndex { get; set; }

        /// <summary>
        /// Populate current editing "sample segment" when edit an segment
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private ISampleLimitSegment PopulateEditCtrl(LimitListViewItem item)
        {
            ISampleLimitSegment ret = null;

            if (LimitLineController == null || item == null)
                return null;

            // The edit control's type radio starts at the segment's current type, so on Enter a
            // change is detected by comparing against EditLimitViewItem.Type.
            _limitEditCtrl.LimitType = item.Type;
            VnaEnum.LimitTestType limitType;
            LimitViewItem viewItem = null;
            if (item.Type == VnaEnum.LimitTestType.Upper)
            {
                limitType = VnaEnum.LimitTestType.Upper;
                // The row is matched to a cached view item by KeyId rather than by its position,
                // since table rows and the controller's list are in different orders.
                foreach (var upperItem in _upperLimitItemList)
                {
                    if (!upperItem.KeyId.Equals(item.KeyId))
                        continue;
                    viewItem = upperItem;
                    break;
                }
            }
            else
            {
                limitType= VnaEnum.LimitTestType.Lower;
                foreach (var lowerItem in _lowerLimitItemList)
                {
                    if (!lowerItem.KeyId.Equals(item.KeyId))
                        continue;
                    viewItem = lowerItem;
                    break;
                }
            }

            // If no cached item matches, null is returned and EditLimitIndex and EditLimitViewItem
            // keep their previous values.
            if (viewItem != null)
            {
                var startX = viewItem.StartX;
                var startY = viewItem.StartY;
                var stopX = viewItem.StopX;
                var stopY = viewItem.StopY;

                // initialized sample limit segment
                InitializedSampleLimitSegment(startX, stopX, startY, stopY, limitType, false, false);
                ret = LimitLineController.SampleLimitSegment;
                EditLimitIndex = viewItem.Id;
                // A separate LimitViewItem built from the found one records the segment's original
                // type and values for the Enter handler.
                EditLimitViewItem = new LimitViewItem(viewItem);
            }

            return ret;
        }

        /// <summary>
        /// Setup new "sample segment" from the controller 
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="stopX"></param>
        /// <param name="startY"></param>
        /// <param name="stopY"></param>
        /// <param name="type"></param>
        /// <param name="coupledX"></param>
        /// <param name="coupledY"></param>
        private void InitializedSampleLimitSegment(double startX, double stopX, float startY, float stopY,
            VnaEnum.LimitTestType type, bool coupledX, bool coupledY)
        {
            var start = LimitLineController.CreateLimitPoint(startX, startY);
            var stop = LimitLineController.CreateLimitPoint(stopX, stopY);
            // Every Add and Edit resets the one sample segment shared with the controller. The
            // edit control changes it, and validation and commit read it, so only one segment can
            // be prepared at a time.
            LimitLineController.SampleLimitSegment.Initialize(start, stop, type, coupledX, coupledY, LimitLineController);
        }

        /// <summary>
        /// Populate all limit segments to table for displaying
        /// </summary>
        private void PopulateTable()
        {
            var itemList = new List<LimitListViewItem>();

            // Without a controller the table keeps its previous rows and the cached lists are not
            // cleared.
            if (LimitLineController == null)
                return;

            var xType = LimitLineController.XTerminatorType;
            var yType = LimitLineController.YTerminatorType;
            var upper = LimitLineController.LimitLines.Upper;
            var lower = LimitLineController.LimitLines.Lower;

            // check whether segments count is zero when markers/limit lines is turned on
            if (LimitLineController.UpperIsOn == CoreGuiEnum.OnOffStatus.Off && upper.Segments.Count > 0)
            {
                // turn on upper
                LimitLineController.UpperIsOn = CoreGuiEnum.OnOffStatus.On;
            }
            else if (LimitLineController.UpperIsOn == CoreGuiEnum.OnOffStatus.On && upper.Segments.Count == 0)
            {
                // turn off upper
                LimitLineController.UpperIsOn = CoreGuiEnum.OnOffStatus.Off;
            }

            if (LimitLineController.LowerIsOn == CoreGuiEnum.OnOffStatus.Off && lower.Segments.Count > 0)
            {
                // turn on lower
                LimitLineController.LowerIsOn = CoreGuiEnum.OnOffStatus.On;
            }
            else if (LimitLineController.LowerIsOn == CoreGuiEnum.OnOffStatus.On && lower.Segments.Count == 0)
            {
                // turn off lower
                LimitLineController.LowerIsOn = CoreGuiEnum.OnOffStatus.Off;
            }

            // The cached lists are cleared before rebuilding, so after this call they hold exactly
            // the segments now shown.
            if (_upperLimitItemList == null)
            {
                _upperLimitItemList = new List<LimitViewItem>();
            }
            else
            {
                _upperLimitItemList.Clear();
            }

            if (_lowerLimitItemList == null)
            {
                _lowerLimitItemList = new List<LimitViewItem>();
            }
            else
            {
                _lowerLimitItemList.Clear();
            }

            // upper
            UpdateTableItemList(itemList, upper, true, xType, yType);

            // lower
            UpdateTableItemList(itemList, lower, false, xType, yType);

            // The whole row list is replaced at once rather than updated row by row.
            _limitTable.ItemList = itemList;
        }

        private void UpdateTableItemList(ICollection<LimitListViewItem> itemList, IViewLimitLine limitLine, bool isUpper,
            TerminatorType xType, TerminatorType yType)
        {
            var sortedSegs = limitLine.Segments;
            if (sortedSegs.Count == 0)
                return;

            // The displayed row number starts at 1 for each type, so an upper and a lower segment
            // can share number 1.
            var id = 1;
            var limitType = VnaEnum.LimitTestType.Lower;
            if (isUpper)
            {
                limitType = VnaEnum.LimitTestType.Upper;
            }

            // Two copies are kept: newList is sorted for display, while oldList keeps the
            // controller's order so IndexOf gives the index the controller's edit and delete calls
            // expect.
            var oldList = sortedSegs.ToList();
            var newList = sortedSegs.ToList();
            newList.Sort((item1, item2) => item1.Start.X.CompareTo(item2.Start.X));
            foreach (var limitSeg in newList)
            {
                // Example: segments starting at X = 3, 1, 2 are displayed as rows 1, 2, 3 in start
                // order, with controller indices 1, 2, 0.
                var i = oldList.IndexOf(limitSeg);
                var keyId = limitSeg.KeyId;
                var limitViewItem = new LimitViewItem(i, limitType)
                {
                    XTerminatorType = xType,
                    YTerminatorType = yType,
                    StartX = limitSeg.Start.X,
                    StartY = limitSeg.Start.Y,
                    StopX = limitSeg.Stop.X,
                    StopY = limitSeg.Stop.Y
                };

                // Each table row carries the view item's Id and KeyId, used to find the segment
                // again when editing, plus the display number and the segment's own key used when
                // deleting.
                var item = new LimitListViewItem(limitViewItem.Id, limitViewItem.KeyId, limitType, id, keyId)
                {
                    StartXText = TmUtilities.Format(limitViewItem.StartX, xType).ToPresentationFormat(),
                    StartYText = TmUtilities.Format(limitViewItem.StartY, yType).ToPresentationFormat(),
                    StopXText = TmUtilities.Format(limitViewItem.StopX, xType).ToPresentationFormat(),
                    StopYText = TmUtilities.Format(limitViewItem.StopY, yType).ToPresentationFormat()
                };

                itemList.Add(item);

                // The cached list is filled in the same sorted order as the rows, which
                // PopulateAddCtrl depends on when it reads the last entry.
                if (isUpper)
                    _upperLimitItemList.Add(limitViewItem);
                else
                    _lowerLimitItemList.Add(limitViewItem);

                id++;
            }
            oldList.Clear();
            newList.Clear();
        }

        /// <summary>
        /// Delete all checked limit segments
        /// </summary>
        private void DeleteSegments()
        {
            // The checked rows are deleted, not the selected row; a null list does nothing.
            var itemList = _limitTable.CheckedItemList;
            if (itemList != null)
            {
                // With no rows checked, the message box is shown and the empty loop below deletes
                // nothing.
                if (itemList.Count == 0)
                {
                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                    msgBox.Buttons = new [] { "Dismiss" };
                    msgBox.AutoCloseDelay = 5;
                    msgBox.Title = "No Segment(s) Selected";
                    msgBox.Text = "No segments are currently selected to be deleted.";
                    msgBox.ShowDialog(this);
                }

                foreach (var item in itemList)
                {
                    // Any row whose type is not Lower is deleted as an upper segment.
                    var type = VnaEnum.LimitTestType.Upper;
                    if (item.Type == VnaEnum.LimitTestType.Lower)
                        type = VnaEnum.LimitTestType.Lower;
                    // Deletion uses each row's segment key rather than an index, so removing one
                    // segment does not shift the target of the next deletion in this loop.
                    LimitLineController.DeleteLimitSegment(item.ViewKeyId, type);
                }
            }
        }
        #endregion
        #endregion
    }

}
