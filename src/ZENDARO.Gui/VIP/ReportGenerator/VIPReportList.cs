/*
 * Defines a row model for a report list and a menu controller that builds the list's settings
 * panel. ReportListRowItem holds a row's type, selectability, selected-row type, index, text and
 * check state, and its copy constructor copies every one of these properties.
 * ReportGenerateMenuController overrides CreateMenus to build one collapsible panel, keyed
 * "List_Settings", that holds an action list with Save and ClearVIPIFileList buttons.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.VIP.ReportGenerator
{

    public class ReportListRowItem
    {
        /// <summary>
        /// Defaults give a selectable, unchecked normal row with empty text, while RowIndex keeps
        /// its default of 0.
        /// </summary>
        public ReportListRowItem()
        {
            RowType = VIPReportListRowTypes.NormalRow;
            IsSelectable = true;
            SelectedRowType = VIPReportListRowTypes.NormalRow;
            Text = "";
            IsChecked = false;
        }
        /// <summary>
        /// The source item is dereferenced directly, so passing null throws.
        /// </summary>
        public ReportListRowItem(ReportListRowItem item)
        {
            RowType = item.RowType;
            IsSelectable = item.IsSelectable;
            SelectedRowType = item.SelectedRowType;
            RowIndex = item.RowIndex;
            Text = item.Text;
            IsChecked = item.IsChecked;
        }

        public VIPReportListRowTypes RowType { set; get; }
        public bool IsSelectable { set; get; }
        public VIPReportListRowTypes SelectedRowType { set; get; }
        public int RowIndex { set; get; }
        public string Text { set; get; }
        public bool IsChecked { set; get; }

    }

    public class ReportGenerateMenuController : BaseMenuController
    {
        #region properties for VIPReportList
        public ActionListMenu SettingsMenuList { get; private set; }
        public HeaderSettingsWindow AppCtrl { get; set; }
        #endregion
        public ReportGenerateMenuController()
        {
            // This key matches the one the panel is registered under in CreateMenus.
            ActiveMenuKeyName = "List_Settings";
        }

        protected override void CreateMenus()
        {
            // Create Action List with our selected controls.
            CollapsiblePanel headerListSettingsMenu = new CollapsiblePanel("List_Settings");
            SettingsMenuList = new ActionListMenu();
            {
                SettingsMenuList.CreateButtonList(new Dictionary<string, bool>() {
                        { "Save", false },
                        {"ClearVIPIFileList", false }});
                // Links the button list back to this controller.
                SettingsMenuList.MenuCtrl = this;
            }
            headerListSettingsMenu.AddCollapsibleMenu(SettingsMenuList);
            headerListSettingsMenu.Visible = true;

            // The panel is stored under its KeyName, "List_Settings", the same value as
            // ActiveMenuKeyName.
            menuCollection.Add(headerListSettingsMenu.KeyName, headerListSettingsMenu);
            this.Controls.Add(headerListSettingsMenu);
            headerListSettingsMenu.Dock = DockStyle.Fill;
        }
    }
}
