using System;

namespace EvreRex
{
	#region SelectedIndexChangedEventArgs class

	/// <summary>
	/// The class defines the arguments of the SelectedIndexChanged event.
	/// </summary>
	public class SelectedIndexChangedEventArgs : EventArgs 
	{
		#region Attributes

		// type of the selection
		SelectionType mSelection = SelectionType.Unknown;

		#endregion
		#region Constructors

		/// <summary>
		/// Creates an instance of the SelectedIndexChangedEventArgs class.
		/// </summary>
		/// <param name="aSelection">A Selection type.</param>
		public SelectedIndexChangedEventArgs( SelectionType aSelection )
		{
			// The constructor always replaces the Unknown default with the caller's value.
			mSelection = aSelection;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns a Selection type.
		/// </summary>
		public SelectionType Selection
		{
			// Read-only, so every handler sees the same selection type.
			get{ return mSelection; }
		}

		#endregion
	}
	#endregion
}
