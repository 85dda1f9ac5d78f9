/*
 * A rounded, owner-drawn combo box that paints a gradient frame, an arrow region and the selected
 * item's text, and shows a separate ComboBoxHost list window on the top-level control while
 * expanded. Items are a string array, and every selection change goes through SelectedItemIndex.
 * That setter raises a cancellable SelectedItemChanging, updates the list window and the cached
 * value string valueWavaiting, then raises SelectedItemChanged. Painting composes three cached
 * bitmaps (unfocused frame, focused frame, final image), which are rebuilt lazily in OnPaint and
 * discarded by ClearBitmaps when size or shape changes. Optional binding through a CurrencyManager
 * rebuilds Items from the bound list and keeps Position and the selected index in step both ways.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;


using EvreRex.Common;
using EvreRex.Common.Drawing;

namespace EvreRex.ComboBox
{
    using EvreRex.ComboBoxInternals;
    using ItemChangedEventArgs = System.Windows.Forms.ItemChangedEventArgs;
    using ItemChangedEventHandler = System.Windows.Forms.ItemChangedEventHandler;
    using RoundPainter = EvreRex.MonthCalendarInternals.ShapeRenderer;
    using SmoothingMode = EvreRex.MonthCalendar.SmoothingMode;

	/// <summary>
	/// Represents Windows RoundComboBox  control.
	/// </summary>
    public class RoundComboBox : UserControl
    {
        #region private variables

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose together with the
        /// control.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Drop-down list window, created once in CreateListWindow. Many public properties only
        /// forward to it, so they need it to exist before they are read or written.
        /// </summary>
        ComboBoxHost m_ListWindow;
        /// <summary>
        /// Display strings of the items. The field starts as an empty array, and the Items setter
        /// replaces the whole array; elements are edited in place only by ListChanged_Changed.
        /// </summary>
        private string[] m_Items = new string[0];
        /// <summary>
        /// -1 means nothing is selected; InitializeBindings later sets this to 0 directly.
        /// </summary>
        int m_SelectedItemIndex = -1;
        /// <summary>
        /// Handed to the list window as its itemRequestOwner. It is given the same array reference
        /// as m_Items whenever Items is assigned.
        /// </summary>
        private ItemBinding font_list_item_data_ = new ItemBinding();

        /// <summary>
        /// Renderer used for the gradient fills, the rounded border and the arrow polygon; its
        /// native handle is released in Dispose.
        /// </summary>
        private RoundPainter RoundCornerFrame;
        private bool m_AutoCollapse = true;

        /// <summary>
        /// Frame drawn with BorderColor, shown while the control is neither focused nor expanded.
        /// </summary>
        private Bitmap main_back_bitmap;
        private Graphics main_bitmap_graphic;
        /// <summary>
        /// Frame drawn with FocusedBorderColor, shown while the control or its list has focus, or
        /// while the list is expanded.
        /// </summary>
        private Bitmap other_back_bitmap1;
        private Graphics other_bitmap_graphic;
        /// <summary>
        /// Off-screen image into which a frame, the arrow and the text are composed before one copy
        /// to the screen.
        /// </summary>
        private Bitmap e_bitmap_;
        private Graphics e_graphic_;
        private Font font_in_list_;
        private PngImageList pngImageList;
        /// <summary>
        /// Set by the colour setters so that OnPaint redraws the frame into the main bitmap even
        /// when the bitmap was not recreated.
        /// </summary>
        private bool created_main_bitmap;
        /// <summary>
        /// Same role as created_main_bitmap, for the focused frame.
        /// </summary>
        private bool created_other_bitmap;

        /// <summary>
        /// Row template for unselected items. CreateListWindow replaces it with the list window's
        /// row style 0, so RowHeight and FontInList edit the style the list actually draws with.
        /// </summary>
        private Row normal_row_structure_ = new Row();
        /// <summary>
        /// Row template for the selected item; it becomes the list window's row style 1.
        /// </summary>
        private Row selected_row_structure_ = new Row();

        /// <summary>
        /// Shared reference row: ShouldSerializeNormalRowStructure compares the current normal
        /// row's height and cell count against it.
        /// </summary>
        internal static Row DefaultNormalRow = new Row();
        internal static Row DefaultSelectedRow = new Row();

        /// <summary>
        /// Multicast delegate changed only through AddInternalHandler and RemoveInternalHandler,
        /// which lock on this instance.
        /// </summary>
        private EventHandler internalHandler;

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the RoundComboBox class
        /// </summary>
        public RoundComboBox()
        {
            // Sets AutoScaleMode to Dpi, which must happen before GetScreenDimensions reads
            // CurrentAutoScaleDimensions on the next line.
            InitializeComponent();
            // Stores the ratio of this control's DPI to 96 in Theme.DisplayScale. Radius,
            // ArrowRegionWidth, the list size and MaxHeight are multiplied by it; at 144 DPI it is
            // 1.5.
            Theme.DisplayScale = GetScreenDimensions();
            // radius and arrow_region_width hold unscaled values; their public getters apply
            // DisplayScale.
            radius = Theme.DefaultCornerRadius();
            arrow_region_width = Theme.DefaultHeight;
            m_SelectedItemIndex = -1;
            border_color = Theme.BorderColor;
            array_background_top_color = Theme.ArrowRegionGradientTop;
            array_background_bottom_color = Theme.ArrowRegionGradientBottom;
            array_color = Theme.ArrowColor;
            top_color = Theme.BoxGradientTop;
            bottom_color = Theme.BoxGradientBottom;
            focused_border_color = Theme.FocusedBorderColor;
            base.Height = Theme.DefaultHeight;
            // Goes through the setter, so a Theme default of 20 or less would leave maxHeight at
            // 0.
            MaxHeight = Theme.DefaultMaxListHeight;
            RoundCornerFrame = new RoundPainter();
            m_Items = new string[0];
            FontInList = new Font(ResourceKeyResolver.GetString(-912932736), 9.0f, FontStyle.Regular);
            // ValueMember is still empty here, so the setter falls through to SetSelectedValue.
            // That scans the still empty Items and changes nothing.
            SelectedValue = string.Empty;
            ValueMember = string.Empty;
            // Must run before the forwarding properties are used. InitializeBindings then prepares
            // the binding delegates and sets the selected index field to 0.
            CreateListWindow();
            InitializeBindings();
        }

        /// <summary>
        /// Releases the resources used by the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Detaches this control's handlers from the list window first, so a late list
                // event cannot reach a control being torn down.
                UnsubscribeFromEvents();
                if (RoundCornerFrame != null)
                {
                    RoundCornerFrame.ReleaseNativeHandle();
                }
                // Releases all three cached bitmaps and their Graphics objects.
                ClearBitmaps();
                if (font_in_list_ != null)
                {
                    font_in_list_.Dispose();
                    font_in_list_ = null;
                }
            }
            // Base disposal runs last, after this control's own resources are released.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }
        #endregion

        #region public proreties
        /// <summary>
        ///Defines default value for all new SuperComboBoxes
        /// </summary>
        public static bool UseManagedGradient = false;
        /// <summary>
        /// Gets or sets if user control is shown
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The list window lives on the top-level control rather than inside this control.
                // Hiding the combo therefore also collapses the list, or the list would stay
                // visible on its own.
                base.Visible = value;
                if (!value && this.IsExpanded)
                    IsExpanded = false;
            }
        }

        /// <summary>
        /// Gets or sets is background of control filled with gradient
        /// </summary>
        public bool UseGradientBackground
        {
            get
            {
                // Value is stored in the list window; CreateListWindow sets it to true.
                return m_ListWindow.GetUseGradientBackground();
            }
            set
            {
                m_ListWindow.SetUseGradientBackground(value);
            }
        }

        /// <summary>
        /// Returns true if property UseGradientBackground differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeUseGradientBackground()
        {
            // Serialized only when false, because CreateListWindow makes true the starting value.
            return (!m_ListWindow.GetUseGradientBackground());
        }
        /// <summary>
        /// Gets or sets direction of background gradient
        /// </summary>
        public GradientFill.FillDirection BackgroundFillDirection
        {
            get
            {
                return m_ListWindow.GetBackgroundFillDirection();
            }
            set
            {
                m_ListWindow.SetBackgroundFillDirection(value);
            }

        }

        /// <summary>
        /// Returns true if property BackgroundFillDirection differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeBackgroundFillDirection()
        {
            // Compared with Theme.DefaultListFillDirection, the value CreateListWindow applies.
            return !(BackgroundFillDirection == Theme.DefaultListFillDirection);
        }

        /// <summary>
        /// Called to reset BackgroundFillDirection to default value
        /// </summary>
        protected virtual void ResetBackgroundFillDirection()
        {
            BackgroundFillDirection = Theme.DefaultListFillDirection;
        }

        /// <summary>
        /// Gets or set first color of background gradient
        /// </summary>
        public Color BackgroundStartColor
        {
            get
            {
                return m_ListWindow.GetGradientStartColor();
            }
            set
            {
                m_ListWindow.SetGradientStartColor(value);
            }
        }

        /// <summary>
        /// Gets or set second color of background gradient
        /// </summary>
        public Color BackgroundEndColor
        {
            get
            {
                return m_ListWindow.GetGradientEndColor();
            }
            set
            {
                m_ListWindow.SetGradientEndColor(value);
            }
        }

        /// <summary>
        /// Gets or sets Cursor gradient background color. Cursor is the highlighted line of the selected item in the list.
        /// </summary>
        public InkColor CursorGradientBackground
        {
            get
            {
                return m_ListWindow.GetCursorGradientBackground();
            }
            set
            {
                m_ListWindow.SetCursorGradientBackground(value);
                // Repaints the list at once so the new cursor colours show while it is open.
                m_ListWindow.Invalidate();
            }
        }

        /// <summary>
        /// Returns true if property CursorGradientBackground differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeCursorGradientBackground()
        {
            // CreateListWindow always assigns an InkColor, so this is true unless the value is
            // later set to null.
            return CursorGradientBackground != null;
        }

        /// <summary>
        /// 	Gets or sets whether the Cursor is filled with a gradient of colors	
        /// </summary>
        public bool UseGradientCursor
        {
            get
            {
                return m_ListWindow.GetUseGradientCursor();
            }
            set
            {
                m_ListWindow.SetUseGradientCursor(value);
            }
        }

        /// <summary>
        /// Returns true if property UseGradientCursor differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeUseGradientCursor()
        {

            // Serialized only when false; CreateListWindow turns the gradient cursor on.
            return (!m_ListWindow.GetUseGradientCursor());
        }

        /// <summary>
        /// Gets or set radius of level cursor for Cursor painted with gradient
        /// </summary>
        public int CursorRadius
        {
            get
            {
                return m_ListWindow.GetCursorRadius();
            }
            set
            {
                m_ListWindow.SetCursorRadius(value);
            }
        }

        /// <summary>
        /// Returns true if property CursorRadius differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeCursorRadius()
        {
            // CreateListWindow sets Theme.DefaultCursorRadius, so only other values are written
            // out.
            return CursorRadius != Theme.DefaultCursorRadius;
        }

        /// <summary>
        /// Called to reset CursorRadius to default value
        /// </summary>
        protected virtual void ResetCursorRadius()
        {
            this.CursorRadius = Theme.DefaultCursorRadius;
        }

        /// <summary>
        /// Gets or sets the width in pixels of the scroll bar of the list
        /// </summary>
        public int ScrollBarWidth
        {
            get
            {
                return m_ListWindow.GetScrollBarWidth();
            }
            set
            {
                // Negative widths are ignored without error; zero is passed on to the list window.
                if (value < 0)
                    return;

                m_ListWindow.SetScrollBarWidth(value);
            }
        }

        /// <summary>
        /// Gets or sets font of list box contains Items
        /// </summary>
        public Font FontInList
        {
            get
            {
                return font_in_list_;
            }
            set
            {
                // A null font falls back to an 8-point regular font whose family name comes from
                // ResourceKeyResolver.
                if (value == null)
                {
                    font_in_list_ = new Font(ResourceKeyResolver.GetString(-912932697), 8.0f, FontStyle.Regular);
                }
                else
                {
                    font_in_list_ = value;
                }

                // Cell 0 of both row templates receives the font. A template whose first cell is
                // not a TextCell keeps its old font.
                TextCell white = normal_row_structure_.GetCells().GetCell(0) as TextCell;
                if (white != null)
                    white.SetFont(font_in_list_);
                TextCell selected = selected_row_structure_.GetCells().GetCell(0) as TextCell;
                if (selected != null)
                    selected.SetFont(font_in_list_);
                // Repaints the control; the list window is not invalidated here.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets Foret Color of items in the list
        /// </summary>
        public Color ListForeColor
        {
            get
            {
                return GetListForeColor();
            }
            set
            {
                SetListForeColor(value);
            }
        }

        /// <summary>
        /// Returns true if property ListForeColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeListForeColor()
        {
            // DimGray is also the fallback that GetListForeColor returns when no text cell exists.
            return ListForeColor != Color.DimGray;
        }

        /// <summary>
        /// Gets or sets foret color of items in list when items is selected
        /// </summary>
        public Color ListForeColorSelected
        {
            get
            {
                return GetListForeColorSelected();
            }
            set
            {
                SetListForeColorSelected(value);
            }
        }

        /// <summary>
        /// Returns true if property ListForeColorSelected differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeListForeColorSelected()
        {
            // White matches the fallback in GetListForeColorSelected.
            return ListForeColorSelected != Color.White;
        }

        /// <summary>
        /// Gets or sets height of item in list
        /// </summary>
        public int RowHeight
        {
            get
            {
                // Read from the normal row only. The setter writes both rows, so the two heights
                // stay equal.
                return normal_row_structure_.GetHeight();
            }
            set
            {
                // Zero and negative heights are ignored.
                if (value > 0)
                {
                    normal_row_structure_.SetHeight(value);
                    selected_row_structure_.SetHeight(value);
                }
            }
        }

        /// <summary>
        /// Returns true if property RowHeight differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeRowHeight()
        {
            return normal_row_structure_.GetHeight() != Theme.DefaultRowHeight;
        }


        /// <summary>
        /// Gets or sets is Separator enabled for the list
        /// </summary>
        public bool SeparatorEnabled
        {
            // Value is stored in the list window.
            get
            {
                return m_ListWindow.GetSeparatorEnabled();
            }
            set
            {
                m_ListWindow.SetSeparatorEnabled(value);
                m_ListWindow.Invalidate();
            }
        }
        /// <summary>
        /// Returns true if property SeparatorEnabled differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSeparatorEnabled()
        {
            // Serialized only when the separator is turned off.
            return !SeparatorEnabled;
        }

        /// <summary>
        /// Gets or sets Separator Color inside combobox list.	
        /// </summary>
        public Color SeparatorColor
        {
            get
            {
                return m_ListWindow.GetSeparatorColor();
            }
            set
            {
                m_ListWindow.SetSeparatorColor(value);
            }
        }

        /// <summary>
        /// Returns true if property SeparatorColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSeparatorColor()
        {
            // Theme.SeparatorColor is the value CreateListWindow applies.
            return (!m_ListWindow.GetSeparatorColor().Equals(Theme.SeparatorColor));
        }

        /// <summary>
        /// Called to reset SeparatorColor to default value
        /// </summary>
        protected virtual void ResetSeparatorColor()
        {
            // Written directly to the list window; unlike the SeparatorColor setter path, nothing
            // else is touched.
            this.m_ListWindow.SetSeparatorColor(Theme.SeparatorColor);
        }

        /// <summary>
        /// Returns true if property FontInList differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeFontInList()
        {
            // True when the font differs in family, size or style from the 9-point regular font
            // set in the constructor.
            return ((FontInList == null) || (!FontInList.Name.Equals(ResourceKeyResolver.GetString(-912932736))) || (FontInList.Size != 9.0f) || (FontInList.Style != FontStyle.Regular));
        }

        /// <summary>
        /// Returns true if Items is not empty
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeItems()
        {
            // Empty item arrays are not written out.
            return (m_Items.Length != 0);
        }

        /// <summary>
        /// Returns true if value of ValueMember is not empty string
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeValueMember()
        {
            // A null ValueMember compares unequal to string.Empty here, so null counts as a
            // non-default value.
            return !(ValueMember == string.Empty);
        }

        /// <summary>
        /// Returns false, IsExpanded is never serialized
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeIsExpanded()
        {
            return false;
        }

        /// <summary>
        /// Gets row structure used to draw a normal item in the list.
        /// </summary>
        internal Row GetNormalRow()
        {
            return normal_row_structure_;
        }

        /// <summary>
        /// Sets row structure used to draw a normal item in the list.
        /// </summary>
        internal void SetNormalRow(Row value)
        {
            normal_row_structure_ = value;
        }

        /// <summary>
        /// Returns true if NormalRowStructure is not initial value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeNormalRowStructure()
        {
            if (normal_row_structure_ == null)
                return false;

            // Only height and cell count are compared with DefaultNormalRow. A row that differs
            // only in colours or fonts is reported as default and is not serialized.
            if ((normal_row_structure_.GetHeight() != DefaultNormalRow.GetHeight()) || (normal_row_structure_.GetCells().Count != DefaultNormalRow.GetCells().Count))
                return true;

            return false;
        }

        /// <summary>
        ///Gets row structure used to draw a selected item in the list.
        /// </summary>
        internal Row GetSelectedRow()
        {
            return selected_row_structure_;
        }

        /// <summary>
        ///Sets row structure used to draw a selected item in the list.
        /// </summary>
        internal void SetSelectedRow(Row value)
        {
            selected_row_structure_ = value;
        }

        /// <summary>
        /// Returns true, SelectedRowStructure is always serialized
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeSelectedRowStructure()
        {
            // Unlike the normal row, the selected row is written out unconditionally.
            return true;
        }

        /// <summary>
        /// Gets or sets array containing all sting items of the ComboBox.
        /// </summary>
        public string[] Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                // The array is stored by reference, so later edits to the caller's array show up
                // in the control. A null value throws at the Length check below.
                m_Items = value;

                // With a binding manager, selection follows DataManager.Position. valueWavaiting
                // is updated only when that position falls inside the new array.
                if (m_Items.Length > 0 && DataManager != null)
                {
                    m_SelectedItemIndex = this.DataManager.Position;

                    if (m_SelectedItemIndex < m_Items.Length)
                        valueWavaiting = m_Items[m_SelectedItemIndex];
                }
                else if (m_Items.Length > 0)
                {
                    // Unbound and non-empty: selection resets to the first item. This writes the
                    // field directly, so no SelectedItemChanging or SelectedItemChanged event is
                    // raised.
                    m_SelectedItemIndex = 0;
                    valueWavaiting = m_Items[m_SelectedItemIndex];
                }
                else if (m_Items.Length == 0)
                {
                    // An empty array clears the selection and the cached value.
                    m_SelectedItemIndex = -1;
                    valueWavaiting = string.Empty;
                }


                // Gives the list's item provider the same array reference.
                font_list_item_data_.Items = m_Items;

                // Row count is set before the selected index, so the index refers to the new row
                // set.
                m_ListWindow.SetAllRowsCount(m_Items.Length);
                m_ListWindow.SetSelectedIndex(m_SelectedItemIndex);

                // SelectionType.Unknown is not MouseNavigation, so ListWindowSelectedIndexChanged
                // does not commit or collapse if the list reports this selection.
                m_ListWindow.SelectRow(m_ListWindow.GetSelectedIndex(), false, SelectionType.Unknown);

                Invalidate();

                // Clears the list's cached rows so they are built again from the new items on
                // Refresh. The window is then resized to fit the new count.
                m_ListWindow.GetRows().Clear();
                m_ListWindow.Refresh();
                m_ListWindow.Size = GetListSize();
            }
        }		

        /// <summary>
        /// Unscaled maximum list height; GetListSize multiplies it by DisplayScale.Height.
        /// </summary>
        int maxHeight;
        /// <summary>
        /// Gets or sets Maximum height that DropDown can reach when expanded.
        /// Values of 20 or less are ignored.
        /// </summary>
        public int MaxHeight
        {
            get
            {
                return maxHeight;
            }
            set
            {
                // Values of 20 or less are ignored silently, leaving the previous maximum in
                // place.
                if (value > 20)
                    maxHeight = value;
            }
        }
        /// <summary>
        /// Returns true if MaxHeight differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeMaxHeight()
        {
            return MaxHeight != Theme.DefaultMaxListHeight;
        }
        /// <summary>
        /// Called to reset MaxHeight to default value
        /// </summary>
        protected virtual void ResetMaxHeight()
        {
            this.MaxHeight = Theme.DefaultMaxListHeight;
        }
        /// <summary>
        /// Gets or sets PngImageList from wher images are loaded
        /// </summary>
        public PngImageList PngImageList
        {
            get
            {
                return pngImageList;
            }
            set
            {
                // Reassigning the same list does nothing. A new list clears the cached bitmaps so
                // the next paint rebuilds them.
                if (pngImageList != value)
                {
                    pngImageList = value;
                    ClearBitmaps();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if PngImageList differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializePngImageList()
        {
            // Only a non-null list holding at least one image is serialized.
            return this.pngImageList != null && this.pngImageList.Images.Count > 0;
        }

        int imageIndex;
        /// <summary>
        /// Gets or sets index of image in ImageList that is show in button of combobox
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                // No range check here; DrawArrow falls back to the drawn triangle when the index
                // is out of range.
                if (imageIndex != value)
                {
                    imageIndex = value;
                    ClearBitmaps();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or set value indicates if list is autocollapsing when lost focus
        /// </summary>
        public bool AutoCollapse
        {
            get
            {
                // Read by ListWindowLostFocus to decide whether the list closes when it loses
                // focus.
                return m_AutoCollapse;
            }
            set
            {
                m_AutoCollapse = value;
            }
        }

        int radius;
        /// <summary>
        /// Gets or sets radius of rounded corner in pixel
        /// </summary>
        public int Radius
        {
            get
            {
                // Returns the stored radius scaled by DisplayScale.Width, while the setter stores
                // its value unscaled. For example, setting 5 at a scale of 1.5 reads back as
                // Math.Round(7.5) = 8.
                return (int)Math.Round(radius * Theme.DisplayScale.Width);
            }
            set
            {
                // A new radius changes every shape, so all cached bitmaps are dropped.
                if (radius != value)
                {
                    radius = value;
                    ClearBitmaps();
                    Invalidate();
                }
            }
        }

        int arrow_region_width;
        /// <summary>
        /// Gets or sets width of arrow region fo pixel
        /// </summary>
        public int ArrowRegionWidth
        {
            get
            {
                // Scaled like Radius: 30 at a scale of 1.25 reads back as 38 (37.5 rounded to
                // even).
                return (int)Math.Round(arrow_region_width * Theme.DisplayScale.Width);
            }
            set
            {
                if (arrow_region_width != value)
                {
                    arrow_region_width = value;
                    ClearBitmaps();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if ArrowRegionWidth differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeArrowRegionWidth()
        {
            // Compares the unscaled field, since Theme.DefaultHeight is stored unscaled in the
            // constructor.
            return arrow_region_width != Theme.DefaultHeight;
        }
        /// <summary>
        /// Called to reset ArrowRegionWidth to default value
        /// </summary>
        protected virtual void ResetArrowRegionWidth()
        {
            // Writes the field directly, without clearing bitmaps or invalidating.
            arrow_region_width = Theme.DefaultHeight;
        }
        Color top_color;
        /// <summary>
        /// Gets height top color of back ground color gradient of ComboBox	
        /// </summary>
        public Color TopColor
        {
            get
            {
                return top_color;
            }
            set
            {
                // Both frames share the box gradient, so both redraw flags are set.
                if (top_color != value)
                {
                    top_color = value;
                    created_main_bitmap = true;
                    created_other_bitmap = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if TopColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeTopColor()
        {
            // Theme.BoxGradientTop is the value assigned in the constructor.
            return !top_color.Equals(Theme.BoxGradientTop);
        }

        Color bottom_color;
        /// <summary>
        /// Gets bottom color of back ground color gradient of ComboBox	
        /// </summary>
        public Color BottomColor
        {
            get
            {
                return bottom_color;
            }
            set
            {
                if (bottom_color != value)
                {
                    bottom_color = value;
                    created_main_bitmap = true;
                    created_other_bitmap = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if BottomColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeBottomColor()
        {
            return !bottom_color.Equals(Theme.BoxGradientBottom);
        }

        Color border_color;
        /// <summary>
        /// Gets color of border of combobox	
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return border_color;
            }
            set
            {
                if (border_color != value)
                {
                    border_color = value;
                    // The border colour affects only the unfocused frame; the focused frame uses
                    // FocusedBorderColor.
                    created_main_bitmap = true;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Returns true if BorderColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeBorderColor()
        {
            return (!border_color.Equals(Theme.BorderColor));
        }

        /// <summary>
        /// Called to reset BorderColor to default value
        /// </summary>
        protected virtual void ResetBorderColor()
        {
            // Writes the field without setting the redraw flag or invalidating.
            this.border_color = Theme.BorderColor;
        }

        Color focused_border_color;
        /// <summary>
        /// Gets color of border of combobox when ComboBox is focused	
        /// </summary>
        public Color FocusedBorderColor
        {
            get
            {
                return focused_border_color;
            }
            set
            {
                if (focused_border_color != value)
                {
                    focused_border_color = value;
                    // Only the focused frame uses this colour, so only its redraw flag is set.
                    created_other_bitmap = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if FocusedBorderColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeFocusedBorderColor()
        {
            return (!focused_border_color.Equals(Theme.FocusedBorderColor));
        }
        /// <summary>
        /// Called to reset FocusedBorderColor to default value
        /// </summary>
        protected virtual void ResetFocusedBorderColor()
        {
            // Direct field write, with no redraw flag and no Invalidate.
            this.focused_border_color = Theme.FocusedBorderColor;
        }

        Color array_background_top_color;
        /// <summary>
        /// Gets height top color of back ground color of array button	of ComboBox
        /// </summary>
        public Color ArrowBackgroundTopColor
        {
            get
            {
                return array_background_top_color;
            }
            set
            {
                if (array_background_top_color != value)
                {
                    // The arrow band is part of both frames, so both are marked for redraw.
                    array_background_top_color = value;
                    created_main_bitmap = true;
                    created_other_bitmap = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if ArrowBackgroundTopColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeArrowBackgroundTopColor()
        {
            return !array_background_top_color.Equals(Theme.ArrowRegionGradientTop);
        }
        /// <summary>
        /// Called to reset ArrowBackgroundTopColor to default value
        /// </summary>
        protected virtual void ResetArrowBackgroundTopColor()
        {
            // Direct field write; the cached frames are not marked for redraw.
            this.array_background_top_color = Theme.ArrowRegionGradientTop;
        }

        Color array_background_bottom_color;
        /// <summary>
        /// Gets bottom color of back ground color of array button	of ComboBox
        /// </summary>
        public Color ArrowBackgroundBottomColor
        {
            get
            {
                return array_background_bottom_color;
            }
            set
            {
                if (array_background_bottom_color != value)
                {
                    // Same handling as ArrowBackgroundTopColor: both frames are redrawn.
                    array_background_bottom_color = value;
                    created_main_bitmap = true;
                    created_other_bitmap = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if ArrowBackgroundBottomColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeArrowBackgroundBottomColor()
        {
            return !array_background_bottom_color.Equals(Theme.ArrowRegionGradientBottom);
        }

        /// <summary>
        /// Called to reset ArrowBackgroundBottomColor to default value
        /// </summary>
        protected virtual void ResetArrowBackgroundBottomColor()
        {
            // Direct field write, without a redraw flag.
            this.array_background_bottom_color = Theme.ArrowRegionGradientBottom;
        }
        Color array_color;
        /// <summary>
        /// Gets the icon color of arrow	of ComboBox
        /// </summary>
        public Color ArrowColor
        {
            get
            {
                return array_color;
            }
            set
            {
                // The arrow is drawn fresh on every paint, so invalidating is enough here.
                if (array_color != value)
                {
                    array_color = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if ArrowColor differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeArrowColor()
        {
            return (!array_color.Equals(Theme.ArrowColor));
        }
        /// <summary>
        /// Called to reset ArrowColor to default value
        /// </summary>
        protected virtual void ResetArrowColor()
        {
            // Direct field write, without Invalidate.
            this.array_color = Theme.ArrowColor;
        }


        /// <summary>
        /// Gets or sets index of select item
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                return m_SelectedItemIndex;
            }
            set
            {
                // Assigning the current index does nothing and raises no events.
                if (m_SelectedItemIndex != value)
                {
                    // Negative values are rejected, so the selection cannot be cleared through
                    // this property. There is no upper bound check here; DrawWrappedText skips
                    // drawing when the index is past Items.
                    if (value < 0)
                        return;

                    // Carries the old and new index; a SelectedItemChanging handler can set Cancel
                    // to keep the current selection.
                    IndexEventArgs e = new IndexEventArgs(m_SelectedItemIndex, value);
                    OnSelectedItemIndexChanging(e);
                    if (!e.Cancel)
                    {
                        m_SelectedItemIndex=value;
                        // The list window's index and highlighted row are moved only after the
                        // change was allowed.
                        m_ListWindow.SetSelectedIndex(m_SelectedItemIndex);
                        m_ListWindow.SelectRow(m_SelectedItemIndex, false, SelectionType.Unknown);
                        // The list is repainted only while it is visible.
                        if (this.IsExpanded)
                            m_ListWindow.Refresh();


                        //for integratiom with binding
                        SetSelectedIndex(m_SelectedItemIndex);
                        // Raised after SetSelectedIndex, so handlers that read SelectedValue see
                        // the new value.
                        RaiseSelectedItemChanged();
                        Invalidate();

                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the cached valueWavaiting for the given index, and with binding also pushes
        /// the index to the CurrencyManager.
        /// </summary>
        private void SetSelectedIndex(int index)
        {
            // Unbound: the cached value is the item text. An index past the array leaves the
            // previous value in place.
            if (this.DataManager == null && m_Items != null)
            {
                if (m_Items.Length > index)
                {
                    valueWavaiting = m_Items[index];
                }
                return;

            }
            if (this.DataManager != null)
            {
                // Setting Position raises PositionChanged, whose handler assigns SelectedItemIndex
                // again. That nested set does nothing, because the index already equals Position.
                UpdateDataManagerPosition();
                // Bound: the value is the ValueMember property of the selected row, not the
                // display text.
                valueWavaiting = GetListItemProperty(m_SelectedItemIndex, this.ValueMember);
                return;
            }
            // Reached only when there is no binding manager and m_Items is null.
            valueWavaiting = string.Empty;
        }

        /// <summary>
        /// Cached SelectedValue. Unbound, it holds item text; bound, it holds the ValueMember value
        /// of the selected row.
        /// </summary>
        string valueWavaiting = string.Empty;

        /// <summary>
        /// Gets or sets value of data member
        /// </summary>
        public string SelectedValue
        {
            get
            {
                // When bound, the value is read again on every get, so edits in the data source
                // show up without a new selection.
                if (DataManager != null)
                {
                    string val = GetListItemProperty(m_SelectedItemIndex, this.ValueMember);
                    if (!val.Equals(valueWavaiting))
                    {
                        valueWavaiting = val;
                    }
                }
                return valueWavaiting;
            }

            set
            {
                // Without a ValueMember the value is matched against the item texts themselves.
                if (ValueMember == null || ValueMember.Length < 1)
                {
                    SetSelectedValue(value);
                    return;
                }
                // Linear search comparing each row's ValueMember value with the ordinal string ==
                // operator. When nothing matches, index ends at Items.Length.
                int index = 0;
                foreach (string obj in Items)
                {
                    if (GetListItemProperty(index, this.ValueMember) == value)
                        break;
                    index++;
                }

                // This path dereferences DataManager, so a set with a ValueMember needs an active
                // binding. An unmatched value leaves index at the row count, which becomes the
                // last row: with 3 rows, 3 becomes 2.
                if (index == DataManager.List.Count)
                    index--;
                SelectedItemIndex = index;
            }
        }

        /// <summary>
        /// Returns true if SelectedValue differ from default value
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSelectedValue()
        {
            // A null SelectedValue or an empty item array is not written out.
            return SelectedValue != null && m_Items != null && m_Items.Length > 0;
        }
        /// <summary>
        /// Selects the first item equal to value under a case-sensitive Equals. No match leaves the
        /// selection unchanged.
        /// </summary>
        private void SetSelectedValue(string value)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i].Equals(value))
                {
                    SelectedItemIndex = i;
                    return;
                }

            }
        }

        bool is_expanded = false;
        /// <summary>
        /// Gets or sets value indiacates if list is expanded 
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return is_expanded;
            }
            set
            {
                // The flag is stored before ShowDropDown runs. When the list takes focus,
                // OnLostFocus therefore already sees the control as expanded and holds back the
                // LostFocus event.
                if (is_expanded != value)
                {
                    is_expanded = value;
                    if (value)
                        ShowDropDown();
                    else
                        HideDropDown();
                    // Repaints so the arrow flips and the focused frame is shown or hidden.
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets value indiacates if list is expanded 
        /// </summary>
        public bool DroppedDown
        {
            get
            {
                // Same state as IsExpanded.
                return this.IsExpanded;
            }
            set
            {
                this.IsExpanded = value;
            }
        }
        /// <summary>
        /// Returns true if DroppedDown differ from default value
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeDroppedDown()
        {
            // The open state of the list is never serialized.
            return false;
        }
        
        #endregion
        #region Events
        /// <summary>
        /// Occurs when an item is chosen in the expanded list
        /// </summary>
        public event EventHandler ItemEnteredEvent;
        void OnItemEnteredEvent()
        {
            // Raised by ListWindowItemPressed after the chosen index is committed and the list is
            // collapsed.
            if (ItemEnteredEvent != null) ItemEnteredEvent(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when about to change 
        /// </summary>
        public event SelectedItemChangingHandler SelectedItemChanging;
        /// <summary>
        /// Occurs when value of SelectedValue or of SelectedItemIndex changed	
        /// </summary>
        public event EventHandler SelectedItemChanged;
        /// <summary>
        /// Raises the SelectedItemChanged event	
        /// </summary>
        /// <param name="e"></param>	
        protected virtual void OnSelectedItemChangedChanged(EventArgs e)
        {
            // Raises the same event as RaiseSelectedItemChanged, but with caller-supplied
            // arguments; the selection code itself calls RaiseSelectedItemChanged.
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, e);
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent add and remove calls do not lose
        /// handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void AddInternalHandler(EventHandler value)
        {
            internalHandler += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RemoveInternalHandler(EventHandler value)
        {
            internalHandler -= value;
        }

        /// <summary>
        /// Occurs when selected Item is clicked
        /// </summary>
        public event EventHandler SelectedItemPressed;
        /// <summary>
        /// Raises the SelectedItemPressed event	
        /// </summary>
        protected virtual void OnSelectedItemPressed()
        {
            // Raised by ButtonPressed after the list collapses.
            if (SelectedItemPressed != null)
                SelectedItemPressed(this, EventArgs.Empty);
        }
        #endregion

        #region public delegates
        /// <summary>
        /// Represents the method that will handle the  SelectedItemChanging event of SuperComboBox	
        /// </summary>
        public delegate void SelectedItemChangingHandler(object sender, IndexEventArgs e);
        #endregion

        #region internal static methods
        /// <summary>
        /// Builds a string from the byte array and draws it in red, in a 7-point font, at the
        /// top-left corner of g. The font and brush are disposed after use.
        /// </summary>
        internal static void DrawWatermark(Graphics g)
        {
            byte[] trialFlag = { 84, 114, 105, 97, 108, 32, 118, 101, 114, 115, 105, 111, 110 };
            Font f = new Font(ResourceKeyResolver.GetString(-912932736), 7, FontStyle.Regular);
            SolidBrush b = new SolidBrush(Color.Red);
            g.DrawString(Convert(trialFlag), f, b, 0, 0);
            f.Dispose();
            f = null;
            b.Dispose();
            b = null;
            trialFlag = null;
            
        }
        /// <summary>
        /// Maps each byte to the char with the same code, so only code points 0 to 255 can be
        /// produced.
        /// </summary>
        private static string Convert(byte[] flag)
        {
            StringBuilder s = new StringBuilder();
            foreach (byte b in flag)
            {
                s.Append((char)b);
            }
            return s.ToString();
        }
        #endregion

        #region internal methods

        void CreateListWindow()
        {
            // Style indices 0 (normal) and 1 (selected) are set here and used below when the row
            // templates are read from the list's styles.
            ModeFlags.DefaultNormalStyle = 0;
            ModeFlags.DefaultSelectedStyle = 1;
            m_ListWindow = new ComboBoxHost();
            // Provisional size of 150 by 150 scaled pixels; GetListSize replaces it whenever items
            // change or the list opens.
            m_ListWindow.Size = new Size((int)(Theme.DisplayScale.Width * 150), (int)(Theme.DisplayScale.Height * 150));

            font_list_item_data_.Items = m_Items;
            // The list asks this ItemBinding for its rows, and the binding shares the m_Items
            // array.
            m_ListWindow.itemRequestOwner = font_list_item_data_;

            m_ListWindow.SetUseGradientCursor(true);
            m_ListWindow.SetCursorGradientBackground(new InkColor());
            // Default cursor gradient: a mid grey as the first colour and a dark grey as the
            // fourth, with the two middle colours empty.
            m_ListWindow.GetCursorGradientBackground().SetDefaultValues(Color.FromArgb(74, 77, 74), Color.Empty, Color.Empty, Color.FromArgb(33, 33, 33));
            m_ListWindow.SetCursorRadius(Theme.DefaultCursorRadius);
            m_ListWindow.SetSeparatorColor(Theme.SeparatorColor);
            m_ListWindow.SetUseGradientBackground(true);
            m_ListWindow.SetOverScrollingEnabled(false);
            m_ListWindow.SetGradientStartColor(Theme.ListGradientStart);
            m_ListWindow.SetGradientEndColor(Theme.ListGradientEnd);
            m_ListWindow.SetBackgroundFillDirection(Theme.DefaultListFillDirection);
            m_ListWindow.BackColor = Theme.BorderColor;
            // Four list events drive the combo. LostFocus can collapse it, a mouse selection
            // commits, ContentChanged commits or opens, and ScrollChanged goes to ButtonPressed.
            m_ListWindow.LostFocus += new EventHandler(ListWindowLostFocus);
            m_ListWindow.AddSelectedIndexChanged(new SelectedIndexChangedEventHandler(ListWindowSelectedIndexChanged));
            m_ListWindow.AddContentChanged(new EventHandler(ListWindowItemPressed));
            m_ListWindow.AddScrollChanged(new EventHandler(ButtonPressed));
            // Starts with no rows; the Items setter later sets the real count.
            m_ListWindow.SetAllRowsCount(0);

            // Takes the list's own style objects as templates, so later RowHeight, FontInList and
            // colour changes edit what the list draws.
            normal_row_structure_ = m_ListWindow.GetRowStyles().GetItem(0);
            selected_row_structure_ = m_ListWindow.GetRowStyles().GetItem(1);
        }

        /// <summary>
        /// Handler for the list's ScrollChanged event. While expanded it collapses the list and
        /// raises SelectedItemPressed; while collapsed it does nothing.
        /// </summary>
        void ButtonPressed(object sender, EventArgs e)
        {
            if (this.IsExpanded)
            {
                IsExpanded = false;
                this.OnSelectedItemPressed();
            }
        }

        /// <summary>
        /// Handler for ContentChanged. While expanded it commits the list's highlighted index
        /// through SelectedItemIndex, so the changing and changed events fire, then collapses and
        /// raises ItemEnteredEvent. While collapsed it opens the list.
        /// </summary>
        void ListWindowItemPressed(object sender, EventArgs e)
        {
            if (this.IsExpanded)
            {
                SelectedItemIndex = m_ListWindow.GetSelectedIndex();
                this.IsExpanded = false;
                OnItemEnteredEvent();
            }
            else
                IsExpanded = true;
        }

        void ListWindowSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Only mouse navigation commits and closes the list; other selection types just move
            // the highlight.
            if (e.Selection == SelectionType.MouseNavigation)
            {
                SelectedItemIndex = m_ListWindow.GetSelectedIndex();
                IsExpanded = false;
            }
        }

        private void ListWindowLostFocus(object sender, EventArgs e)
        {
            // Focused is true if either this control or the list has focus. If focus went back to
            // the combo itself, the list stays open and no LostFocus is raised.
            if (!this.Focused)
            {
                if (m_AutoCollapse && IsExpanded)
                    IsExpanded = false;
                // Calls the base handler directly, skipping this class's OnLostFocus override,
                // which would hold the event back while expanded.
                base.OnLostFocus(e);
            }
        }

        void UnsubscribeFromEvents()
        {
            if (m_ListWindow != null)
            {
                // A new delegate with the same target and method matches the one added in
                // CreateListWindow, so the earlier subscription is removed.
                m_ListWindow.LostFocus -= new EventHandler(ListWindowLostFocus);
                m_ListWindow.RemoveSelectedIndexChanged(new SelectedIndexChangedEventHandler(ListWindowSelectedIndexChanged));
                m_ListWindow.RemoveContentChanged(new EventHandler(ListWindowItemPressed));
                m_ListWindow.RemoveScrollChanged(new EventHandler(ButtonPressed));
            }
        }

        /// <summary>
        /// Supplies the content of one list cell through the out parameter. Indices above
        /// Items.Length and non-text row items get an EmptyRowItem; text items get the item string.
        /// </summary>
        internal void GetRowItem(out EmptyRowItem item, int index, RowItem rowItem, bool selected)
        {
            if (index > m_Items.Length)
            {
                item = new EmptyRowItem();
                return;
            }
            if (rowItem.GetRowItemType() == RowItemType.RowItemText)
            {
                TextRowItem textItem = new TextRowItem();
                textItem.SetText(m_Items[index]);
                item = textItem;
                return;
            }
            item = new EmptyRowItem();
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Suppresses background painting, the whole control is drawn in OnPaint
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
        /// <summary>
        /// OnPaint:: Draws window
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Order matters: the output bitmap and both frames must exist before the frame is
            // copied, and the arrow and text are drawn over the frame.
            base.OnPaint(e);
            CreateSelfBitmap();
            // Outside Windows CE, CreateMainBitmap rebuilds the unfocused frame on every paint and
            // returns true; on Windows CE it stays cached until ClearBitmaps.
            bool createdMain = CreateMainBitmap();
            if (createdMain || created_main_bitmap)
                DrawBackroundGraphic();
            // The focused frame is cached and drawn again only when it was just created or a
            // colour setter marked it.
            bool createdOther = CreateOtherBitmap();
            if (createdOther || created_other_bitmap)
                DrawOtherGraphic();

            // Focused also counts focus inside the list window, so the focused frame stays while
            // the user works in the open list.
            if ((Focused) || IsExpanded)
            {
                // The frame covers the whole output bitmap, which erases the arrow and text from
                // the previous paint.
                e_graphic_.DrawImage(other_back_bitmap1, 0, 0);
            }
            else
            {
                e_graphic_.DrawImage(main_back_bitmap, 0, 0);
            }

            // The arrow points up while the list is open.
            if (IsExpanded)
                DrawArrow(e_graphic_, ArrowDirection.Up);
            else
                DrawArrow(e_graphic_, ArrowDirection.Down);

            DrawSelectedItemValueString(e_graphic_);
            // One copy of the finished image to the screen, so partial drawing never becomes
            // visible.
            e.Graphics.DrawImage(e_bitmap_, 0, 0);
        }

        /// <summary>
        /// OnResize ::  Handles resizing of the control
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // The cached bitmaps have the old size; dropping them makes the next paint create
            // bitmaps that match the new size.
            ClearBitmaps();
        }

        #endregion
        #region protected virtual methods

        /// <summary>
        /// Raises the SelectedItemChanging event.
        /// </summary>
        /// <param name="e">IndexEventArgs object describing this event</param>
        internal virtual void OnSelectedItemIndexChanging(IndexEventArgs e)
        {
            // Handlers receive the IndexEventArgs and may set Cancel; SelectedItemIndex checks it
            // after this call.
            if (SelectedItemChanging != null)
                SelectedItemChanging(this, e);
        }

        /// <summary>
        /// Raises the SelectedItemChanged event.
        /// </summary>
        internal virtual void RaiseSelectedItemChanged()
        {
            // Called by SelectedItemIndex after the index and the cached value are updated.
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, EventArgs.Empty);
        }
        #endregion


        #region Events Processing
        /// <summary>
        /// Raises the GotFocus event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaints to switch to the focused frame.
            Invalidate();
        }

        /// <summary>
        /// Gets a value indicating whether the control has input focus.
        /// </summary>
        /// <returns> true if the control has focus; otherwise, false.</returns>
        public override bool Focused
        {
            get
            {
                // Combines this control's focus with the list's, so the combo looks focused while
                // the list holds focus.
                return (base.Focused ||
                (m_ListWindow.Focused));
            }
        }

        /// <summary>
        /// Raises the LostFocus event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Repaints to show the unfocused frame if focus really left.
            Invalidate();
            // While expanded, focus has moved to the list window (CalculateListDimensions focuses
            // it), so the event is held back. ListWindowLostFocus raises it later.
            if (!IsExpanded)
                base.OnLostFocus(e);
        }
        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="e"> An EventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Takes focus before toggling, so the focused frame shows and the list can later tell
            // whether focus returned to the combo.
            if (!Focused)
                Focus();
            // Each press toggles the list open or closed.
            IsExpanded = !IsExpanded;
        }
        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys are handled only while the list is collapsed; once it is open, the list window
            // has focus.
            if (!IsExpanded)
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        // Enter opens the list.
                        IsExpanded = true;
                        break;
                    case Keys.Left:
                        // Left and Right move focus backward and forward among the parent's
                        // tab-stop children, skipping nested controls and wrapping at the ends.
                        Parent.SelectNextControl(this, false, true, false, true);
                        break;

                    case Keys.Right:
                        Parent.SelectNextControl(this, true, true, false, true);
                        break;    
                }
        }
        #endregion

        #region private properties


        internal Color GetListForeColor()
        {
            // Reads the fore colour from cell 0 of row style 0. Without a list, a style or a cell
            // it returns DimGray, the value ShouldSerializeListForeColor treats as default.
            if (m_ListWindow == null || m_ListWindow.GetRowStyles().Count == 0 || m_ListWindow.GetRowStyles().GetItem(0).GetCells().Count == 0)
                return Color.DimGray;
            TextCell white = (m_ListWindow.GetRowStyles().GetItem(0).GetCells().GetCell(0) as TextCell);
            if (white != null)
                return white.GetForeColor();
            return Color.DimGray;
        }

        internal void SetListForeColor(Color value)
        {
            // Does nothing if there is no cell to write to or the first cell is not a TextCell.
            if (m_ListWindow == null || m_ListWindow.GetRowStyles().Count == 0 || m_ListWindow.GetRowStyles().GetItem(0).GetCells().Count == 0)
                return;
            TextCell item = (m_ListWindow.GetRowStyles().GetItem(0).GetCells().GetCell(0) as TextCell);
            if (item != null)
            {
                item.SetForeColor(value);
                // Repaints the list so open rows show the new colour.
                m_ListWindow.Invalidate();
            }
        }

        internal Color GetListForeColorSelected()
        {
            // Same as GetListForeColor, but for row style 1, the selected row; the fallback is
            // White.
            if (m_ListWindow == null || m_ListWindow.GetRowStyles().Count == 0 || m_ListWindow.GetRowStyles().GetItem(1).GetCells().Count == 0)
                return Color.White;
            TextCell selected = (m_ListWindow.GetRowStyles().GetItem(1).GetCells().GetCell(0) as TextCell);
            if (selected != null)
                return selected.GetForeColor();
            return Color.White;
        }

        /// <summary>
        /// Writes the selected-row text colour, then repaints the list.
        /// </summary>
        internal void SetListForeColorSelected(Color value)
        {
            if (m_ListWindow == null || m_ListWindow.GetRowStyles().Count == 0 || m_ListWindow.GetRowStyles().GetItem(1).GetCells().Count == 0)
                return;
            TextCell selected = (m_ListWindow.GetRowStyles().GetItem(1).GetCells().GetCell(0) as TextCell);
            if (selected != null)
            {
                selected.SetForeColor(value);
                m_ListWindow.Invalidate();
            }
        }

        /// <summary>
        /// Returns the DPI ratio against 96 on each axis; at 120 DPI both are 1.25.
        /// </summary>
        private SizeF GetScreenDimensions()
        {
            SizeF cur = CurrentAutoScaleDimensions;
            return new SizeF(cur.Width / (float)96, CurrentAutoScaleDimensions.Height / (float)96);
        }
        #endregion
        #region private methods
        /// <summary>
        /// Creates the focused frame bitmap only when none exists and returns true in that case, so
        /// OnPaint draws the frame into it.
        /// </summary>
        private bool CreateOtherBitmap()
        {
            if (other_back_bitmap1 == null)
            {
                other_back_bitmap1 = new Bitmap(this.Width, this.Height);
                other_bitmap_graphic = Graphics.FromImage(other_back_bitmap1);

                // The background type is named by a resource string. Type.GetType returns null
                // when that name cannot be resolved, and then the bitmap is simply cleared to the
                // parent's BackColor.
                Type ty = Type.GetType(ResourceKeyResolver.GetString(-912932721));
                if (ty == null || !ty.IsInstanceOfType(this.Parent))
                {
                    other_bitmap_graphic.Clear(Parent.BackColor);
                }
                else
                {
                    // When the parent is of that type, the corners show the matching parts of the
                    // parent's background image instead of a flat colour.
                    PaintRoundComboParentBackground(other_bitmap_graphic, ty);
                }
                return true;

            }
            return false;
        }

        /// <summary>
        /// Created once per size; e_graphic_ is reused by every paint until ClearBitmaps.
        /// </summary>
        private bool CreateSelfBitmap()
        {
            if (e_bitmap_ == null)
            {
                e_bitmap_ = new Bitmap(this.Width, this.Height);
                e_graphic_ = Graphics.FromImage(e_bitmap_);
                return true;
            }
            return false;
        }
        private bool CreateMainBitmap()
        {
            // Outside Windows CE, any existing main bitmap is disposed here, so the block below
            // recreates it on every paint.
            if (System.Environment.OSVersion.Platform != System.PlatformID.WinCE && main_back_bitmap != null)
            {
                if (main_bitmap_graphic != null)
                {
                    main_bitmap_graphic.Dispose();
                    main_bitmap_graphic = null;
                }
                main_back_bitmap.Dispose();
                main_back_bitmap = null;
            }
            // Cleared to the parent's background the same way as the focused frame, before the
            // rounded shape is drawn over it.
            if (main_back_bitmap == null)
            {
                main_back_bitmap = new Bitmap(this.Width, this.Height);
                main_bitmap_graphic = Graphics.FromImage(main_back_bitmap);

                Type ty = Type.GetType(ResourceKeyResolver.GetString(-912932721));
                if (ty == null || !ty.IsInstanceOfType(this.Parent))
                {
                    main_bitmap_graphic.Clear(Parent.BackColor);
                }
                else
                {
                    PaintRoundComboParentBackground(main_bitmap_graphic, ty);
                }
                return true;

            }
            return false;
        }

        /// <summary>
        /// Reads a bitmap from a property of the parent found by reflection; the property name
        /// comes from ResourceKeyResolver. If the property is not found, a MissingMethodException
        /// is thrown. If it returns null, the parent's BackColor is used.
        /// </summary>
        private void PaintRoundComboParentBackground(Graphics e, Type ty)
        {
            PropertyInfo backgroundProperty = ty.GetProperty(ResourceKeyResolver.GetString(-912932586));
            
            if (backgroundProperty == null)
                throw new MissingMethodException(ResourceKeyResolver.GetString(-912932595));

            Bitmap background = (Bitmap)backgroundProperty.GetValue(this.Parent, null);
            if (background == null)
            {
                if (this.Parent != null)
                    e.Clear(this.Parent.BackColor);
                return;
            }

            // Corner squares are Radius pixels wide. The source is offset by Location, because the
            // background is in the parent's coordinates. With Location (10, 20) and Radius 8, the
            // top-left copy takes (10, 20, 8, 8) to (0, 0, 8, 8).
            Rectangle destination = new Rectangle(0, 0, Radius, Radius);
            Rectangle source = destination;
            source.X = this.Location.X;
            source.Y = this.Location.Y;
            e.DrawImage(background, destination, source, GraphicsUnit.Pixel);

            // Top-right corner: source and destination move right by Width minus Radius.
            source.Offset(this.Width - source.Width, 0);
            destination.Offset(this.Width - destination.Width, 0);
            e.DrawImage(background, destination, source, GraphicsUnit.Pixel);

            // Bottom-right corner: both move down by Height minus Radius. Source and destination
            // are both Radius tall, so the same height is used for each.
            source.Offset(0, this.Height - source.Height);
            destination.Offset(0, this.Height - source.Height);
            e.DrawImage(background, destination, source, GraphicsUnit.Pixel);

            // Bottom-left corner: both move back left to x offset 0.
            source.Offset(source.Width - this.Width, 0);
            destination.Offset(destination.Width - this.Width, 0);
            e.DrawImage(background, destination, source, GraphicsUnit.Pixel);

            // The edge strip lengths are the parent background's width and height minus two radii.
            int horizontal = background.Width - 2 * Radius;
            int vertical = background.Height - 2 * Radius;
            if (horizontal > 0)
            {
                source.Width = destination.Width = horizontal;
                // The top strip is one scaled pixel high: (int)DisplayScale.Height, so 1.5 becomes
                // 1.
                source.Height = destination.Height = (int)Theme.DisplayScale.Height;
                source.X = this.Location.X + Radius;
                source.Y = this.Location.Y;
                destination.X = Radius;
                destination.Y = 0;
                e.DrawImage(background, destination, source, GraphicsUnit.Pixel);
            }
            if (vertical > 0)
            {
                source.Height = destination.Height = vertical;
                // The left strip is one scaled pixel wide, running down from Radius.
                source.Width = destination.Width = (int)Theme.DisplayScale.Width;
                source.X = this.Location.X;
                source.Y = this.Location.Y + Radius;
                destination.X = 0;
                destination.Y = Radius;
                e.DrawImage(background, destination, source, GraphicsUnit.Pixel);
            }
        }

        private void DrawBackroundGraphic()
        {
            // Unfocused frame, drawn with BorderColor.
            DrawRectWithRoundCorner(main_bitmap_graphic, border_color);
        }
        private void DrawOtherGraphic()
        {
            // Focused frame, drawn with FocusedBorderColor.
            DrawRectWithRoundCorner(other_bitmap_graphic, this.FocusedBorderColor);
        }

        /// <summary>
        /// Draws in three passes: a rounded gradient over the text area, a gradient band over the
        /// arrow region, then the rounded border over the whole client area.
        /// </summary>
        private void DrawRectWithRoundCorner(Graphics e, Color borderColor)
        {
            int width;
            int height;
            Rectangle inside;
            InkColor inkColor;
            Rectangle r = this.ClientRectangle;
            // The text area excludes the scaled arrow region. With a client width of 150 and
            // ArrowRegionWidth 30 it is 120 wide.
            width = r.Width - this.ArrowRegionWidth;
            // Theme.BorderLineWidth() is taken as the border thickness; it is subtracted so the border's bottom
            // and right edges stay inside the bitmap.
            height = this.Height - (int)Theme.BorderLineWidth();
            inside = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, width, height);
            inkColor = new InkColor();
            // Only the first and fourth colours are set and the middle two stay empty, giving a
            // top-to-bottom gradient from TopColor to BottomColor.
            inkColor.Color1 = top_color;
            inkColor.Color2 = Color.Empty;
            inkColor.Color3 = Color.Empty;
            inkColor.Color4 = bottom_color;

            RoundCornerFrame.SetSmoothingMode(SmoothingMode.SmoothingModeAntiAlias);
            RoundCornerFrame.FillGradientRound(e, inside, Radius, inkColor, Color.Transparent, 1, GradientFillDirection.TopToBottom);
            inside.Width = ArrowRegionWidth;
            // The arrow band ends one border width inside the right edge. For 150, 30 and a width
            // of 1 it starts at x = 119.
            inside.X = this.ClientRectangle.Width - inside.Width - (int)Theme.BorderLineWidth();
            InkColor ar = new InkColor();
            ar.Color1 = array_background_top_color;
            ar.Color2 = Color.Empty;
            ar.Color3 = Color.Empty;
            ar.Color4 = array_background_bottom_color;

            RoundCornerFrame.FillGradientBand(e, inside, Radius, ar, Color.Transparent, 1, GradientFillDirection.TopToBottom);
            inside = this.ClientRectangle;
            // The border rectangle is shrunk by the line width so the stroke stays inside the
            // bitmap.
            inside.Width -= (int)Theme.BorderLineWidth();
            inside.Height -= (int)Theme.BorderLineWidth();
            // Anti-aliasing for the border is turned off on Windows CE.
            if (System.Environment.OSVersion.Platform != System.PlatformID.WinCE)
                RoundCornerFrame.SetSmoothingMode(SmoothingMode.SmoothingModeAntiAlias);
            else
                RoundCornerFrame.SetSmoothingMode(SmoothingMode.SmoothingModeNone);
            RoundCornerFrame.DrawRoundedRectangle(e, inside, Radius, borderColor, Theme.BorderLineWidth());
        }

        #region PortedStuff
        /// <summary>
        /// Text starts a fraction Theme.LeftTextMargin into the box and stops before a right margin (Theme.RightTextMargin)
        /// and the arrow region.
        /// </summary>
        private void DrawSelectedItemValueString(Graphics e)
        {
            // Drawn only when an index is selected and items exist.
            if (this.m_SelectedItemIndex >= 0 && this.m_Items.Length > 0)
            {
                int x, y, width, height;
                Rectangle rect = this.ClientRectangle;
                // Example: a client width of 200, margins of 0.05 and 0.1 and an arrow region of
                // 30 give x = 10 and a text width of 200 × 0.85 − 30 = 140.
                x = (int)Math.Round(rect.Width * Theme.LeftTextMargin);
                y = (int)0;
                width = (int)Math.Round(base.ClientRectangle.Width * (1 - Theme.LeftTextMargin - Theme.RightTextMargin) - this.ArrowRegionWidth);
                height = (int)this.Height;

                StringFormat sf = new StringFormat();
                // Vertical centring is read by DrawWrappedText; the horizontal alignment keeps its
                // default.
                sf.LineAlignment = StringAlignment.Center;
                Rectangle r1 = new Rectangle(x, y, width, height);
                DrawWrappedText(e, r1, sf);
            }
        }

        /// <summary>
        /// Draws the selected item with the control's Font and ForeColor, not FontInList.
        /// Out-of-range indices, null or empty text and non-positive widths draw nothing.
        /// </summary>
        internal virtual void DrawWrappedText(Graphics g, Rectangle bounds, StringFormat format)
        {
            if (m_SelectedItemIndex >= m_Items.Length || m_Items[m_SelectedItemIndex] == null || m_Items[m_SelectedItemIndex].Length == 0 || bounds.Width <= 0)
                return;

            SolidBrush textBrush = new SolidBrush(this.ForeColor);
            string[] lines = WrapText(g, this.Font, m_Items[m_SelectedItemIndex], bounds.Width);

            // All lines share the height of the tallest measured line.
            float lineHeight = 0f;
            foreach (string line in lines)
            {
                SizeF lineSize = g.MeasureString(line, this.Font);
                if (lineHeight < lineSize.Height)
                    lineHeight = lineSize.Height;
            }
            float textHeight = lineHeight * lines.Length;

            int top = bounds.Y;
            // Center centres the block and Far puts it at the bottom. With a height of 24 and two
            // 14-pixel lines, the top is offset by (24 − 28) / 2 = −2, and the clip trims the
            // overflow.
            if (format.LineAlignment == StringAlignment.Center)
                top += (int)((bounds.Height - textHeight) / 2f);
            else if (format.LineAlignment != StringAlignment.Near)
                top += (int)(bounds.Height - textHeight);

            Rectangle lineRect = new Rectangle(bounds.X, top, bounds.Width, (int)lineHeight);
            // The clip is set on the shared output Graphics and reset afterwards, so the arrow and
            // later frames are not clipped.
            Region clip = new Region(bounds);
            g.Clip = clip;
            foreach (string line in lines)
            {
                g.DrawString(line, this.Font, textBrush, lineRect, format);
                lineRect.Y += (int)lineHeight;
            }
            g.ResetClip();
            clip.Dispose();
            textBrush.Dispose();
        }

        /// <summary>
        /// Splits the text into paragraphs on one resource-defined separator, wraps each one
        /// through WrapLines, and concatenates all the lines.
        /// </summary>
        internal static string[] WrapText(Graphics g, Font font, string text, int width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in SplitText(text, ResourceKeyResolver.GetString(-912932431)))
            {
                lines.AddRange(WrapLines(g, font, paragraph, width));
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Splits a paragraph on a second resource-defined separator and wraps each part on its own
        /// with WrapLine.
        /// </summary>
        internal static string[] WrapLines(Graphics g, Font font, string text, int width)
        {
            List<string> lines = new List<string>();
            foreach (string part in SplitText(text, ResourceKeyResolver.GetString(-912932424)))
            {
                lines.AddRange(WrapLine(g, font, part, width));
            }
            return lines.ToArray();
        }

        internal static string[] WrapLine(Graphics g, Font font, string text, int width)
        {
            // Text narrower than width is returned as a single line unchanged.
            if (g.MeasureString(text, font).Width < width)
                return new string[] { text };

            // These replacements rewrite several resource-defined substrings. Afterwards the text
            // is split on '|' below, and the pieces are packed greedily.
            text = text.Replace(ResourceKeyResolver.GetString(-912932424), ResourceKeyResolver.GetString(-912932448));
            text = text.Replace(ResourceKeyResolver.GetString(-912932440), ResourceKeyResolver.GetString(-912932448));
            text = text.Replace(ResourceKeyResolver.GetString(-912932464), ResourceKeyResolver.GetString(-912932456));
            text = text.Replace(ResourceKeyResolver.GetString(-912932477), ResourceKeyResolver.GetString(-912932448));
            text = text.Replace(ResourceKeyResolver.GetString(-912932469), ResourceKeyResolver.GetString(-912932237));
            text = text.Replace(ResourceKeyResolver.GetString(-912932230), ResourceKeyResolver.GetString(-912932254));
            text = text.Replace(ResourceKeyResolver.GetString(-912932243), ResourceKeyResolver.GetString(-912932267));
            text = text.Replace(ResourceKeyResolver.GetString(-912932260), ResourceKeyResolver.GetString(-912932284));

            string[] words = text.Split('|');
            // The capacity is only a size hint. It divides by width, so width must be positive;
            // DrawWrappedText returns early otherwise.
            List<string> lines = new List<string>(text.Length / width);
            string current = string.Empty;
            foreach (string word in words)
            {
                if (word.Length == 0)
                    continue;

                // A piece is appended to the current line while the combined width stays below
                // width.
                if (g.MeasureString(current + word, font).Width < width)
                {
                    current += word;
                }
                else if (g.MeasureString(word, font).Width < width)
                {
                    // A piece that fits alone starts a new line, and the current line is stored
                    // first if it is not empty.
                    if (current != string.Empty)
                        lines.Add(current);
                    current = word;
                }
                else
                {
                    // A piece too wide even alone is joined to the current line and cut character
                    // by character into chunks no wider than width. The leftover becomes the new
                    // current line.
                    string rest = current != string.Empty ? current + word : word;
                    do
                    {
                        string part = string.Empty;
                        for (int i = 0; i < rest.Length; i++)
                        {
                            if (g.MeasureString(part + rest[i], font).Width > width)
                                break;
                            part += rest[i];
                        }
                        // If not even one character fits, the whole text is returned as one line,
                        // so the loop cannot spin without progress.
                        if (part.Length == 0)
                            return new string[] { text };
                        lines.Add(part);
                        rest = rest.Remove(0, part.Length);
                    }
                    while (g.MeasureString(rest, font).Width > width);
                    current = rest;
                }
            }
            // The last line being built is added after the loop.
            if (current != string.Empty)
                lines.Add(current);
            return lines.ToArray();
        }

        /// <summary>
        /// Splits on a whole separator string and keeps empty parts: "a;;b" with ";" gives "a", "",
        /// "b". Text without the separator gives one part.
        /// </summary>
        internal static string[] SplitText(string text, string separator)
        {
            List<string> parts = new List<string>();
            string rest = text;
            int index = rest.IndexOf(separator);
            while (index > -1)
            {
                parts.Add(rest.Substring(0, index));
                rest = rest.Remove(0, index + separator.Length);
                index = rest.IndexOf(separator);
            }
            parts.Add(rest);
            return parts.ToArray();
        }

        /// <summary>
        /// A valid image in PngImageList replaces the drawn triangle, and the same image is used
        /// whether the list is open or closed.
        /// </summary>
        private void DrawArrow(Graphics e, ArrowDirection direction)
        {
            if (pngImageList != null && imageIndex >= 0 && imageIndex < pngImageList.Images.Count
                && pngImageList.Images[imageIndex] != null)
            {
                DrawArrowImage(e);
            }
            else
            {
                Point[] pt = DefineArrowPoint(direction);
                // The triangle is filled without anti-aliasing in ArrowColor.
                RoundCornerFrame.SetSmoothingMode(SmoothingMode.SmoothingModeNone);
                RoundCornerFrame.FillPolygon(e, array_color, pt);
            }
        }

        private void DrawArrowImage(Graphics e)
        {
            if (pngImageList != null && imageIndex >= 0 && imageIndex < pngImageList.Images.Count
                && pngImageList.Images[imageIndex] != null)
            {

                int arrowWidth = ArrowRegionWidth;
                // The arrow region is the rightmost ArrowRegionWidth pixels over the full height.
                Rectangle clientRectangle = new Rectangle(Width - arrowWidth, 0, arrowWidth, Height);


                PngImage image = pngImageList.Images[imageIndex];

                // Centres the image. With Width 150, region 30, Height 30 and a 16 by 16 image it
                // is drawn at (127, 7).
                int imageX = clientRectangle.X + (clientRectangle.Width - image.Size.Width) / 2;
                int imageY = clientRectangle.Y + (clientRectangle.Height - image.Size.Height) / 2;

                Rectangle arrowRectangle = new Rectangle(imageX, imageY, image.Size.Width, image.Size.Height);
                image.Draw(e, arrowRectangle);
            }
        }

        /// <summary>
        /// The triangle is Theme.ArrowWidth of the arrow region's width and Theme.ArrowHeight of the control's
        /// height, with its top at Theme.ArrowTop of the height. The apex is at the center of the arrow
        /// region, below the base for Down and above it for Up.
        /// </summary>
        private Point[] DefineArrowPoint(ArrowDirection direction)
        {
            Point[] p = new Point[3];
            int arrowWidth = this.ArrowRegionWidth;
            // Example: client width 150, ArrowRegionWidth 30 and an ArrowWidth of 0.4 give a
            // 12-pixel base from x = 129 to 141, with the apex at x = 135.
            int arrowIconWidth = (int)Math.Round(arrowWidth * Theme.ArrowWidth);
            int arrowHeight = (int)Math.Round(this.Height * Theme.ArrowHeight);

            if (direction == ArrowDirection.Down)
            {
                p[0] = new Point(this.ClientRectangle.Width - arrowWidth + (int)Math.Round(((double)arrowWidth - (double)arrowIconWidth) / 2), (int)Math.Round(this.Height * Theme.ArrowTop));
                p[1] = new Point(p[0].X + arrowIconWidth, p[0].Y);
                p[2] = new Point(this.ClientRectangle.Width - (int)Math.Round((double)arrowWidth / 2), p[1].Y + arrowHeight);
            }
            else
            {
                // For Up, the base moves to the lower edge of the arrow's box and the apex to the
                // upper edge.
                p[0] = new Point(this.ClientRectangle.Width - arrowWidth + (int)Math.Round(((double)arrowWidth - (double)arrowIconWidth) / 2), (int)Math.Round(this.Height * Theme.ArrowTop) + arrowHeight);
                p[1] = new Point(p[0].X + arrowIconWidth, p[0].Y);
                p[2] = new Point(this.ClientRectangle.Width - (int)Math.Round((double)arrowWidth / 2), (int)Math.Round(this.Height * Theme.ArrowTop));
            }
            return p;

        }
        #endregion
        /// <summary>
        /// Disposes each Graphics before its bitmap and nulls every field, so the next OnPaint
        /// recreates all three bitmaps at the current size.
        /// </summary>
        private void ClearBitmaps()
        {
            if (main_bitmap_graphic != null)
            {
                main_bitmap_graphic.Dispose();
                main_bitmap_graphic = null;
            }
            if (main_back_bitmap != null)
            {
                main_back_bitmap.Dispose();
                main_back_bitmap = null;
            }
            if (other_bitmap_graphic != null)
            {
                other_bitmap_graphic.Dispose();
                other_bitmap_graphic = null;
            }
            if (other_back_bitmap1 != null)
            {
                other_back_bitmap1.Dispose();
                other_back_bitmap1 = null;
            }
            if (e_graphic_ != null)
            {
                e_graphic_.Dispose();
                e_graphic_ = null;
            }
            if (e_bitmap_ != null)
            {
                e_bitmap_.Dispose();
                e_bitmap_ = null;
            }
        }
        private void ShowDropDown()
        {
            // Opening the list means sizing, placing, showing and focusing the list window.
            CalculateListDimensions();
        }

        Size GetListSize()
        {
            // The list is inset by one radius on each side, so it fits inside the rounded corners.
            int width = this.Width - Radius * 2;

            Size s = new Size(width, (int)(Theme.DisplayScale.Height * maxHeight));
            // The height starts with one selected row and adds a normal row for each further item,
            // capped at the scaled MaxHeight, plus 2. For 5 rows of 20 with a maximum of 60 at
            // scale 1: 20, 40, 60, then 80 is capped to 60, giving 62. An empty list still gets
            // one row height plus 2.
            int height = GetSelectedRow().GetHeight();
            for (int i = 1; i < m_Items.Length; i++)
            {
                height += GetNormalRow().GetHeight();
                if (height > s.Height)
                {
                    height = s.Height;
                    break;
                }
            }
            height += 2;
            return new Size(width, height);
        }

        private void CalculateListDimensions()
        {
            if (m_ListWindow == null)
                return;

            m_ListWindow.Size = GetListSize();
            // Writes the current templates back into the list's style slots 0 and 1 before it is
            // shown.
            m_ListWindow.GetRowStyles().SetItem(0, normal_row_structure_);
            m_ListWindow.GetRowStyles().SetItem(1, selected_row_structure_);

            // The list is hosted by the top-level control, so it can extend past this control's
            // parent.
            if (m_ListWindow.Parent == null || !object.ReferenceEquals(m_ListWindow.Parent, TopLevelControl))
                TopLevelControl.Controls.Add(m_ListWindow);

            // Starts one radius in from the left edge and one pixel above the bottom, so the list
            // overlaps the border.
            Point p = new Point(Left + Radius, Bottom - 1);

            if (object.ReferenceEquals(m_ListWindow.Parent, TopLevelControl))
            {
                // Both calls convert the same point, so n − t is the offset of the parent's client
                // origin from the top-level client origin. Adding it moves p from parent
                // coordinates to top-level coordinates.
                Point n = this.Parent.PointToScreen(this.Parent.Location);
                Point t = this.TopLevelControl.PointToScreen(this.Parent.Location);

                p.Offset(-t.X + n.X, -t.Y + n.Y);
            }
            else
            {
                p.Offset(this.ClientSize.Width - m_ListWindow.Width - Radius, 0);
            }

            // If the list would run past the bottom of the top-level client area it opens above
            // the control instead. For p.Y 400, list height 150, client height 500 and a 30-pixel
            // control, 550 > 500 gives p.Y = 400 − 181 = 219. If that is negative, the list is
            // pinned to the bottom.
            if (p.Y + m_ListWindow.Height > m_ListWindow.Parent.ClientRectangle.Height)
            {
                p.Y = p.Y - (ClientSize.Height + m_ListWindow.Height + 1);
                if (p.Y < 0)
                {
                    p.Y = m_ListWindow.Parent.ClientRectangle.Height - m_ListWindow.Height;
                }
            }

            // Also keeps the list inside the primary screen's working area, moving it up as needed
            // but never above the client top.
            Point s = this.TopLevelControl.PointToScreen(p);
            if (s.Y + m_ListWindow.Height > Screen.PrimaryScreen.WorkingArea.Y + Screen.PrimaryScreen.WorkingArea.Height)
            {
                Point cc = new Point(p.X, Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - m_ListWindow.Height);
                p.Y = TopLevelControl.PointToClient(cc).Y;
                if (p.Y < 0)
                    p.Y = 0;
            }
            // Shifts the list left if it would run past the right edge of the host's client area.
            if (p.X + m_ListWindow.Width > m_ListWindow.Parent.ClientRectangle.Width)
            {
                p.X = m_ListWindow.Parent.ClientRectangle.Width - m_ListWindow.Width - Radius;
            }
            m_ListWindow.Location = p;
            m_ListWindow.Visible = true;
            m_ListWindow.BringToFront();
            // Focusing the list makes this control lose focus; OnLostFocus holds that event back
            // while expanded.
            m_ListWindow.Focus();
        }
        private void HideDropDown()
        {
            HideListWindow();
        }

        private void HideListWindow()
        {
            // The list is only hidden; it stays a child of the top-level control for the next
            // opening.
            m_ListWindow.Visible = false;
        }
        #endregion


        #region Integration

        /// <summary>
        /// Binding source. Changing it rebinds and rebuilds Items from the bound list.
        /// </summary>
        object dataSource;
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                if (dataSource != value)
                {
                    dataSource = value;
                    // Rebinding stops early until a BindingContext exists; OnBindingContextChanged
                    // repeats it later.
                    ReBindComboBox(true);
                }
            }
        }
        protected virtual bool ShouldSerializeDataSource()
        {
            return !(this.dataSource == null);
        }

        string dataMember;
        [DefaultValue(null)]
        public string DataMember
        {
            get
            {
                return dataMember;
            }
            set
            {
                if (dataMember != value)
                {
                    // Changes which list inside the data source is bound.
                    dataMember = value;
                    ReBindComboBox(true);
                }
            }
        }
        protected virtual bool ShouldSerializeDataMember()
        {
            return !(this.dataMember == null);
        }

        
        public string ValueMember
        {
            get
            {
                return dataValueMember;
            }
            set
            {
                // Also becomes the display member when none is set, but without a rebind, so Items
                // are not rebuilt by this setter.
                dataValueMember = value;
                if (dataDisplayMember == null || dataDisplayMember.Length == 0)
                {
                    dataDisplayMember = dataValueMember;
                }
            }
        }
        string dataDisplayMember = string.Empty;

        public string DisplayMember
        {
            get
            {
                return dataDisplayMember;
            }
            set
            {
                if (dataDisplayMember != value)
                {
                    // New display texts need the item strings built again, hence the rebind.
                    dataDisplayMember = value;
                    ReBindComboBox(true);
                }
            }
        }
        protected virtual bool ShouldSerializeDisplayMember()
        {
            return dataDisplayMember != null && dataDisplayMember.Length > 0;
        }
        /// <summary>
        /// Called to reset DisplayMember to default value
        /// </summary>
        protected virtual void ResetDisplayMember()
        {
            // Goes through the setter, so a non-empty display member is replaced and the items are
            // rebuilt.
            this.DisplayMember = string.Empty;
        }
        protected CurrencyManager DataManager
        {
            get
            {
                // Null until ReBindComboBox finds a CurrencyManager for the data source.
                return bindingDataManager;
            }
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // Binding works only once a BindingContext exists, for example after the control is
            // placed on a form, so rebinding happens here.
            base.OnBindingContextChanged(e);
            ReBindComboBox(true);
        }

        private void UpdateDataManagerPosition()
        {
            // Writes Position only when it differs, which keeps the PositionChanged round trip
            // from repeating.
            if (DataManager != null && DataManager.Position != SelectedItemIndex)
                DataManager.Position = SelectedItemIndex;
        }

        CurrencyManager bindingDataManager;
        string dataValueMember = string.Empty;

        ListChangedEventHandler dataManagerListChanged;
        EventHandler onPositionChanged;
        

        /// <summary>
        /// The handler delegates are created once, so ReBindComboBox can detach exactly the
        /// instances it attached.
        /// </summary>
        internal void InitializeBindings()
        {
           dataManagerListChanged = new ListChangedEventHandler(
              DataManager_ListChanged);

            onPositionChanged = delegate(Object obj, EventArgs ea)
            {
                // A position change from the data side selects the same row here, with the usual
                // events, then repaints.
                this.SelectedItemIndex = this.DataManager.Position;
                this.Refresh();
            };
            // Leaves the index at 0 even though Items is empty after construction.
            // DrawSelectedItemValueString checks Items.Length, so nothing is drawn.
            this.m_SelectedItemIndex = 0;

        }
        internal void SetDataSource(object ds)
        {
            this.SetBinding(ds, string.Empty);
        }
        /// <summary>
        /// Sets the fields directly rather than through the properties, so only one rebind runs,
        /// and it skips the extra Refresh.
        /// </summary>
        internal void SetBinding(object ds, string member)
        {
            if (dataMember != member)
                dataMember = member;

            if (dataSource != ds)
                dataSource = ds;

            ReBindComboBox(false);
            
        }

        private void ReBindComboBox(bool refreshItemList)
        {
            // Both a data source and a BindingContext are needed; until then the call does
            // nothing.
            if (DataSource == null)
                return;
            if (BindingContext == null)
                return;
            CurrencyManager cr;
            try
            {
                // DataMember is used only when the context returns a CurrencyManager for it;
                // otherwise the data source alone is bound.
                if (DataMember != null && DataMember.Length > 0 && BindingContext[DataSource, DataMember] is CurrencyManager)
                {
                    cr = BindingContext[DataSource, DataMember] as CurrencyManager;
                }
                else
                {
                    cr = BindingContext[DataSource] as CurrencyManager;
                }
            }
            catch (ArgumentException)
            {
                //Cannot show a DataSource which contains no data;                
                return;
            }

            // On a manager change every handler is moved from the old manager to the new one, so
            // events from the old list no longer reach this control.
            if (bindingDataManager != cr)
            {
                if (bindingDataManager != null)
                {
                    bindingDataManager.ListChanged -= dataManagerListChanged;
                    bindingDataManager.PositionChanged -= onPositionChanged;
                    bindingDataManager.MetaDataChanged -= new EventHandler(DataManager_MetaDataChanged);
                    bindingDataManager.ItemChanged -= new ItemChangedEventHandler(DataManager_ItemChanged);
                    bindingDataManager.CurrentChanged -= new EventHandler(DataManager_CurrentChanged);
                    bindingDataManager.CurrentItemChanged -= new EventHandler(DataManager_CurrentItemChanged);
                }
                bindingDataManager = cr;
                if (bindingDataManager != null)
                {
                    bindingDataManager.ListChanged += dataManagerListChanged;
                    bindingDataManager.PositionChanged += onPositionChanged;
                    bindingDataManager.MetaDataChanged += new EventHandler(DataManager_MetaDataChanged);
                    bindingDataManager.ItemChanged += new ItemChangedEventHandler(DataManager_ItemChanged);
                    bindingDataManager.CurrentChanged += new EventHandler(DataManager_CurrentChanged);
                    bindingDataManager.CurrentItemChanged += new EventHandler(DataManager_CurrentItemChanged);
                }

            }
            // The item array is rebuilt on every rebind, even when the manager did not change.
            UpdateArrayList(refreshItemList);
        }

        private void DataManager_CurrentItemChanged(object sender, EventArgs e)
        {
        }

        private void DataManager_CurrentChanged(object sender, EventArgs e)
        {
        }

        private void DataManager_ItemChanged(object sender, ItemChangedEventArgs e)
        {
            // Rebuilds the items only when the bound list has more rows than Items.
            if (Items != null && DataManager != null)
                if (Items.Length < DataManager.Count)
                {
                    UpdateArrayList(true);
                }
        }
        private void DataManager_MetaDataChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds one display string per row from DisplayMember. The Items setter then takes the
        /// selection from DataManager.Position. A CurrencyManager must already be bound.
        /// </summary>
        private void UpdateArrayList(bool refreshItemList)
        {
            List<string> itemList = new List<string>();
            int position = 0;
            foreach (Object datalistObj in bindingDataManager.List)
            {
                itemList.Add(GetListItemProperty(position, this.DisplayMember));
                position++;
            }
            this.Items = itemList.ToArray();
            if (refreshItemList)
            {
                // Refresh repaints at once instead of only invalidating.
                Refresh();
            }
        

        }

        private void ListChanged_Added(int position)
        {
            // position may equal the item count, which appends. The insert happens only while
            // Items and the manager's count differ, so an add already reflected in Items is not
            // inserted twice.
            if (position >= 0 && position <= m_Items.Length)
            {

                if (Items.Length != DataManager.Count)
                {
                    attachmentItemList.Clear();
                    // Copies into the reused buffer, inserts the new row's display text and
                    // reassigns Items, so the setter refreshes the list and selection.
                    attachmentItemList.AddRange(m_Items);

                    attachmentItemList.Insert(position, GetListItemProperty(position, this.DisplayMember));
                    this.Items = attachmentItemList.ToArray();

                }
            }
        }

        private void ListChanged_Changed(int position)
        {
            // Updates one display string in place. Reassigning the same array runs the Items
            // setter again, which refreshes the list and selection.
            if (position >= 0 && position < Items.Length)
            {
                m_Items[position] = GetListItemProperty(position, this.DisplayMember);
                this.Items = m_Items;
            }
        }

        private void ListChanged_Deleted(int position)
        {
            // Removes the row only while the counts differ, so a delete already reflected in Items
            // is not applied again.
            if (position >= 0 && position < Items.Length)
            {
                if (Items.Length != DataManager.Count)
                {
                    attachmentItemList.Clear();
                    attachmentItemList.AddRange(m_Items);
                    attachmentItemList.RemoveAt(position);
                    this.Items = attachmentItemList.ToArray();
                }
            }
        }

        /// <summary>
        /// Scratch list reused by the add and delete paths to build the new item array.
        /// </summary>
        List<string> attachmentItemList = new List<string>();

        /// <summary>
        /// Returns the text of one bound row's member, or string.Empty when listPos is outside the
        /// list.
        /// </summary>
        private string GetListItemProperty(int listPos, string memberName)
        {
            TextRowItem dataItem = new TextRowItem();
            if (listPos < 0 || listPos >= bindingDataManager.List.Count)
                return string.Empty;
            object target = bindingDataManager.List[listPos];
            // An empty member name, or the special resource-defined name, uses the row object's
            // own ToString.
            if (memberName == null || memberName.Length == 0 || memberName != null && memberName.Equals(ResourceKeyResolver.GetString(-912932273)))
                return target.ToString();
            PropertyDescriptorCollection propertyDescriptorCollection = DataManager.GetItemProperties();
            PropertyDescriptor pd = null;

            // Looks the property up by name with case-sensitive matching. A null property value
            // gives an empty string, and so does a name that is not found.
            pd = propertyDescriptorCollection.Find(memberName, false);
            if (pd != null)
            {
                object value = pd.GetValue(target);
                dataItem.SetText(value == null ? string.Empty : value.ToString());
            }
            else
            {
                if (memberName == null || memberName.Length == 0)
                    return target.ToString();
                dataItem.SetText(string.Empty);
            }
            return dataItem.GetText();

        }

        string GetDataMemberName()
        {
            // Prefers DisplayMember, then the first property of the bound rows, then an empty
            // string.
            if (dataDisplayMember != null && dataDisplayMember.Length > 0)
                return dataDisplayMember;
            string name = string.Empty;

            PropertyDescriptorCollection col = DataManager.GetItemProperties();

            if (col.Count > 0)
            {
                return col[0].Name;
            }
            return name;
        }
        
        void DataManager_ListChanged(object sender, ListChangedEventArgs e)
        {


            // Resets, moves and any other change type rebuild all items. Adds, changes and deletes
            // patch one row at NewIndex.
            if (e.ListChangedType == ListChangedType.Reset ||
                 e.ListChangedType == ListChangedType.ItemMoved)
            {
                this.UpdateArrayList(true);
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                this.ListChanged_Added(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                this.ListChanged_Changed(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.ListChanged_Deleted(e.NewIndex);
            }

            else
                this.UpdateArrayList(true);
        }
        #endregion
    }
}
