/*
 * Shows a titled list of choices from a SelectionInfoListItem, with a text viewer below it
 * describing whichever row is selected. GatherItemList builds one row per dictionary key from 0
 * upward and sets the selection. Each selection change refills the viewer from the matching item's
 * image and text rows. Choosing a row, by double-tap or by the menu's Select button, raises
 * ListDoubleClickedEvent with the selected index; the Edit button raises EditClickEvent only for
 * an editable item. SelectionInfoListMenu holds the two buttons and calls back into the control
 * when one becomes active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using ButtonType = ZENDARO.Gui.Common.Menus.Enumerations.ButtonType;

namespace ZENDARO.Gui.Common.Core
{
    /// <summary>
    /// Lists the items of a SelectionInfoListItem under its title and shows the information of
    /// the selected item below the list. A double-tap, Enter or the Select button raises
    /// ListDoubleClickedEvent with the selected index; the Edit button raises EditClickEvent with
    /// the selected index and item when that item is editable.
    /// </summary>
    public class SelectionInfoListControl : UserControl
    {
        private readonly EvreRex.TransparentControls.TLabel _title;
        private readonly SelectableTouchList _list;
        private readonly TouchTextViewer _info;
        private readonly CollapsiblePanel _touchListMenu;
        /// <summary>
        /// The rows handed to _list; each GatherItemList clears and refills this same list object.
        /// </summary>
        private readonly List<SelectableTouchItem> _touchItems = new List<SelectableTouchItem>();

        public SelectionInfoListControl()
        {
            SuspendLayout();
            _info = new TouchTextViewer { Dock = DockStyle.Bottom, Height = 110 };
            _list = new SelectableTouchList { Dock = DockStyle.Fill };
            _title = new EvreRex.TransparentControls.TLabel
            {
                Dock = DockStyle.Top,
                Height = 25,
                Font = new Font("Arial", 11F, FontStyle.Bold),
                MarginLeftRight = 0,
                MarginTopBottom = 0
            };
            // The Fill list is added first. WinForms docks from the last-added control back, so
            // the title takes the top, the viewer takes the bottom 110 pixels, and the list fills
            // the space left.
            Controls.Add(_list);
            Controls.Add(_info);
            Controls.Add(_title);
            BackColor = Color.FromArgb(88, 88, 88);
            Name = "SelectionInfoListControl";
            ResumeLayout(false);

            _list.RowItemDoubleClickedEvent += ListRowItemDoubleClickedEvent;
            _list.SelectedIndexChangedEvent += ListSelectedIndexChangedEvent;

            // The menu is built here but not added to this control; a host places it through
            // TouchListMenu.
            _touchListMenu = new CollapsiblePanel("SelectionInfoListMenu") { Visible = false, Dock = DockStyle.Fill };
            _touchListMenu.AddCollapsibleMenu(new SelectionInfoListMenu(this) { NonCollapsibleMenu = true });
        }

        public event EventHandler<OneParamEventArg<int>> ListDoubleClickedEvent;

        public event EventHandler<TwoParamEventArgs<int, SelectableListItem>> EditClickEvent;

        /// <summary>
        /// The choices to show. GatherItemList fills the list from them.
        /// </summary>
        public SelectionInfoListItem Item { get; set; }

        /// <summary>
        /// The menu panel of the list (Select, Edit).
        /// </summary>
        public CollapsiblePanel TouchListMenu
        {
            get { return _touchListMenu; }
        }

        public int SelectedIndex
        {
            get { return _list.SelectedIndex; }
        }

        /// <summary>
        /// Fills the list from Item, in the order of the keys, and selects the given index.
        /// </summary>
        public void GatherItemList(int index)
        {
            _touchItems.Clear();
            // With no Item, the list is emptied but the title keeps its previous text.
            if (Item != null)
            {
                _title.Text = Item.Title;
                if (Item.ItemDict != null)
                {
                    // Rows are looked up by key 0 to Count-1, not by walking the dictionary.
                    // Example: keys {0, 1, 3} give rows for 0 and 1 and an empty row for 2, and
                    // key 3 is never shown.
                    for (var i = 0; i < Item.ItemDict.Count; i++)
                    {
                        SelectableListItem item;
                        // UpdateItemText puts the same leading space before renamed rows, so both
                        // texts match.
                        _touchItems.Add(new SelectableTouchItem(" " + (Item.ItemDict.TryGetValue(i, out item) ? item.ItemName : string.Empty)));
                    }
                }
            }
            _list.ItemList = _touchItems;
            _list.SelectedIndex = index;
            // Called directly in case setting the index raises no SelectedIndexChangedEvent, as
            // when it equals the old index.
            ShowSelectedItemInfo();
        }

        /// <summary>
        /// Shows a new name for the item at the index, as after the item was renamed.
        /// </summary>
        public void UpdateItemText(string text, int index)
        {
            var item = GetItem(index);
            // A key missing from ItemDict leaves both the item and the row untouched.
            if (item == null) return;
            // Renames the SelectableListItem itself, so the dictionary in Item, and any later
            // GatherItemList, show the new name.
            item.ItemName = text;
            if (_list.ItemList != null && index < _list.ItemList.Count)
            {
                _list.ItemList[index].Text = " " + text;
                // Reloaded so the list redraws the changed row text.
                _list.ReloadList();
            }
        }

        public void HandleKeyTwiddle(bool isUp)
        {
            _list.HandleKeyTwiddle(isUp);
        }

        public void OnActivation()
        {
            _list.OnActivation();
        }

        public void OnDeactivation()
        {
            _list.OnDeactivation();
        }

        /// <summary>
        /// Takes the selected item, as a double-tap on it does.
        /// </summary>
        public void HandleUpdate()
        {
            // Takes the same path as a double-tap, so listeners cannot tell the two apart.
            OnListDoubleClickedEvent(new OneParamEventArg<int>(_list.SelectedIndex));
        }

        /// <summary>
        /// Asks to edit the selected item, if it is editable.
        /// </summary>
        internal void HandleEdit()
        {
            var index = _list.SelectedIndex;
            var item = GetItem(index);
            // Nothing is raised for an index with no item or for an item that is not editable.
            if (item == null || !item.IsEditable) return;
            var handler = EditClickEvent;
            if (handler != null)
            {
                handler(this, new TwoParamEventArgs<int, SelectableListItem>(index, item));
            }
        }

        private SelectableListItem GetItem(int index)
        {
            SelectableListItem item = null;
            if (Item != null && Item.ItemDict != null)
            {
                // TryGetValue leaves item null for a missing key, so callers get null for any
                // index not in ItemDict.
                Item.ItemDict.TryGetValue(index, out item);
            }
            return item;
        }

        private void ShowSelectedItemInfo()
        {
            var item = GetItem(_list.SelectedIndex);
            var rows = new List<TouchTextViewerItem>();
            if (item != null)
            {
                // The image row comes first, followed by the item's own text rows. ImageResxList
                // holds the single image, so ImageIndex 0 points to it.
                if (item.IsImage && !string.IsNullOrEmpty(item.ImageResx))
                {
                    _info.ImageResxList = new List<string> { item.ImageResx };
                    rows.Add(new TouchTextViewerItemWithImage(item.ImageDescription ?? string.Empty)
                    {
                        ImageIndex = 0,
                        RowType = TouchTextViewerRowTypes.ColumnNormalMediumImage,
                        SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMediumImage
                    });
                }
                if (item.TextViewerItemList != null)
                {
                    rows.AddRange(item.TextViewerItemList);
                }
            }
            // With no item, the viewer gets an empty row list, which clears it.
            _info.ItemList = rows;
        }

        private void OnListDoubleClickedEvent(OneParamEventArg<int> e)
        {
            var handler = ListDoubleClickedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ListRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            // Reports the list's current selection rather than the event's own argument.
            OnListDoubleClickedEvent(new OneParamEventArg<int>(_list.SelectedIndex));
        }

        private void ListSelectedIndexChangedEvent(object sender, EventArgs e)
        {
            ShowSelectedItemInfo();
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches from the child list before base disposal.
            _list.RowItemDoubleClickedEvent -= ListRowItemDoubleClickedEvent;
            _list.SelectedIndexChangedEvent -= ListSelectedIndexChangedEvent;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The Select and Edit buttons of a SelectionInfoListControl.
    /// </summary>
    public class SelectionInfoListMenu : CollapsibleMenu
    {
        private MenuButton _menuSelect;
        private MenuButton _menuEdit;
        private readonly SelectionInfoListControl _listControl;

        public SelectionInfoListMenu(SelectionInfoListControl ctrl)
        {
            // Kept so Select and Edit presses can be forwarded to the owning control.
            _listControl = ctrl;
        }

        protected override void InitializeMenus()
        {
            KeyName = "SelectionInfoListMenu";

            _menuSelect = new MenuButton(ButtonType.Action)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "Select",
                ShortcutAllowed = false
            };
            AddControl(_menuSelect);

            _menuEdit = new MenuButton(ButtonType.Action)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "Edit",
                ShortcutAllowed = false
            };
            AddControl(_menuEdit);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // Reads the buttons that InitializeMenus created, so it must run after it.
            _menuSelect.Header = ResourceManager.Instance.GetString("Select");
            _menuEdit.Header = ResourceManager.Instance.GetString("Edit");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only a change to Active triggers an action; other state changes reach only the base
            // handler.
            if (e.Arg2 != ButtonState.Active) return;

            // The buttons are told apart by reference, so only the two created in InitializeMenus
            // act.
            if (sender == _menuSelect)
                _listControl.HandleUpdate();
            else if (sender == _menuEdit)
                _listControl.HandleEdit();
        }
    }
}
