using System.Drawing;

namespace EvreRex
{
	#region Interface
	/// <summary>
	/// The out parameter must be assigned before the implementation returns.
	/// </summary>
	public interface IGatheringItem
	{
		void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow);
	}
	#endregion

	#region Enums
	
	public enum SeparatorVisibilityOption
	{
		/// <summary>
		/// If you set that option, a visual separator will be visible after every row item.
		/// </summary>
		VisibleAfterEveryRow,
		/// <summary>
		/// If you set that option, no visual separator will be visible around the selected row item.
		/// </summary>
		NotVisibleAroundSelectedRow,
		AroundAllRows = VisibleAfterEveryRow
	}


	/// <summary>
	///A value defining how will be animated a row during a selection change.
	/// </summary>
	public enum AnimationDirection
	{
		/// <summary>
		///The row will just leave unchanged.
		/// </summary>
		None,
		/// <summary>
		///The row when is selected will be drawn sliding from left to right.
		/// </summary>
		LeftToRight,
		/// <summary>
		///The row when is selected will be drawn sliding from right to left.
		/// </summary>
		RightToLeft,
		NoAnimate = None,
	}
	
	/// <summary>
	///A value defining the kind of visibility of the scrollbar during the scrolling.
	/// </summary>

	public enum ScrollbarAnimationType
	{
		/// <summary>
		///The scrollbar is always visible during the scrolling.
		/// </summary>
		AlwaysVisible,
		/// <summary>
		///The scrollbar is visible during the scrolling.
		/// </summary>
		VisibleDuringScrolling,
		/// <summary>
		///The scrollbar is never visible during the scrolling.
		/// </summary>
		Off,
		On = AlwaysVisible
	}
	/// <summary>
	/// Define the interface between the control and it’s svolling bars
	/// </summary>
	public interface IVerticallyScrollable
	{
		/// <summary>
		/// Style area indicates the area to reserve to scrollbar.
		/// </summary>
		Rectangle VerticalScrollBarArea { get; }
		/// <summary>
		/// This informs about item style current Offset.
		/// </summary>
		int OffsetY { get; }
		/// <summary>
		/// This informs about the control dimension on current orientation.
		/// Whether the orientation is portrait this indicate the control height.
		/// </summary>
		int VerticalViewDimension { get; }
		/// <summary>
		/// Whether the orientation is Portrait this indicate the document height.
		/// </summary>
		int VerticalDocumentDimension { get; }
	}
	
	
	/// <summary>
	/// Indicates a value defining what are the possible visual states fo a row item plugin.
	/// </summary>
	public enum BackgroundType
	{
		/// <summary>
		/// An image is used to fill the row background.
		/// </summary>
		Image=0,
		/// <summary>
		/// An image is used to fill the row background even if the row wouldn't be completely visible at specified Y coordinate.
		/// </summary>
		StaticBackgroundImage=1,
		/// <summary>
		/// The row is filled with solid color.
		/// </summary>
		Solid=2,
		/// <summary>
		/// The row is filled with gradient of colors.
		/// </summary>
		Gradient=3,
		/// <summary>
		/// The row is not filled, what is behind the row will be visible.
		/// </summary>
		Transparent=4
	}


	
	/// <summary>
	/// Classifies how the editing is finished
	/// </summary>
	public enum EditingFinishedType
	{
		Save,
		Discard,
		SaveChanges = Save
	}
	
	
	/// <summary>
	/// Values number from 0 in declaration order, so inserting a member shifts any stored numbers.
	/// </summary>
	public enum ItemChangeType
	{
		DimensionsChanged,
		ContentChanged,
		NoVisualChanged,
		AllRowItemsRemoved,
		RowItemInserted,
		OneRowItemRemoved
	}
	#endregion
	
	#region Ended handlers
	
	public delegate void GatheringItemEventHandler(object sender, GatheringItemEventArgs args);

	/// <summary>
	/// Sent to notificate a changing related to a single item.
	/// </summary>
	public delegate void RowItemChangedEventHandler(object sender, ItemChangedEventArgs e);
	
	/// <summary>
	/// Sent when the control is edited
	/// </summary>
	public delegate void EditingEventHandler(object sender, EditingEventArgs e);
	
	#endregion

	#region modified 20-Nov-08
	
	public delegate void RowItemClickedEventHandler(object sender, RowItemClickedEventArgs args);
	#endregion
	
	#region modified Mar-09
	
	
	/// <summary>
	/// Values number from 0 in declaration order, so inserting a member shifts any stored numbers.
	/// </summary>
	public enum SelectionType
	{
		ByMouse,
		ByKeyboard,
		ByDeveloper,
		ByDataBindingPositionChanged,
		Unknown,
		Item
	}
	
	public enum LongItemClickOptionType
	{
		AnyRowItem, 
		OnlySelectedRowItem
	}
	#endregion

	#region modified 07-May-09
	
	#endregion

	#region modified 08-May-09
	
	/// <summary>
	/// Define the signature of delegates that can handle a Scrolling event 
	/// </summary>
	/// <param name="sender">Reference to the object that sent the event</param>
	/// <param name="args">Some additional information about the event</param>
	public delegate void ScrollingEventHandler(object sender, ScrollingEventArgs args);
	#endregion
	
	#region modified 12-May-09
	
	/// <summary>
	/// Define the signature of delegates that can handle a SelectedIndexChanged event.
	/// </summary>
	/// <param name="sender">Reference to the object that sent the event</param>
	/// <param name="args">Some additional information about the event</param>
	public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs args);
	
	public delegate void ItemClickedEventHandler(object sender, ItemClickedEventArgs args);
	
	/// <summary>
	/// Define the signature of delegates that can handle an AutoEditingBegin event.
	/// </summary>
	/// <param name="sender">Reference to the object that sent the event</param>
	/// <param name="args">Some additional information about the event</param>
	public delegate void AutoEditingBeginEventHandler(object sender, AutoEditingBeginEventArgs args);
	
	/// <summary>
	/// Define the signature of delegates that can handle an AutoEditingEnd event.
	/// </summary>
	/// <param name="sender">Reference to the object that sent the event</param>
	/// <param name="args">Some additional information about the event</param>
	public delegate void AutoEditingEndEventHandler(object sender, AutoEditingEndEventArgs args);
	#endregion

	#region modified 25-May-09
	
	public delegate void EditingBegunEventHandler(object sender, EditingBegunEventArgs args);
	
	#endregion
		
	#region modified Oct-09

	public delegate void SelectedItemChangingHandler(object sender, IndexEventArgs e);
	#endregion
	
	#region modified 26-May-09
	
	#endregion
}
