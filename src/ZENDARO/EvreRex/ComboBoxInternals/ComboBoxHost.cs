/*
 * Wraps a ListHost inside a user control with a one-pixel frame around it. Most appearance
 * settings pass straight through Get/Set pairs, and the list's selection, content, scroll, click
 * and focus events are raised again as this control's own. The constructor works out a DPI scale
 * for ListHost, creates the row style collection with two default styles, and hands that
 * collection to the inner list. Row data is built on demand by BuildRowSlot, which grows the row
 * list up to the requested index and fills each slot by requesting one item per cell of the row's
 * selected or normal style. Items come from ItemRequest handlers when any are attached, and
 * otherwise from itemRequestOwner.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;
using EvreRex.Common.Drawing;

/// <summary>
/// The ComboBoxHost Class.
/// </summary>
internal sealed class ComboBoxHost : System.Windows.Forms.UserControl {
    /// <summary>
    /// Backing delegates for the Add/Remove pairs below. Each raising method invokes its delegate
    /// with this control as sender and does nothing while the field is null.
    /// </summary>
    private SelectedIndexChangedEventHandler _SelIndexChanged;
    private ItemRequestEventHandler _ItemRequest;
    private EventHandler _ContentChanged;
    private EventHandler _ScrollChanged;
    private RowItemClickedEventHandler _RowItemClicked;
    /// <summary>
    /// Row styles shared with innerControl. BuildRowSlot looks styles up here by the style index
    /// stored in each row slot.
    /// </summary>
    private RowItemCollection rowItemStyleCollection;
    private ListHost innerControl;
    private Font noDataTextFont;
    /// <summary>
    /// The text cells of the "Default" and "Selected" styles, kept so SetDefaultFont can change
    /// their font later.
    /// </summary>
    private TextCell defaultStyleCell;
    private TextCell selectedStyleCell;
    /// <summary>
    /// Fallback item source, used by RaiseItemRequest only when no ItemRequest handler is attached.
    /// </summary>
    public ItemRequestOwner itemRequestOwner;
    public static Bitmap BackgroundBitmap;

    public ComboBoxHost() {
        // InitializeComponent sets AutoScaleMode to Dpi, so it has to run before the scale is read
        // on the next line.
        InitializeComponent();
        // DisplayScale is static, so every ListHost and every RowItem margin getter uses the value
        // set by the most recently constructed host.
        ListHost.DisplayScale = GetCurrentDimensions();
        rowItemStyleCollection = new RowItemCollection(this);
        rowItemStyleCollection.AddItemChanged(new ItemChangedEventHandler((object sender, ItemChangedEventArgs e) => {
            // Outside Windows CE a style change repaints the list. The null check covers changes
            // that arrive before InitializeControl has created innerControl.
            if (Environment.OSVersion.Platform != PlatformID.WinCE && innerControl != null) {
                innerControl.Invalidate();
            }
        }));
        // This must come before InitializeDataFonts, because RowItemCollection.Add reads the
        // scroll bar through innerControl to size each added style.
        InitializeControl();
        InitializeDataFonts();
        // The inner list receives the same collection instance, so styles added here later are
        // visible to it without copying.
        innerControl.RowItemStyles = rowItemStyleCollection;
    }

    /// <summary>
    /// Adds a handler for the change of the selected index.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSelectedIndexChanged(SelectedIndexChangedEventHandler value) {
        _SelIndexChanged += value;
    }

    /// <summary>
    /// The Synchronized attribute locks on this instance, so concurrent Add and Remove calls on one
    /// host don't overwrite each other's delegate combination.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSelectedIndexChanged(SelectedIndexChangedEventHandler value) {
        _SelIndexChanged -= value;
    }

    /// <summary>
    /// Called when the inner list reports a selection change; it passes on the SelectionType taken
    /// from the list's event args.
    /// </summary>
    private void RaiseOnSelectedIndexChanged(SelectionType e) {
        if (_SelIndexChanged != null) {
            SelectedIndexChangedEventArgs args = new SelectedIndexChangedEventArgs(e);
            _SelIndexChanged(this, args);
        }
    }


    /// <summary>
    /// Adds a handler for those applications that supply the row items dynamically.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddItemRequest(ItemRequestEventHandler value) {
        _ItemRequest += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveItemRequest(ItemRequestEventHandler value) {
        _ItemRequest -= value;
    }

    /// <summary>
    /// Raised only from RaiseItemRequest. Handlers answer by placing the item in the args, which
    /// RaiseItemRequest reads back after they return.
    /// </summary>
    private void OnItemRequest(ItemRequestEventArgs e) {
        if (_ItemRequest != null) {
            _ItemRequest(this, e);
        }
    }


    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddContentChanged(EventHandler value) {
        _ContentChanged += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveContentChanged(EventHandler value) {
        _ContentChanged -= value;
    }

    /// <summary>
    /// Raised when the inner list fires its Entered event, which is wired up in InitializeControl.
    /// </summary>
    protected void OnContentChanged() {
        if (_ContentChanged != null) {
            _ContentChanged(this, EventArgs.Empty);
        }
    }


    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddScrollChanged(EventHandler value) {
        _ScrollChanged += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveScrollChanged(EventHandler value) {
        _ScrollChanged -= value;
    }

    /// <summary>
    /// Raised when the inner list fires its Pressed event, which is wired up in InitializeControl.
    /// </summary>
    protected void OnScrollChanged() {
        if (_ScrollChanged != null) {
            _ScrollChanged(this, EventArgs.Empty);
        }
    }


    /// <summary>
    /// Adds a handler that is called when any RowItem of the combobox gets clicked.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRowItemClicked(RowItemClickedEventHandler value) {
        _RowItemClicked += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRowItemClicked(RowItemClickedEventHandler value) {
        _RowItemClicked -= value;
    }

    /// <summary>
    /// The inner list's args are passed through unchanged, so handlers see the same row and item
    /// data the list produced.
    /// </summary>
    protected void OnRowItemClicked(RowItemClickedEventArgs e) {
        if (_RowItemClicked != null) {
            _RowItemClicked(this, e);
        }
    }


    #region Properties


    /// <summary>
    /// These accessors only forward to innerControl and keep no copy here, so a value read back is
    /// whatever ListHost stores.
    /// </summary>
    public int GetBorderWidth() {
        return innerControl.GetBorderWidth();
    }

    public void SetBorderWidth(int value) {
        innerControl.SetBorderWidth(value);
    }


    /// <summary>
    /// The host's cursor width is backed by ListHost's cursor inset.
    /// </summary>
    public int GetCursorWidth() {
        return innerControl.GetCursorInset();
    }

    public void SetCursorWidth(int value) {
        innerControl.SetCursorInset(value);
    }


    /// <summary>
    /// Gets a Boolean value indicating if the background is drawn using a gradient color
    /// </summary>
    public bool GetUseGradientBackground() {
        return innerControl.GetUseGradientBackground();
    }

    public void SetUseGradientBackground(bool value) {
        innerControl.SetUseGradientBackground(value);
    }

    /// <summary>
    /// Follows the designer's ShouldSerialize naming pattern. It returns true only when the value
    /// is false, which treats true as the default.
    /// </summary>
    protected bool ShouldSerializeUseGradientBackground() {
        return innerControl.GetUseGradientBackground() == false;
    }


    /// <summary>
    /// Gets the Background Gradient Fill direction
    /// </summary>
    public EvreRex.GradientFill.FillDirection GetBackgroundFillDirection() {
        return innerControl.GetFillDirection();
    }

    public void SetBackgroundFillDirection(EvreRex.GradientFill.FillDirection value) {
        innerControl.SetFillDirection(value);
    }

    protected bool ShouldSerializeBackgroundFillDirection() {
        // LeftToRight is treated as the default direction; any other direction is serialized.
        return GetBackgroundFillDirection() != EvreRex.GradientFill.FillDirection.LeftToRight;
    }


    /// <summary>
    /// Gets the Background Start Color
    /// </summary>
    public Color GetGradientStartColor() {
        return innerControl.GetGradientStart();
    }

    public void SetGradientStartColor(Color value) {
        innerControl.SetGradientStart(value);
    }


    /// <summary>
    /// Gets the Background End Color
    /// </summary>
    public Color GetGradientEndColor() {
        return innerControl.GetGradientEnd();
    }

    public void SetGradientEndColor(Color value) {
        innerControl.SetGradientEnd(value);
    }


    /// <summary>
    /// Gets the Background of the Cursor
    /// </summary>
    public InkColor GetCursorGradientBackground() {
        return innerControl.GetCursorColors();
    }

    public void SetCursorGradientBackground(InkColor value) {
        innerControl.SetCursorColors(value);
        // This invalidates the list so the new cursor colors appear at the next paint. Setters
        // without this call leave repainting to ListHost.
        innerControl.Invalidate();
    }

    protected bool ShouldSerializeCursorGradientBackground() {
        return innerControl.GetCursorColors() != null;
    }


    /// <summary>
    /// Gets a Boolean value indicating if the Cursor's background is drawn using a gradient color
    /// </summary>
    public bool GetUseGradientCursor() {
        return innerControl.GetUseGradientCursor();
    }

    public void SetUseGradientCursor(bool value) {
        innerControl.SetUseGradientCursor(value);
        innerControl.Invalidate();
    }

    protected bool ShouldSerializeUseGradientCursor() {
        return innerControl.GetUseGradientCursor() == false;
    }


    /// <summary>
    /// Gets an integer value that represents the current cursor radius
    /// </summary>
    public int GetCursorRadius() {
        // ListHost's radius value is cast to int, so any fractional part is dropped.
        return (int)innerControl.GetCursorRadius();
    }

    public void SetCursorRadius(int value) {
        innerControl.SetCursorRadius(value);
        innerControl.Invalidate();
    }

    protected bool ShouldSerializeCursorRadius() {
        // A radius equal to Theme.DefaultCursorRadius is treated as the default and not
        // serialized.
        return GetCursorRadius() != Theme.DefaultCursorRadius;
    }


    /// <summary>
    /// Gets the text that is shown when there are no rows to select
    /// </summary>
    public string GetNoDataText() {
        return innerControl.GetNoDataText();
    }

    public void SetNoDataText(string value) {
        innerControl.SetNoDataText(value);
    }


    internal Font GetDefaultFont() {
        return noDataTextFont;
    }

    internal void SetDefaultFont(Font value) {
        // A null font falls back to an 8-point regular font whose family name comes from the
        // resource resolver. Any other value is used as given.
        if (value == null) {
            noDataTextFont = new Font(ResourceKeyResolver.GetString(-912932697), 8f, FontStyle.Regular);
        } else {
            if (value == null) {
                noDataTextFont = new Font(ResourceKeyResolver.GetString(-912932697), 8f, FontStyle.Regular);
            } else {
                noDataTextFont = value;
            }
        }
        // The two default row styles take the new font in place.
        defaultStyleCell.SetFont(noDataTextFont);
        selectedStyleCell.SetFont(noDataTextFont);
        // Calls the Refresh declared in this class, which repaints the inner list rather than the
        // host.
        Refresh();
    }


    protected bool ShouldSerializeNoDataText() {
        // The text "No data" is treated as the default value.
        return !GetNoDataText().Equals("No data");
    }


    /// <summary>
    /// Gets the IVScrollBar of the control
    /// </summary>
    public IVScrollBar GetVScrollBar() {
        return innerControl.GetScrollBar();
    }

    public void SetVScrollBar(IVScrollBar value) {
        innerControl.SetScrollBar(value);
    }

    protected bool ShouldSerializeVScrollBar() {
        // The scroll bar object is never serialized.
        return false;
    }


    /// <summary>
    /// Gets a Boolean value indicating if a separator between the rows is drawn
    /// </summary>
    public bool GetSeparatorEnabled() {
        return innerControl.GetSeparators();
    }

    public void SetSeparatorEnabled(bool value) {
        innerControl.SetSeparators(value);
        innerControl.Invalidate();
    }

    protected bool ShouldSerializeSeparatorEnabled() {
        return GetSeparatorEnabled() != true;
    }


    /// <summary>
    /// Gets the Color of the separator between each row
    /// </summary>
    public Color GetSeparatorColor() {
        return innerControl.GetSeparatorColor();
    }

    public void SetSeparatorColor(Color value) {
        innerControl.SetSeparatorColor(value);
    }


    /// <summary>
    /// Gets the Bitmap of the background image
    /// </summary>
    public Bitmap GetBackgroundImage() {
        return innerControl.GetBackgroundImage();
    }

    public void SetBackgroundImage(Bitmap value) {
        innerControl.SetBackgroundImage(value);
        innerControl.Invalidate();
    }


    /// <summary>
    /// Gets the current list of rows
    /// </summary>
    public RowList GetRows() {
        return innerControl.GetRows();
    }


    /// <summary>
    /// Gets the total number of rows of the control
    /// </summary>
    public int GetAllRowsCount() {
        return innerControl.GetRowCount();
    }

    public void SetAllRowsCount(int value) {
        innerControl.SetRowCount(value);
    }

    protected bool ShouldSerializeAllRowsCount() {
        // Only a positive row count is serialized; zero is treated as the default.
        return (innerControl.GetRowCount() > 0);
    }


    /// <summary>
    /// Gets a Boolean value indicating if the control supports overscrolling (scroll over the limits of the Rows)
    /// </summary>
    public bool GetOverScrollingEnabled() {
        return innerControl.GetOverScrolling();
    }

    public void SetOverScrollingEnabled(bool value) {
        innerControl.SetOverScrolling(value);
    }

    protected bool ShouldSerializeOverScrollingEnabled() {
        return GetOverScrollingEnabled() != true;
    }


    /// <summary>
    /// Gets the row style collection of the control
    /// </summary>
    public RowItemCollection GetRowStyles() {
        return rowItemStyleCollection;
    }

    protected bool ShouldSerializeRowStyles() {
        // Returns true whenever the collection exists, and the constructor always creates it.
        return !(rowItemStyleCollection == null);
    }


    /// <summary>
    /// Gets the color of the scrollbar
    /// </summary>
    public Color GetScrollBarColor() {
        return innerControl.GetScrollBarColor();
    }

    public void SetScrollBarColor(Color value) {
        innerControl.SetScrollBarColor(value);
    }

    protected bool ShouldSerializeScrollBarColor() {
        // DarkGray is treated as the default scroll bar color.
        if (Color.DarkGray.Equals(GetScrollBarColor())) {
            return false;
        }
        return true;
    }


    internal int GetScrollBarWidth() {
        return innerControl.GetScrollBarWidth();
    }

    internal void SetScrollBarWidth(int value) {
        innerControl.SetScrollBarWidth(value);
    }

    protected bool ShouldSerializeScrollBarWidth() {
        return false;
    }


    /// <summary>
    /// Gets an integer value representing the spacing between the items
    /// </summary>
    public int GetItemSpacing() {
        return innerControl.GetItemSpacing();
    }

    public void SetItemSpacing(int value) {
        innerControl.SetItemSpacing(value);
    }


    /// <summary>
    /// Gets an integer value representing the current selected index
    /// </summary>
    public int GetSelectedIndex() {
        return innerControl.GetSelectedIndex();
    }

    public void SetSelectedIndex(int value) {
        innerControl.SetSelectedIndex(value);
    }

    #endregion


    #region Functions


    /// <summary>
    /// This function Clears all the rows from the control.
    /// </summary>
    public void ClearAllRows() {
        // Clears the row slots, scrolls back to the top, and repaints immediately instead of
        // invalidating, so the empty list shows at once.
        GetRows().Clear();
        ResetScrollPosition();
        innerControl.RefreshNow();
    }


    /// <summary>
    /// This function Clears all the rows from the control.
    /// </summary>
    public void ResetAllRows() {
        // Performs the same three steps as ClearAllRows, in the same order.
        GetRows().Clear();
        ResetScrollPosition();
        innerControl.RefreshNow();
    }


    public void ResetScrollPosition() {
        innerControl.ScrollToTop();
    }


    /// <summary>
    /// This function performs the selection of the row specified.
    /// </summary>
    internal void SelectRow(int rowIndex, bool selected, SelectionType selType) {
        // innerControl applies the selection; selType describes the kind of selection when the
        // list reports it back.
        innerControl.SelectRow(rowIndex, selected, selType);
    }


    #endregion

    #region *** Internal Implementation ***

    private SizeF GetCurrentDimensions() {
        System.Drawing.SizeF sz = base.CurrentAutoScaleDimensions;
        // Turns the current auto-scale dimensions into a factor relative to 96. With
        // AutoScaleMode.Dpi, 144 DPI gives 1.5 by 1.5 and 96 DPI gives 1.0.
        return new SizeF((sz.Width / 96f), (base.CurrentAutoScaleDimensions.Height / 96f));
    }

    // This function performs all the initialization of the control.
    private void InitializeControl() {
        // The list sits at (1,1) and is two pixels smaller than the host in each direction,
        // leaving a one-pixel frame. For example, a 100x30 host gets a 98x28 list.
        innerControl = new ListHost();
        innerControl.Location = new Point(1, 1);
        innerControl.Size = new Size(base.Width - 2, base.Height - 2);
        innerControl.GotFocus += new EventHandler(OnInnerControl_GotFocus);
        innerControl.LostFocus += new EventHandler(OnInnerControl_LostFocus);
        // Entered is forwarded as ContentChanged and Pressed as ScrollChanged. DetachHostEvents
        // removes these same handlers.
        innerControl.AddSelectedIndexChanged(new SelectedIndexChangedEventHandler(OnRoundCbx_SelectedIndexChanged));
        innerControl.AddEntered(new EventHandler(OnInnerControl_ContentChanged));
        innerControl.AddPressed(new EventHandler(OnInnerControl_ScrollChanged));
        innerControl.AddRowItemClicked(new RowItemClickedEventHandler(OnInnerControl_RowItemClicked));
        // Separators start enabled, matching ShouldSerializeSeparatorEnabled, which treats true as
        // the default.
        innerControl.SetSeparators(true);
        base.Controls.Add(innerControl);
    }

    private void InitializeDataFonts() {
        // Row Number.
        Row style = new Row();
        // Builds a "Default" style with dim gray text and a "Selected" style with white text, both
        // one text cell high at DefaultRowHeight. Each cell's text, "RowNumber" or "TextToShow",
        // is the key under which BuildRowSlot stores that cell's item.
        TextCell rip = new TextCell();
        rip.SetKind(ItemKind.Text);
        rip.SetRowItemType(RowItemType.RowItemText);
        // During construction noDataTextFont has not been set yet, so the resource-named 8-point
        // fallback font is used here.
        rip.SetFont(GetDefaultFont() == null ? new Font(ResourceKeyResolver.GetString(-912932697), 8f, FontStyle.Regular) : GetDefaultFont());
        rip.SetForeColor(Color.DimGray);
        rip.SetText("RowNumber");
        style.GetCells().AddCell(rip);
        style.SetName("Default");
        style.SetHeight(Theme.DefaultRowHeight);

        Row styleSelected = new Row();
        TextCell rip2 = new TextCell();
        rip2.SetKind(ItemKind.Text);
        rip2.SetRowItemType(RowItemType.RowItemText);
        rip2.SetFont(GetDefaultFont() == null ? new Font(ResourceKeyResolver.GetString(-912932697), 8f, FontStyle.Regular) : GetDefaultFont());
        rip2.SetForeColor(Color.White);
        rip2.SetText("TextToShow");
        styleSelected.GetCells().AddCell(rip2);
        styleSelected.SetName("Selected");
        styleSelected.SetHeight(Theme.DefaultRowHeight);

        // In a fresh collection these become style index 0 and index 1, the indices that row slots
        // refer to.
        rowItemStyleCollection.Add(style);
        rowItemStyleCollection.Add(styleSelected);
        // Keeping the cells here lets SetDefaultFont restyle both rows without searching the
        // collection.
        defaultStyleCell = rip;
        selectedStyleCell = rip2;
    }


    private void OnInnerControl_RowItemClicked(object sender, RowItemClickedEventArgs e) {
        OnRowItemClicked(e);
    }


    private void OnInnerControl_ScrollChanged(object sender, EventArgs e) {
        OnScrollChanged();
    }


    private void OnInnerControl_ContentChanged(object sender, EventArgs e) {
        OnContentChanged();
    }


    private void OnRoundCbx_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e) {
        RaiseOnSelectedIndexChanged(e.Selection);
    }


    private void CreateRowStyles() {
        // Builds two alternative styles from resource-supplied texts and adds them after any
        // existing styles. One has a label and two text cells with margins; the other has a single
        // white text cell.
        Row default_style = new Row();

        LabelRowItem default_off = new LabelRowItem();
        default_off.SetText(ResourceKeyResolver.GetString(-912932161));
        default_off.SetMarginLeft(6);
        default_style.GetCells().AddCell(default_off);

        TextCell default_on = new TextCell();
        default_on.SetText(ResourceKeyResolver.GetString(-912932208));
        default_on.SetMarginBottom(16);
        default_on.SetMarginLeft(20);
        default_on.SetFont(new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold));
        default_on.SetForeColor(Color.FromArgb(210, 210, 210));
        default_style.GetCells().AddCell(default_on);

        TextCell default_highlight = new TextCell();
        default_highlight.SetMarginTop(16);
        default_highlight.SetMarginLeft(20);
        default_highlight.SetKind(ItemKind.Cursor);
        default_highlight.SetText(ResourceKeyResolver.GetString(-912932196));
        default_on.SetForeColor(Color.FromArgb(150, 150, 150));


        default_style.GetCells().AddCell(default_highlight);

        Row default_selected_style = new Row();
        TextCell default_selected = new TextCell();
        default_highlight.SetMarginTop(16);
        default_selected.SetForeColor(Color.White);
        default_selected.SetText(ResourceKeyResolver.GetString(-912932196));
        default_selected_style.GetCells().AddCell(default_selected);

        rowItemStyleCollection.Add(default_style);
        rowItemStyleCollection.Add(default_selected_style);
    }


    protected void DetachHostEvents() {
        // New delegate instances still remove the earlier subscriptions, because delegates with
        // the same target and method compare equal.
        if (innerControl != null) {
            innerControl.RemoveSelectedIndexChanged(new SelectedIndexChangedEventHandler(OnRoundCbx_SelectedIndexChanged));
            innerControl.RemoveEntered(new EventHandler(OnInnerControl_ContentChanged));
            innerControl.RemovePressed(new EventHandler(OnInnerControl_ScrollChanged));
            innerControl.RemoveRowItemClicked(new RowItemClickedEventHandler(OnInnerControl_RowItemClicked));
            innerControl.GotFocus -= new EventHandler(OnInnerControl_GotFocus);
            innerControl.LostFocus -= new EventHandler(OnInnerControl_LostFocus);
        }
    }


    #endregion

    #region *** Events not handled by the innerControl ***

    protected override void OnPaintBackground(PaintEventArgs e) {
        // This override only calls the base implementation; the inner list draws the content.
        base.OnPaintBackground(e);
    }


    protected override void OnPaint(PaintEventArgs e) {
        base.OnPaint(e);
    }

    protected override void OnResize(EventArgs e) {
        base.OnResize(e);

        // Re-applies the one-pixel frame after every resize, changing location and size only when
        // they differ.
        if (innerControl != null) {
            Point p = innerControl.Location;
            if (p.X != 1 || innerControl.Location.Y != 1) {
                innerControl.Location = new Point(1, 1);
            }
            if (innerControl.Width != (base.Width - 2) || innerControl.Height != (base.Height -2)) {
                // When the host is narrower or shorter than 2 pixels, width minus 2 would be
                // negative, so the list is held at 1x1. For example, a 1x40 host gives a 1x1 list.
                if ((base.Width - 2 < 0) || (base.Height - 2 < 0)) {
                    innerControl.Size = new Size(1, 1);
                } else {
                    innerControl.Size = new Size(base.Width - 2, base.Height - 2);
                }
            }
        }
    }


    /// <summary>
    /// Gets a value indicating whether the control has focus.
    /// </summary>
    public override bool Focused
    {
        get {
            // Reports focus when either the inner list or the host itself has it, since the list
            // usually holds the real focus.
            return (innerControl.Focused || base.Focused);
        }
    }

    // Converts Focused events raised by the innerControl as focus events.
    private void OnInnerControl_LostFocus(object sender, EventArgs e) {
        // Forwards the inner list's LostFocus to the base handler, which raises this control's
        // LostFocus event.
        base.OnLostFocus(e);
    }


    // Converts Focused events raised by the innerControl as focus events.
    private void OnInnerControl_GotFocus(object sender, EventArgs e) {
        // Forwards the inner list's GotFocus to the base handler, which raises this control's
        // GotFocus event.
        base.OnGotFocus(e);
    }


    // Focus is handled through the innerControl,
    // so these events are ignored.
    protected override void OnGotFocus(EventArgs e) {
    }


    /// <summary>
    /// Together with the empty OnGotFocus above, this means the host's own focus changes raise no
    /// events; only the forwarded calls from the inner list do.
    /// </summary>
    protected override void OnLostFocus(EventArgs e) {
    }

    #endregion

    /// <summary>
    /// This function repaints the current rows of the control.
    /// </summary>
    public new void Refresh() {
        // On Windows CE the list repaints immediately; elsewhere it is invalidated and redrawn in
        // the next paint cycle.
        if (Environment.OSVersion.Platform == PlatformID.WinCE) {
            innerControl.RefreshNow();
        } else {
            innerControl.Invalidate();
        }
    }


    internal ModeFlags BuildRowSlot(int index) {
        // Returns null for an index at or beyond the total row count, before any slot is created.
        if (index >= this.GetAllRowsCount()) {
            return null;
        }

        ModeFlags style_array = new ModeFlags();
        // Missing slots are created up to and including the index. With 3 slots and index 5, slots
        // 3, 4 and 5 are added, and the last one is filled below.
        if (index >= this.GetRows().Count) {
            for (int n = this.GetRows().Count; n <= index; n++) {
                style_array = new ModeFlags();
                style_array.Index = n;
                this.GetRows().AddRow(style_array);
            }
        } else {
            style_array = this.GetRows().GetRow(index);
        }

        //
        // The selected row uses the selected style, every other row the unselected one.
        //
        if (index == innerControl.GetSelectedIndex()) {
            // The row at the list's selected index uses the slot's SelectedStyle. A style index
            // past the end of the collection returns null instead of throwing.
            int st = style_array.SelectedStyle;
            if (st >= rowItemStyleCollection.Count) {
                return null;
            }
            int style_index_count = rowItemStyleCollection.GetItem(st).GetCells().Count;
            for (int n = 0; n < style_index_count; n++) {
                EmptyRowItem bmp;
                RowItem rip = rowItemStyleCollection.GetItem(st).GetCells().GetCell(n);
                // Requests one item per cell of the style, with selected set to true. The cell's
                // text is the key under which the item is stored.
                this.RaiseItemRequest(out bmp, index, rip, true);

                if (bmp == null) {
                    // A missing item throws ArgumentNullException, and a second cell with the same
                    // text in one style throws ArgumentException, so cell texts must be unique
                    // within a style.
                    throw new ArgumentNullException(ResourceKeyResolver.GetString(-912932211));
                }

                if (style_array.CellItems.ContainsKey(rip.GetText())) {
                    throw new ArgumentException("Cannot add more than one Bitmap whose name is: " + rip.GetText() + " for the same style.");
                } else {
                    style_array.CellItems.Add(rip.GetText(), bmp);
                }
            }
        } else {
            // Every other row uses NormalStyle and requests its items with selected set to false,
            // under the same null and duplicate-key rules.
            int st = style_array.NormalStyle;
            if (st >= rowItemStyleCollection.Count) {
                return null;
            }

            int style_index_count = rowItemStyleCollection.GetItem(st).GetCells().Count;
            for (int n = 0; n < style_index_count; n++) {
                EmptyRowItem bmp;
                RowItem rip = rowItemStyleCollection.GetItem(st).GetCells().GetCell(n);
                this.RaiseItemRequest(out bmp, index, rip, false);

                if (bmp == null) {
                    throw new ArgumentNullException();
                }

                if (style_array.CellItems.ContainsKey(rip.GetText())) {
                    throw new ArgumentException("Cannot add more than one Bitmap whose name is: " + rip.GetText() + " for the same style.");
                } else {
                    style_array.CellItems.Add(rip.GetText(), bmp);
                }
            }
        }
        // The slot's Index is set to the requested index before it is returned, for both new and
        // existing slots.
        style_array.Index = index;
        return style_array;
    }


    internal void RaiseItemRequest(out EmptyRowItem bmp, int index, RowItem rip, bool selected) {
        // ItemRequest handlers take priority over itemRequestOwner; the owner is consulted only
        // when no handler is attached.
        if (_ItemRequest != null) {
            ItemRequestEventArgs e = new ItemRequestEventArgs(index, rip, selected);
            OnItemRequest(e);
            bmp = e.GetItem();
        } else {
            if (itemRequestOwner != null) {
                itemRequestOwner.Dispatch(out bmp, index, rip, selected);
            } else {
                // With neither source available the item is null, which makes BuildRowSlot throw.
                bmp = null;
            }
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing) {
            // Event detachment happens only on an explicit Dispose, before the designer components
            // and the base control are released.
            DetachHostEvents();
        }
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer generated code
    private System.ComponentModel.IContainer components;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    }
    #endregion
}
