using System;

namespace EvreRex
{
	/// <summary>
	/// Defines the IndexEventArgs class, that represents the event, when the value of SelectedRowIndex has been changed.
	/// </summary>
	public class IndexEventArgs : EventArgs
	{
		private int m_nOldIndex;
		private int m_nNewIndex;

		/// <summary>
		/// Indentifies, whether the setting of the new row index should be canceled.
		/// </summary>
		public bool Cancel;

		/// <summary>
		/// Initializes a new IndexEventArgs class.
		/// </summary>
		/// <param name="nOldIndex">The SelectedRowIndex old value.</param>
		/// <param name="nNewIndex">The SelectedRowIndex new value.</param>
		public IndexEventArgs(int nOldIndex, int nNewIndex)
		{
			m_nOldIndex = nOldIndex;
			m_nNewIndex = nNewIndex;
		}

		/// <summary>
		/// The SelectedRowIndex old value.
		/// </summary>
		public int OldIndex
		{
			get
			{
				return m_nOldIndex;
			}
		}

		/// <summary>
		/// The SelectedRowIndex new value.
		/// </summary>
		public int NewIndex
		{
			get
			{
				return m_nNewIndex;
			}
		}
	}
}
