namespace EvreRex
{
	/// <summary>
	/// Contains the information about the AutoEditingEnd event.
	/// </summary>
	public class AutoEditingEndEventArgs
	{
		private AutoEditableItemStyle m_AutoEditableItemStyle;
		private RowItem m_EditedRowItem;
        /// <summary>
        /// Defaults to true: changes are kept unless a handler clears this.
        /// </summary>
        private bool m_bSaveChanges = true;
		
		/// <summary>
		/// Initializes a new AutoEditingEndEventArgs class.
		/// </summary>
		/// <param name="anAutoEditableItemStyle">The AutoEditableItemStyle that stops editing.</param>
		/// <param name="aRowItem">The RowItem that has been edited.</param>
		public AutoEditingEndEventArgs(AutoEditableItemStyle anAutoEditableItemStyle, RowItem aRowItem)
		{
			m_AutoEditableItemStyle = anAutoEditableItemStyle;
			m_EditedRowItem = aRowItem;
		}

		/// <summary>
		/// The AutoEditableItemStyle that is in use.
		/// </summary>		
		public AutoEditableItemStyle AutoEditableItemStyle
		{
			get
			{
				return m_AutoEditableItemStyle;
			}
		}

		/// <summary>
		/// The RowItem that has been edited (is no more in edit mode).
		/// </summary>		
		public RowItem EditedRowItem
		{
			get
			{
				return m_EditedRowItem;
			}
		}

		/// <summary>
		/// Specifies, whether the changes from the editing should be stored or not.
		/// </summary>		
		public bool SaveChanges
		{
			get
			{
				return m_bSaveChanges;
			}
			set
			{
				m_bSaveChanges = value;
			}
		}

	}
}
