using System.ComponentModel;
using System.Drawing;

using EvreRex.Common.TextRenderer;

namespace EvreRex
{
	/// <summary>
	/// Summary description for ScrollableItemStyleText.
	/// </summary>
	public class ScrollableItemStyleText : ItemStyleText,
		IScrollableItemStyle
	{
		#region Attributes

		/// <summary>
		/// Off by default. Only true is serialized, and Reset restores false.
		/// </summary>
		private bool mScrollingEnabled = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public ScrollableItemStyleText() 	: base()
		{		
		}

		#endregion

		#region Methods

		#region IScrollableItemStyle Methods

		/// <summary>
		/// Gets the content rectangular dimensions.
		/// </summary>
		/// <param name="rowItem">A rowItem to caluclate document dimensions for.</param>
		/// <returns>Size - document dimensions.</returns>
		public Size GetDocumentDimensions( Graphics gr, RowItem rowItem )
		{
			// A missing item, null data or non-string data measures as Size.Empty.
			if ( rowItem == null || rowItem.Data == null || ( rowItem.Data is string  ) == false )
				return Size.Empty;
			
			Size sz = TextWrapper.MeasureWrappedText( gr, this.Bounds, rowItem.Data as string, this.Font );
			// Only the height comes from the wrapped text. The width stays Bounds.Width, so a
			// measured height of 45 gives (Bounds.Width, 45).
			return new Size( this.Bounds.Width, sz.Height );
		}
		
		/// <summary>
		/// Returns the client view dimensions.
		/// </summary>
		/// <returns>Size - view dimensions.</returns>
		public Size GetViewDimensions( Graphics gr )
		{
			// The visible view is the item style's own bounds, regardless of the graphics passed
			// in.
			Rectangle bounds = this.Bounds;
			return new Size( bounds.Width, this.Bounds.Height );
		}


		#endregion

		#region Properties

		/// <summary>
		/// If it is set to false, the control won't be changed irrespective 
		/// whether page can or cannot scroll.
		/// </summary>
		[
		Description( "Enables or disables the scrolling." ),
		Category("Bahavior"),
		Browsable(true)
		]
		public bool ScrollingEnabled
		{
			get{ return mScrollingEnabled; }
			set{ mScrollingEnabled = value; }
		}

		/// <summary>
		/// Written only when enabled, which matches the false default.
		/// </summary>
		protected virtual bool ShouldSerializeScrollingEnabled()
		{
			return this.ScrollingEnabled;
		}
		
		protected virtual void ResetScrollingEnabled()
		{
			this.ScrollingEnabled = false;
		}

		#endregion

		#endregion
	}
}
