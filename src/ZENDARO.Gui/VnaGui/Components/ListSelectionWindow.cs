/*
 * Wraps a ListSelectorWindow and maps display strings to values of type T. Titles, the mapping and
 * the selected value are stored here and pushed to the control whenever one is attached or a value
 * changes. The mapping's keys become the list rows in the dictionary's enumeration order. When the
 * control activates, the wrapper swaps its activation handler for double-click and deactivation
 * handlers; deactivation removes them, so a chosen row reaches SetViewDelegate only during an
 * active session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow;

namespace ZENDARO.Gui.VnaGui.Components
{
    /// <summary>
    /// ListSelectionWindow manages a ListSelectorWindow control.
    /// </summary>
    public class ListSelectionWindow<T>
    {
        private ListSelectorWindow _selectorControl;
        private string _listTitle;
        private string _menuTitle;

        private Dictionary<string, T> _guiToViewMapping;
        private T _selectedItem;

        internal ListSelectionWindow()
        { }
        #region EventHandlers

        private void SelectorControlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            // Nothing is reported when there is no mapping or when the index is -1.
            if (_guiToViewMapping == null) return;
            if (e.Arg1 != -1)
            {
                // The row is matched by its position in the dictionary's enumeration, the same
                // order UpdateSelectorItemList used to build the rows.
                T row = _guiToViewMapping.ElementAt(e.Arg1).Value;

                SetViewDelegate(row);
            }
        }
        #endregion

        internal ListSelectorWindow SelectorControl
        {
            get { return _selectorControl; }
            set
            {
                if (_selectorControl != null)
                {
                    _selectorControl.SelectorActivatedEvent -= SelectorControlSelectorActivatedEvent;
                }

                _selectorControl = value;
                // Assigning null only detaches the old control.
                if (_selectorControl == null) return;
                // Pushes all stored state to the new control; GuiToViewMapping must already be set
                // because UpdateSelectorItemList reads its Count.
                UpdateSelectorTitle();
                UpdateSelectorMenuTitle();
                UpdateSelectorItemList();
                UpdateSelectorSelectedItem();

                _selectorControl.SelectorActivatedEvent += SelectorControlSelectorActivatedEvent;
            }
        }

        private void SelectorControlSelectorDeactivedEvent(object sender, EventArgs e)
        {
            // After this, a later activation of the same control no longer reaches this wrapper
            // until SelectorControl is assigned again.
            _selectorControl.SelectorActivatedEvent -= SelectorControlSelectorActivatedEvent;
            _selectorControl.SelectorDeactivedEvent -= SelectorControlSelectorDeactivedEvent;
            _selectorControl.RowItemDoubleClickedEvent -= SelectorControlRowItemDoubleClickedEvent;
        }

        private void SelectorControlSelectorActivatedEvent(object sender, EventArgs e)
        {
            // The activation handler removes itself, so a second activation cannot subscribe the
            // double-click handler twice.
            _selectorControl.SelectorActivatedEvent -= SelectorControlSelectorActivatedEvent;
            _selectorControl.SelectorDeactivedEvent += SelectorControlSelectorDeactivedEvent;
            _selectorControl.RowItemDoubleClickedEvent += SelectorControlRowItemDoubleClickedEvent;
        }

        public string ListTitle
        {
            get { return _listTitle; }
            set
            {
                _listTitle = value;
                if (_selectorControl == null) return;
                UpdateSelectorTitle();
            }
        }

        private void UpdateSelectorTitle()
        {
            _selectorControl.ListTitle = _listTitle;
        }

        public string MenuTitle
        {
            get { return _menuTitle; }
            set
            {
                _menuTitle = value;
                if (_selectorControl == null) return;
                UpdateSelectorMenuTitle();
            }
        }

        private void UpdateSelectorMenuTitle()
        {
            _selectorControl.MenuTitle = _menuTitle;
        }

        public Dictionary<string, T> GuiToViewMapping
        {
            get { return _guiToViewMapping; }
            set
            {
                _guiToViewMapping = value;
                if (_selectorControl == null) return;
                UpdateSelectorItemList();
            }
        }

        private void UpdateSelectorItemList()
        {
            // A new list replaces the control's items, which makes ListSelectorWindow clear its
            // previous list; rows are then added through the ItemList getter.
            _selectorControl.ItemList = new List<SelectableTouchItem>(_guiToViewMapping.Count);
            foreach (var guiMapping in _guiToViewMapping)
            {
                _selectorControl.ItemList.Add(new SelectableTouchItem(guiMapping.Key));
            }
        }

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (_selectorControl == null) return;
                UpdateSelectorSelectedItem();
            }
        }

        private void UpdateSelectorSelectedItem()
        {
            // Skipped when there is no mapping; a value that matches no entry gives index -1.
            if(_guiToViewMapping != null)
                _selectorControl.SelectedIndex = GetIndexOfValue(_selectedItem); 
        }

        /// <summary>
        /// Receives the mapped value of the chosen row, and must be set before a row is chosen.
        /// </summary>
        public Action<T> SetViewDelegate { get; set; }

        private int GetIndexOfValue(T val)
        {
            int index = 0;
            foreach (var guiMapping in _guiToViewMapping)
            {
                // Uses T's Equals, so when several entries hold equal values the first one's index
                // is returned.
                if (guiMapping.Value.Equals(val)) return index;
                index++;
            }
            return -1;
        }
    }
}
