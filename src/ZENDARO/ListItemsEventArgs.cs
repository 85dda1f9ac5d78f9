/*
 * Event data for FileListView's CellEdit event, holding a row index, a column index and the
 * inherited Cancel flag, all set at construction.
 */
using System.ComponentModel;

internal sealed class ListItemsEventArgs : CancelEventArgs
{
	private int _rowIndex;

	private int _columnIndex;

	public ListItemsEventArgs(int rowIndex, int columnIndex, bool cancel)
	{
		_rowIndex = rowIndex;
		_columnIndex = columnIndex;
		base.Cancel = cancel;
	}

	public int RowIndex()
	{
		return _rowIndex;
	}

	public int ColumnIndex()
	{
		return _columnIndex;
	}
}
