namespace EvreRex
{
	/// <summary>
	/// Defines the event that is fired, when the auto editing begins.
	/// </summary>
	public class AutoEditingBeginEventArgs
	{
		private AutoEditableItemStyle m_AutoEditableItemStyle;
		private RowItem m_EditedRowItem;

		/// <summary>
		/// Defaults to true: editing starts unless a handler sets this to false.
		/// </summary>
		private bool m_bShouldEditingBegin = true;

		/// <summary>
		/// Initializes a new AutoEditingBeginEventArgs class.
		/// </summary>
		/// <param name="anAutoEditableItemStyle">The AutoEditableItemStyle, that begins editing.</param>
		/// <param name="aRowItem">The RowItem, whose data are edited.</param>
		public AutoEditingBeginEventArgs(AutoEditableItemStyle anAutoEditableItemStyle, RowItem aRowItem)
		{
			m_AutoEditableItemStyle = anAutoEditableItemStyle;
			m_EditedRowItem = aRowItem;
		}

		/// <summary>
		/// Gets the AutoEditableItemStyle, that begins editing.
		/// </summary>		
		public AutoEditableItemStyle AutoEditableItemStyle
		{
			get
			{
				return m_AutoEditableItemStyle;
			}
		}

		/// <summary>
		/// Identifies the item (RowItem), that is presently edited.
		/// </summary>		
		public RowItem EditedRowItem
		{
			get
			{
				return m_EditedRowItem;
			}
		}

		/// <summary>
		/// Specifies, whether the editing should be began or not.
		/// </summary>		
		public bool ShouldEditingBegin
		{
			get
			{
				return m_bShouldEditingBegin;
			}
			set
			{
				m_bShouldEditingBegin = value;
			}
		}



	}
}
