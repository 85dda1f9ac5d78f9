using System;
using System.Drawing;

namespace EvreRex
{
	#region ScrollingEventArgs class

	/// <summary>
	/// The class defines the arguments of the Scrolling event.
	/// </summary>
	public class ScrollingEventArgs : EventArgs
	{
		#region Attributes
		
		// view offset after the scrolling occured
		Point mViewOffset = Point.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of the ScrollingEventArgs class.
		/// </summary>
		/// <param name="aViewOffset">A resulting view offset.</param>
		public ScrollingEventArgs( Point aViewOffset )
		{
			// The offset is fixed when the object is constructed. Handlers cannot change it.
			mViewOffset = aViewOffset;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns a current view offset.
		/// </summary>
		public Point ViewOffset
		{
			// The view offset as it stands after the scroll has been applied.
			get{ return mViewOffset; }
		}

		#endregion
	}
	#endregion
}
