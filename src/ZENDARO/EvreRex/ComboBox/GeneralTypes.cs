using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EvreRex.TransparentControls;

#region ComboBox Namespace

namespace EvreRex.ComboBox
{
	/// <summary>
	/// Arguments for a click on a row item. Both values are set once by the constructor and are
	/// read-only afterwards.
	/// </summary>
	public class RowItemClickedEventArgs : EventArgs
	{
		private string name = string.Empty;
		/// <summary>
		/// The constructor always overwrites both defaults. A null name is stored as given.
		/// </summary>
		private int rowIndex = -1;
		
		public RowItemClickedEventArgs( string aName, int aRowIndex )
		{
			name = aName;
			rowIndex = aRowIndex;
		}

		public string Name
		{
		   get { return name; }
		}

		/// <summary>
		/// The index is not checked against the item collection, so handlers should bounds-check it
		/// before indexing.
		/// </summary>
		public int RowIndex
		{
		   get { return rowIndex; }
		}
	}

    /// <summary>
    /// Arguments for the SelectedIndexChanged event of the combo box control.
    /// </summary>
	public class SelectedIndexChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The Unknown default is always replaced by the constructor argument.
		/// </summary>
		private SelectionType selection = SelectionType.Unknown;

		public SelectedIndexChangedEventArgs(SelectionType aSelection)
		{	
			selection = aSelection;
		}
		
		public SelectionType Selection
		{
			get { return selection; }
		}
    }

    /// <summary>
    /// Action to be performed as a result of a change to an RowItem.
    /// </summary>
	public enum ItemChangeType
	{
		/// <summary>
		/// The BoundsF of the RowItem has changed.
		/// </summary>
		DimensionsChanged = 0x0,

		/// <summary>
		/// Other than the BoundsF of the RowItem has changed.
		/// </summary>
		ContentChanged,

		/// <summary>
		/// Stuff in the RowItem that affects only the SelectableRowItemText and SelectableRowItemImage animations (font,
		/// color etc for SelectableRowItemText, image for SelectableRowItemText) has changed, but the 
		/// visual layout of the RowItem is unchanged (e.g. no new SelectableRowItemText is added) and the 
		/// color in the color schema is affected.
		/// </summary>
		NoVisualChanged,

		/// <summary>
		/// All the RowItems have been removed from the RowItem collection.
		/// </summary>
		AllRowItemsRemoved,

		/// <summary>
		/// A RowItem has been inserted into the RowItem collection.
		/// </summary>
		RowItemInserted,
		
		/// <summary>
		/// One of the RowItems has been removed from the RowItem collection.
		/// </summary>
		OneRowItemRemoved
	}

	/// <summary>
	/// Handler for the click on a row item.
	/// </summary>
	public delegate void RowItemClickedEventHandler(object sender, RowItemClickedEventArgs args);
	
	/// <summary>
	/// RowItemType
	/// </summary>
	public enum RowItemType
	{
		/// <summary>
		/// base RowItem
		/// </summary>
		RowItem = 0,

		/// <summary>
		/// SelectableRowItemText RowItem
		/// </summary>
		RowItemText,

		/// <summary>
		/// SelectableRowItemImage RowItem
		/// </summary>
		RowItemImage,

		/// <summary>
		/// AnimatedRowItemRectangle RowItem
		/// </summary>
		RowItemRectangle
	}

	/// <summary>
	/// Handler for the SelectedIndexChanged event.
	/// </summary>
	public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs args);

	/// <summary>
	/// How the selection was made.
	/// </summary>
	public enum SelectionType
	{
		/// <summary>
		/// Selected by the stylus or mouse.
		/// </summary>
		ByMouse = 0,

		/// <summary>
		/// Selected by the keyboard.
		/// </summary>
		ByKeyboard,

		/// <summary>
		/// Unknown origin of the selection.
		/// </summary>
		Unknown,

		MouseNavigation = ByMouse
	}
}
#endregion
