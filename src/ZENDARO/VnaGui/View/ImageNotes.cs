/*
 * Holds a note's text, font and color as freely settable properties behind the IImageNote
 * interface.
 */
using System.Drawing;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;

namespace ZENDARO.VnaGui.View
{
	//=========================
	// ImageNotes Class
	//=========================
	public class ImageNotes : IImageNote
	{
		public string Text { get; set; }
		public Font Font { get; set; }
		public Color Color { get; set; }
		/// <summary>
		/// Text and Font stay null until assigned.
		/// </summary>
		public ImageNotes() { }
	}
}
