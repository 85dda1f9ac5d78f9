using System;

namespace EvreRex
{
	/// <summary>
	/// Describes the kind of change applied to row item.
	/// </summary>		
	public class ItemChangedEventArgs : EventArgs
	{
		private ItemChangeType mChangeType;

		/// <summary>
		/// Initializes a new ItemChangedEventArgs class.
		/// </summary>
		/// <param name="aType">The ItemChangeType that was applied to a row.</param>
		public ItemChangedEventArgs(ItemChangeType aType)
		{
			mChangeType = aType;
		}
	
		/// <summary>
		/// The change type that has been applied to RowItem.
		/// </summary>		
		public ItemChangeType ChangeType
		{
			get
			{
				return mChangeType;
			}
		}

	}
}
