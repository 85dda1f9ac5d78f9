using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using EvreRex.Common;
using EvreRex.Common.TextRenderer;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// A transparent picture box: draws one png image (from the resources of the assembly that
    /// sets it, or from a file) over the parent's background, with an optional text on top. It
    /// has no pressed or focused state; taps arrive as the usual Click, MouseDown and MouseUp.
    /// </summary>
    /// <remarks>
    /// Written for the GUI (the library that shipped it is not in the tree), with the members the
    /// GUI uses; image placement, text margins and alignment come from TButtonBase.
    /// </remarks>
    public class TPictureBox : TButtonBase
    {
        /// <summary>
        /// The picture, loaded from assembly resources or from a file.
        /// </summary>
        private PngImage m_Png = null;

        public TPictureBox()
        {
            Size = new Size(100, 50);
        }

        /// <summary>
        /// The picture, by the name of a png resource of the assembly that sets the property.
        /// </summary>
        [Category("Image from resources")]
        [Description("Sets the image to a resource stored in the calling assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        [Browsable(true)]
        public virtual string ImageResx
        {
            get { return GetPngImageFromResxString(m_Png); }
            set { SetPngImageFromResxString(ref m_Png, ref m_Image, value, Assembly.GetCallingAssembly()); }
        }

        protected virtual bool ShouldSerializeImageResx()
        {
            return !String.IsNullOrEmpty(ImageResx);
        }

        /// <summary>
        /// The picture, by the path of a png file. Shares the picture with ImageResx; the one set
        /// last wins.
        /// </summary>
        [Category("Image from file")]
        [Description("Sets the image to a png file.")]
        [Browsable(true)]
        public virtual string ImageFile
        {
            get { return GetPngImageFromFileString(m_Png); }
            set { SetPngImageFromFileString(ref m_Png, ref m_Image, value); }
        }

        protected virtual bool ShouldSerializeImageFile()
        {
            return false;
        }

        /// <summary>
        /// The image the designer showed. Kept for the designer files that still set it; at run
        /// time the picture comes from ImageResx or ImageFile only.
        /// </summary>
        [Browsable(false)]
        [Category("Image in Design-time")]
        public virtual Bitmap ImageInDesignTimeOnly
        {
            get { return m_Png != null ? m_Png.ImageInDesignerOnly : null; }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeImageInDesignTimeOnly()
        {
            return false;
        }

        /// <summary>
        /// Another name of ImageInDesignTimeOnly that older designer files set.
        /// </summary>
        [Browsable(false)]
        public virtual Bitmap ImageInDesignTime
        {
            get { return ImageInDesignTimeOnly; }
            set { ImageInDesignTimeOnly = value; }
        }

        protected virtual bool ShouldSerializeImageInDesignTime()
        {
            return false;
        }

        /// <summary>
        /// The rendered picture (background, image, text), rebuilt after each change.
        /// </summary>
        protected override Bitmap CurrentImage
        {
            get
            {
                if (Image == null && Width > 0 && Height > 0)
                {
                    RenderImageOnBitmap(out m_Image, m_Png);
                }
                return Image;
            }
        }

        /// <summary>
        /// Size that text takes when drawn wrapped inside bounds less the text margins (the
        /// margins are not included in the result).
        /// </summary>
        public Size MeasureStringEx(string text, Rectangle bounds)
        {
            Rectangle textArea = new Rectangle(bounds.X + TextMarginLeft, bounds.Y + TextMarginTop,
                                               bounds.Width - TextMarginLeft - TextMarginRight,
                                               bounds.Height - TextMarginTop - TextMarginBottom);
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics gr = Graphics.FromImage(bmp))
                return TextWrapper.MeasureWrappedText(gr, textArea, text, Font);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeObject<PngImage>(ref m_Png);
            }
            base.Dispose(disposing);
        }

        protected override string ControlText
        {
            get { return string.Empty; }
        }
    }
}
