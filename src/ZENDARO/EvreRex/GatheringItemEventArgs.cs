using System;
using System.Windows.Forms;

namespace EvreRex
{
	/// <summary>
	/// Defines the gathering item event.
	/// </summary>
	public class GatheringItemEventArgs : System.EventArgs
	{
		private int m_rowIndex;
		private ItemStyle m_RowItemStyle;
		private bool m_bIsSelectedRow;
		/// <summary>
		/// Not set by the constructor; a handler must assign it.
		/// </summary>
		private RowItem m_Item;

		/// <summary>
		/// Creates a new GatheringItemHandlerArgs class.
		/// </summary>
		/// <param name="aRowIndex">The index of the row being gathered.</param>
		/// <param name="aRowItemStyle">The row's item style.</param>
		/// <param name="anIsSelectedRow">True, if the row being gathered is presently selected, false otherwise.</param>
		public GatheringItemEventArgs(int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
		{
			m_rowIndex = aRowIndex;
			m_RowItemStyle = aRowItemStyle;
			m_bIsSelectedRow = anIsSelectedRow;
		}

		/// <summary>
		/// Gets the row index that is about to be gathered.
		/// </summary>
		public int RowIndex
		{
			get
			{
				return m_rowIndex;
			}
		}
		
		/// <summary>
		/// Gets the row's item style that is being gathered.
		/// </summary>
		public ItemStyle RowItemStyle
		{
			get
			{
				return m_RowItemStyle;
			}
		}

		/// <summary>
		/// Specifies, whether the current row is presently selected.
		/// </summary>
		public bool IsSelectedRow
		{
			get
			{
				return m_bIsSelectedRow;
			}
		}

		/// <summary>
		/// The row item being gathered.
		/// </summary>		
		public RowItem Item
		{
			get
			{
				return m_Item;
			}
			set
			{
				m_Item = value;
			}
		}

	}
}
