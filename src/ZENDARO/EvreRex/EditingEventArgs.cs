namespace EvreRex
{
	/// <summary>
	/// Contains the information about the EditingEnd event.
	/// </summary>		
	public class EditingEventArgs
	{
		private EditingFinishedType m_EditingFinished;

		/// <summary>
		/// Initializes a new EditingEventArgs class.
		/// </summary>
		/// <param name="editFinishedType">Specifies the EditingFinished time - either save or discard</param>		
		public EditingEventArgs(EditingFinishedType editFinishedType)
		{
			m_EditingFinished = editFinishedType;
		}

		/// <summary>
		/// Get the AfterEditingFinished action - either save or discard.
		/// </summary>		
		public EditingFinishedType AfterEditingFinished
		{
			get
			{
				return m_EditingFinished;
			}
		}
	}
}
