/*
 * A list item that draws its name as text, filled black with yellow text when pressed and black
 * text otherwise. Its hit rectangle and text rectangle are rebuilt from Location and Size. Size
 * sets the rectangle's dimensions without touching the text rectangle, and Location moves both and
 * insets the text by margin. Size therefore has to be set before Location for the text to get a
 * width, which is the order TextContactsList uses. The brushes and font are static and shared by
 * all instances.
 */
using System.Drawing;


namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// TextContact.
	/// </summary>
	public class TextContact : ISlidingListItem
	{
		// Fields
		private static Brush brush;
		private static Brush brushPressed;
		private static Font font;
		/// <summary>
		/// Left inset of the text in pixels; the constructor sets it to 4.
		/// </summary>
		private int margin;
		private string name;
		private Bitmap image;
		private Point location;
		private bool pressed;
		private Rectangle rectangle;
		private Size size;
		private Rectangle textRectangle;
		// Constructors

		public TextContact ()
		{
			// These statics are reassigned by every constructor call, so all instances draw with
			// the objects from the latest construction.
			brush = new SolidBrush (Color.Yellow);
			brushPressed = new SolidBrush (Color.Black);
			font = new Font ("Arial", 12.0f, FontStyle.Bold);
			this.name = "";
			this.margin = 4;
		}
		// Properties

		public Bitmap Image {
			get {
				return this.image;
			}
			set {
				// Rescales the given image into a new bitmap of the current Size, so Size must be
				// non-zero before this is assigned.
				Bitmap bmp = new Bitmap (this.size.Width, this.size.Height);
				Graphics g = Graphics.FromImage (bmp);
				g.DrawImage (value, new Rectangle (0, 0, this.size.Width, this.size.Height), new Rectangle (0, 0, value.Width, value.Height), GraphicsUnit.Pixel);
				g.Dispose ();
				this.image = bmp;
			}
		}

		public Point Location {
			get {
				return this.location;
			}
			set {
				this.location = value;
				// Width and height come from the existing rectangle. For example, size 480×19 at
				// (0,38) gives the rectangle (0,38,480,19) and the text rectangle (4,38,476,19).
				this.rectangle = new Rectangle (this.location.X, this.location.Y, this.rectangle.Width, this.rectangle.Height);
				this.textRectangle = new Rectangle (this.location.X + this.margin, this.location.Y, this.rectangle.Width - this.margin, this.rectangle.Height);
			}
		}

		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		public bool Pressed {
			get {
				return this.pressed;
			}
			set {
				this.pressed = value;
			}
		}

		public Rectangle Rectangle {
			get {
				return this.rectangle;
			}
		}

		public Size Size {
			get {
				return size;
			}
			set {
				size = value;
				// Does not touch textRectangle, which keeps its old size until Location is
				// assigned again.
				rectangle = new Rectangle (location.X, location.Y, size.Width, size.Height);
			}
		}
		// Methods

		public void CallClickAction ()
		{
		}

		#region ISlidingListItem Members

		public void Paint (Graphics graphics)
		{
			// Pressed draws yellow text on a black fill; otherwise black text is drawn over
			// whatever lies beneath.
			if (this.pressed)
			{
				graphics.FillRectangle (TextContact.brushPressed, this.rectangle);
				graphics.DrawString (this.name, TextContact.font, TextContact.brush, this.textRectangle);
			}
			else
			{
				graphics.DrawString (this.name, TextContact.font, TextContact.brushPressed, this.textRectangle);
			}
		}
		#endregion
	}
}
