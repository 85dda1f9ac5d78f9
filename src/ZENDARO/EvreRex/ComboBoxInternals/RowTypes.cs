using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;

/// <summary>
/// A row style of the list: the cells drawn in a row of this style, its height and width, its
/// change listeners and the list host it is attached to.
/// </summary>
internal sealed class Row
{
	private readonly HostLayout items;
	private string name;
	private int height = Theme.DefaultRowHeight;
	private int width;
	private ComboBoxHost host;
	private ItemChangedEventHandler changed;

	public Row()
	{
		items = new HostLayout(this);
	}

	public HostLayout GetCells()
	{
		return items;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		if (height != value)
		{
			height = value;
			RaiseChanged(ItemChangeType.DimensionsChanged);
		}
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	internal void AddChanged(ItemChangedEventHandler handler)
	{
		changed += handler;
	}

	internal void RemoveChanged(ItemChangedEventHandler handler)
	{
		changed -= handler;
	}

	internal void SetHost(ComboBoxHost value)
	{
		host = value;
	}

	internal void ClearHost()
	{
		host = null;
	}

	internal void RaiseChanged(ItemChangeType type)
	{
		if (changed != null)
		{
			changed(this, new ItemChangedEventArgs(type));
		}
	}
}

/// <summary>
/// The cells of one row style, in drawing order. Owner is the row style they belong to.
/// </summary>
internal sealed class HostLayout
{
	internal Row Owner;
	private readonly List<RowItem> cells = new List<RowItem>();

	public HostLayout(Row owner)
	{
		Owner = owner;
	}

	public int Count
	{
		get { return cells.Count; }
	}

	public int AddCell(RowItem item)
	{
		cells.Add(item);
		item.SetHost(this);
		item.AddItemChanged(new ItemChangedEventHandler(CellChanged));
		Owner.RaiseChanged(ItemChangeType.RowItemInserted);
		return cells.Count - 1;
	}

	/// <summary>
	/// An index out of range gives null.
	/// </summary>
	public RowItem GetCell(int index)
	{
		return index >= 0 && index < cells.Count ? cells[index] : null;
	}

	private void CellChanged(object sender, ItemChangedEventArgs e)
	{
		Owner.RaiseChanged(e.ChangeType);
	}
}

/// <summary>
/// A cell that shows the text of the row's item in its font and colour.
/// </summary>
internal sealed class TextCell : RowItem
{
	private Font font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
	private Color foreColor = Color.Black;

	public TextCell()
	{
		SetRowItemType(RowItemType.RowItemText);
	}

	public void SetFont(Font value)
	{
		font = value;
		NotifyContentChanged();
	}

	public Color GetForeColor()
	{
		return foreColor;
	}

	public void SetForeColor(Color value)
	{
		foreColor = value;
		NotifyContentChanged();
	}

	/// <summary>
	/// The text sits at the left of the cell, centred vertically, on one line cut at the cell's
	/// right edge.
	/// </summary>
	internal void DrawText(Graphics g, string text)
	{
		Rectangle bounds = GetBounds();
		FillBackground(g, bounds);
		using (SolidBrush brush = new SolidBrush(foreColor))
		using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
		{
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.Character;
			g.DrawString(text, font, brush, bounds, format);
		}
	}
}

/// <summary>
/// A cell that shows its own text, the same in every row.
/// </summary>
internal sealed class LabelRowItem : RowItem
{
	internal override void OnPaintContent(Graphics g)
	{
		Rectangle bounds = GetBounds();
		FillBackground(g, bounds);
		using (SolidBrush brush = new SolidBrush(Color.Black))
		using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
		{
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(GetText(), SystemFonts.DefaultFont, brush, bounds, format);
		}
	}
}

/// <summary>
/// The content a row gives to one cell; empty for cells that show nothing of the row.
/// </summary>
internal class EmptyRowItem
{
}

/// <summary>
/// The text a row gives to a text cell.
/// </summary>
internal sealed class TextRowItem : EmptyRowItem
{
	private string text = string.Empty;

	public void SetText(string value)
	{
		text = value;
	}

	public string GetText()
	{
		return text;
	}
}

/// <summary>
/// One row of the list: its index, the row styles used when it is not selected and when it is
/// (the two defaults are for new rows), and the cell contents by cell name.
/// </summary>
internal sealed class ModeFlags
{
	internal static int DefaultNormalStyle;
	internal static int DefaultSelectedStyle = 1;

	internal Dictionary<string, EmptyRowItem> CellItems = new Dictionary<string, EmptyRowItem>();
	internal int Index;
	internal int NormalStyle = DefaultNormalStyle;
	internal int SelectedStyle = DefaultSelectedStyle;
}

/// <summary>
/// The rows built so far, by index.
/// </summary>
internal sealed class RowList : CollectionBase
{
	public int AddRow(ModeFlags row)
	{
		return List.Add(row);
	}

	public ModeFlags GetRow(int index)
	{
		return (ModeFlags)List[index];
	}
}

/// <summary>
/// Gives the list the contents of a row from the combo box's items: a text cell shows the
/// item at the row's index, other cells nothing.
/// </summary>
internal sealed class ItemBinding : ItemRequestOwner
{
	internal string[] Items = new string[0];

	public void Dispatch(out EmptyRowItem emptyItem, int index, RowItem item, bool force)
	{
		if (index < Items.Length && item.GetRowItemType() == RowItemType.RowItemText)
		{
			TextRowItem text = new TextRowItem();
			text.SetText(Items[index]);
			emptyItem = text;
			return;
		}
		emptyItem = new EmptyRowItem();
	}
}

/// <summary>
/// Asks the owner of the list for the content of one cell of a row; the handler sets Item,
/// which GetItem() hands back.
/// </summary>
internal sealed class ItemRequestEventArgs : EventArgs
{
	public readonly int Index;
	public readonly RowItem Cell;
	public readonly bool Selected;
	public EmptyRowItem Item;

	public ItemRequestEventArgs(int index, RowItem cell, bool selected)
	{
		Index = index;
		Cell = cell;
		Selected = selected;
	}

	public EmptyRowItem GetItem()
	{
		return Item;
	}
}

/// <summary>
/// The list's vertical scroll indicator; it is visible while the rows are taller than the list.
/// </summary>
internal sealed class IVScrollBar
{
	public bool Visible;
}

internal enum ItemKind
{
	Text,
	Cursor
}
