/*
 * Lets an item style report document and view sizes, bounds and scrolling state.
 */
using System.Drawing;

namespace EvreRex
{
	public interface IScrollableItemStyle
	{
		Size GetDocumentDimensions(Graphics gr, RowItem rowItem);
		Size GetViewDimensions(Graphics gr); 
		
		bool ScrollingEnabled{ get; set; }
		
		Rectangle Bounds { get; }
	}
}
