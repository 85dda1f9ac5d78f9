/*
 * Shows a dialog that hosts TouchListCtrl together with a ListSelectorMenuController, so the user
 * can pick one row. Callers set ItemList, SelectedIndex and the titles before activation.
 * OnActivation fills the list, clamps the stored index, hooks the double-click and menu-action
 * handlers and raises SelectorActivatedEvent; OnDeactivation removes those handlers, clears the
 * titles and raises SelectorDeactivedEvent. Enter, a row double-click and a menu action all go
 * through HandleUpdates, which reports the selected index and then closes the dialog the way
 * Escape does.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui.Common.Components.TouchList;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow
{
    public class ListSelectorWindow : DialogBaseControl
    {
        private readonly object _lockObj = new object();
        private readonly ListSelectorMenuController _menuCtrl;
        private List<SelectableTouchItem> _itemList;
        /// <summary>
        /// The index requested by callers; it is applied to the list only at activation.
        /// </summary>
        private int _selectedIndex;

        public ListSelectorWindow()
        {
            InitializeComponent();
            _menuCtrl = new ListSelectorMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
        }

        public List<SelectableTouchItem> ItemList
        {
            get { return _itemList; }
            set
            {
                // A replaced list is cleared when the new one is a different object, so a caller
                // still holding the old list sees it emptied; assigning the same list keeps its
                // items.
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                }
                _itemList = value;
            }
        }

        public int SelectedIndex
        {
            // The getter reads the live list control, while the setter only stores an index for
            // the next activation, so a value that is set is not read back until then.
            get { return TouchListCtrl.SelectedIndex; }
            set { _selectedIndex = value; }
        }

        public string ListTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        public string MenuTitle
        {
            get { return _menuTitle; }
            set
            {
                _menuTitle = value;
                if (_menuCtrl != null)
                {
                    _menuCtrl.ListTitle = _menuTitle;
                }
            }
        }

        public string DefaultStatusMessage { get; set; }

        #region Events

        private string _menuTitle;

        public event EventHandler<OneParamEventArg<int>> RowItemDoubleClickedEvent;

        public event EventHandler SelectorActivatedEvent;
        /// <summary>
        /// Invoke the SelectorActivatedEvent
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void OnSelectorActivedEvent(EventArgs e)
        {
            EventHandler eventHandler = SelectorActivatedEvent;
            eventHandler?.Invoke(this, e);
        }

        public event EventHandler SelectorDeactivedEvent;
        /// <summary>
        /// Invoke the SelectorDeactivedEvent
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void OnSelectorDeactivedEvent(EventArgs e)
        {
            EventHandler eventHandler = SelectorDeactivedEvent;
            eventHandler?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Sizes the dialog to the primary screen minus 50 pixels in width and in height.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ListSelectorWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 50,
                                           Screen.PrimaryScreen.Bounds.Height - 50);
            ResumeLayout(false);
        }


        internal override void OnActivation()
        {
            base.OnActivation();
            Title = ListTitle;
            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = this;
            AddControl(TouchListCtrl);
            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            TouchListCtrl.ItemList = _itemList;
            // An index past the end resets to 0; with 3 items, a stored 5 becomes 0. Negative
            // values pass through.
            if (_selectedIndex > _itemList.Count - 1)
            {
                _selectedIndex = 0;
            }

            TouchListCtrl.SelectedIndex = _selectedIndex;

            // Subscribed on every activation and removed in OnDeactivation, so the two calls have
            // to alternate or the handler runs twice.
            TouchListCtrl.RowItemDoubleClickedEvent += TouchListCtrlRowItemDoubleClickedEvent;
            TouchListCtrl.OnActivation();
            // The menu title falls back to the list title when none was set.
            _menuCtrl.ListTitle = String.IsNullOrEmpty(MenuTitle) ? ListTitle : MenuTitle;
            // Without a custom status message, the default message key is stored but not shown
            // here; a custom message is shown at once.
            if (String.IsNullOrEmpty(DefaultStatusMessage))
            {
                DefaultMessage = "DefaultDialogEnterESCMessage";
            }
            else
            {
                DefaultMessage = DefaultStatusMessage;
                ShowDefaultMessage();
            }

            _menuCtrl.ListSettingMenu.ActionButtonClickedEvent += ListSettingMenuActionButtonClickedEvent;

            OnSelectorActivedEvent(new EventArgs());
        }

        private void ListSettingMenuActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
        {
            HandleUpdates();
        }

        /// <summary>
        /// Invoke the RowItemDoubleClickedEvent
        /// </summary>
        private void OnRowItemDoubleClickedEvent(OneParamEventArg<int> e)
        {
            EventHandler<OneParamEventArg<int>> eventHandler = RowItemDoubleClickedEvent;
            eventHandler?.Invoke(this, e);
        }

        private void TouchListCtrlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            HandleUpdates();
        }

        internal override void OnDeactivation()
        {
            // Titles and the status message are cleared, so callers must set them again before
            // each activation.
            MenuTitle = "";
            DefaultStatusMessage = "";

            _menuCtrl.ListSettingMenu.ActionButtonClickedEvent -= ListSettingMenuActionButtonClickedEvent;

            TouchListCtrl.OnDeactivation();
            TouchListCtrl.RowItemDoubleClickedEvent -= TouchListCtrlRowItemDoubleClickedEvent;

            // The list control is removed before the base deactivation runs, and the deactivated
            // event is raised last.
            RemoveControl(TouchListCtrl);
            base.OnDeactivation();
            OnSelectorDeactivedEvent(new EventArgs());
        }

        internal void HandleUpdates()
        {
            // The event carries the index read back from the list control, not the stored
            // _selectedIndex.
            SelectedIndex = TouchListCtrl.SelectedIndex;
            OnRowItemDoubleClickedEvent(new OneParamEventArg<int>(SelectedIndex));

            // Closes the dialog through the same path as the Escape key.
            OnEscapeKeyPressed();
        }

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = true;
            // Key handling is serialized on _lockObj; any key not listed leaves e.Handled as it
            // was.
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        HandleUpdates();
                        break;
                    case Keys.F5:
                    case Keys.Up:
                        TouchListCtrl.HandleKeyTwiddle(false);
                        break;
                    case Keys.F4:
                    case Keys.Down:
                        TouchListCtrl.HandleKeyTwiddle(true);
                        break;
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    default:
                        handled = false;
                        break;
                }

                if (handled)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
