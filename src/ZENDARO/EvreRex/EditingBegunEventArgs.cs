namespace EvreRex
{
	/// <summary>
	/// Contains the information about the EditingBegun event.
	/// </summary>
	public class EditingBegunEventArgs
	{
		private EditableItemStyle m_EditableItemStyle;
		private RowItem m_EditedRowItem;
		
		/// <summary>
		/// Initializes a new EditingBegunEventArgs class.
		/// </summary>
		/// <param name="anEditableItemStyle">The editable item style, that begins editing.</param>
		/// <param name="aRowItem">The edited rowItem.</param>
		public EditingBegunEventArgs(EditableItemStyle anEditableItemStyle, RowItem aRowItem)
		{
			m_EditableItemStyle = anEditableItemStyle;
			m_EditedRowItem = aRowItem;
		}

		/// <summary>
		/// The EditableItemStyle that is in use.
		/// </summary>		
		public EditableItemStyle EditableItemStyle
		{
			get
			{
				return m_EditableItemStyle;
			}
		}

		/// <summary>
		/// The RowItem that is in edit mode. This member can be used by EditingBegun determination (concretly its EditData member).
		/// </summary>		
		public RowItem EditedRowItem
		{
			get
			{
				return m_EditedRowItem;
			}
		}

	}
}
