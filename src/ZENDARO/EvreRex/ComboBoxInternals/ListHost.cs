/*
 * A scrolling, owner-drawn list of rows whose scroll position is one pixel offset, offsetY, that
 * every geometry helper shares. Each row's height comes from its row style plus itemSpacing.
 * RowTop, RowAt and ContentHeight get their answers by adding heights from row 0 upward, so each
 * costs time in proportion to the row count. Painting walks the rows from the offset and takes
 * each row's cells from the cache in rows, or asks the parent ComboBoxHost to build them. Mouse
 * down, move and up together either drag the offset or hit a row, and the keyboard moves the
 * selection through the same SelectRow path as a tap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;
using EvreRex.Common.Drawing;
using FillDirection = EvreRex.GradientFill.FillDirection;

/// <summary>
/// The scrolling list inside the combo box's drop-down. It draws the rows its host (a
/// ComboBoxHost) builds, one row style per row (the selected row in its own style over the
/// cursor), scrolls by dragging, selects by tap or by the Up and Down keys.
/// A tap on another row selects it and raises the selection event (by mouse), a tap on the
/// selected row raises the pressed event, Enter raises the entered event.
/// </summary>
internal sealed class ListHost : Control
{
	/// <summary>
	/// Static, so every list shares one scale; it widens the scroll bar and the drag threshold.
	/// </summary>
	internal static SizeF DisplayScale = new SizeF(1f, 1f);

	/// <summary>
	/// While this is null, StyleOf returns null: rows then take the default height plus spacing and
	/// paint nothing.
	/// </summary>
	internal RowItemCollection RowItemStyles;

	private int borderWidth;
	private int cursorInset;
	private bool useGradientBackground = true;
	private FillDirection fillDirection = FillDirection.LeftToRight;
	private Color gradientStart = Color.White;
	private Color gradientEnd = Color.LightGray;
	private InkColor cursorColors;
	private bool useGradientCursor = true;
	private float cursorRadius = 6f;
	private string noDataText = "No data";
	private IVScrollBar scrollBar = new IVScrollBar();
	private bool separators;
	private Color separatorColor = Color.LightGray;
	private Bitmap backgroundImage;
	/// <summary>
	/// Cached contents by row index; it may hold fewer entries than rowCount, and rows past its end
	/// use the default style numbers.
	/// </summary>
	private readonly RowList rows = new RowList();
	private int rowCount;
	private bool overScrolling = true;
	private Color scrollBarColor = Color.DarkGray;
	private int scrollBarWidth = 5;
	private int itemSpacing;
	/// <summary>
	/// -1 means no row is selected; Down from -1 selects row 0.
	/// </summary>
	private int selectedIndex = -1;

	/// <summary>
	/// Pixels the rows are scrolled up, so row i starts at -offsetY plus the heights of rows 0 to
	/// i-1; it is negative or past MaxOffset only while an over-scrolling drag is under way.
	/// </summary>
	private int offsetY;
	/// <summary>
	/// Pointer Y and offset at mouse down; a drag moves the offset by the pointer's travel from
	/// these.
	/// </summary>
	private int downY;
	private int downOffset;
	private bool dragging;

	private SelectedIndexChangedEventHandler selectedIndexChanged;
	private EventHandler entered;
	private EventHandler pressed;
	private RowItemClickedEventHandler rowItemClicked;

	public ListHost()
	{
		// Double-buffered user painting avoids flicker, and Selectable lets Focus take the
		// keyboard.
		SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.Selectable, true);
	}

	public int GetBorderWidth() { return borderWidth; }
	public void SetBorderWidth(int value) { borderWidth = value; Invalidate(); }

	public int GetCursorInset() { return cursorInset; }
	public void SetCursorInset(int value) { cursorInset = value; Invalidate(); }

	public bool GetUseGradientBackground() { return useGradientBackground; }
	public void SetUseGradientBackground(bool value) { useGradientBackground = value; Invalidate(); }

	public FillDirection GetFillDirection() { return fillDirection; }
	public void SetFillDirection(FillDirection value) { fillDirection = value; Invalidate(); }

	public Color GetGradientStart() { return gradientStart; }
	public void SetGradientStart(Color value) { gradientStart = value; Invalidate(); }

	public Color GetGradientEnd() { return gradientEnd; }
	public void SetGradientEnd(Color value) { gradientEnd = value; Invalidate(); }

	public InkColor GetCursorColors() { return cursorColors; }
	public void SetCursorColors(InkColor value) { cursorColors = value; }

	public bool GetUseGradientCursor() { return useGradientCursor; }
	public void SetUseGradientCursor(bool value) { useGradientCursor = value; }

	public float GetCursorRadius() { return cursorRadius; }
	public void SetCursorRadius(int value) { cursorRadius = value; }

	public string GetNoDataText() { return noDataText; }
	public void SetNoDataText(string value) { noDataText = value; Invalidate(); }

	public IVScrollBar GetScrollBar() { return scrollBar; }
	public void SetScrollBar(IVScrollBar value) { scrollBar = value; Invalidate(); }

	public bool GetSeparators() { return separators; }
	public void SetSeparators(bool value) { separators = value; }

	public Color GetSeparatorColor() { return separatorColor; }
	public void SetSeparatorColor(Color value) { separatorColor = value; Invalidate(); }

	public Bitmap GetBackgroundImage() { return backgroundImage; }
	public void SetBackgroundImage(Bitmap value) { backgroundImage = value; }

	public RowList GetRows() { return rows; }

	public int GetRowCount() { return rowCount; }
	/// <summary>
	/// The offset is clamped again because fewer rows may shrink MaxOffset: with content 300 and a
	/// client 150 high, offset 140 becomes 50 when the content drops to 200.
	/// </summary>
	public void SetRowCount(int value)
	{
		rowCount = value;
		offsetY = Math.Max(0, Math.Min(offsetY, MaxOffset()));
		Invalidate();
	}

	public bool GetOverScrolling() { return overScrolling; }
	public void SetOverScrolling(bool value) { overScrolling = value; }

	public Color GetScrollBarColor() { return scrollBarColor; }
	public void SetScrollBarColor(Color value) { scrollBarColor = value; Invalidate(); }

	public int GetScrollBarWidth() { return scrollBarWidth; }
	public void SetScrollBarWidth(int value) { scrollBarWidth = value; Invalidate(); }

	public int GetItemSpacing() { return itemSpacing; }
	public void SetItemSpacing(int value) { itemSpacing = value; Invalidate(); }

	public int GetSelectedIndex() { return selectedIndex; }
	/// <summary>
	/// Unlike SelectRow, this neither scrolls the row into view nor raises the selection event.
	/// </summary>
	public void SetSelectedIndex(int value)
	{
		selectedIndex = value;
		Invalidate();
	}

	/// <summary>
	/// Moves the cursor to the row and scrolls it into view; the selection event is raised only
	/// when selected is set.
	/// </summary>
	public void SelectRow(int rowIndex, bool selected, SelectionType selectionType)
	{
		selectedIndex = rowIndex;
		EnsureVisible(rowIndex);
		if (selected)
		{
			RaiseSelectedIndexChanged(selectionType);
		}
		Invalidate();
	}

	public void RefreshNow()
	{
		// Paints at once, where Invalidate only queues a repaint.
		Refresh();
	}

	public void ScrollToTop()
	{
		offsetY = 0;
		Invalidate();
	}

	public void AddSelectedIndexChanged(SelectedIndexChangedEventHandler handler) { selectedIndexChanged += handler; }
	public void RemoveSelectedIndexChanged(SelectedIndexChangedEventHandler handler) { selectedIndexChanged -= handler; }
	public void AddEntered(EventHandler handler) { entered += handler; }
	public void RemoveEntered(EventHandler handler) { entered -= handler; }
	public void AddPressed(EventHandler handler) { pressed += handler; }
	public void RemovePressed(EventHandler handler) { pressed -= handler; }
	public void AddRowItemClicked(RowItemClickedEventHandler handler) { rowItemClicked += handler; }
	public void RemoveRowItemClicked(RowItemClickedEventHandler handler) { rowItemClicked -= handler; }

	private void RaiseSelectedIndexChanged(SelectionType selectionType)
	{
		if (selectedIndexChanged != null)
		{
			selectedIndexChanged(this, new SelectedIndexChangedEventArgs(selectionType));
		}
	}

	private ComboBoxHost Host
	{
		// Null when the parent is not a ComboBoxHost; GetRow then returns null for uncached rows
		// and they are not painted.
		get { return Parent as ComboBoxHost; }
	}

	/// <summary>
	/// The row style the row is drawn in: the selected one for the selected row.
	/// </summary>
	private Row StyleOf(int index)
	{
		if (RowItemStyles == null)
		{
			return null;
		}
		// Rows not yet cached take the default style numbers, 1 for selected and 0 for normal.
		ModeFlags row = index < rows.Count ? rows.GetRow(index) : null;
		int style = index == selectedIndex ? (row != null ? row.SelectedStyle : ModeFlags.DefaultSelectedStyle) : (row != null ? row.NormalStyle : ModeFlags.DefaultNormalStyle);
		return RowItemStyles.GetItem(style);
	}

	private int RowHeight(int index)
	{
		Row style = StyleOf(index);
		// With a style height of 30 and spacing 2 a row takes 32 pixels; the painted rectangle is
		// only 30 high, so the spacing is a gap below each row.
		return (style != null ? style.GetHeight() : Theme.DefaultRowHeight) + itemSpacing;
	}

	private int ContentHeight()
	{
		int height = 0;
		for (int i = 0; i < rowCount; i++)
		{
			height += RowHeight(i);
		}
		return height;
	}

	private int MaxOffset()
	{
		// Five rows of 32 in a client 150 high give 160 - 150 = 10; a list shorter than the client
		// gives 0.
		return Math.Max(0, ContentHeight() - ClientSize.Height);
	}

	private int RowTop(int index)
	{
		int top = -offsetY;
		for (int i = 0; i < index; i++)
		{
			top += RowHeight(i);
		}
		return top;
	}

	private int RowAt(int y)
	{
		int top = -offsetY;
		for (int i = 0; i < rowCount; i++)
		{
			int height = RowHeight(i);
			// Returns -1 when y falls in the gap an over-scroll leaves above the first row or
			// below the last.
			if (y >= top && y < top + height)
			{
				return i;
			}
			top += height;
		}
		return -1;
	}

	private void EnsureVisible(int index)
	{
		// Indexes outside 0 to rowCount - 1, including -1, leave the offset alone.
		if (index < 0 || index >= rowCount)
		{
			return;
		}
		int top = RowTop(index);
		// A row above the top is scrolled so its top sits at 0.
		if (top < 0)
		{
			offsetY += top;
		}
		else if (top + RowHeight(index) > ClientSize.Height)
		{
			// Otherwise the row's bottom is brought to the client bottom: top 96, height 32 and
			// client height 90 add 38 to the offset.
			offsetY += top + RowHeight(index) - ClientSize.Height;
		}
	}

	/// <summary>
	/// The row's contents, asked from the host again when the row's style has cells the cached
	/// contents lack (after the selection moved to or from the row).
	/// </summary>
	private ModeFlags GetRow(int index, Row style)
	{
		ModeFlags row = index < rows.Count ? rows.GetRow(index) : null;
		if (row != null)
		{
			bool complete = true;
			// Cell contents are keyed by the cell's text, with null text as the empty key; the
			// selected and normal styles can have different cells, so a cached row may lack some.
			for (int i = 0; i < style.GetCells().Count; i++)
			{
				complete &= row.CellItems.ContainsKey(style.GetCells().GetCell(i).GetText() ?? string.Empty);
			}
			if (complete)
			{
				return row;
			}
			// Cached cells are dropped before the host is asked to build the row again.
			row.CellItems.Clear();
		}
		return Host != null ? Host.BuildRowSlot(index) : null;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		PaintBackground(g);
		// With no rows the no-data text is centred; the row loop below then draws nothing.
		if (rowCount <= 0)
		{
			using (SolidBrush brush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(noDataText, Font, brush, ClientRectangle, format);
			}
		}
		// Visibility is settled on each paint, and a visible bar takes its scaled width off the
		// row width.
		scrollBar.Visible = ContentHeight() > ClientSize.Height;
		int width = ClientSize.Width - (scrollBar.Visible ? (int)(scrollBarWidth * DisplayScale.Width) : 0);
		int top = -offsetY;
		// The loop stops at the first row below the client area; rows above it are skipped but
		// still add their heights.
		for (int i = 0; i < rowCount && top < ClientSize.Height; i++)
		{
			Row style = StyleOf(i);
			int height = RowHeight(i);
			if (style != null && top + height > 0)
			{
				ModeFlags row = GetRow(i, style);
				if (row != null)
				{
					PaintRow(g, i, style, row, new Rectangle(0, top, width, style.GetHeight()));
				}
			}
			top += height;
		}
		if (scrollBar.Visible)
		{
			PaintScrollBar(g);
		}
		if (borderWidth > 0)
		{
			using (Pen pen = new Pen(separatorColor, borderWidth))
			{
				// A pen is centred on its line, so the rectangle is inset by half its width to
				// keep the whole border inside.
				g.DrawRectangle(pen, borderWidth / 2, borderWidth / 2, ClientSize.Width - borderWidth, ClientSize.Height - borderWidth);
			}
		}
	}

	private void PaintBackground(Graphics g)
	{
		Rectangle area = ClientRectangle;
		if (backgroundImage != null)
		{
			g.DrawImage(backgroundImage, area);
		}
		else if (useGradientBackground && area.Width > 0 && area.Height > 0)
		{
			// Only TopToBottom gives a vertical gradient; every other direction is drawn
			// horizontally.
			LinearGradientMode mode = fillDirection == FillDirection.TopToBottom ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
			using (LinearGradientBrush brush = new LinearGradientBrush(area, gradientStart, gradientEnd, mode))
			{
				g.FillRectangle(brush, area);
			}
		}
		else
		{
			g.Clear(BackColor);
		}
	}

	private void PaintRow(Graphics g, int index, Row style, ModeFlags row, Rectangle bounds)
	{
		// One style object serves many rows, so its width is set to this row's width before its
		// cells are drawn.
		style.SetWidth(bounds.Width);
		if (index == selectedIndex && cursorColors != null)
		{
			// The cursor is narrowed by the inset on both sides and keeps the full row height.
			Rectangle cursor = Rectangle.Inflate(bounds, -cursorInset, 0);
			if (useGradientCursor)
			{
				DrawingHelper.FillRoundedRect(g, cursor, cursorRadius, cursorColors, Color.Transparent, 0f, GradientFillDirection.TopToBottom);
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(cursorColors.Color1))
				{
					g.FillRectangle(brush, cursor);
				}
			}
		}
		// Cell bounds are relative to the row, so the origin moves to the row's corner; Restore
		// puts it back before the separator is drawn in client coordinates.
		GraphicsState state = g.Save();
		g.TranslateTransform(bounds.X, bounds.Y);
		for (int i = 0; i < style.GetCells().Count; i++)
		{
			RowItem cell = style.GetCells().GetCell(i);
			EmptyRowItem item;
			// With no content for the cell, the item stays null and the cell paints its own
			// content.
			row.CellItems.TryGetValue(cell.GetText() ?? string.Empty, out item);
			TextCell textCell = cell as TextCell;
			TextRowItem text = item as TextRowItem;
			if (textCell != null && text != null)
			{
				textCell.DrawText(g, text.GetText());
			}
			else
			{
				cell.OnPaintContent(g);
			}
		}
		g.Restore(state);
		if (separators)
		{
			using (Pen pen = new Pen(separatorColor))
			{
				g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
			}
		}
	}

	private void PaintScrollBar(Graphics g)
	{
		int width = (int)(scrollBarWidth * DisplayScale.Width);
		int content = ContentHeight();
		// The thumb is as tall as the visible part of the content, but never narrower than the bar
		// is wide: client 150 and content 300 give 75.
		int height = Math.Max(width, ClientSize.Height * ClientSize.Height / Math.Max(1, content));
		// The thumb moves over the free track in step with the offset: offset 150 of a possible
		// 150 puts its top at 150 - 75 = 75. Max(1, ...) keeps the divisor above zero.
		int top = (ClientSize.Height - height) * offsetY / Math.Max(1, content - ClientSize.Height);
		using (SolidBrush brush = new SolidBrush(scrollBarColor))
		{
			g.FillRectangle(brush, ClientSize.Width - width, top, width, height);
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// Focus is taken so the Up, Down and Enter keys reach this list.
		Focus();
		downY = e.Y;
		downOffset = offsetY;
		dragging = false;
	}

	/// <summary>
	/// A drag of more than a few pixels scrolls the rows with the finger; without over-scrolling
	/// the rows stop at the ends, with it they may pass them by a quarter of the list and spring
	/// back on release.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (e.Button != MouseButtons.Left)
		{
			return;
		}
		// Movement up to five scaled pixels still counts as a tap.
		if (!dragging && Math.Abs(e.Y - downY) > 5 * DisplayScale.Height)
		{
			dragging = true;
		}
		if (dragging)
		{
			// A client 200 high gives a slack of 50: dragging 30 pixels down from offset 0 sets
			// the offset to -30, and it can go no lower than -50.
			int slack = overScrolling ? ClientSize.Height / 4 : 0;
			offsetY = Math.Max(-slack, Math.Min(downOffset - (e.Y - downY), MaxOffset() + slack));
			Invalidate();
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		if (dragging)
		{
			dragging = false;
			// Release ends the drag and clamps the offset in one step, which springs an
			// over-scrolled list back to its end.
			offsetY = Math.Max(0, Math.Min(offsetY, MaxOffset()));
			Invalidate();
			return;
		}
		int index = RowAt(e.Y);
		if (index < 0)
		{
			return;
		}
		// Cell hits are reported in row coordinates before the selection changes.
		RaiseCellClicked(index, e.X, e.Y - RowTop(index));
		// A tap on the selected row raises pressed only and leaves the selection event unraised.
		if (index == selectedIndex)
		{
			if (pressed != null)
			{
				pressed(this, EventArgs.Empty);
			}
			return;
		}
		SelectRow(index, true, SelectionType.ByMouse);
	}

	private void RaiseCellClicked(int index, int x, int y)
	{
		Row style = StyleOf(index);
		if (rowItemClicked == null || style == null)
		{
			return;
		}
		for (int i = 0; i < style.GetCells().Count; i++)
		{
			RowItem cell = style.GetCells().GetCell(i);
			// Bounds are in row coordinates, as in painting; only the first cell that contains the
			// point is reported.
			if (cell.GetBounds().Contains(x, y))
			{
				rowItemClicked(this, new RowItemClickedEventArgs(cell.GetText(), index));
				return;
			}
		}
	}

	protected override bool IsInputKey(Keys keyData)
	{
		// Without this the form would use Up, Down and Enter for dialog navigation and OnKeyDown
		// would not see them.
		return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Enter || base.IsInputKey(keyData);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		switch (e.KeyCode)
		{
			case Keys.Down:
				// Down on the last row does nothing; Up on row 0 or with no selection does
				// nothing.
				if (selectedIndex + 1 < rowCount)
				{
					SelectRow(selectedIndex + 1, true, SelectionType.ByKeyboard);
				}
				break;
			case Keys.Up:
				if (selectedIndex > 0)
				{
					SelectRow(selectedIndex - 1, true, SelectionType.ByKeyboard);
				}
				break;
			case Keys.Enter:
				if (entered != null)
				{
					entered(this, EventArgs.Empty);
				}
				break;
		}
	}
}
