/*
 * Wraps a PNG as a designer component. On Windows CE the image comes from a file beside the
 * assembly, an embedded resource or a byte array; it is decoded into a NativeImage and its pixel
 * size is cached in size. On any other platform, which IsDesignMode treats as the designer, only
 * the ImageInDesignerOnly bitmap is used for drawing and for Size. ImageFromFile and ImageFromResx
 * clear each other, so only the source set last is kept. When WinCESettings.UsePngLibrary is on, a
 * file is not decoded at load time: its size is read with a Bitmap, and Draw passes the file path
 * to PngNativeRenderer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using EvreRex;
using EvreRex.Common;

namespace EvreRex.Common
{
    /// <summary>
    /// Component wrapping a png image which is drawn by the native imaging API or by PNGNative.dll.
    /// </summary>
    public class PngImage : System.ComponentModel.Component, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// Backing delegate for PropertyChanged. The synchronized add and remove lock on the
        /// instance, so two threads subscribing at once cannot lose a handler.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                propertyChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                propertyChanged -= value;
            }
        }

        /// <summary>
        /// Only the ImageInDesignerOnly setter and SetUseColorKey raise this. The file and resource
        /// setters change the image without any notification.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
        }

        #endregion INotifyPropertyChanged

        #region Properties

        /// <summary>
        /// Decoded image owned by this component. Dispose releases it, and so does clearing a
        /// source name or calling one of the Load methods.
        /// </summary>
        private NativeImage image;

        /// <summary>
        /// Loading, sizing and drawing go through these virtual accessors. Dispose and the Load
        /// methods read the field directly, so an override does not change what those release.
        /// </summary>
        internal virtual NativeImage GetNativeImage()
        {
            return image;
        }

        internal virtual void SetNativeImage(NativeImage value)
        {
            image = value;
        }

        private string imageFromFile;
        public virtual string ImageFromFile
        {
            get { return imageFromFile; }
            // Assigning a file name blanks the resource name, so ShouldSerializeImageFromResx
            // turns false and the designer persists only the file source.
            set
            {
                imageFromFile = value;
                imageFromResx = string.Empty;

                // A null or empty name releases an image that is already loaded and stops there,
                // which leaves size at its last value.
                if ((value == null || value.Length == 0) &&
                    (GetNativeImage() != null))
                {
                    GetNativeImage().Dispose();
                    SetNativeImage(null);
                    return;
                }
                // In the designer only the name is stored; the file is read only on the device.
                if (imageFromFile != null && IsDesignMode == false)
                {
                    // Okay we are running on a device and not in the designer.

                    string pathToAssembly = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                    // The name is taken relative to the directory of the assembly's CodeBase. For
                    // example, directory "\Program Files\App" and value "img\logo.png" give
                    // "\Program Files\App\img\logo.png".
                    string imagePath = pathToAssembly + "\\" + value;

                    // A missing file shows a warning and returns, leaving any earlier image and
                    // size in place.
                    if (!File.Exists(imagePath))
                    {
                        MessageBox.Show("Failed to load " + imageFromFile + ". Image file does not exist.", "ImageRessources",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // Without the native library the file is decoded now. The extension test
                    // lowercases first, so "Logo.PNG" is accepted.
                    if (WinCESettings.UsePngLibrary == false)
                    {
                        try
                        {
                            if (Path.GetExtension(imagePath).ToLower() != ".png")
                            {
                                MessageBox.Show("Failed to load " + imageFromFile + ". File must have PNG format.", "ImageRessources",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return;
                            }
                            SetNativeImage(NativeImage.FromFile(imagePath));
                            // The cached size is what the Size getter returns on the device.
                            size = new System.Drawing.Size(GetNativeImage().GetSize().Width, GetNativeImage().GetSize().Height);
                        }
                        catch (Exception)
                        {
                            // Decode errors are reported in a message box and not thrown, so
                            // assigning the property never fails for a bad file.
                            MessageBox.Show("Failed to load " + imageFromFile + ". File seems to be no valid png file.", "ImageRessources",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        // With the native library only the dimensions are read and no NativeImage
                        // is created. Draw later renders the file by its path.
                        size = CalcSizeofPng(imagePath);
                    }
                }
            }
        }

        /// <summary>
        /// Designer serialization hook: when this returns false, the property is left out of the
        /// generated code.
        /// </summary>
        protected virtual bool ShouldSerializeImageFromFile()
        {
            return (imageFromFile != null && !imageFromFile.Equals(string.Empty));
        }

        private string imageFromResx;
        public virtual string ImageFromResx
        {
            get { return imageFromResx; }
            set {
                imageFromResx = value;
                // Mirrors the file setter: setting a resource name blanks the file name, so only
                // one source is persisted.
                imageFromFile = string.Empty;
                if ((value == null || value.Length == 0) &&
                    (GetNativeImage() != null))
                {
                    GetNativeImage().Dispose();
                    SetNativeImage(null);
                    return;
                }
                if (IsDesignMode == false && value != null)
                {
                    // Okay we are running on a device and not in the designer.
                    try
                    {
                        if (Path.GetExtension(imageFromResx).ToLower() != ".png")
                        {
                            MessageBox.Show("Failed to load " + imageFromResx + ". File must have PNG format.", "ImageRessources",
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }
                        // GetCallingAssembly names the assembly whose code invoked this setter,
                        // typically the form that assigns the property, not the assembly that
                        // holds PngImage.
                        Assembly assembly = Assembly.GetCallingAssembly();
                       // The name may be partial. FromAssembly takes the first manifest resource
                       // name that contains it, or else the name as given.
                       SetNativeImage(NativeImage.FromAssembly(assembly, imageFromResx));
                       size = new System.Drawing.Size(GetNativeImage().GetSize().Width, GetNativeImage().GetSize().Height);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Failed to load " + imageFromResx + ". Embedded ressource seems to be no valid png file.", "ImageRessources",
                           MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        protected virtual bool ShouldSerializeImageFromResx()
        {
            return (imageFromResx != null && !imageFromResx.Equals(string.Empty));
        }

        private Bitmap imageInDesignerOnly;
        public virtual Bitmap ImageInDesignerOnly
        {
            get { return imageInDesignerOnly; }
            set
            {
                // The old bitmap is disposed before it is replaced, so the component owns any
                // bitmap assigned here and the caller must not dispose it again.
                if (imageInDesignerOnly != null)
                {
                    imageInDesignerOnly.Dispose();
                    imageInDesignerOnly = null;
                }
                imageInDesignerOnly = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageInDesignerOnly"));
            }
        }

        protected virtual bool ShouldSerializeImageInDesignerOnly()
        {
            return imageInDesignerOnly != null;
        }

        private bool useColorKey;

        internal bool GetUseColorKey()
        {
            return useColorKey;
        }

        internal void SetUseColorKey(bool value)
        {
            // The event fires only on a real change, so setting the same value twice raises
            // nothing.
            if (useColorKey != value)
            {
                useColorKey = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UseColorKey"));
            }
        }

        internal virtual bool ShouldSerializeUseColorKey()
        {
            return this.useColorKey;
        }

        private Size size;
        public Size Size
        {
            get
            {
                // In the designer the size of the design bitmap is returned. On the device it is
                // the cached size, which stays Size.Empty until a load succeeds.
                if (IsDesignMode == true && ImageInDesignerOnly != null)
                {
                    return ImageInDesignerOnly.Size;
                }
                else
                {
                    return size;
                }
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        protected virtual bool ShouldSerializeName()
        {
            return (name != null && !name.Equals(string.Empty));
        }

        #endregion Properties

        #region Construction

        public PngImage()
        {
        }

        /// <summary>
        /// Both images are released only on an explicit Dispose (disposing true), and each field is
        /// nulled so a second call does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.image != null)
                {
                    this.image.Dispose();
                    this.image = null;
                }

                if (this.imageInDesignerOnly != null)
                {
                    imageInDesignerOnly.Dispose();
                    imageInDesignerOnly = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion Construction

        #region Helpers

        /// <summary>
        /// True on every platform except Windows CE, so a desktop run behaves like the designer and
        /// never loads the file or resource sources.
        /// </summary>
        protected bool IsDesignMode
        {
            get { return Environment.OSVersion.Platform == PlatformID.WinCE ? false : true; }
        }

        /// <summary>
        /// Calculates the current path 
        /// </summary>
        private string GetOwnPath()
        {
            Assembly execAssembly = Assembly.GetExecutingAssembly();
            // Same CodeBase directory that ImageFromFile uses to build its path.
            return Path.GetDirectoryName(execAssembly.GetName().CodeBase);
        }

        /// <summary>
        /// Read width and height of an png file in the WM-Format
        /// </summary>
        private Size CalcSizeofPng(string fName)
        {
            // The name is tried as given first, then relative to the assembly directory. If
            // neither file exists the result is Size.Empty (0 by 0).
            string pngName = fName;
            bool exist = File.Exists(pngName);
            if (!exist)
            {
                pngName = Path.Combine(GetOwnPath(), fName);
                exist = File.Exists(pngName);
            }
            if (!exist) { return Size.Empty; }
            // The Bitmap is disposed by the using block, so the file is not kept open once the
            // dimensions are read.
            using (Bitmap bm = new Bitmap(pngName))
            {
                return new Size(bm.Width, bm.Height);
            }
        }

        /// <summary>
        /// Laden png image from Assembly ressource 
        /// </summary>
        public void LoadImageFromAssembly(Assembly anAssembly, string aResourceName)
        {
            // A null assembly or an empty name returns at once and keeps the current image.
            if ((anAssembly == null) || (aResourceName == null) || (aResourceName.Length == 0))
            {
                return;
            }

            // The old image is disposed before the platform check, so a call in the designer
            // leaves no native image at all.
            if (this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }

            if (this.IsDesignMode == false)
            {
                try
                {
                    SetNativeImage(NativeImage.FromAssembly(anAssembly, aResourceName));
                    size = new System.Drawing.Size(GetNativeImage().GetSize().Width, GetNativeImage().GetSize().Height);
                }
                catch (Exception)
                {
                    // Unlike the property setters, this method throws on failure. The inner
                    // exception's details are dropped.
                    throw new Exception("Failed to load " + aResourceName +
                        ". Embedded ressource seems to be no valid png file.");
                }
            }

        }

        /// <summary>
        /// Load png image from a Byte Array
        /// </summary>
        public void LoadImageFromArray(byte[] aData)
        {
            // Only null is ignored. An empty array reaches FromBytes, fails to decode and ends in
            // the exception below.
            if (aData == null)
            {
                return;
            }

            if (this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }

            if (this.IsDesignMode == false)
            {
                try
                {
                    SetNativeImage(NativeImage.FromBytes(aData));
                    this.size = new System.Drawing.Size(GetNativeImage().GetSize().Width, GetNativeImage().GetSize().Height);
                }
                catch (Exception ex)
                {
                    // The inner message is appended with no separator.
                    throw new Exception("Failed to load .png. File is no valid png file." + ex.Message);
                }
            }
        }

        #endregion Helpers

        #region Methods

        /// <summary>
        /// Draws the Png Image 
        /// </summary>
        public void Draw(Graphics aGr, System.Drawing.Rectangle aDestRect)
        {
            if (aGr == null)
            {
                return;
            }

            // Precedence: the design bitmap in the designer, then the native library for a file
            // that exists, then the decoded NativeImage.
            if (IsDesignMode)
            {
                if (ImageInDesignerOnly == null)
                {
                    return;
                }

                System.Drawing.Rectangle source = new System.Drawing.Rectangle(0, 0, ImageInDesignerOnly.Width, ImageInDesignerOnly.Height);
                aGr.DrawImage(ImageInDesignerOnly, aDestRect, source, GraphicsUnit.Pixel);
                return;
            }

            // The native path is taken only when the file exists under AppPaths.GetAppDirectory.
            // It draws at the destination's top-left corner at the PNG's own size, ignoring the
            // rectangle's width and height.
            if (WinCESettings.UsePngLibrary && imageFromFile != null && imageFromFile != string.Empty &&
                File.Exists(AppPaths.GetAppDirectory() + "\\" + imageFromFile))
            {
                string pngPath = AppPaths.GetAppDirectory() + "\\" + imageFromFile;
                PngNativeRenderer.DrawPngFile(aGr, pngPath, aDestRect.X, aDestRect.Y);
                return;
            }
           
                // Nothing loaded, for example after a failed load, so drawing does nothing.
                if (GetNativeImage() == null)
                {
                    return;
                }

                System.Drawing.Rectangle dest = new System.Drawing.Rectangle(aDestRect.X, aDestRect.Y, aDestRect.Width + aDestRect.X, aDestRect.Height + aDestRect.Y);
                GetNativeImage().Draw(aGr, dest);
           
        }
        #endregion Methods
    }
}
