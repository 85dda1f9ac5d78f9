namespace ZENDARO.Gui.Common.Components.TouchList.ThreeColumn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using EvreRex;

    /// <summary>
    /// ThreeColumnTouchList
    /// </summary>
    public partial class ThreeColumnTouchList : UserControl
    {
        private List<ThreeColumnTouchItem> _itemList;
        private string _fontName;

        // CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreeColumnTouchList"/> class.
        /// </summary>
        public ThreeColumnTouchList()
        {
            EvreRex.Row.DefaultNormalRowStyle = 1;
            EvreRex.Row.DefaultSelectedRowStyle = 1;
            _fontName = "Arial";
            InitializeComponent();
            ReCreateTouchListRows();
            touchList1.SelectedIndex = -1;
        }

        /// <summary>
        /// Updates the item style font.
        /// </summary>
        /// <param name="familyName">Name of the family.</param>
        public void UpdateItemStyleFont(string familyName) {
            if (_fontName.Equals(familyName)) {
                return;
            }
            _fontName = familyName;

            Font fontBigBold = new Font(familyName, 12, FontStyle.Bold);
            Font fontSmallBold = new Font(familyName, 10, FontStyle.Bold);

            // Title Style
            itemStyleText1.Font = fontBigBold;
            itemStyleText2.Font = fontBigBold;
            itemStyleText3.Font = fontBigBold;

            // Content Style
            itemStyleText4.Font = fontSmallBold;
            itemStyleText5.Font = fontSmallBold;
            itemStyleText6.Font = fontSmallBold;

        }

        /// <summary>
        /// Evens the column.
        /// </summary>
        /// <param name="count">The count.</param>
        public void EvenColumn(int count) {
            int columnWidth = this.Width / count;
            this.itemStyleText1.MarginLeft = 0;
            this.itemStyleText2.MarginLeft = columnWidth;
            this.itemStyleText3.MarginLeft = columnWidth * 2;
            this.itemStyleText4.MarginLeft = 0;
            this.itemStyleText5.MarginLeft = columnWidth;
            this.itemStyleText6.MarginLeft = columnWidth * 2;
        }

        /// <summary>
        /// Gets or sets the item list.
        /// </summary>
        /// <value>
        /// The item list.
        /// </value>
        public List<ThreeColumnTouchItem> ItemList
        {
            // ThreeColumn TouchList使用者が、TouchListに表示するアイテム設定するプロパティ
            get
            {
                return _itemList;
            }
            set
            {
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }
                _itemList = value;
                this.ReCreateTouchListRows();
            }
        }

        /// <summary>
        /// Clears the selectable.
        /// </summary>
        public void ClearSelectable()
        {
            this.touchList1.SelectedIndex = -1;

            this.touchList1.Invalidate();
        }

        /// <summary>
        /// Clears the rows.
        /// </summary>
        public void ClearRows()
        {
            if (touchList1 != null && touchList1.Rows != null)
            {
                this.touchList1.Rows.Clear();
            }
        }

        /// <summary>
        /// Goes to the top of list.
        /// </summary>
        public void TopOfList()
        {
            touchList1.SelectedIndex = -1;
        }

        /// <summary>
        /// Goes to the bottom of list.
        /// </summary>
        public void BottomOfList()
        {
            int nSize = -1;
            if (_itemList != null)
            {
                nSize = _itemList.Count;
            }
            touchList1.SelectedIndex = nSize;
        }

        /// <summary>
        /// ThreeColumn TouchList使用者から渡されたThreeColumnTouchItemのリストを使って、TouchListのRowを設定する
        /// </summary>
        private void ReCreateTouchListRows()
        {
            this.ClearRows();
            if (_itemList != null)
            {
                foreach (var item in _itemList)
                {
                    var rowType = (int)(item.RowType);
                    var selectedRowType = (int)(item.SelectedRowType);

                    var row = item.IsSelectable ?
                         new Row(rowType, selectedRowType) :
                         new Row(rowType, rowType) { IsSelectable = false };

                    this.touchList1.Rows.Add(row);
                }
            }
            this.touchList1.SelectedIndex = -1;
            this.touchList1.ForceRefresh();
        }

        //GUI_COMMON EVENTS ======================================>>
        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem thisItem;
            this.GatheringItem(out thisItem, args.RowIndex, args.RowItemStyle, args.IsSelectedRow);
            args.Item = thisItem;
        }
        /// <summary>
        /// Gatherings the item.
        /// </summary>
        /// <param name="anItem">A item.</param>
        /// <param name="aRowIndex">A row index.</param>
        /// <param name="aRowItemStyle">A row item style.</param>
        /// <param name="anIsSelectedRow">if set to <c>true</c> [an is selected row].</param>
        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            if (aRowItemStyle is ItemStyleText)
            {
                string rowText = " ";
                var rowText1 = new RowItemText();
                if (aRowItemStyle.Name.Equals("ItemStyleText1") && _itemList != null)
                {
                    rowText = _itemList[aRowIndex].Text1;
                }
                else if (aRowItemStyle.Name.Equals("ItemStyleText2") && _itemList != null && _itemList[aRowIndex].Text2 != null)
                {
                    rowText = _itemList[aRowIndex].Text2;
                }
                else if (aRowItemStyle.Name.Equals("ItemStyleText3") && _itemList != null && _itemList[aRowIndex].Text3 != null)
                {
                    rowText = _itemList[aRowIndex].Text3;
                }
                else
                {
                    rowText = "";
                }
                rowText1.Text = rowText;
                anItem = rowText1;
            }
            else if (aRowItemStyle is ItemStyleRectangle)
            {
                var rect = new RowItemRectangle();
                anItem = rect;
            }
            else
            {
                anItem = new RowItem();
            }
        }

    }
}
