using System.Drawing;

namespace EvreRex.TrackBar
{
	/// <summary>
	/// State of a thumb drag between mouse down and mouse up (the field names are the ones the
	/// TrackBar code uses).
	/// </summary>
	internal class DragState
	{
		/// <summary>
		/// True while the thumb is being dragged.
		/// </summary>
		internal bool ci;
		/// <summary>
		/// The last mouse point of the drag.
		/// </summary>
		internal Point cj;
		/// <summary>
		/// Pixels moved along the track that are not yet turned into whole value steps.
		/// </summary>
		internal int ck;
	}
}
