/*
 * Holds one CheckListControl row's display text, row types, selectability, checked state and
 * configuration identifier as plain settable properties, with no validation.
 */
using System;

namespace ZENDARO.Gui.Common.Components
{
    /// <summary>
    /// Represents items contained in a CheckListControl
    /// </summary>
    public class CheckListItem
    {
        /// <summary>
        /// Only Text and IsChecked are set here, so Id stays null and IsSelectable false until
        /// assigned.
        /// </summary>
        public CheckListItem(String name)
        {
            this.Text = name;
            this.IsChecked = false;
        }

        public CheckListRowTypes RowType
        {
            get;
            set;
        }

        public CheckListRowTypes SelectedRowType
        {
            get;
            set;
        }

        public String Text
        {
            get;
            set;
        }

        public bool IsSelectable
        {
            get;
            set;
        }

        public bool IsChecked
        {
            get;
            set;
        }

        //Configuration identifier for an item
        public string Id
        {
            get;
            set;
        }
    }
}
