using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common;

namespace EvreRex.TransparentControls
{
   /// <summary>
   /// A form that hands its rendered background to the transparent controls on it, as TPanel does
   /// for the controls inside a panel.
   /// </summary>
   /// <remarks>
   /// Written for the GUI, whose forms derive from it (the library that shipped it is not in the
   /// tree). The background image is stretched over the client area; the transparent controls
   /// (DoubleBufferingControl) copy the part under themselves and redraw on GraphicsChanged.
   /// </remarks>
   public class TForm : Form, IControlBitmap, IControlBackground
   {
      private Bitmap _backgroundImage;
      private Bitmap _offscreenImage;

      public TForm()
         : base()
      {
         // A Windows CE form stands where its Location puts it (Mono would cascade it from 22,22).
         StartPosition = FormStartPosition.Manual;
      }

      /// <summary>
      /// Hides Form.BackgroundImage: the image is drawn, stretched, by this form's own background
      /// painting and copied from there by the transparent controls.
      /// </summary>
      [DefaultValue(null)]
      [Browsable(true)]
      [Description("Specifies the background image.")]
      [Category("Appearance")]
      public new Bitmap BackgroundImage
      {
         get { return _backgroundImage; }
         set
         {
            _backgroundImage = value;
            ResetOffscreenImage();
            Invalidate(true);
         }
      }

      public override Color BackColor
      {
         get { return base.BackColor; }
         set
         {
            base.BackColor = value;
            ResetOffscreenImage();
            Invalidate(true);
         }
      }

      /// <summary>
      /// The form's background (back colour and stretched image) at the current client size, built
      /// on first read after a change.
      /// </summary>
      [Browsable(false)]
      public Bitmap OffscreenImage
      {
         get
         {
            if (_offscreenImage == null && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
               _offscreenImage = new Bitmap(ClientSize.Width, ClientSize.Height);
               using (Graphics gfx = Graphics.FromImage(_offscreenImage))
                  DrawBackground(gfx);
            }
            return _offscreenImage;
         }
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         Bitmap offscreen = OffscreenImage;
         if (offscreen != null)
            e.Graphics.DrawImage(offscreen, 0, 0);
         else
            DrawBackground(e.Graphics);
      }

      private void DrawBackground(Graphics gfx)
      {
         gfx.Clear(BackColor);
         if (_backgroundImage != null)
            gfx.DrawImage(_backgroundImage, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
                          new Rectangle(0, 0, _backgroundImage.Width, _backgroundImage.Height), GraphicsUnit.Pixel);
      }

      /// <summary>
      /// A shown form takes the keyboard, as a Windows CE form has it once shown: Mono without a
      /// window manager activates no form, so keys would reach none.
      /// </summary>
      protected override void OnVisibleChanged(EventArgs e)
      {
         base.OnVisibleChanged(e);
         if (Visible && !ContainsFocus)
            Focus();
      }

      protected override void OnResize(EventArgs e)
      {
         ResetOffscreenImage();
         base.OnResize(e);
      }

      /// <summary>
      /// Drops the cached background and tells the controls on the form to fetch the new one.
      /// </summary>
      private void ResetOffscreenImage()
      {
         if (_offscreenImage != null)
         {
            _offscreenImage.Dispose();
            _offscreenImage = null;
         }
         OnGraphicsChanged(EventArgs.Empty);
      }

      #region IControlBitmap Members

      public void GetMyBackground(Graphics gfx, Rectangle area)
      {
         Bitmap offscreen = OffscreenImage;
         if (offscreen != null)
            gfx.DrawImage(offscreen, 0, 0, area, GraphicsUnit.Pixel);
         else
            gfx.Clear(BackColor);
      }

      public event GraphicsChangedEventHandler GraphicsChanged;

      protected virtual void OnGraphicsChanged(EventArgs e)
      {
         if (GraphicsChanged != null)
            GraphicsChanged(this, e);
      }

      #endregion

      protected override void Dispose(bool disposing)
      {
         if (disposing && _offscreenImage != null)
         {
            _offscreenImage.Dispose();
            _offscreenImage = null;
         }
         base.Dispose(disposing);
      }
   }
}
