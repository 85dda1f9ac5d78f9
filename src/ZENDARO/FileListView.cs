/*
 * Hosts a PagedListControl that fills the control and builds its rows on demand. Cells come from a
 * bound data source through a CurrencyManager, from Query handlers, or from cellProvider. The
 * constructor wires the grid's events to this control, so grid activity comes out as CellClick,
 * CellEdit, Refresh, RefreshDone, RowEvent and KeyDown. Rows are ListLayout entries in the grid's
 * row collection, and BuildRow fills them from the matching style in rowStyles. The grid's
 * groupCount holds the total row count, which can exceed the number of rows built so far. When
 * bound, the manager's list changes update that count and list, and clicks in the grid move the
 * manager's position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class FileListView : UserControl
{
	private IContainer components;

	/// <summary>
	/// Backing delegate for CellClick. OnGridCellClick raises it when the grid reports an activated
	/// item.
	/// </summary>
	private ItemActivatedHandler cellClick;

	private ItemsChangedHandler cellEdit;

	/// <summary>
	/// Backing delegate for Query. While any handler is attached, CreateCellInternal asks it for
	/// cells before cellProvider is tried.
	/// </summary>
	private GestureEventHandler query;

	private EventHandler refresh;

	private EventHandler refreshDone;

	private LinkClickedHandler rowEvent;

	/// <summary>
	/// Row styles shared with the grid, because InitializeGrid assigns this instance to
	/// gridControl.groups. BuildRow makes a row's cells from the style at the row's style index, or
	/// its selected style index when the row is selected.
	/// </summary>
	private GroupCollection rowStyles;

	internal PagedListControl gridControl;

	/// <summary>
	/// Last source of cells in CreateCellInternal, used only when no Query handler is attached and
	/// the item was not served from the data source.
	/// </summary>
	public IThemeable cellProvider;

	public static Bitmap defaultImage;

	/// <summary>
	/// Created once in InitializeBinding, so the same instance can later be detached from a
	/// replaced CurrencyManager in UpdateCurrencyManager.
	/// </summary>
	private ListChangedEventHandler listChangedHandler;

	private EventHandler positionChangedHandler;

	/// <summary>
	/// While non-null, CreateCellInternal fills text and checkbox cells that name a property from
	/// the bound list instead of raising Query.
	/// </summary>
	private object dataSource;

	private string dataMember;

	/// <summary>
	/// Set only by UpdateCurrencyManager, which needs both a data source and a BindingContext; it
	/// stays null or unchanged until then.
	/// </summary>
	private CurrencyManager currencyManager;

	private TrackModel designStyle = new TrackModel();

	private string displayMember = string.Empty;

	/// <summary>
	/// The order matters: InitializeComponent sets Dpi scaling before GetScaleFactor reads it,
	/// rowStyles must exist before InitializeGrid hands it to the grid, and InitializeBinding
	/// creates the handlers before any data source is bound.
	/// </summary>
	public FileListView()
	{
		this.InitializeComponent();
		// The factor is static, so every PagedListControl shares the value from the most recently
		// constructed FileListView.
		PagedListControl.ScaleFactor = this.GetScaleFactor();
		this.rowStyles = new GroupCollection(this);
		this.rowStyles.AddStateChangedHandler(new StateChangedHandler(this.OnGroupsChanged));
		this.InitializeGrid();
		this.InitializeBinding();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Detaches the grid's item-activated handler before the container's components are
			// released.
			this.DetachGridHandlers();
		}
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new Container();
		base.AutoScaleMode = AutoScaleMode.Dpi;
	}

	/// <summary>
	/// The accessors are Synchronized, so adding and removing handlers lock on this instance; the
	/// Raise methods read the field without taking that lock.
	/// </summary>
	public event ItemActivatedHandler CellClick
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.cellClick += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.cellClick -= value;
		}
	}

	/// <summary>
	/// Wraps the reason in a new StateEventArgs; nothing is allocated when no handler is attached.
	/// </summary>
	private void RaiseCellClick(ChangeReason reason)
	{
		if (this.cellClick != null)
		{
			StateEventArgs args = new StateEventArgs(reason);
			this.cellClick(this, args);
		}
	}

	internal event ItemsChangedHandler CellEdit
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.cellEdit += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.cellEdit -= value;
		}
	}

	private void RaiseCellEdit(ListItemsEventArgs e)
	{
		if (this.cellEdit != null)
		{
			this.cellEdit(this, e);
		}
	}

	public event GestureEventHandler Query
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.query += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.query -= value;
		}
	}

	private void RaiseQuery(CellEventArgs e)
	{
		if (this.query != null)
		{
			this.query(this, e);
		}
	}

	/// <summary>
	/// The new modifier hides the inherited Control.Refresh member on this type; the grid's refresh
	/// notification is forwarded here through a lambda in InitializeGrid.
	/// </summary>
	public new event EventHandler Refresh
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.refresh += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.refresh -= value;
		}
	}

	internal void RaiseRefresh()
	{
		if (this.refresh != null)
		{
			this.refresh(this, EventArgs.Empty);
		}
	}

	public event EventHandler RefreshDone
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.refreshDone += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.refreshDone -= value;
		}
	}

	protected void RaiseRefreshDone()
	{
		if (this.refreshDone != null)
		{
			this.refreshDone(this, EventArgs.Empty);
		}
	}

	public event LinkClickedHandler RowEvent
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.rowEvent += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.rowEvent -= value;
		}
	}

	protected void RaiseRowEvent(ClickArgs e)
	{
		if (this.rowEvent != null)
		{
			this.rowEvent(this, e);
		}
	}

	public int HeaderRowCount()
	{
		return this.gridControl.GetOffsetX();
	}

	public void SetHeaderRowCount(int value)
	{
		this.gridControl.SetOffsetX(value);
	}

	public int FrozenColumnCount()
	{
		return this.gridControl.GetOffsetY();
	}

	public void SetFrozenColumnCount(int value)
	{
		this.gridControl.SetOffsetY(value);
	}

	public bool UseGradientBackground()
	{
		return this.gridControl.GetUseGradientBackground();
	}

	public void SetUseGradientBackground(bool value)
	{
		this.gridControl.SetUseGradientBackground(value);
	}

	/// <summary>
	/// Follows the designer's ShouldSerialize convention: the value is written only when gradient
	/// background is off, so true counts as the default.
	/// </summary>
	protected bool ShouldSerializeUseGradientBackground()
	{
		return !this.gridControl.GetUseGradientBackground();
	}

	public GradientRenderer.GradientMode BackgroundFillDirection()
	{
		return this.gridControl.GetGradientDirection();
	}

	public void SetBackgroundFillDirection(GradientRenderer.GradientMode value)
	{
		this.gridControl.SetGradientDirection(value);
	}

	/// <summary>
	/// Horizontal is treated as the default and is not serialized.
	/// </summary>
	protected bool ShouldSerializeBackgroundFillDirection()
	{
		return !(this.BackgroundFillDirection() == GradientRenderer.GradientMode.Horizontal);
	}

	public Color BackgroundColor()
	{
		return this.gridControl.GetGradientStartColor();
	}

	public void SetBackgroundColor(Color value)
	{
		this.gridControl.SetGradientStartColor(value);
	}

	public Color CursorColor()
	{
		return this.gridControl.GetGradientEndColor();
	}

	public void SetCursorColor(Color value)
	{
		this.gridControl.SetGradientEndColor(value);
	}

	public ColorBlend CursorGradientBackground()
	{
		return this.gridControl.GetGradientSettings();
	}

	public void SetCursorGradientBackground(ColorBlend value)
	{
		this.gridControl.SetGradientSettings(value);
		this.gridControl.Invalidate();
	}

	/// <summary>
	/// Serialized whenever any gradient settings object is set.
	/// </summary>
	protected bool ShouldSerializeCursorGradientBackground()
	{
		return !(this.gridControl.GetGradientSettings() == null);
	}

	public bool UseGradientCursor()
	{
		return this.gridControl.GetUseGradientCursor();
	}

	public void SetUseGradientCursor(bool value)
	{
		this.gridControl.SetUseGradientCursor(value);
		this.gridControl.Invalidate();
	}

	protected bool ShouldSerializeUseGradientCursor()
	{
		return !this.gridControl.GetUseGradientCursor();
	}

	/// <summary>
	/// Reads the grid's row height and truncates it to int; the setter writes the row height and
	/// repaints.
	/// </summary>
	public int CursorRadius()
	{
		return (int)this.gridControl.GetRowHeight();
	}

	public void SetCursorRadius(int value)
	{
		this.gridControl.SetRowHeight(value);
		this.gridControl.Invalidate();
	}

	protected bool ShouldSerializeCursorRadius()
	{
		// Zero counts as the default.
		return !(this.CursorRadius() == 0);
	}

	public string NoDataText()
	{
		return this.gridControl.GetEmptyText();
	}

	public void SetNoDataText(string value)
	{
		this.gridControl.SetEmptyText(value);
	}

	protected bool ShouldSerializeNoDataText()
	{
		// Serialized only when the text differs from the string that Strings.Get returns for this
		// key.
		return !this.NoDataText().Equals(Strings.Get(1870719275));
	}

	public IScrollBar ScrollBarStyle()
	{
		return this.gridControl.GetScrollBarControl();
	}

	public void SetScrollBarStyle(IScrollBar value)
	{
		this.gridControl.SetScrollBarControl(value);
	}

	internal int VisibleRowCount()
	{
		return this.gridControl.GetVisibleRowCount();
	}

	internal void SetVisibleRowCount(int value)
	{
		this.gridControl.SetVisibleRowCount(value);
	}

	/// <summary>
	/// Always false, so the designer never writes VScrollBar.
	/// </summary>
	protected bool ShouldSerializeVScrollBar()
	{
		return false;
	}

	public bool SeparatorEnabled()
	{
		return this.gridControl.GetShowSeparators();
	}

	public void SetSeparatorEnabled(bool value)
	{
		this.gridControl.SetShowSeparators(value);
		this.gridControl.Invalidate();
	}

	protected bool ShouldSerializeSeparatorEnabled()
	{
		return !this.SeparatorEnabled();
	}

	public Color SeparatorColor()
	{
		return this.gridControl.GetSeparatorColor();
	}

	public void SetSeparatorColor(Color value)
	{
		this.gridControl.SetSeparatorColor(value);
		this.gridControl.Invalidate();
	}

	public new Bitmap BackgroundImage()
	{
		return this.gridControl.GetBackgroundImage();
	}

	public void SetBackgroundImage(Bitmap value)
	{
		this.gridControl.SetBackgroundImage(value);
		this.gridControl.Invalidate();
	}

	public ItemCollection2 RowList()
	{
		return this.gridControl.GetRowCollection();
	}

	public int AllRowsCount()
	{
		return this.gridControl.GetGroupCount();
	}

	public void SetAllRowsCount(int value)
	{
		this.gridControl.SetGroupCount(value);
	}

	protected bool ShouldSerializeAllRowsCount()
	{
		// Serialized only when the total row count is positive.
		return this.gridControl.GetGroupCount() > 0;
	}

	public bool OverScrollingEnabled()
	{
		return this.gridControl.GetOverScrollingEnabled();
	}

	public void SetOverScrollingEnabled(bool value)
	{
		this.gridControl.SetOverScrollingEnabled(value);
	}

	protected bool ShouldSerializeOverScrollingEnabled()
	{
		return !this.OverScrollingEnabled();
	}

	public GroupCollection RowStyles()
	{
		return this.rowStyles;
	}

	protected bool ShouldSerializeRowStyles()
	{
		return !object.Equals(this.rowStyles, null);
	}

	public Color ScrollBarColor()
	{
		return this.gridControl.GetScrollBarColor();
	}

	public void SetScrollBarColor(Color value)
	{
		this.gridControl.SetScrollBarColor(value);
	}

	/// <summary>
	/// Forwards to the grid's scroll bar width.
	/// </summary>
	public int RowStyleIndex()
	{
		return this.gridControl.GetScrollBarWidth();
	}

	public void SetRowStyleIndex(int value)
	{
		this.gridControl.SetScrollBarWidth(value);
	}

	protected bool ShouldSerializeScrollBarColor()
	{
		// DarkGray counts as the default color.
		return !Color.DarkGray.Equals(this.ScrollBarColor());
	}

	public int SelectedRowIndex()
	{
		return this.gridControl.GetScrollPosition();
	}

	/// <summary>
	/// The value is passed to the grid's ScrollBy, not to a row-selection call.
	/// </summary>
	public void SetSelectedRowIndex(int value)
	{
		this.gridControl.ScrollBy(value);
	}

	public int CurrentRowIndex()
	{
		return this.gridControl.GetSelectedIndex();
	}

	/// <summary>
	/// Selects the row, then notifies with the index the grid reports after selecting it. This
	/// differs from SetCurrentRowIndexDown only by passing true for triggerVisibleItemsChanged.
	/// </summary>
	public void SetCurrentRowIndexUp(int rowIndex)
	{
		this.gridControl.SetSelectedRow(rowIndex);
		this.NotifyRowChanged(this.gridControl.GetSelectedIndex(), true, ChangeReason.Programmatic);
	}

	public void SetCurrentRowIndexDown(int rowIndex)
	{
		this.gridControl.SetSelectedRow(rowIndex);
		this.NotifyRowChanged(this.gridControl.GetSelectedIndex(), false, ChangeReason.Programmatic);
	}

	internal int ActiveRowIndex()
	{
		return this.gridControl.GetSelectedIndex();
	}

	/// <summary>
	/// Selects the row without calling NotifyRowChanged, unlike the two SetCurrentRowIndex methods.
	/// </summary>
	internal void SetActiveRowIndex(int idx)
	{
		this.gridControl.SetSelectedRow(idx);
	}

	public void ClearRows()
	{
		// groupCount is saved and restored around Clear, so the total row count survives whatever
		// Clear does to it. For example, with 50 rows in total and 10 built, the list drops to 0
		// while the count stays 50, and BuildRow rebuilds rows as the grid asks for them.
		int groupCount = this.gridControl.groupCount;
		this.RowList().Clear();
		this.gridControl.groupCount = groupCount;
		this.RedrawRows();
		this.gridControl.RefreshCanvas();
	}

	public void RefreshRows(UpdateMode mode)
	{
		// Normal mode behaves exactly like ClearRows; every other mode draws through RenderToImage
		// instead of RefreshCanvas.
		if (mode == UpdateMode.Normal)
		{
			this.ClearRows();
			return;
		}
		int groupCount = this.gridControl.groupCount;
		this.RowList().Clear();
		this.gridControl.groupCount = groupCount;
		this.RedrawRows();
		this.gridControl.RenderToImage(mode);
	}

	/// <summary>
	/// In Normal mode dataArray is ignored and the rows are simply cleared.
	/// </summary>
	public void RefreshRowsFromList(UpdateMode mode, ItemCollection2 dataArray)
	{
		if (mode == UpdateMode.Normal)
		{
			this.ClearRows();
			return;
		}
		// A different collection replaces the grid's row list. The same instance is kept as it is,
		// because clearing it would also empty dataArray.
		if (!object.ReferenceEquals(this.RowList(), dataArray))
		{
			this.RowList().Clear();
			this.gridControl.SetRowCollection(dataArray);
		}
		// The total becomes the number of entries in dataArray, so rows built beyond it can still
		// be reached through BuildRow's padding.
		this.gridControl.groupCount = dataArray.Count;
		this.RedrawRows();
		this.gridControl.RenderToImage(mode);
	}

	public void RefreshRowsFromSource(UpdateMode mode, object dataSource)
	{
		// Binds with an empty data member, then reads Count straight from the currency manager.
		// This depends on binding having produced a manager, which needs a non-null source and a
		// BindingContext.
		this.BindSource(dataSource);
		this.RowList().Clear();
		this.SetAllRowsCount(this.CurrencyManagerValue().Count);
		this.RedrawRows();
		this.gridControl.RenderToImage(mode);
	}

	public void RefreshRowsFromMember(UpdateMode mode, object dataSource, string dataMember)
	{
		// Same as RefreshRowsFromSource, but the manager is looked up for dataMember within
		// dataSource.
		this.BindSourceMember(dataSource, dataMember);
		this.RowList().Clear();
		this.SetAllRowsCount(this.CurrencyManagerValue().Count);
		this.RedrawRows();
		this.gridControl.RenderToImage(mode);
	}

	public void ResetRows()
	{
		int groupCount = this.gridControl.groupCount;
		this.RowList().Clear();
		this.gridControl.groupCount = groupCount;
		this.RedrawRows();
		this.gridControl.RefreshCanvas();
	}

	/// <summary>
	/// Only resets the grid's scroll position; row data is not touched.
	/// </summary>
	public void RedrawRows()
	{
		this.gridControl.ResetScroll();
	}

	internal void NotifyRowChanged(int rowIndex, bool triggerVisibleItemsChanged, ChangeReason reason)
	{
		this.gridControl.SetSelectedIndex(rowIndex, triggerVisibleItemsChanged, reason);
	}

	/// <summary>
	/// Divides the current auto-scale dimensions by 96, so 144 DPI yields 1.5 by 1.5.
	/// </summary>
	private SizeF GetScaleFactor()
	{
		SizeF currentAutoScaleDimensions = base.CurrentAutoScaleDimensions;
		return new SizeF(currentAutoScaleDimensions.Width / 96f, base.CurrentAutoScaleDimensions.Height / 96f);
	}

	private void InitializeGrid()
	{
		this.gridControl = new PagedListControl(this);
		this.gridControl.Dock = DockStyle.Fill;
		this.gridControl.groups = this.rowStyles;
		// Grid notifications are re-raised as this control's events through lambdas; only the
		// item-activated handler uses a named method, which DetachGridHandlers can remove.
		this.gridControl.AddItemsChangedHandler(new ItemsChangedHandler((sender, e) => this.RaiseCellEdit(e)));
		this.gridControl.AddItemActivatedHandler(new ItemActivatedHandler(this.OnGridCellClick));
		this.gridControl.AddRefreshHandler(new EventHandler((sender, e) => this.RaiseRefresh()));
		this.gridControl.AddRefreshDoneHandler(new EventHandler((sender, e) => this.RaiseRefreshDone()));
		this.gridControl.AddLinkClickedHandler(new LinkClickedHandler(this.OnGridRowEvent));
		// Key presses in the grid are raised as this control's KeyDown.
		this.gridControl.KeyDown += (sender, e) => base.OnKeyDown(e);
		// Separators start on, which matches ShouldSerializeSeparatorEnabled treating true as the
		// default.
		this.gridControl.SetShowSeparators(true);
		base.Controls.Add(this.gridControl);
	}

	/// <summary>
	/// Builds the default styles only when none exist. There are two styles, each with one
	/// left-aligned text item whose text is the given property name. CreateCellInternal later uses
	/// that name to read the property from each list item. The second style is marked active, uses
	/// white text and is added second.
	/// </summary>
	private void CreateDesignStyles(string text)
	{
		if (this.RowStyles().Count > 0)
		{
			return;
		}
		// Resets the static ListLayout counters before the styles are built.
		ListLayout.SequentialId = 0;
		ListLayout.RowId = 1;
		this.designStyle = new TrackModel();
		WrappedTextControl textItem = new WrappedTextControl();
		textItem.SetAlignment(Alignment.Left);
		textItem.SetThickness(2);
		textItem.SetPaddingLeft(10);
		textItem.SetLineThickness(2);
		textItem.SetKind(RowItemKind.RowItemText);
		textItem.SetFont(new Font(Strings.Get(1870719880), 10f, FontStyle.Regular));
		textItem.SetTextColor(Color.DimGray);
		textItem.SetId(Strings.Get(1870720229));
		textItem.SetText(text);
		this.designStyle.GetController().AddItem(textItem);
		this.designStyle.SetText(Strings.Get(1870720210));
		this.designStyle.SetHeightUnits(30);
		TrackModel selectedStyle = new TrackModel();
		WrappedTextControl selectedTextItem = new WrappedTextControl();
		selectedTextItem.SetAlignment(Alignment.Left);
		selectedTextItem.SetThickness(2);
		selectedTextItem.SetPaddingLeft(10);
		selectedTextItem.SetLineThickness(2);
		selectedTextItem.SetKind(RowItemKind.RowItemText);
		selectedTextItem.SetFont(new Font(Strings.Get(1870719880), 10f, FontStyle.Regular));
		selectedTextItem.SetTextColor(Color.White);
		selectedTextItem.SetId(Strings.Get(1870720229));
		selectedTextItem.SetText(text);
		selectedStyle.GetController().AddItem(selectedTextItem);
		selectedStyle.SetText(Strings.Get(1870720189));
		selectedStyle.SetActive(true);
		selectedStyle.SetHeightUnits(30);
		this.RowStyles().AddStyle(this.designStyle);
		this.RowStyles().AddStyle(selectedStyle);
	}

	private void OnGridRowEvent(object sender, ClickArgs e)
	{
		this.RaiseRowEvent(e);
	}

	/// <summary>
	/// Raises CellClick, then moves the currency manager to the grid's selected index. That can
	/// raise PositionChanged and run the position handler set up in InitializeBinding.
	/// </summary>
	private void OnGridCellClick(object sender, StateEventArgs e)
	{
		this.RaiseCellClick(e.GetState());
		this.SyncCurrencyPosition();
	}

	protected void DetachGridHandlers()
	{
		if (this.gridControl != null)
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// handler added in InitializeGrid.
			this.gridControl.RemoveItemActivatedHandler(new ItemActivatedHandler(this.OnGridCellClick));
		}
	}

	/// <summary>
	/// Painting the background is skipped because the grid is docked to fill the control.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs e)
	{
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
	}

	/// <summary>
	/// On Windows CE the grid canvas is redrawn at once; elsewhere the grid is only invalidated and
	/// repaints later.
	/// </summary>
	public void RefreshGrid()
	{
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			this.gridControl.RefreshCanvas();
			return;
		}
		this.gridControl.Invalidate();
	}

	/// <summary>
	/// Style changes repaint the grid everywhere except Windows CE.
	/// </summary>
	private void OnGroupsChanged(object sender, ChangeEventArgs e)
	{
		if (Environment.OSVersion.Platform != PlatformID.WinCE)
		{
			this.gridControl.Invalidate();
		}
	}

	/// <summary>
	/// Returns null when the index is at or past the total row count, or when the row's style index
	/// is outside rowStyles. Missing rows up to the index are added as placeholders so list
	/// positions match row indexes. For example, with 3 rows built and index 5, rows 3, 4 and 5 are
	/// added, and row 5 is then filled.
	/// </summary>
	internal ListLayout BuildRow(int index)
	{
		if (index >= this.AllRowsCount())
		{
			return null;
		}
		ListLayout row = new ListLayout();
		if (index >= this.RowList().Count)
		{
			for (int rowNumber = this.RowList().Count; rowNumber <= index; rowNumber++)
			{
				row = new ListLayout();
				row.SetIndex(rowNumber);
				this.RowList().AddInternal(row);
			}
		}
		else
		{
			row = this.RowList().GetItem(index);
		}
		// The selected row takes its cells from its selected style index, and every other row from
		// its normal style index.
		if (index == this.gridControl.GetSelectedIndex())
		{
			int selectedStyleIndex = row.GetSelectedStyleIndex();
			if (selectedStyleIndex >= this.rowStyles.Count)
			{
				return null;
			}
			int count = this.rowStyles.GetStyle(selectedStyleIndex).GetController().Count;
			for (int i = 0; i < count; i++)
			{
				ItemBase2 cell;
				ItemBase item = this.rowStyles.GetStyle(selectedStyleIndex).GetController().GetItem(i);
				// A null cell throws ArgumentNullException. The message names the item's id when
				// it has a non-empty one, and its kind otherwise.
				this.CreateCell(out cell, index, item, true);
				if (cell == null)
				{
					if (item != null && item.GetId() != null && item.GetId().Length > 0)
					{
						throw new ArgumentNullException(Strings.Get(1870720135) + item.GetId() + Strings.Get(1870720330));
					}
					throw new ArgumentNullException(Strings.Get(1870720135) + item.GetKind().ToString() + Strings.Get(1870720287));
				}
				// Several Panel2 items may share an id, and only the first cell for that id is
				// kept. Any other repeated id throws, including one already left in Cells by an
				// earlier build of this row.
				if (item is Panel2)
				{
					if (!row.Cells.ContainsKey(item.GetId()))
					{
						row.Cells.Add(item.GetId(), cell);
					}
				}
				else
				{
					if (row.Cells.ContainsKey(item.GetId()))
					{
						throw new ArgumentException(Strings.Get(1870720480) + item.GetId() + Strings.Get(1870720472));
					}
					row.Cells.Add(item.GetId(), cell);
				}
			}
		}
		else
		{
			int styleIndex = row.GetStyleIndex();
			if (styleIndex >= this.rowStyles.Count)
			{
				return null;
			}
			int styleItemCount = this.rowStyles.GetStyle(styleIndex).GetController().Count;
			for (int j = 0; j < styleItemCount; j++)
			{
				ItemBase2 styleCell;
				ItemBase styleItem = this.rowStyles.GetStyle(styleIndex).GetController().GetItem(j);
				this.CreateCell(out styleCell, index, styleItem, false);
				if (styleCell == null)
				{
					if (styleItem != null && styleItem.GetId() != null && styleItem.GetId().Length > 0)
					{
						throw new ArgumentNullException(Strings.Get(1870720135) + styleItem.GetId() + Strings.Get(1870720330));
					}
					throw new ArgumentNullException(Strings.Get(1870720135) + styleItem.GetKind().ToString() + Strings.Get(1870720287));
				}
				if (styleItem is Panel2)
				{
					if (!row.Cells.ContainsKey(styleItem.GetId()))
					{
						row.Cells.Add(styleItem.GetId(), styleCell);
					}
				}
				else
				{
					if (row.Cells.ContainsKey(styleItem.GetId()))
					{
						throw new ArgumentException(Strings.Get(1870720480) + styleItem.GetId() + Strings.Get(1870720472));
					}
					row.Cells.Add(styleItem.GetId(), styleCell);
				}
			}
		}
		row.SetIndex(index);
		return row;
	}

	/// <summary>
	/// Removes the PropertyChanged handlers that CreateCell attached to checkbox and image cells in
	/// this row.
	/// </summary>
	internal void UnsubscribeRowEvents(ListLayout row)
	{
		Dictionary<string, ItemBase2>.ValueCollection values = row.Cells.Values;
		foreach (ItemBase2 item in values)
		{
			if (item is CheckBoxRowItem)
			{
				CheckBoxRowItem checkBoxItem = item as CheckBoxRowItem;
				if (checkBoxItem != null)
				{
					checkBoxItem.PropertyChanged -= this.OnCheckBoxItemChanged;
				}
			}
			else if (item is ImageRowItem)
			{
				ImageRowItem imageItem = item as ImageRowItem;
				if (imageItem != null)
				{
					imageItem.PropertyChanged -= this.OnImageItemChanged;
				}
			}
		}
	}

	/// <summary>
	/// A null cell returns without linking or subscribing. Subscription follows the item's kind, so
	/// a cell of another type built for a checkbox or image item gets no handler.
	/// </summary>
	internal void CreateCell(out ItemBase2 cell, int rowIndex, ItemBase item, bool selected)
	{
		this.CreateCellInternal(out cell, rowIndex, item, selected);
		if (cell == null)
		{
			return;
		}
		cell.SetItem(item);
		if (item.GetKind() == RowItemKind.RowItemCheckBox)
		{
			CheckBoxRowItem checkBoxItem = cell as CheckBoxRowItem;
			if (checkBoxItem != null)
			{
				checkBoxItem.PropertyChanged += this.OnCheckBoxItemChanged;
				return;
			}
		}
		else if (item.GetKind() == RowItemKind.RowItemImage)
		{
			ImageRowItem imageItem = cell as ImageRowItem;
			if (imageItem != null)
			{
				imageItem.PropertyChanged += this.OnImageItemChanged;
			}
		}
	}

	private void OnImageItemChanged(object sender, PropertyChangedEventArgs e)
	{
		this.RefreshGrid();
	}

	/// <summary>
	/// Acts only on the property name that Strings.Get returns for this key, and only while bound.
	/// The row is found by the cell instance, and the checked state is written to the property
	/// named by the item's caption. For example, toggling the checkbox in built row 4 sets that
	/// property on list item 4.
	/// </summary>
	private void OnCheckBoxItemChanged(object sender, PropertyChangedEventArgs e)
	{
		if (!(e.PropertyName == Strings.Get(1870720427)) || this.DataSourceValue() == null)
		{
			return;
		}
		CheckBoxRowItem checkBoxItem = sender as CheckBoxRowItem;
		if (checkBoxItem == null)
		{
			return;
		}
		ItemRenderer renderer = checkBoxItem.GetItem() as ItemRenderer;
		if (renderer == null)
		{
			return;
		}
		int rowIndex = this.FindRowIndex(checkBoxItem, renderer);
		if (rowIndex > -1)
		{
			this.WriteCheckBoxValue(checkBoxItem, rowIndex, renderer.GetCaption());
		}
	}

	/// <summary>
	/// Scans the built rows for this exact cell instance under the item's id. Returns -1 when the
	/// cell is not found, for example after the rows were cleared.
	/// </summary>
	private int FindRowIndex(ItemBase2 cell, ItemBase item)
	{
		int count = this.RowList().Count;
		for (int i = 0; i < count; i++)
		{
			ItemBase2 rowCell;
			if (this.RowList().GetItem(i).Cells.TryGetValue(item.GetId(), out rowCell) && object.ReferenceEquals(cell, rowCell))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Sources are tried in order: a rectangle item always gets a new RowItemView, then bound text
	/// or checkbox items that name a property, then Query handlers, then cellProvider. When none
	/// applies the cell is null, and BuildRow turns that into an exception.
	/// </summary>
	internal void CreateCellInternal(out ItemBase2 cell, int rowIndex, ItemBase item, bool selected)
	{
		if (item.GetKind() == RowItemKind.RowItemRectangle)
		{
			cell = new RowItemView();
			return;
		}
		if (this.DataSourceValue() != null)
		{
			if (item.GetKind() == RowItemKind.RowItemText)
			{
				WrappedTextControl textItem = item as WrappedTextControl;
				if (textItem.GetText() != null && textItem.GetText().Length > 0)
				{
					FileCell textCell;
					this.CreateTextCell(out textCell, textItem, rowIndex, textItem.GetText());
					cell = textCell;
					return;
				}
			}
			else if (item.GetKind() == RowItemKind.RowItemCheckBox)
			{
				ItemRenderer checkBoxItem = item as ItemRenderer;
				if (checkBoxItem.GetCaption() != null && checkBoxItem.GetCaption().Length > 0)
				{
					CheckBoxRowItem checkBoxCell;
					this.CreateCheckBoxCell(out checkBoxCell, checkBoxItem, rowIndex, checkBoxItem.GetCaption());
					cell = checkBoxCell;
					return;
				}
			}
		}
		if (this.query != null)
		{
			CellEventArgs args = new CellEventArgs(rowIndex, item, selected);
			this.RaiseQuery(args);
			// The cell is whatever a handler stored on the args.
			cell = args.GetCell();
			return;
		}
		if (this.cellProvider != null)
		{
			this.cellProvider.ReadRecord(out cell, rowIndex, item, selected);
			return;
		}
		cell = null;
	}

	internal Bitmap GetBackgroundImage()
	{
		return this.gridControl.CloneBackBuffer();
	}

	public object DataSourceValue()
	{
		return this.dataSource;
	}

	/// <summary>
	/// Setting the same reference does nothing; a different source rebinds and repaints the grid.
	/// </summary>
	public void SetDataSource(object dataSource)
	{
		if (this.dataSource != dataSource)
		{
			this.dataSource = dataSource;
			this.UpdateCurrencyManager(true);
		}
	}

	protected bool ShouldSerializeDataSource()
	{
		return !object.Equals(this.dataSource, null);
	}

	public string DataMemberValue()
	{
		return this.dataMember;
	}

	public void SetDataMember(string dataMember)
	{
		if (this.dataMember != dataMember)
		{
			this.dataMember = dataMember;
			this.UpdateCurrencyManager(true);
		}
	}

	protected bool ShouldSerializeDataMember()
	{
		return !object.Equals(this.dataMember, null);
	}

	public string DisplayMemberValue()
	{
		return this.displayMember;
	}

	/// <summary>
	/// Only stored. It takes effect through GetDefaultDisplayMember when default styles are next
	/// created, which happens only while no styles exist.
	/// </summary>
	public void SetDisplayMember(string displayMember)
	{
		if (this.displayMember != displayMember)
		{
			this.displayMember = displayMember;
		}
	}

	protected bool ShouldSerializeDisplayMember()
	{
		return this.displayMember != null && this.displayMember.Length > 0;
	}

	protected CurrencyManager CurrencyManagerValue()
	{
		return this.currencyManager;
	}

	protected override void OnBindingContextChanged(EventArgs e)
	{
		base.OnBindingContextChanged(e);
	}

	internal void InitializeBinding()
	{
		this.listChangedHandler = new ListChangedEventHandler(this.OnListChanged);
		// When the manager's position moves, the grid selects that row and notifies with the
		// DataBinding reason.
		this.positionChangedHandler = new EventHandler((sender, e) =>
		{
			this.SetActiveRowIndex(this.CurrencyManagerValue().Position);
			this.NotifyRowChanged(this.CurrentRowIndex(), true, ChangeReason.DataBinding);
		});
	}

	internal void BindSource(object dataSource)
	{
		this.BindSourceMember(dataSource, string.Empty);
	}

	/// <summary>
	/// Sets both fields directly and rebinds without repainting, unlike SetDataSource and
	/// SetDataMember; the RefreshRows callers draw afterwards.
	/// </summary>
	internal void BindSourceMember(object dataSource, string dataMemberVal)
	{
		if (this.dataMember != dataMemberVal)
		{
			this.dataMember = dataMemberVal;
		}
		if (this.dataSource != dataSource)
		{
			this.dataSource = dataSource;
		}
		this.UpdateCurrencyManager(false);
	}

	private void UpdateCurrencyManager(bool refresh)
	{
		// Without a source or a BindingContext this returns and leaves the current manager in
		// place.
		if (this.DataSourceValue() == null || base.BindingContext == null)
		{
			return;
		}
		CurrencyManager manager;
		try
		{
			// The member path is used only when the member is non-empty and resolves to a
			// CurrencyManager; otherwise the manager for the source itself is used.
			if (this.DataMemberValue() != null && this.DataMemberValue().Length > 0 && base.BindingContext[this.DataSourceValue(), this.DataMemberValue()] is CurrencyManager)
			{
				manager = base.BindingContext[this.DataSourceValue(), this.DataMemberValue()] as CurrencyManager;
			}
			else
			{
				manager = base.BindingContext[this.DataSourceValue()] as CurrencyManager;
			}
		}
		catch (ArgumentException)
		{
			// An ArgumentException from BindingContext returns and leaves the current manager and
			// rows unchanged.
			return;
		}
		// The ListChanged and PositionChanged handlers move from the old manager to the new one,
		// so only one manager updates this control.
		if (!object.ReferenceEquals(this.currencyManager, manager))
		{
			if (this.currencyManager != null)
			{
				this.currencyManager.ListChanged -= this.listChangedHandler;
				this.currencyManager.PositionChanged -= this.positionChangedHandler;
			}
			this.currencyManager = manager;
			if (this.currencyManager != null)
			{
				this.currencyManager.ListChanged += this.listChangedHandler;
				this.currencyManager.PositionChanged += this.positionChangedHandler;
			}
			if (this.RowStyles().Count == 0)
			{
				this.CreateDesignStyles(this.GetDefaultDisplayMember());
			}
		}
		else if (this.RowStyles().Count == 0)
		{
			this.CreateDesignStyles(this.GetDefaultDisplayMember());
		}
		// Runs even when the manager is unchanged, so every rebind clears the built rows and
		// resets the count.
		this.ReloadFromCurrencyManager(refresh);
	}

	/// <summary>
	/// Clears the built rows and sets the total to the manager's Count; the grid repaints only when
	/// refresh is true.
	/// </summary>
	private void ReloadFromCurrencyManager(bool refresh)
	{
		this.RowList().Clear();
		this.SetAllRowsCount(this.CurrencyManagerValue().Count);
		if (refresh)
		{
			this.RefreshGrid();
		}
	}

	private void OnItemAdded(int newIndex)
	{
		// An index equal to the old total is allowed and means an append.
		if (newIndex >= 0 && newIndex <= this.AllRowsCount())
		{
			// A placeholder is inserted only inside the built range, and beyond it BuildRow pads
			// instead. For example, with 10 rows in total and 4 built, adding at 2 inserts a
			// placeholder at 2, sets the count to 11, and BuildRow(2) fills it.
			if (newIndex < this.gridControl.GetRowCollection().Count)
			{
				this.gridControl.GetRowCollection().Insert(newIndex, new ListLayout());
			}
			this.gridControl.groupCount = this.CurrencyManagerValue().Count;
			ListLayout row = this.BuildRow(newIndex);
			if (row != null)
			{
				row.Rendered = false;
				this.gridControl.groupCount = this.CurrencyManagerValue().Count;
				this.RefreshGrid();
			}
		}
	}

	private void OnItemChanged(int idx)
	{
		// Only built rows are touched. Clearing their cells lets the next BuildRow add them again
		// from the changed item without hitting the duplicate-id check.
		if (idx >= 0 && idx < this.gridControl.GetRowCollection().Count)
		{
			this.gridControl.GetRowCollection().GetItem(idx).Cells.Clear();
			this.gridControl.GetRowCollection().GetItem(idx).Rendered = true;
			this.RefreshGrid();
		}
	}

	private void OnItemDeleted(int itemIndex)
	{
		// The index must be below the current total row count.
		if (itemIndex >= 0 && itemIndex < this.AllRowsCount())
		{
			// The count shrinks by one, and the list too when that row was built.
			this.gridControl.groupCount--;
			if (itemIndex < this.gridControl.GetRowCollection().Count)
			{
				this.gridControl.GetRowCollection().RemoveAt(itemIndex);
			}
			this.RefreshGrid();
		}
	}

	/// <summary>
	/// An index past the end of the list gives empty text. The key from Strings.Get shows the whole
	/// item's ToString. A property is looked up by exact case, and a null value gives empty text.
	/// An unknown name gives empty text, and a null or empty name falls back to the item's
	/// ToString.
	/// </summary>
	private void CreateTextCell(out FileCell cell, ItemBase item, int rowIndex, string propertyName)
	{
		cell = new FileCell();
		if (rowIndex >= this.currencyManager.List.Count)
		{
			cell.SetText(string.Empty);
			return;
		}
		object listItem = this.currencyManager.List[rowIndex];
		if (propertyName != null && propertyName.Equals(Strings.Get(1870720409)))
		{
			cell.SetText(listItem.ToString());
			return;
		}
		PropertyDescriptorCollection itemProperties = this.CurrencyManagerValue().GetItemProperties();
		PropertyDescriptor propertyDescriptor = null;
		propertyDescriptor = itemProperties.Find(propertyName, false);
		if (propertyDescriptor != null)
		{
			object propertyValue = propertyDescriptor.GetValue(listItem);
			cell.SetText(propertyValue != null ? propertyValue.ToString() : string.Empty);
		}
		else if (propertyName == null || propertyName.Length == 0)
		{
			cell.SetText(listItem.ToString());
		}
		else
		{
			cell.SetText(string.Empty);
		}
	}

	/// <summary>
	/// Reads values through Convert.ToBoolean on their string form, which accepts True or False in
	/// any case and throws FormatException for other text. A null property value, an unknown name
	/// or an index past the list leaves the cell as constructed.
	/// </summary>
	private void CreateCheckBoxCell(out CheckBoxRowItem cell, ItemBase item, int rowIndex, string propertyName)
	{
		cell = new CheckBoxRowItem();
		if (rowIndex >= this.currencyManager.List.Count)
		{
			return;
		}
		object listItem = this.currencyManager.List[rowIndex];
		if (propertyName != null && propertyName.Equals(Strings.Get(1870720409)))
		{
			cell.SetIsChecked(Convert.ToBoolean(listItem.ToString()));
			return;
		}
		PropertyDescriptorCollection itemProperties = this.CurrencyManagerValue().GetItemProperties();
		PropertyDescriptor propertyDescriptor = null;
		propertyDescriptor = itemProperties.Find(propertyName, false);
		if (propertyDescriptor != null)
		{
			object checkedValue = propertyDescriptor.GetValue(listItem);
			if (checkedValue != null)
			{
				cell.SetIsChecked(Convert.ToBoolean(checkedValue.ToString()));
			}
		}
		else if (propertyName == null || propertyName.Length == 0)
		{
			cell.SetIsChecked(Convert.ToBoolean(listItem.ToString()));
		}
	}

	/// <summary>
	/// Writes the checked state back as a bool. Nothing is written for the whole-item key, an index
	/// past the list, or a name that matches no property.
	/// </summary>
	private void WriteCheckBoxValue(CheckBoxRowItem cell, int rowIndex, string propertyName)
	{
		if (rowIndex >= this.currencyManager.List.Count)
		{
			return;
		}
		object listItem = this.currencyManager.List[rowIndex];
		if (propertyName != null && propertyName.Equals(Strings.Get(1870720409)))
		{
			return;
		}
		PropertyDescriptorCollection itemProperties = this.CurrencyManagerValue().GetItemProperties();
		PropertyDescriptor propertyDescriptor = null;
		propertyDescriptor = itemProperties.Find(propertyName, false);
		if (propertyDescriptor != null)
		{
			propertyDescriptor.SetValue(listItem, cell.GetIsChecked());
		}
	}

	/// <summary>
	/// Uses the display member when set; otherwise the first property of the list items, or empty
	/// text when they have none.
	/// </summary>
	private string GetDefaultDisplayMember()
	{
		if (this.displayMember != null && this.displayMember.Length > 0)
		{
			return this.displayMember;
		}
		string empty = string.Empty;
		PropertyDescriptorCollection itemProperties = this.currencyManager.GetItemProperties();
		if (itemProperties.Count > 0)
		{
			return itemProperties[0].Name;
		}
		return empty;
	}

	private void SyncCurrencyPosition()
	{
		// Does nothing while unbound.
		if (this.CurrencyManagerValue() != null)
		{
			this.CurrencyManagerValue().Position = this.CurrentRowIndex();
		}
	}

	private void OnListChanged(object sender, ListChangedEventArgs e)
	{
		// Reset, ItemMoved and any other change type not handled below reload every row. Added,
		// changed and deleted items are handled one row at a time using NewIndex.
		if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemMoved)
		{
			this.ReloadFromCurrencyManager(true);
		}
		else if (e.ListChangedType == ListChangedType.ItemAdded)
		{
			this.OnItemAdded(e.NewIndex);
		}
		else if (e.ListChangedType == ListChangedType.ItemChanged)
		{
			this.OnItemChanged(e.NewIndex);
		}
		else if (e.ListChangedType == ListChangedType.ItemDeleted)
		{
			this.OnItemDeleted(e.NewIndex);
		}
		else
		{
			this.ReloadFromCurrencyManager(true);
		}
	}
}
