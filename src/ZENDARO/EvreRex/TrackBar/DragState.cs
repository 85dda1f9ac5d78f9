using System.Drawing;

namespace EvreRex.TrackBar
{
	/// <summary>
	/// State of a thumb drag between mouse down and mouse up.
	/// </summary>
	internal class DragState
	{
		/// <summary>
		/// True while the thumb is being dragged.
		/// </summary>
		internal bool IsDragging;
		/// <summary>
		/// The last mouse point of the drag.
		/// </summary>
		internal Point LastPoint;
		/// <summary>
		/// Pixels moved along the track that are not yet turned into whole value steps.
		/// </summary>
		internal int PendingPixels;
	}
}
