using System;
using System.Drawing;

using ZENDARO.Common.ImageHelper;
using ZENDARO.Gui.Properties;

using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Components.EasyTestTool
{
	/// <summary>
	/// Fixed-size dialog that shows an image preview supplied as raw bytes.
	/// </summary>
	public class ImageForm : TForm
	{
		private byte[] _imageBytes;
		private Image _image;
		public ImageForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

		public byte[] ImageArray
		{
			set
			{
				_imageBytes = value;
				
				// The previously decoded image is released before it is replaced.
				if (_image != null)
				{
					_image.Dispose();
					_image = null;
				}
				// Null bytes show the NoPreview placeholder.
				_image = value != null ? _imageBytes.ByteArrayToImage() : Resources.NoPreview;
				// BackgroundImage gets its own Bitmap copy, separate from _image, which is
				// disposed on the next assignment and on close.
				BackgroundImage = new Bitmap(_image);
				Invalidate();
			}
		}

		private void ImageFormClosed(object sender, EventArgs e)
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		#region MANAGE FORM
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// ImageForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImageForm";
			this.Closed += new EventHandler(ImageFormClosed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
