/*
 * Lays out a file list in which each grid row shows two files side by side, left entry at
 * Files[row*2] and right entry at Files[row*2+1], and tracks which of the two is selected through
 * the row style. LayoutPage rebuilds the icon storages and creates three row styles in a fixed
 * order (normal at index 0, right selected at 1, left selected at 2), and the arrow key, click and
 * lookup methods all rely on those indexes. RefreshLayout only moves the existing cells when all
 * three styles are present and rebuilds them otherwise. CreateCell reads the public Files array,
 * so it must be set before the grid asks for cells.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EvreRex.OpenSaveDialog;

/// <summary>
/// Lays out the file list with two entries in every row, fills its cells with file icons and names
/// and moves the selection between the cells.
/// </summary>
internal sealed class LegacyPageCache : IEntryRenderer, IThemeable
{
	#region === fields =========
	/// <summary>
	/// Icon slot that FillImgStorage fills from the shared resource instead of from the per-size
	/// file and resource lists. CreateCell uses index 4 for the missing right entry of an
	/// odd-length list.
	/// </summary>
	private const int SharedIconPosition = 4;

	/// <summary>
	/// Paths read by CreateCell; row r shows Files[2r] on the left and Files[2r+1] on the right
	/// when that index exists.
	/// </summary>
	public string[] Files;
	public int Cursor;
	public int Limit;

	/// <summary>
	/// Icon lists for a DPI scale of exactly 1 and for any other scale; CreateCell picks one per
	/// cell.
	/// </summary>
	private BoundComponent _imgStorage;
	private BoundComponent _imgStorageHighRes;
	/// <summary>
	/// When true, theme changes leave the scroll bar color alone so a color set through
	/// ApplyScrollBarColor survives a new layout.
	/// </summary>
	private bool _colorOverridden;
	#endregion === fields ======

	#region === constructors  ==
	public LegacyPageCache()
	{
		InitializeImgStorage();
	}

	/// <summary>
	/// Disposes any earlier storages before creating new ones, so calling this again from
	/// LayoutPage does not keep the old bitmaps alive.
	/// </summary>
	private void InitializeImgStorage()
	{
		if (_imgStorage != null)
		{
			_imgStorage.Dispose();
			_imgStorage = null;
		}

		if (_imgStorageHighRes != null)
		{
			_imgStorageHighRes.Dispose();
			_imgStorageHighRes = null;
		}

		_imgStorage = new BoundComponent();
		_imgStorageHighRes = new BoundComponent();

		FillImgStorage(_imgStorage,
			new string[]
			{
				Strings.ICON_FILE_0, Strings.ICON_FILE_1, Strings.ICON_FILE_2, Strings.ICON_FILE_3,
				Strings.ICON_FILE_4, Strings.ICON_FILE_5, Strings.ICON_FILE_6, Strings.ICON_FILE_7,
				Strings.ICON_FILE_8, Strings.ICON_FILE_9, Strings.ICON_FILE_10
			},
			new string[]
			{
				Strings.ICON_RESOURCE_0, Strings.ICON_RESOURCE_1, Strings.ICON_RESOURCE_2, Strings.ICON_RESOURCE_3,
				Strings.ICON_RESOURCE_4, Strings.ICON_RESOURCE_5, Strings.ICON_RESOURCE_6, Strings.ICON_RESOURCE_7,
				Strings.ICON_RESOURCE_8, Strings.ICON_RESOURCE_9, Strings.ICON_RESOURCE_10
			});

		FillImgStorage(_imgStorageHighRes,
			new string[]
			{
				Strings.ICON_FILE_HIRES_0, Strings.ICON_FILE_HIRES_1, Strings.ICON_FILE_HIRES_2, Strings.ICON_FILE_HIRES_3,
				Strings.ICON_FILE_HIRES_4, Strings.ICON_FILE_HIRES_5, Strings.ICON_FILE_HIRES_6, Strings.ICON_FILE_HIRES_7,
				Strings.ICON_FILE_HIRES_8, Strings.ICON_FILE_HIRES_9, Strings.ICON_FILE_HIRES_10
			},
			new string[]
			{
				Strings.ICON_RESOURCE_HIRES_0, Strings.ICON_RESOURCE_HIRES_1, Strings.ICON_RESOURCE_HIRES_2, Strings.ICON_RESOURCE_HIRES_3,
				Strings.ICON_RESOURCE_HIRES_4, Strings.ICON_RESOURCE_HIRES_5, Strings.ICON_RESOURCE_HIRES_6, Strings.ICON_RESOURCE_HIRES_7,
				Strings.ICON_RESOURCE_HIRES_8, Strings.ICON_RESOURCE_HIRES_9, Strings.ICON_RESOURCE_HIRES_10
			});
	}

	/// <summary>
	/// Fills the storage with the icons. The icon at the shared position is always taken from the same resource,
	/// the others come from files when the png library is used and from resources otherwise.
	/// </summary>
	private static void FillImgStorage(BoundComponent storage, string[] files, string[] resources)
	{
		// Twelve captions but only eleven files and resources, because the shared slot consumes no
		// entry from those arrays.
		string[] captions = new string[]
		{
			Strings.ICON_CAPTION_0, Strings.ICON_CAPTION_1, Strings.ICON_CAPTION_2, Strings.ICON_CAPTION_3,
			Strings.ICON_CAPTION_4, Strings.ICON_CAPTION_5, Strings.ICON_CAPTION_6, Strings.ICON_CAPTION_7,
			Strings.ICON_CAPTION_8, Strings.ICON_CAPTION_9, Strings.ICON_CAPTION_10, Strings.ICON_CAPTION_11
		};

		// Index into files and resources; it advances only for non-shared slots, so slots 0 to 3
		// use entries 0 to 3 and slots 5 to 11 use entries 4 to 10.
		int next = 0;
		for (int i = 0; i < captions.Length; i++)
		{
			ImageItem item = new ImageItem();
			if (i == SharedIconPosition)
			{
				item.SetResourceName(Strings.ICON_RESOURCE_SHARED);
			}
			else
			{
				// Each ImageItem shown above loads its image in these setters only on Windows CE;
				// elsewhere it just keeps the name.
				if (WinCESettings.UsePngLibrary)
				{
					item.SetFilePath(files[next]);
				}
				else
				{
					item.SetResourceName(resources[next]);
				}
				next++;
			}
			item.SetCaption(captions[i]);
			storage.GetModel().Add(item);
		}
	}
	#endregion === constructors ================

	#region === interface methods =========
	/// <summary>
	/// Creates the three row styles (normal, right entry selected, left entry selected) and assigns them to the list.
	/// </summary>
	public void LayoutPage(FileListView e, ColorThemes theme)
	{
		// Rebuilds the icon storages on every full layout, which also disposes the ones the
		// previous layout created.
		this.InitializeImgStorage();

		// Horizontal offset, in 96-DPI units, that places the right half of each row; every margin
		// below is derived from it.
		int xOffset = GetXOffset(e);

		TrackModel normalStyle = new TrackModel();
		ListRowImage leftIcon = new ListRowImage();
		WrappedTextControl leftName = new WrappedTextControl();
		ListRowImage rightIcon = new ListRowImage();
		WrappedTextControl rightName = new WrappedTextControl();

		TrackModel rightSelectedStyle = new TrackModel();
		Panel2 rightCursor = new Panel2();
		ListRowImage rightSelLeftIcon = new ListRowImage();
		WrappedTextControl rightSelLeftName = new WrappedTextControl();
		ListRowImage rightSelRightIcon = new ListRowImage();
		WrappedTextControl rightSelRightName = new WrappedTextControl();

		TrackModel leftSelectedStyle = new TrackModel();
		Panel2 leftCursor = new Panel2();
		ListRowImage leftSelLeftIcon = new ListRowImage();
		WrappedTextControl leftSelLeftName = new WrappedTextControl();
		ListRowImage leftSelRightIcon = new ListRowImage();
		WrappedTextControl leftSelRightName = new WrappedTextControl();

		#region    === normal row ===
		leftIcon.SetAlignment(Alignment.Center);
		leftIcon.SetMarginTop(0);
		leftIcon.SetMarginLeft(5);
		// The left icon gives up twice the offset plus the right column width, so it stays within
		// the left half of the row.
		leftIcon.SetMarginRight(2 * xOffset + 20 + 5);
		leftIcon.SetMarginBottom(0);
		leftIcon.SetName(Strings.COLUMN_LEFT_ICON);

		leftName.SetAlignment(Alignment.Center);
		leftName.SetFont(new Font(Strings.FONT_NAME, 8f, FontStyle.Bold));
		leftName.SetTextColor(Color.Black);
		leftName.SetWordWrap(false);
		leftName.SetMarginTop(0);
		leftName.SetMarginLeft(25);
		leftName.SetMarginRight(20 + xOffset + 5);
		leftName.SetMarginBottom(0);
		leftName.SetName(Strings.COLUMN_LEFT_NAME);

		rightIcon.SetAlignment(Alignment.Right);
		rightIcon.SetMarginTop(0);
		rightIcon.SetMarginLeft(20 + xOffset + 5);
		rightIcon.SetMarginRight(xOffset);
		rightIcon.SetMarginBottom(0);
		rightIcon.SetName(Strings.COLUMN_RIGHT_ICON);
		rightIcon.SetStretch(false);

		rightName.SetAlignment(Alignment.Center);
		rightName.SetFont(new Font(Strings.FONT_NAME, 8f, FontStyle.Bold));
		rightName.SetTextColor(Color.Black);
		rightName.SetWordWrap(false);
		rightName.SetMarginTop(0);
		rightName.SetMarginLeft(50 + xOffset);
		rightName.SetMarginRight(0);
		rightName.SetMarginBottom(0);
		rightName.SetName(Strings.COLUMN_RIGHT_NAME);

		normalStyle.GetController().Add(leftIcon);
		normalStyle.GetController().Add(leftName);
		normalStyle.GetController().Add(rightIcon);
		normalStyle.GetController().Add(rightName);
		normalStyle.SetText(Strings.STYLE_NORMAL);
		#endregion === normal row ===

		#region    === right entry selected ===
		// Cleared first so SetSkinColours decides the look; for themes other than Black and Blue
		// SetSkinColours leaves the cursor at these values.
		rightCursor.SetBackColor(Color.Empty);
		SetSkinColours(e, rightCursor, theme);
		rightCursor.SetMarginTop(2);
		// The cursor starts where the right half begins, so only the right entry is highlighted.
		rightCursor.SetMarginLeft(20 + xOffset + 5);
		rightCursor.SetMarginRight(2);
		rightCursor.SetMarginBottom(2);
		rightCursor.SetCornerRadius(0f);
		rightCursor.SetName(Strings.COLUMN_CURSOR);
		rightCursor.SetUseGradient(true);

		rightSelLeftIcon.SetAlignment(Alignment.Center);
		rightSelLeftIcon.SetMarginTop(0);
		rightSelLeftIcon.SetMarginLeft(5);
		rightSelLeftIcon.SetMarginRight(2 * xOffset + 20 + 5);
		rightSelLeftIcon.SetMarginBottom(0);
		rightSelLeftIcon.SetName(Strings.COLUMN_LEFT_ICON);

		rightSelLeftName.SetAlignment(Alignment.Center);
		rightSelLeftName.SetFont(new Font(Strings.FONT_NAME, 8f, FontStyle.Bold));
		rightSelLeftName.SetTextColor(Color.Black);
		rightSelLeftName.SetMarginTop(0);
		rightSelLeftName.SetMarginLeft(25);
		rightSelLeftName.SetMarginRight(20 + xOffset + 5);
		rightSelLeftName.SetMarginBottom(0);
		rightSelLeftName.SetWordWrap(false);
		rightSelLeftName.SetName(Strings.COLUMN_LEFT_NAME);

		rightSelRightIcon.SetAlignment(Alignment.Right);
		rightSelRightIcon.SetMarginTop(0);
		rightSelRightIcon.SetMarginLeft(20 + xOffset + 5);
		rightSelRightIcon.SetMarginRight(xOffset);
		rightSelRightIcon.SetMarginBottom(0);
		rightSelRightIcon.SetName(Strings.COLUMN_RIGHT_ICON);
		rightSelRightIcon.SetStretch(false);

		rightSelRightName.SetAlignment(Alignment.Center);
		// The selected entry uses a slightly larger font and white text so it stands out against
		// the cursor gradient.
		rightSelRightName.SetFont(new Font(Strings.FONT_NAME, 8.25f, FontStyle.Bold));
		rightSelRightName.SetTextColor(Color.White);
		rightSelRightName.SetWordWrap(false);
		rightSelRightName.SetMarginTop(0);
		rightSelRightName.SetMarginLeft(50 + xOffset);
		rightSelRightName.SetMarginRight(0);
		rightSelRightName.SetMarginBottom(0);
		rightSelRightName.SetName(Strings.COLUMN_RIGHT_NAME);

		rightSelectedStyle.GetController().Add(rightCursor);
		rightSelectedStyle.GetController().Add(rightSelLeftIcon);
		rightSelectedStyle.GetController().Add(rightSelLeftName);
		rightSelectedStyle.GetController().Add(rightSelRightIcon);
		rightSelectedStyle.GetController().Add(rightSelRightName);
		rightSelectedStyle.SetText(Strings.STYLE_RIGHT_SELECTED);
		#endregion === right entry selected ===

		#region    === left entry selected ===
		leftCursor.SetBackColor(Color.Empty);
		SetSkinColours(e, leftCursor, theme);
		leftCursor.SetMarginTop(2);
		leftCursor.SetMarginLeft(2);
		// Mirror of the right cursor: it ends where the right half begins, so it covers the left
		// entry only.
		leftCursor.SetMarginRight(20 + xOffset + 5);
		leftCursor.SetMarginBottom(2);
		leftCursor.SetCornerRadius(0f);
		leftCursor.SetName(Strings.COLUMN_CURSOR);
		leftCursor.SetUseGradient(true);

		leftSelLeftIcon.SetAlignment(Alignment.Center);
		leftSelLeftIcon.SetMarginTop(0);
		leftSelLeftIcon.SetMarginLeft(5);
		leftSelLeftIcon.SetMarginRight(2 * xOffset + 20 + 5);
		leftSelLeftIcon.SetMarginBottom(0);
		leftSelLeftIcon.SetName(Strings.COLUMN_LEFT_ICON);

		leftSelLeftName.SetAlignment(Alignment.Center);
		leftSelLeftName.SetFont(new Font(Strings.FONT_NAME, 8f, FontStyle.Bold));
		leftSelLeftName.SetTextColor(Color.White);
		leftSelLeftName.SetWordWrap(false);
		leftSelLeftName.SetMarginTop(0);
		leftSelLeftName.SetMarginLeft(25);
		leftSelLeftName.SetMarginRight(20 + xOffset + 5);
		leftSelLeftName.SetMarginBottom(0);
		leftSelLeftName.SetName(Strings.COLUMN_LEFT_NAME);

		leftSelRightIcon.SetAlignment(Alignment.Right);
		leftSelRightIcon.SetMarginTop(0);
		leftSelRightIcon.SetMarginLeft(20 + xOffset + 5);
		leftSelRightIcon.SetMarginRight(xOffset);
		leftSelRightIcon.SetMarginBottom(0);
		leftSelRightIcon.SetName(Strings.COLUMN_RIGHT_ICON);
		leftSelRightIcon.SetStretch(false);

		leftSelRightName.SetAlignment(Alignment.Center);
		leftSelRightName.SetFont(new Font(Strings.FONT_NAME, 8.25f, FontStyle.Bold));
		leftSelRightName.SetTextColor(Color.Black);
		leftSelRightName.SetWordWrap(false);
		leftSelRightName.SetMarginTop(0);
		leftSelRightName.SetMarginLeft(50 + xOffset);
		leftSelRightName.SetMarginRight(0);
		leftSelRightName.SetMarginBottom(0);
		leftSelRightName.SetName(Strings.COLUMN_RIGHT_NAME);

		leftSelectedStyle.GetController().Add(leftCursor);
		leftSelectedStyle.GetController().Add(leftSelLeftIcon);
		leftSelectedStyle.GetController().Add(leftSelLeftName);
		leftSelectedStyle.GetController().Add(leftSelRightIcon);
		leftSelectedStyle.GetController().Add(leftSelRightName);
		leftSelectedStyle.SetText(Strings.STYLE_LEFT_SELECTED);
		#endregion === left entry selected ===

		#region    === list ===
		// Rows are reset before the styles are replaced so no row keeps a style index into the old
		// list.
		e.SetAllRowsCount(0);
		e.RowStyles().Clear();
		// The order of these three Add calls sets style indexes 0, 1 and 2, which HandleArrowKey,
		// HandleEntryChange, GetPageNumber and GetPageTitle compare against.
		e.RowStyles().Add(normalStyle);
		e.RowStyles().Add(rightSelectedStyle);
		e.RowStyles().Add(leftSelectedStyle);
		// The list's own cursor is made fully transparent, so only the Panel2 cursor of the
		// selected style is visible.
		e.SetUseGradientCursor(true);
		e.CursorGradientBackground().SetStartColor(Color.Transparent);
		e.CursorGradientBackground().SetMiddleColor(Color.Transparent);
		e.CursorGradientBackground().SetEndColor(Color.Transparent);
		e.CursorGradientBackground().SetEdgeColor(Color.Transparent);
		e.SetSeparatorEnabled(false);
		e.RefreshGrid();
		#endregion === list ===
	}

	/// <summary>
	/// Adjusts the existing row styles to the current width or creates them when they are missing.
	/// </summary>
	public void RefreshLayout(FileListView e, ColorThemes theme)
	{
		// With all three styles in place only their margins change, keeping the rows and
		// selection; otherwise the whole layout is rebuilt, which resets the row count to 0.
		if (FormFileOpenSave(e))
		{
			ChangeFormSetting(e);
			return;
		}
		LayoutPage(e, theme);
	}

	/// <summary>
	/// Moves the selection between the left and the right entry of the rows.
	/// </summary>
	public void HandleArrowKey(FileListView e, Keys key, int count)
	{
		// count is the number of files; rows rounds up, so 5 files give 3 rows and the last row
		// has only a left entry.
		bool isLeft = key == Keys.Left;
		bool isVertical = key == Keys.Up || key == Keys.Down;
		bool isEven = count % 2 == 0;
		int rows = isEven ? count / 2 : count / 2 + 1;

		// Left on a left entry with a row above: all rows switch to right-selected and the cursor
		// moves one row up, landing on the right entry of the previous row.
		if (isLeft && GetCurrentStyleName(e) == Strings.STYLE_LEFT_SELECTED && 0 <= e.CurrentRowIndex() - 1)
		{
			SetRowsStyle(e, 1);
			e.SetCurrentRowIndexUp(e.CurrentRowIndex() - 1);
			e.RefreshGrid();
			return;
		}

		// Left on a right entry stays in the same row and switches to the left entry.
		if (isLeft && GetCurrentStyleName(e) == Strings.STYLE_RIGHT_SELECTED)
		{
			SetRowsStyle(e, 2);
			e.RefreshGrid();
			return;
		}

		// Any other key except Up and Down, such as Right, on a left entry moves to the right
		// entry unless this is the last row of an odd list, where no right entry exists. With 5
		// files the last row is index 2, so Right there does nothing.
		if (!isLeft && !isVertical && GetCurrentStyleName(e) == Strings.STYLE_LEFT_SELECTED)
		{
			if (isEven || e.CurrentRowIndex() < rows - 1)
			{
				SetRowsStyle(e, 1);
				e.RefreshGrid();
				return;
			}
		}

		// Right on a right entry wraps to the left entry of the next row; on the last row nothing
		// changes.
		if (!isLeft && !isVertical && GetCurrentStyleName(e) == Strings.STYLE_RIGHT_SELECTED && e.CurrentRowIndex() < rows - 1)
		{
			SetRowsStyle(e, 2);
			e.SetCurrentRowIndexUp(e.CurrentRowIndex() + 1);
			e.RefreshGrid();
		}
	}

	public void UpdateRowStyle(FileListView e, ListItemsEventArgs args, int count)
	{
		// Row 0 has no previous row to compare against, so nothing is adjusted.
		if (args.RowIndex() <= 0)
		{
			return;
		}

		int rows = count / 2 + count % 2;
		bool isEven = count % 2 == 0;

		// For an odd count this switches the row at RowIndex to left-selected when the row at
		// ColumnIndex is right-selected, is the second to last row and comes before RowIndex. With
		// 5 files rows is 3, so ColumnIndex must be 1, and the target row gets the left entry, the
		// only one it has.
		if (e.RowList().GetRow(args.ColumnIndex()).GetStyleIndex() == 1
			&& args.ColumnIndex() == rows - 2
			&& args.ColumnIndex() < args.RowIndex()
			&& !isEven)
		{
			e.RowList().GetRow(args.RowIndex()).SetStyleIndex(2);
		}
	}

	/// <summary>
	/// Returns the number stored in the icon cell of the selected entry.
	/// </summary>
	public int GetPageNumber(FileListView e)
	{
		// Style index 2 marks the left entry as selected, so its cell is read; any other style
		// reads the right entry.
		if (e.RowList().GetRow(e.CurrentRowIndex()).GetStyleIndex() == 2)
		{
			return int.Parse((string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_LEFT_ICON].Value);
		}
		return int.Parse((string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_RIGHT_ICON].Value);
	}

	/// <summary>
	/// Returns the path of the selected entry.
	/// </summary>
	public string GetPageTitle(FileListView e)
	{
		if (e.RowList().GetRow(e.CurrentRowIndex()).GetStyleIndex() == 2)
		{
			return (string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_LEFT_NAME].Value;
		}
		return (string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_RIGHT_NAME].Value;
	}

	/// <summary>
	/// Returns the path of the selected entry.
	/// </summary>
	public string GetPageCaption(FileListView e)
	{
		// Same lookup as GetPageTitle, returning the full path stored in the name cell's Value
		// rather than the displayed file name.
		if (e.RowList().GetRow(e.CurrentRowIndex()).GetStyleIndex() == 2)
		{
			return (string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_LEFT_NAME].Value;
		}
		return (string)e.RowList().GetRow(e.CurrentRowIndex()).Cells[Strings.COLUMN_RIGHT_NAME].Value;
	}

	/// <summary>
	/// Adds a row for every file and sets the number of visible rows.
	/// </summary>
	public void LoadPages(FileListView e, string[] files)
	{
		int i = 0;
		foreach (string strFoundFile in files)
		{
			// One row object is added per file, while SetCountRows then sets the visible count to
			// half of that, rounded up.
			ListLayout row = CreatePreviewItemFromFilename(strFoundFile);
			row.SetIndex(i);
			e.RowList().AddRow(row);
			i++;
		}
		SetCountRows(e, files);
	}

	/// <summary>
	/// Selects the clicked entry of a row.
	/// </summary>
	public void HandleEntryChange(FileListView e, ClickArgs args)
	{
		// Unlike the arrow keys, a click changes only the style of the clicked row.
		ListLayout row = e.RowList().GetRow(args.GetRowIndex());
		string column = args.GetColumnName();

		if (row.GetStyleIndex() == 2)
		{
			if (column == Strings.COLUMN_RIGHT_ICON || column == Strings.COLUMN_RIGHT_NAME)
			{
				// A right cell on the last row of an odd list holds ITEM_KIND_NONE, so clicking it
				// keeps the left entry selected.
				if (!row.Cells[Strings.COLUMN_RIGHT_ICON].Value.Equals((object)Strings.ITEM_KIND_NONE))
				{
					row.SetStyleIndex(1);
				}
			}
		}
		else if (row.GetStyleIndex() == 1)
		{
			if (column == Strings.COLUMN_LEFT_ICON || column == Strings.COLUMN_LEFT_NAME)
			{
				row.SetStyleIndex(2);
			}
		}
	}

	public bool GetColorOverridden()
	{
		return _colorOverridden;
	}

	public void SetColorOverridden(bool value)
	{
		_colorOverridden = value;
	}

	/// <summary>
	/// Sets the scroll bar color. An empty or transparent color restores the color of the theme.
	/// </summary>
	public void ApplyScrollBarColor(FileListView e, ColorThemes theme, Color color)
	{
		// Empty and Transparent both mean no custom color: the theme color comes back and later
		// layouts may change it again.
		if (color == Color.Empty || color == Color.Transparent)
		{
			SetDefaultScrollBarColor(e, theme);
			SetColorOverridden(false);
			return;
		}
		SetColorOverridden(true);
		e.SetScrollBarColor(color);
	}

	/// <summary>
	/// Creates the content of one cell. Every row shows two files: the left one and the one after it.
	/// </summary>
	public void CreateCell(out ItemBase2 cell, int row, ItemBase column, bool selected)
	{
		// Each grid row covers two files, so row 3 shows Files[6] and Files[7].
		int index = row * 2;

		if (column.GetName() == Strings.COLUMN_LEFT_ICON)
		{
			ImageRowItem image = new ImageRowItem();
			// Only an exact scale of 1 uses the normal icons; any other scale uses the
			// high-resolution list.
			if (ExtensionResolver.GetDpiScale() == 1f)
			{
				image.SetImage(_imgStorage);
			}
			else
			{
				image.SetImage(_imgStorageHighRes);
			}

			// The back label always gets icon 3 and counts as a file, whatever ExtensionResolver
			// would report for it.
			if (Files[index] == Strings.BACKLABEL)
			{
				image.SetImageIndex(3);
				image.Value = Strings.ITEM_KIND_FILE;
			}
			else
			{
				image.SetImageIndex(ExtensionResolver.GetArgumentKindCode(Files, index, true));
				// Icon index 1 is the one treated as a folder; every other index is reported as a
				// file.
				image.Value = image.GetImageIndex() == 1 ? Strings.ITEM_KIND_FOLDER : Strings.ITEM_KIND_FILE;
			}
			cell = image;
			return;
		}

		if (column.GetName() == Strings.COLUMN_LEFT_NAME)
		{
			FileCell name = new FileCell();
			name.SetText(System.IO.Path.GetFileName(Files[index]));
			name.Value = Files[index];
			cell = name;
			return;
		}

		if (column.GetName() == Strings.COLUMN_RIGHT_ICON)
		{
			ImageRowItem image = new ImageRowItem();
			if (ExtensionResolver.GetDpiScale() == 1f)
			{
				image.SetImage(_imgStorage);
			}
			else
			{
				image.SetImage(_imgStorageHighRes);
			}

			// The right entry exists only when index + 1 is within Files; for 5 files row 2 gives
			// index 4, index + 1 is 5, and the else branch is taken.
			if (Files.Length - 1 >= index + 1)
			{
				if (Files[index + 1] == Strings.BACKLABEL)
				{
					image.SetImageIndex(3);
					image.Value = Strings.ITEM_KIND_FILE;
				}
				else
				{
					image.SetImageIndex(ExtensionResolver.GetArgumentKindCode(Files, index + 1, true));
					image.Value = image.GetImageIndex() == 1 ? Strings.ITEM_KIND_FOLDER : Strings.ITEM_KIND_FILE;
				}
			}
			else
			{
				// A missing right entry shows the shared slot icon and is marked ITEM_KIND_NONE,
				// which HandleEntryChange checks before selecting it.
				image.SetImageIndex(4);
				image.Value = Strings.ITEM_KIND_NONE;
			}
			cell = image;
			return;
		}

		if (column.GetName() == Strings.COLUMN_RIGHT_NAME)
		{
			FileCell name = new FileCell();
			if (Files.Length - 1 >= index + 1)
			{
				name.SetText(System.IO.Path.GetFileName(Files[index + 1]));
				name.Value = Files[index + 1];
			}
			else
			{
				name.SetText(string.Empty);
				name.Value = string.Empty;
			}
			cell = name;
			return;
		}

		// Columns with any other name, such as the cursor, get an empty cell.
		cell = new ItemBase2();
	}
	#endregion === interface methods ================================

	#region === Helper methods of interface methods =================

	/// <summary>
	/// Sets the scroll bar color of the theme.
	/// </summary>
	private static void SetDefaultScrollBarColor(FileListView e, ColorThemes theme)
	{
		// Same scroll bar colors that SetSkinColours uses for each theme; other themes leave the
		// color unchanged.
		switch (theme)
		{
			case ColorThemes.Black:
				e.SetScrollBarColor(Color.FromArgb(158, 158, 158));
				return;
			case ColorThemes.Blue:
				e.SetScrollBarColor(Color.FromArgb(107, 134, 160));
				return;
			default:
				return;
		}
	}

	private int GetLeftRightColumnWidth()
	{
		// Side column width in pixels, scaled from 20 at 96 DPI; at 192 DPI it is 40.
		return (int)(20d * (ExtensionResolver.DpiSize.Width / 96d));
	}

	/// <summary>
	/// Width taken by the scroll bar, 0 when it is hidden.
	/// </summary>
	private int GetActColumnWidth(FileListView e)
	{
		if (!e.ScrollBarStyle().IsVisible())
		{
			return 0;
		}
		// When the scroll bar is visible, this width is the visible row count divided by the DPI
		// scale.
		return (int)(e.VisibleRowCount() / ExtensionResolver.GetDpiScale());
	}

	private int GetXOffset(FileListView e)
	{
		// Half of the width left after both side columns and the scroll bar, converted back to
		// 96-DPI units. Example: width 240 at 96 DPI with no scroll bar gives (240 - 40 - 0) / 2 /
		// 1 = 100.
		return (int)((((Control)e).Width - 2 * GetLeftRightColumnWidth() - GetActColumnWidth(e)) / 2 / (ExtensionResolver.DpiSize.Width / 96f));
	}

	private static string GetCurrentStyleName(FileListView e)
	{
		// Maps the current row's style index to the style's text, so callers compare names instead
		// of indexes.
		return e.RowStyles().GetAt(e.RowList().GetRow(e.CurrentRowIndex()).GetStyleIndex()).GetText();
	}

	/// <summary>
	/// Set number of rows, two files share one row
	/// </summary>
	/// <param name="e">list</param>
	/// <param name="aryGetFiles">array of strings which represent path for every files</param>
	private void SetCountRows(FileListView e, string[] aryGetFiles)
	{
		if (aryGetFiles == null)
		{
			e.SetAllRowsCount(0);
			return;
		}

		// Two files per row, rounded up: 4 files give 2 rows and 5 files give 3.
		if (aryGetFiles.Length % 2 == 0)
		{
			e.SetAllRowsCount(aryGetFiles.Length / 2);
			return;
		}
		e.SetAllRowsCount(aryGetFiles.Length / 2 + 1);
	}

	/// <summary>
	/// Create row for a file
	/// </summary>
	/// <param name="name">file name</param>
	/// <returns>new row</returns>
	private ListLayout CreatePreviewItemFromFilename(string name)
	{
		// Every row starts with style index 0, the normal style, and does not depend on the file
		// name.
		ListLayout row = new ListLayout(0, 2);
		return row;
	}

	private static void SetRowsStyle(FileListView e, int styleIndex)
	{
		// The selection style is kept the same on all rows, so the new current row shows the
		// selected entry on the intended side.
		foreach (ListLayout row in e.RowList())
		{
			row.SetStyleIndex(styleIndex);
		}
	}

	/// <summary>
	/// Moves the cells of the existing row styles to fit the current width.
	/// </summary>
	private void ChangeFormSetting(FileListView e)
	{
		int xOffset = GetXOffset(e);
		// A zero or negative offset, as with a very narrow list, leaves the current margins as
		// they are.
		if (xOffset <= 0)
		{
			return;
		}

		foreach (TrackModel style in e.RowStyles())
		{
			string styleName;
			if ((styleName = style.GetText()) != null)
			{
				if (styleName == Strings.STYLE_NORMAL
					|| styleName == Strings.STYLE_RIGHT_SELECTED
					|| styleName == Strings.STYLE_LEFT_SELECTED)
				{
					// Styles with other names are left untouched.
					SetContentArrayProps(style, xOffset);
				}
			}
		}
	}

	private void SetContentArrayProps(TrackModel style, int xOffset)
	{
		foreach (ItemBase item in style.GetController())
		{
			string name;
			if ((name = item.GetName()) == null)
			{
				continue;
			}

			if (name == Strings.COLUMN_LEFT_ICON)
			{
				item.SetMarginLeft(5);
				item.SetMarginRight(2 * xOffset + 20 + 5);
			}
			else if (name == Strings.COLUMN_LEFT_NAME)
			{
				item.SetMarginLeft(25);
				item.SetMarginRight(20 + xOffset + 5);
			}
			else if (name == Strings.COLUMN_RIGHT_ICON)
			{
				item.SetMarginLeft(20 + xOffset + 5);
				item.SetMarginRight(xOffset);
			}
			else if (name == Strings.COLUMN_RIGHT_NAME)
			{
				item.SetMarginLeft(50 + xOffset);
				item.SetMarginRight(0);
			}
			else if (name == Strings.COLUMN_CURSOR)
			{
				// The cursor side follows the style's name: the left-selected style gets its
				// cursor on the left.
				SetCursorMargins(item, xOffset, style.GetText() == Strings.STYLE_LEFT_SELECTED);
			}
		}
	}

	private void SetCursorMargins(ItemBase cursor, int xOffset, bool leftSelected)
	{
		cursor.SetMarginTop(2);
		cursor.SetMarginBottom(2);
		if (leftSelected)
		{
			cursor.SetMarginLeft(2);
			cursor.SetMarginRight(20 + xOffset);
			return;
		}
		// These margins omit the extra 5 that LayoutPage adds, so a cursor moved here sits 5 units
		// from where LayoutPage placed it.
		cursor.SetMarginLeft(20 + xOffset);
		cursor.SetMarginRight(2);
	}

	/// <summary>
	/// Determines whether all three row styles already exist.
	/// </summary>
	/// <returns>true or false</returns>
	private bool FormFileOpenSave(FileListView e)
	{
		int flag = 0;
		foreach (TrackModel style in e.RowStyles())
		{
			if (style.GetText() == Strings.STYLE_NORMAL
				|| style.GetText() == Strings.STYLE_LEFT_SELECTED
				|| style.GetText() == Strings.STYLE_RIGHT_SELECTED)
			{
				flag++;
			}
		}

		// Exactly three matches are needed, so a missing style or a duplicated style name both
		// return false and lead to a full rebuild.
		if (flag == 3)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Set colors of the cursor and the list based on the color theme
	/// </summary>
	private void SetSkinColours(FileListView e, Panel2 cursor, ColorThemes theme)
	{
		switch (theme)
		{
			case ColorThemes.Black:
				cursor.Gradient().SetStartColor(Color.FromArgb(194, 194, 194));
				cursor.Gradient().SetMiddleColor(Color.Empty);
				cursor.Gradient().SetEndColor(Color.Empty);
				cursor.Gradient().SetEdgeColor(Color.FromArgb(158, 158, 158));
				cursor.SetBorderColor(Color.FromArgb(158, 158, 158));
				e.SetBackgroundColor(Color.White);
				e.SetCursorColor(Color.FromArgb(216, 216, 216));
				// A scroll bar color set through ApplyScrollBarColor is kept instead of being
				// replaced by the theme color.
				if (!GetColorOverridden())
				{
					e.SetScrollBarColor(Color.FromArgb(158, 158, 158));
				}
				break;
			case ColorThemes.Blue:
				cursor.Gradient().SetStartColor(Color.FromArgb(117, 172, 192));
				cursor.Gradient().SetMiddleColor(Color.Empty);
				cursor.Gradient().SetEndColor(Color.Empty);
				cursor.Gradient().SetEdgeColor(Color.FromArgb(107, 134, 160));
				cursor.SetBorderColor(Color.FromArgb(107, 134, 160));
				e.SetBackgroundColor(Color.FromArgb(240, 240, 240));
				e.SetCursorColor(Color.FromArgb(204, 229, 240));
				if (!GetColorOverridden())
				{
					e.SetScrollBarColor(Color.FromArgb(107, 134, 160));
				}
				break;
			default:
				break;
		}
	}

	#endregion == Helper methods of interface methods ==
}
