/*
 * A touch list control shows a list of TouchTextViewerItem objects, one row each, with the row's
 * text and optional image supplied on demand through the list's GatheringItem event. Assigning
 * ItemList copies the items and rebuilds the rows, and ImageResxList fills the image list that
 * image rows index into. Keyboard Up/Down (and F5/F4) pass through HandleKeyTwiddle, where an
 * accelerating Twiddle object, alive only between OnActivation and OnDeactivation, turns repeated
 * presses into larger steps for MoveSelection. MoveSelection skips rows marked not selectable and
 * clamps the result to the list bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvreRex;
using System.Drawing;
using ZENDARO.Gui.VnaLanguages;
using ZENDARO.Common.Twiddler;

namespace ZENDARO.Gui.Common.Components.TextViewer
{
    public partial class TouchTextViewer : UserControl
    {
        /// <summary>
        /// Private copy of the caller's items, also bound as the touch list's DataSource;
        /// GatheringItem reads row text and images from it by row index.
        /// </summary>
        private List<TouchTextViewerItem> _itemList;
        /// <summary>
        /// Page size for PageUp and PageDown, counted while rows are rebuilt; stays 0 if no item is
        /// gathered during a rebuild.
        /// </summary>
        private int _maxRow;
        /// <summary>
        /// True only inside ReCreateTouchListRows, so GatheringItem updates _maxRow only during a
        /// rebuild.
        /// </summary>
        private bool _initializeList;
        private readonly object _lockObj = new object();
        /// <summary>
        /// Created on activation and set back to null on deactivation; while null, key presses move
        /// by a fixed step.
        /// </summary>
        private Twiddle _twiddler = null;
        /// <summary>
        /// Starts as "Arial", so UpdateItemStyleFont("Arial") returns without changing any font
        /// until another family has been set.
        /// </summary>
        private string _fontName = "Arial";
        private List<String> _imageResxList;

        public List<TouchTextViewerItem> ItemList
        {
            get
            {
                return _itemList;
            }

            set 
            {
                // The old list is cleared only when it is a different instance: clearing the same
                // instance first would empty value before it is copied below.
                if(_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }
                // Copying means later changes to the caller's list do not show until ItemList is
                // assigned again or the rows are reloaded.
                _itemList = new List<TouchTextViewerItem>(value);
                touchList1.DataSource = _itemList;
                
                ReCreateTouchListRows();
            }
        }

        public List<String> ImageResxList
        {
            get
            {
                return _imageResxList;
            }

            set
            { 
                _imageResxList = value;
                this.tImageList1.Images.Clear();

                // Each image gets the name "image" plus its position, so the first resx entry
                // becomes "image0" at index 0, matching the ImageIndex values used by image rows.
                var count = 0;
                this.ImageResxList.ForEach((string imageResx) =>
                    {
                        var image = new TImage();
                        image.ImageFromResx = imageResx;
                        image.Name = "image" + count;
                        count++;
                        this.tImageList1.Images.Add(image);
                    }
                );
            }
        }

        public TouchTextViewer()
            : base()
        {
            // Set through the type name, so these defaults are shared by every Row, not just this
            // control's rows.
            Row.DefaultNormalRowStyle = (int)RowItemTypeEnum.Normal_Small;
            Row.DefaultSelectedRowStyle = (int)RowItemTypeEnum.Normal_Medium;

            InitializeComponent();

            // Tapping the inner list raises this control's Click, so handlers attached to the
            // viewer itself fire.
            this.touchList1.MouseUp += (sender, args) => this.OnClick(EventArgs.Empty);

            // Initially, we don't want anything displayed.
            ReCreateTouchListRows();
            this.touchList1.SelectedIndex = -1;
        }

        public void UpdateItemStyleFont(string familyName)
        {
            // familyName only decides whether a refresh happens; the fonts themselves come from
            // FontFactoryController by size and weight.
            if (this._fontName.Equals(familyName))
            {
                return;
            }

            this._fontName = familyName;
            
            this.itemStyleText1.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            this.itemStyleText2.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            this.itemStyleText3.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold14);
            
            this.itemStyleText4.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            this.itemStyleText5.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            this.itemStyleText6.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold14);
            
            this.itemStyleText7.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            this.itemStyleText8.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);

            this.itemStyleText15.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            this.itemStyleText16.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);

            this.itemStyleText17.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular11);
            this.itemStyleText18.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular10);
            
            this.itemStyleText19.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular10);
            this.itemStyleText20.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular10);
        }

        public void UpdateItemStyleBound()
        {
        }

        private void TouchTextViewerResize(Object sender, EventArgs e)
        {
            this.UpdateItemStyleBound();
        }

        public void ClearSelectable()
        {
            this.touchList1.SelectedIndex = -1;
            this.touchList1.Invalidate();
        }

        public void ClearRows()
        {
            if(this.touchList1.Rows != null)
            {
                this.touchList1.Rows.Clear();
            }
        }

        /// <summary>
        /// Does nothing when there is no list; otherwise the rows are rebuilt empty.
        /// </summary>
        public void ClearUnderlyingList()
        {
            if (_itemList != null)
            {
                _itemList.Clear();
                _itemList = null;

                ReCreateTouchListRows();
            }
        }

        public void TopOfList()
        {
            this.touchList1.SelectedIndex = -1;
        }

        public void BottomOfList()
        {
            // With no list, or an empty one (Count - 1 is -1), nothing ends up selected.
            int newIdx = -1;

            if (_itemList != null)
            {
                newIdx = _itemList.Count - 1;
            }

            this.touchList1.SelectedIndex = newIdx;
        }

        public void PageDown()
        {
            this.MoveSelection(this._maxRow);
        }

        public void PageUp()
        {
            this.MoveSelection(-this._maxRow);
        }

        public void OnActivation()
        {
            this.ClearRows();
            if (this._twiddler == null)
            {
                // The twiddler is created once per activation; a second OnActivation keeps the
                // running one.
                this._twiddler = new Twiddle();
                this._twiddler.AcceleratorProc = (level) =>
                    {
                        // Maps the twiddle level to a step size: levels up to 5 give 1, 6 to 10
                        // give 2, 21 to 30 give 5, and above 55 give 10; for example level 12
                        // gives 3.
                        return level <= 5 ? 1.0 :
                            level > 5 && level <= 10 ? 2.0 :
                            level > 10 && level <= 15 ? 3.0 :
                            level > 15 && level <= 20 ? 4.0 :
                            level > 20 && level <= 30 ? 5.0 :
                            level > 30 && level <= 35 ? 6.0 :
                            level > 35 && level <= 40 ? 7.0 :
                            level > 40 && level <= 45 ? 8.0 :
                            level > 45 && level <= 55 ? 9.0 : 10.0;
                    };

                this._twiddler.StartDecelerateThread();
            }
        }

        public void OnDeactivation()
        {
            if (this._twiddler != null)
            {
                this._twiddler.StopDecelerateThread();
                // Dropping the reference makes the next OnActivation build and start a new
                // twiddler.
                this._twiddler = null;
            }
        }

        /// <summary>
        /// Walks from rowIdx in steps of incrementValue until it reaches a selectable row or leaves
        /// the row range, which it returns unchanged. Example: rows 3 and 4 not selectable, start 3
        /// with +1 gives 5; with only 10 rows and start 9 not selectable, +1 returns 10.
        /// </summary>
        private int GetSelectableRow(int rowIdx, int incrementValue)
        {
            var result = rowIdx;
            if (rowIdx < this.touchList1.Rows.Count && rowIdx >= 0)
            {
                var row = this.touchList1.Rows[rowIdx];
                if (!row.IsSelectable)
                {
                    rowIdx += incrementValue;
                    result = this.GetSelectableRow(rowIdx, incrementValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Example with 10 items: SelectedIndex 8 and step 5 give 13, which is clamped to 9.
        /// SelectedIndex -1 and step 1 give 0. A step of zero or less searches upwards.
        /// </summary>
        private void MoveSelection(int step)
        {
            var idx = this.touchList1.SelectedIndex;
            var incrementValue = -1;

            if (this._itemList != null)
            {
                idx += step;
                if (step > 0)
                {
                    incrementValue = 1;
                }

                // The search runs before clamping, so an index pushed past either end is clamped
                // afterwards and that clamped row is not checked again.
                idx = this.GetSelectableRow(idx, incrementValue);
                if (idx < 0)
                {
                    idx = 0;
                }
                else if (idx >= this._itemList.Count)
                {
                    idx = this._itemList.Count - 1;
                }
                this.touchList1.SelectedIndex = idx;
                this.touchList1.ForceRefresh();
            }
        }

        private void ReCreateTouchListRows()
        {
            // While this flag is set, each GatheringItem call records its row index plus one in
            // _maxRow, so the page size comes from the rows gathered during the ForceRefresh
            // below.
            this._initializeList = true;
            this._maxRow = 0;
            this.ClearRows();
            if (this._itemList != null)
            {
                for (var i = 0; i < this._itemList.Count; i++)
                {
                    var normalRowStyle = (int)_itemList[i].RowType;
                    var selectedRowStyle = (int)_itemList[i].SelectedRowType;
                    // A non-selectable row uses its normal style for both states, so it never
                    // looks selected.
                    var row = this._itemList[i].IsSelectable ? new Row(normalRowStyle, selectedRowStyle) : new Row(normalRowStyle, normalRowStyle) { IsSelectable = false };
                    touchList1.Rows.Add(row);
                }
            }
            touchList1.SelectedIndex = -1;
            touchList1.ForceRefresh();
            this._initializeList = false;
        }

        public void ReloadData()
        {
            ReCreateTouchListRows();
        }

        /// <summary>
        /// Precondition: _itemList is not null and touchList1.Rows holds at least one row per item,
        /// as after ReCreateTouchListRows for the current list.
        /// </summary>
        public void UpdateRowStyles()
        {
            for (var i = 0; i < this._itemList.Count; i++)
            {
                this.touchList1.Rows[i].NormalRowStyle = (int)_itemList[i].RowType;
                this.touchList1.Rows[i].SelectedRowStyle = (int)_itemList[i].SelectedRowType;
            }

            touchList1.ForceRefresh();
        }

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem item;
            this.GatheringItem(out item, args.RowIndex, args.RowItemStyle, args.IsSelectedRow);
            args.Item = item;
        }

        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            if (this._initializeList)
            {
                this._maxRow = aRowIndex + 1;
            }

            if (aRowItemStyle is ItemStyleText)
            {
                var txt = "";
                var rowItem = new RowItemText();

                // handle text
                if (aRowItemStyle.Name.Equals("TextItem") && this._itemList != null)
                {
                    // Normal Text Style
                    txt = this._itemList[aRowIndex].Text;
                }
                else if (aRowItemStyle.Name.Equals("TextItem2") && this._itemList != null && this._itemList[aRowIndex].Text2 != null)
                {
                    // Second Text Style
                    txt = this._itemList[aRowIndex].Text2;
                }
                else
                {
                    // Style not defined
                    txt = "";
                }

                rowItem.Text = txt;
                anItem = rowItem;
            }
            else if (aRowItemStyle is ItemStyleImage)
            {
                // Items that are not TouchTextViewerItemWithImage, or that have ImageIndex -1, get
                // an empty RowItem so the image cell stays blank.
                var itemWithImage = this._itemList[aRowIndex] as TouchTextViewerItemWithImage;
                if (itemWithImage == null || itemWithImage.ImageIndex == -1)
                {
                    anItem = new RowItem();
                }
                else
                {
                    var rowItem = new RowItemImage()
                    {
                        TImageList = this.tImageList1,
                        ImageIndex = itemWithImage.ImageIndex
                    };
                    anItem = rowItem;
                }
            }
            else if (aRowItemStyle is ItemStyleRectangle)
            {
                anItem = new RowItemRectangle();
            }
            else
            {
                anItem = new RowItem();
            }
        }

        public void HandleKeyTwiddle(bool isUp)
        {
            var twiddleValue = 1.0;
            var incrementValue = 0;

            if (isUp)
            {
                if (this._twiddler != null)
                {
                    // TwiddleForWard returns a function, which is invoked at once to read the
                    // current step.
                    twiddleValue = this._twiddler.TwiddleForWard()();
                }
            }
            else
            {
                if (this._twiddler != null)
                {
                    // Negated so that moving backward gives a negative step for MoveSelection.
                    twiddleValue = -this._twiddler.TwiddleBackward()();
                }
            }

            try
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, and throws on NaN or values outside the int range; those cases fall back to
                // a step of 1.
                incrementValue = Convert.ToInt32(twiddleValue);
            }
            catch (Exception)
            {
                incrementValue = 1;
            }
            finally
            {
                // Runs in finally, so the selection moves even after the fallback.
                this.MoveSelection(incrementValue);
            }
        }

        internal virtual void TouchTextViewerKeyDown(Object sender, KeyEventArgs e)
        {
            var handled = true;

            // The lock keeps key presses from running HandleKeyTwiddle and MoveSelection at the
            // same time.
            lock(_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.F5:
                        // Up and F5 move backward, toward lower indexes; Down and F4 move forward.
                        this.HandleKeyTwiddle(false);
                        break;

                    case Keys.Down:
                    case Keys.F4:
                        this.HandleKeyTwiddle(true);
                        break;

                    default:
                        handled = false;
                        break;
                }
                if (handled)
                {
                    // Only the four handled keys are marked handled; other keys stay unhandled for
                    // further processing.
                    e.Handled = true;
                }
            }
        }
    }
}
