/*
 * Shows an image given as bytes inside a scrollable preview dialog with a title bar, a message bar
 * and an optional side menu. Setting ImageArray decodes the bytes, or falls back to a placeholder
 * image on null, then sizes the picture box to the image and resets scrolling. PreviewType chooses
 * the message text and whether the menu is shown. Arrow keys and mouse presses move CtrlPanel's
 * scroll position. Enter, Escape and the close button hide the form rather than close it,
 * disposing the current image first, while IsMenuPressed reports whether the preview was
 * confirmed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.ImageHelper;
using ZENDARO.Gui.Properties;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
	public partial class ImagePreviewForm : EvreRex.TransparentControls.TForm
	{
		/// <summary>
		/// Pixels moved per arrow key press.
		/// </summary>
		private const int ScrollStep = 5;
		private Color _messageColor;
		private Font _messageFont;
		private string _strMessage = "";
		private byte[] _imageBytes;
		private PreviewTypeEnum _type;
		/// <summary>
		/// Created with a reference to this form and hosted inside MenuPanel.
		/// </summary>
		private readonly ImagePreviewMenu _menu;
		private readonly object _lockObj = new object();
		/// <summary>
		/// Set by Enter on a measurement preview or by HandleUpdates; cleared by Escape, by Enter
		/// on other previews and on each activation.
		/// </summary>
		private bool _menuPressed;
		/// <summary>
		/// Owned by the form: disposed when replaced, when hidden and in Dispose.
		/// </summary>
		private Image _image;

		public ImagePreviewForm()
		{
			_messageColor = Color.Black;
			_messageFont = new Font("Arial", 12, FontStyle.Regular);
			InitializeComponent();
			// Must follow InitializeComponent, because MenuPanel does not exist before it.
			_menu = new ImagePreviewMenu(this);
			MenuPanel.Controls.Add(_menu);
		}

		public byte[] ImageArray
		{
			set
			{
				_imageBytes = value;
				if (_image != null)
				{
					_image.Dispose();
					_image = null;
				}
				// Scroll back to the top-left so the new image is not shown at the previous
				// image's offset.
				CtrlPanel.AutoScrollPosition = new Point(0, 0);
				_image = value != null ? _imageBytes.ByteArrayToImage() : Resources.NoPreview;
				// Sizing the picture box to the image is what gives CtrlPanel's auto-scroll its
				// range; smaller images are simply shown at full size.
				ImageArea.Size = _image.Size;
				ImageArea.SizeMode = PictureBoxSizeMode.CenterImage;
				ImageArea.Image = _image;
				Invalidate();
			}
		}
		
		public Font MessageFont
		{
			get { return _messageFont; }
			set
			{
				_messageFont = value;
				MessagePanel.Invalidate();
			}
		}

		public void UpdateFontTitle()
		{
			// Also called from the Load handler, so the title font follows the font factory once
			// the form loads.
			TitleLabel.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
		}

		public PreviewTypeEnum PreviewType
		{
			set
			{
				_type = value;
				// A measurement preview gets the message naming Enter and Escape plus the side
				// menu; every other type gets the Escape-only message and hides the menu.
				if (_type == PreviewTypeEnum.Measurement)
				{
					Message = ResourceManager.Instance.GetString("DialogMsgRecallPreviewEnterESC");
					MenuVisible = true;
				}
				else
				{
					Message = ResourceManager.Instance.GetString("DialogMsgRecallPreviewESC");
					MenuVisible = false;
				}
			}
		}

		public string Title
		{
			get { return TitleLabel.Text; }
			set { TitleLabel.Text = value; }
		}

		public Color MessageColor
		{
			// Only stored, without a repaint, so the new colour appears on the message bar's next
			// paint.
			set { _messageColor = value; }
		}

		public string Message
		{
			set
			{
				_strMessage = value;
				MessagePanel.Invalidate();
			}
		}

		public bool MenuVisible
		{
			get { return MenuPanel.Visible; }
			set
			{
				MenuPanel.Visible = value;
				MenuSeparator.Visible = value;
			}
		}

		public bool IsMenuPressed
		{
			get { return _menuPressed; }
		}

		/// <summary>
		/// Confirms the preview and hides the form, the same result as Enter on a measurement
		/// preview.
		/// </summary>
		internal void HandleUpdates()
		{
			_menuPressed = true;
			HideControl();
		}

		private void ImagePreviewFormKeyDown(object sender, KeyEventArgs e)
		{
			// Only keys that set this are marked handled, so F4, F5 and any other key pass through
			// unchanged.
			bool handled = false;
			int delta = 0;

			lock(_lockObj)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						// For a measurement Enter counts as confirmation through IsMenuPressed;
						// otherwise it closes the same way Escape does.
						if (_type == PreviewTypeEnum.Measurement)
						{
							_menuPressed = true;
							handled = true;
							HideControl();
						}
						else
						{
							_menuPressed = false;
							handled = true;
							HideControl();
						}
						break;

					case Keys.Escape:
						_menuPressed = false;
						handled = true;
						HideControl();
						break;

					case Keys.Right:
						handled = true;
						// AutoScrollPosition reads back negative offsets, so moving right
						// subtracts. At X = -20 this gives -25, which HandleScrollPosition turns
						// into 25, scrolling 5 pixels right.
						delta = CtrlPanel.AutoScrollPosition.X - ScrollStep;
						HandleScrollPosition(true, delta);
						break;

					case Keys.Left:
						handled = true;
						delta = CtrlPanel.AutoScrollPosition.X + ScrollStep;
						// At the left edge X is 0 and delta would be 5; Math.Abs in
						// HandleScrollPosition would turn that into a rightward scroll, so the key
						// does nothing instead.
						if (delta > 0)
							break;
						HandleScrollPosition(true, delta);
						break;

					case Keys.Up:
						handled = true;
						delta = CtrlPanel.AutoScrollPosition.Y + ScrollStep;
						// Same edge guard as Left, applied to the top edge.
						if (delta > 0)
							break;
						HandleScrollPosition(false, delta);
						break;

					case Keys.Down:
						handled = true;
						delta = CtrlPanel.AutoScrollPosition.Y - ScrollStep;
						HandleScrollPosition(false, delta);
						break;

					case Keys.F4:
						break;

					case Keys.F5:
						break;
				}
			}

			if (handled == true)
				e.Handled = true;
		}

		/// <summary>
		/// Disposes the image before hiding, so the form instance can be shown again once a new
		/// ImageArray is set.
		/// </summary>
		private void HideControl()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
			Hide();
		}

		/// <summary>
		/// Draws a two-pixel bevel around the message bar, dark and white at top and left and greys
		/// at bottom and right, then the message text at (5, 4).
		/// </summary>
		private void MessagePanelPaint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;
			using (var brush = new SolidBrush(Color.FromArgb(0, 0, 0)))
			{
				// paint outer border
				g.FillRectangle(brush, 0, 0, MessagePanel.Width, 1); // top            
				g.FillRectangle(brush, 0, 0, 1, MessagePanel.Height); // left

				// paint inner border
				brush.Color = Color.FromArgb(255, 255, 255);
				g.FillRectangle(brush, 1, 1, MessagePanel.Width - 3, 1); // top            
				g.FillRectangle(brush, 1, 1, 1, MessagePanel.Height - 3); // left

				// fill at bottom
				brush.Color = Color.FromArgb(167, 167, 167);
				g.FillRectangle(brush, 1, MessagePanel.Height - 1, MessagePanel.Width - 1, 1); // bottom
				g.FillRectangle(brush, MessagePanel.Width - 1, 1, 1, MessagePanel.Height - 1); // right

				// mark solid border bottom, right
				brush.Color = Color.FromArgb(96, 96, 96);
				g.FillRectangle(brush, 1, MessagePanel.Height - 2, MessagePanel.Width - 2, 1); // bottom
				g.FillRectangle(brush, MessagePanel.Width - 2, 1, 1, MessagePanel.Height - 2); // right
			}

			// draw message
			using (var brush = new SolidBrush(_messageColor))
			{
				g.DrawString(_strMessage, MessageFont, brush, 5, 4);
			}
		}

		private void BasePanelPaint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;
			// Clears with the form's background first, so the border is drawn on a fresh surface
			// each time.
			g.Clear(BackColor);
			using (var brush = new SolidBrush(Color.FromArgb(176, 176, 176)))
			{
				// paint outer border
				g.FillRectangle(brush, 0, 0, BasePanel.Width - 1, 1); // top
				g.FillRectangle(brush, 0, 0, 1, BasePanel.Height); // left

				// paint inner border
				brush.Color = Color.FromArgb(130, 130, 130);
				g.FillRectangle(brush, 1, 1, BasePanel.Width - 2, 1); // top
				g.FillRectangle(brush, 1, 1, 1, BasePanel.Height - 3); // left

				// fill at bottom
				brush.Color = Color.FromArgb(59, 59, 59);
				g.FillRectangle(brush, 1, BasePanel.Height - 1, BasePanel.Width - 1, 1); // bottom
				g.FillRectangle(brush, BasePanel.Width - 1, 0, 1, BasePanel.Height); // right

				// set solid bottom, right
				brush.Color = Color.FromArgb(72, 72, 72);
				g.FillRectangle(brush, 1, BasePanel.Height - 2, BasePanel.Width - 2, 1); // bottom
				g.FillRectangle(brush, BasePanel.Width - 2, 1, 1, BasePanel.Height - 2); // right
			}
		}

		private void OuterCenterPaint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;
			g.Clear(BackColor);
			using (var brush = new SolidBrush(Color.FromArgb(0, 0, 0)))
			{
				//paint outer border
				g.FillRectangle(brush, 0, 0, OuterCenter.Width, 1); // top            
				g.FillRectangle(brush, 0, 0, 1, OuterCenter.Height); // left

				// paint inner border
				brush.Color = Color.FromArgb(255, 255, 255);
				g.FillRectangle(brush, 1, 1, OuterCenter.Width - 3, 1); // top
				g.FillRectangle(brush, 1, 1, 1, OuterCenter.Height - 3); // left

				// fill at bottom
				brush.Color = Color.FromArgb(167, 167, 167);
				g.FillRectangle(brush, 1, OuterCenter.Height - 1, OuterCenter.Width - 1, 1); // bottom
				g.FillRectangle(brush, OuterCenter.Width - 1, 1, 1, OuterCenter.Height - 1); // right

				// set solid bootom, right
				brush.Color = Color.FromArgb(96, 96, 96);
				g.FillRectangle(brush, 1, OuterCenter.Height - 2, OuterCenter.Width - 2, 1); // bottom
				g.FillRectangle(brush, OuterCenter.Width - 2, 1, 1, OuterCenter.Height - 2); // right
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Both panels draw borders from their current size, so they must repaint when the form
			// resizes.
			OuterCenter.Invalidate();
			BasePanel.Invalidate();
		}
		private void ImagePreviewFormActivated(object sender, EventArgs e)
		{
			// Clears any earlier confirmation so each showing starts unconfirmed.
			_menuPressed = false;
		}

		/// <summary>
		/// Set by a mouse press and cleared by the next mouse move, so each press recentres the
		/// view once rather than dragging.
		/// </summary>
		private bool _handleMouseMove = false;

		private void ImageAreaMouseDown(object sender, MouseEventArgs e)
		{
			_handleMouseMove = true;
		}

		private void HandleScrollPosition(bool isHorizontal, int delta)
		{
			// The setter takes positive offsets while the getter returns negative ones, so the
			// axis being kept is negated and the new value goes through Math.Abs.
			if (isHorizontal)
				CtrlPanel.AutoScrollPosition = new Point(Math.Abs(delta), -CtrlPanel.AutoScrollPosition.Y);
			else
				CtrlPanel.AutoScrollPosition = new Point(-CtrlPanel.AutoScrollPosition.X, Math.Abs(delta));
		}

		/// <summary>
		/// Scrolls so the point under the mouse moves to the panel's centre. With a 400x300 panel
		/// the centre is (200, 150); with the image at (3, 4) and the mouse at (250, 200) the point
		/// is (253, 204), so the view scrolls 53 right and 54 down.
		/// </summary>
		private void ImageAreaMouseMove(object sender, MouseEventArgs e)
		{
			if (_handleMouseMove)
			{
				Point ctrlCenter = new Point(CtrlPanel.Width / 2, CtrlPanel.Height / 2);
				Point clickedPosition = new Point(ImageArea.Location.X + e.X, ImageArea.Location.Y + e.Y);
				Point difPosition = new Point(ctrlCenter.X - clickedPosition.X, ctrlCenter.Y - clickedPosition.Y);

				// anpassen der ScrollPosition auf dem Scrollbalken.
				CtrlPanel.AutoScrollPosition = new Point(Math.Abs(CtrlPanel.AutoScrollPosition.X) + -1 * difPosition.X, Math.Abs(CtrlPanel.AutoScrollPosition.Y) + -1 * difPosition.Y);
			}
			_handleMouseMove = false;
		}

		private void CtrlPanelMouseDown(object sender, MouseEventArgs e)
		{
			_handleMouseMove = true;
		}

		private void CtrlPanelMouseMove(object sender, MouseEventArgs e)
		{
			if (_handleMouseMove)
			{
				int width = 0;
				int height = 0;
				// When the image is narrower or shorter than the panel, its size is subtracted
				// from the centre on that axis. For a 486-pixel-wide panel, a 100-pixel-wide image
				// and no margin, the centre X is (486 - 100) / 2 = 193.
				if (CtrlPanel.Width > ImageArea.Width)
					width = ImageArea.Width;

				if (CtrlPanel.Height > ImageArea.Height)
					height = ImageArea.Height;

				Point ctrlCenter = new Point((CtrlPanel.Width + CtrlPanel.AutoScrollMargin.Width - width) / 2, (CtrlPanel.Height - height) / 2);
				Point clickedPosition = new Point(ImageArea.Location.X + e.X, ImageArea.Location.Y + e.Y);
				Point difPosition = new Point(ctrlCenter.X - clickedPosition.X, ctrlCenter.Y - clickedPosition.Y);

				// anpassen der ScrollPosition auf dem Scrollbalken.
				CtrlPanel.AutoScrollPosition = new Point(Math.Abs(CtrlPanel.AutoScrollPosition.X) + -1 * difPosition.X, Math.Abs(CtrlPanel.AutoScrollPosition.Y) + -1 * difPosition.Y);
			}
			_handleMouseMove = false;
		}

		private void ImagePreviewFormLoad(object sender, EventArgs e)
		{
			UpdateFontTitle();
			// Replaces the Arial font set in the constructor with the factory's regular 12-point
			// font.
			_messageFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular12);
		}

		private void CloseButtonClick(object sender, EventArgs e)
		{
			// Leaves _menuPressed unchanged, so closing this way keeps whatever value the flag
			// already has.
			HideControl();
		}
	}
}
