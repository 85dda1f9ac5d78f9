/*
 * Shows a caller-supplied list of ListItem objects in a TouchList and re-raises its row-click and
 * selection events with this control as sender. The constructor binds the list as the data source
 * and builds one Row per item. ReloadData rebuilds those rows from the list's current contents
 * before asking the TouchList to reload. Two row styles, normal and selected, each lay out the
 * Title, MenuItem1 and MenuItem2 members at fixed margins in a 60-pixel row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.VnaGui.VnaGui;
using EvreRex;
using RowStyle = EvreRex.RowStyle;

namespace ZENDARO.VnaGui.VnaGui.Components
{
    /// <summary>
    /// Wraps a TouchList and keeps a parallel row per ListItem. Row index and itemList index must
    /// stay equal, because Item(idx) and both forwarded events rely on that.
    /// </summary>
    public class CustomTouchList : UserControl
    {
        List<ListItem> itemList;
        private IContainer components;
        private TouchList touchList1;
    
        public event EventHandler<OneParamEventArg<RowItemClickedEventArgs>> RowItemClickedEvent;
        public event EventHandler<TwoParamEventArgs<SelectedIndexChangedEventArgs, int>> SelectedIndexChangedEvent;

        public CustomTouchList(List<ListItem> list)
        {
            // Only the reference is stored, so later edits the caller makes to this same list are
            // picked up when rows are rebuilt.
            itemList = list;
            InitializeComponent();

            // touchList1 only exists after InitializeComponent, so the data source and rows are
            // set after it.
            touchList1.DataSource = itemList;
            ReCreateTouchListRows();
            // The list starts with nothing selected.
            touchList1.SelectedIndex = -1;
        }

        void ReCreateTouchListRows()
        {
            // Clearing first keeps rows from piling up when this runs again from ReloadData: for
            // three items the list always ends with exactly three rows.
            if (touchList1.Rows != null)
            {
                touchList1.Rows.Clear();
            }

            // Rows are rebuilt in itemList order, one per item. IsSelectable is read only here, so
            // changing it later has no effect until ReloadData runs.
            for (int idx = 0; idx < itemList.Count; idx++)
            {
                Row newRow;
                if (itemList[idx].IsSelectable) 
                {
                    // Selectable rows pair style index 0 (NormalRow) with index 1 (SelectedRow),
                    // the order in which InitializeComponent adds them to RowStyles.
                    newRow = new Row(0, 1);                    
                }
                else 
                {
                    // Unselectable rows use style index 0 for both states and are also flagged
                    // IsSelectable = false.
                    newRow = new Row(0, 0);
                    newRow.IsSelectable = false;
                }

                touchList1.Rows.Add(newRow);
            }
        }

        public void ReloadData(AnimationDirection dir)
        {
            // Rows are rebuilt before the reload so it shows the current itemList, including any
            // change in count or IsSelectable.
            ReCreateTouchListRows();
            touchList1.ReloadData(dir, touchList1.Rows);
        }

        /// <summary>
        /// 리스트안에 어떤 항목도 선택되지 않도록 함.
        /// </summary>
        public void ClearSelectable()
        {
            // -1 is the same no-selection value the constructor sets, and Invalidate makes the
            // list repaint without a highlighted row.
            touchList1.SelectedIndex = -1;
            touchList1.Invalidate();
        }

        /// <summary>
        /// Index에 해당하는 ListItem반환.
        /// </summary>
        public ListItem Item(int idx)
        {
            // Throws ArgumentOutOfRangeException for idx outside 0..Count-1.
            return itemList[idx];
        }

        private void touchList1_RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            // With no subscriber the click is dropped; otherwise the TouchList's args are passed
            // on unchanged inside a wrapper.
            if (RowItemClickedEvent != null) 
            {
                RowItemClickedEvent(this, new OneParamEventArg<RowItemClickedEventArgs>(args));              
            }
        }

        private void touchList1_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs args)
        {            
            if (SelectedIndexChangedEvent != null) 
            {
                // The second value is the list's SelectedIndex read at the time the event fires.
                SelectedIndexChangedEvent(this, new TwoParamEventArgs<SelectedIndexChangedEventArgs, int>(args, touchList1.SelectedIndex));                
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing is true; base.Dispose then releases
            // touchList1 as a child control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// NormalRow is added before SelectedRow, which gives them the indexes 0 and 1 that
        /// ReCreateTouchListRows relies on.
        /// </summary>
        private void InitializeComponent()
        {
            RowStyle normalRowStyle = new RowStyle();
            ItemStyleText normalTitleStyle = new ItemStyleText();
            ItemStyleText normalMenuItem1Style = new ItemStyleText();
            ItemStyleText normalMenuItem2Style = new ItemStyleText();
            RowStyle selectedRowStyle = new RowStyle();
            ItemStyleText selectedTitleStyle = new ItemStyleText();
            ItemStyleText selectedMenuItem1Style = new ItemStyleText();
            ItemStyleText selectedMenuItem2Style = new ItemStyleText();
            this.touchList1 = new TouchList();
            this.SuspendLayout();
            // 
            // touchList1
            // 
            normalTitleStyle.MarginLeft = 4;
            this.touchList1.OverScrollingEnabled = false;
            normalMenuItem1Style.MarginLeft = 20;
            normalMenuItem1Style.MarginTop = 15;
            normalMenuItem2Style.MarginLeft = 20;
            normalMenuItem2Style.MarginTop = 30;
            selectedTitleStyle.MarginLeft = 4;
            selectedMenuItem1Style.MarginLeft = 20;
            selectedMenuItem1Style.MarginTop = 15;
            selectedMenuItem2Style.MarginLeft = 20;
            selectedMenuItem2Style.MarginTop = 30;
            this.touchList1.RowItemClicked += new RowItemClickedEventHandler(this.touchList1_RowItemClicked);
            this.touchList1.SelectedIndexChanged += new SelectedIndexChangedEventHandler(this.touchList1_SelectedIndexChanged);
            this.touchList1.AllRowsCount = 0;
            this.touchList1.CursorGradientBackground.Color1 = Color.FromArgb(177, 216, 233);
            this.touchList1.CursorGradientBackground.Color2 = Color.FromArgb(57, 99, 175);
            this.touchList1.CursorGradientBackground.Color3 = Color.FromArgb(0, 64, 128);
            this.touchList1.CursorGradientBackground.Color4 = Color.FromArgb(57, 99, 175);
            this.touchList1.Dock = DockStyle.Fill;
            this.touchList1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            this.touchList1.Location = new Point(0, 0);
            this.touchList1.Name = "touchList1";
            normalTitleStyle.DisplayMember = "Title";
            normalTitleStyle.Font = new Font("Arial", 9.75F, FontStyle.Bold);
            normalTitleStyle.Name = "Title";
            normalMenuItem1Style.DisplayMember = "MenuItem1";
            normalMenuItem1Style.Font = new Font("Arial", 10F, FontStyle.Regular);
            normalMenuItem1Style.Name = "MenuItem1";
            normalMenuItem2Style.DisplayMember = "MenuItem2";
            normalMenuItem2Style.Font = new Font("Arial", 10F, FontStyle.Regular);
            normalMenuItem2Style.Name = "MenuItem2";
            normalRowStyle.ItemStyles.Add(normalTitleStyle);
            normalRowStyle.ItemStyles.Add(normalMenuItem1Style);
            normalRowStyle.ItemStyles.Add(normalMenuItem2Style);
            normalRowStyle.Name = "NormalRow";
            normalRowStyle.RowHeight = 60;
            selectedTitleStyle.DisplayMember = "Title";
            selectedTitleStyle.Font = new Font("Arial", 10F, FontStyle.Bold | FontStyle.Italic);
            selectedTitleStyle.Name = "Title";
            selectedMenuItem1Style.DisplayMember = "MenuItem1";
            selectedMenuItem1Style.Font = new Font("Arial", 9.75F, FontStyle.Italic);
            selectedMenuItem1Style.Name = "MenuItem1";
            selectedMenuItem2Style.DisplayMember = "MenuItem2";
            selectedMenuItem2Style.Font = new Font("Arial", 9.75F, FontStyle.Italic);
            selectedMenuItem2Style.Name = "MenuItem2";
            selectedRowStyle.ItemStyles.Add(selectedTitleStyle);
            selectedRowStyle.ItemStyles.Add(selectedMenuItem1Style);
            selectedRowStyle.ItemStyles.Add(selectedMenuItem2Style);
            selectedRowStyle.Name = "SelectedRow";
            selectedRowStyle.RowHeight = 60;
            this.touchList1.RowStyles.Add(normalRowStyle);
            this.touchList1.RowStyles.Add(selectedRowStyle);
            this.touchList1.SelectedIndex = -1;
            this.touchList1.Size = new Size(228, 333);
            this.touchList1.TabIndex = 0;
            // 
            // CustomTouchList
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.touchList1);
            this.Name = "CustomTouchList";
            this.Size = new Size(228, 333);
            this.ResumeLayout(false);
        }
    }
}
