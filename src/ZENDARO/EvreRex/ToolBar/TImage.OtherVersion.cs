using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Provides an easy interface to load images from Resources and files (PNG, BMP)
    /// </summary>
    public class TImage : Component, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public TImage()
        {
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <remarks>
        /// This method is vitual so that inheriting classes can new implementations.
        /// </remarks>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        private bool fUseColorKey = false;
        /// <summary>
        /// Set this to true if you wish to make part of the picture transparent.
        /// NB: this is a speed hit!
        /// </summary>
        public bool UseColorKey
        {
            get { return fUseColorKey; }
            set
            {
                if (fUseColorKey != value)
                {
                    fUseColorKey = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UseColorKey"));
                }
            }
        }
        /// <summary>
        /// Indicates whether UseColorKey differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeUseColorKey()
        {
            return fUseColorKey;
        }

        private ImageSource fImage;
        internal virtual ImageSource GetImageSource()
        {
            return fImage;
        }

        /// <summary>
        /// Every change to the image source raises "_ImageFromFile", whichever way the image was
        /// loaded.
        /// </summary>
        internal virtual void SetImageSource(ImageSource value)
        {
            fImage = value;
            OnPropertyChanged(new PropertyChangedEventArgs("_ImageFromFile"));
        }


        private string fImageFromFile;
        /// <summary>
        /// Set this for loading an image from file.
        /// </summary>
        public virtual string ImageFromFile
        {
            get
            {
                return fImageFromFile;
            }
            set
            {
                fImageFromFile = value;
                // File and resource sources are exclusive. Setting one clears the other's name.
                fImageFromResx = string.Empty;

                if (value == null || value.Length == 0)
                {
                    // An empty name disposes any loaded image. If nothing was loaded, execution
                    // falls through, and a null value skips loading while an empty one does not.
                    if (GetImageSource() != null)
                    {
                        GetImageSource().Dispose();
                        SetImageSource(null);
                        return;
                    }
                }

                if (fImageFromFile != null && !IsDesignMode)
                {
                    // The path is relative to the directory of the executing assembly, taken from
                    // its CodeBase.
                    string sLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                    string sFile = sLoc + "\\" + value;

                    if (!(File.Exists(sFile)))
                    {
                        MessageBox.Show("Cannot find requested file : \"" + fImageFromFile + "\"", "Error loading image", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // When the PNG library flag is on, nothing is loaded here, and the image
                    // source keeps its previous value.
                    if (!WinCESettings.UsePngLibrary)
                    {
                        try
                        {
                            // Without the PNG library, only .bmp files are accepted. The check
                            // ignores case.
                            if (Path.GetExtension(sFile).ToLower() != ".bmp")
                            {
                                MessageBox.Show("Cannot find requested file : \"" + fImageFromFile + "\"" + ". Library doesn't support loading PNG images from a file", "Error loading image", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return;
                            }
                            SetImageSource(ImageSource.FromFile(sFile));
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Cannot find requested file : \"" + fImageFromFile + "\"" + " or error has appeared", "Error loading image", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether ImageFromFile differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeImageFromFile()
        {
            return fImageFromFile != null && !fImageFromFile.Equals(string.Empty);
        }

        private string fImageFromResx;
        /// <summary>
        /// Use this for setting the resource name containing the image when it's embedded to the resx.
        /// </summary>
        public virtual string ImageFromResx
        {
            get
            {
                return fImageFromResx;
            }
            set
            {
                fImageFromResx = value;
                fImageFromFile = string.Empty;
                if (value == null || value.Length == 0)
                {
                    if (GetImageSource() != null)
                    {
                        GetImageSource().Dispose();
                        SetImageSource(null);
                        return;
                    }
                }
                if (!IsDesignMode && value != null)
                {
                    try
                    {


                        // Resources must be .bmp. An unrecognised extension shows a warning and
                        // leaves the image unchanged.
                        if (Path.GetExtension(fImageFromResx).ToLower() != ".bmp")
                        {
                            MessageBox.Show("Cannot find requested resource : \"" + fImageFromResx + "\"" + ". Library doesn't support loading PNG images from a resource embedded in an EXE or DLL", "Error loading image", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        // GetCallingAssembly names the assembly that called this setter, so the
                        // resource is looked up there rather than in this library.
                        Assembly calAss = Assembly.GetCallingAssembly();
                        SetImageSource(ImageSource.FromAssembly(calAss, fImageFromResx));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Cannot find requested resource : \"" + fImageFromResx + "\"" + " or error has appeared", "Error loading image", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether ImageFromResx differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeImageFromResx()
        {
            return fImageFromResx != null && !fImageFromResx.Equals(string.Empty);
        }

        private Bitmap fBitmapInDesigner;
        /// <summary>
        /// ImageInDesigner property is obsolete. Please use the ImageInDesignerOnly property. 
        /// That is not serialized in e.g. From1.Designer.cs. 
        /// </summary>
        [Obsolete("Please use the ImageInDesignerOnly property. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageInDesigner
        {
            get { return fImageInDesigner; }
            set
            {
                // The old bitmap is disposed before value is kept. Passing the same instance that
                // is already set would dispose it first.
                if (fBitmapInDesigner != null && fBitmapInDesigner != fImageInDesigner)
                {
                    fBitmapInDesigner.Dispose();
                    fBitmapInDesigner = null;
                }

                // Forwards to the newer property, which disposes the bitmap it held before.
                if (value != null)
                    ImageInDesignerOnly = value;


                fBitmapInDesigner = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageInDesigner"));
            }
        }
        /// <summary>
        /// Indicates whether ImageInDesigner differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeImageInDesigner()
        {
            return fBitmapInDesigner != null;
        }

        private Bitmap fImageInDesigner;
        /// <summary>
        /// This is the bitmap itself.
        /// In case loading the resx has failed for some reason you will see this image instead.
        /// </summary>
        public virtual Bitmap ImageInDesignerOnly
        {
            get { return fImageInDesigner; }
            set
            {
                // Disposes the previous bitmap. Assigning the same instance twice would leave a
                // disposed bitmap set.
                if (fImageInDesigner != null)
                {
                    fImageInDesigner.Dispose();
                    fImageInDesigner = null;
                }

                fImageInDesigner = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageInDesignerOnly"));
            }
        }
        /// <summary>
        /// Indicates whether ImageInDesignerOnly differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeImageInDesignerOnly()
        {
            return fImageInDesigner != null;
        }

        private string fName;
        /// <summary>
        /// Just a user-defined identifier to have a more convenient way to look up specific TImage objects
        /// </summary>
        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }
        /// <summary>
        /// Indicates whether Name differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeName()
        {
            return fName != null && !fName.Equals(string.Empty);
        }

        /// <summary>
        /// Releases all created resources
        /// </summary>
        public void Dispose()
        {
            if (fImage != null)
            {
                fImage.Dispose();
                fImage = null;
            }

            if (fBitmapInDesigner != null)
            {
                fBitmapInDesigner.Dispose();
                fBitmapInDesigner = null;
            }
            if (fImageInDesigner != null)
            {
                fImageInDesigner.Dispose();
                fImageInDesigner = null;
            }
        }

        /// <summary>
        /// Loades an image from an assembly
        /// </summary>
        /// <param name="anAssembly">Assembly where the resources are present.</param>
        /// <param name="aResourceName">Resource to load from the assembly resource.</param>
        public void LoadImageFromAssembly(Assembly anAssembly, string aResourceName)
        {
            if (anAssembly == null || aResourceName == null || aResourceName.Length == 0)
                return;

            if (fImage != null)
            {
                fImage.Dispose();
                fImage = null;
            }

            // Images load only on a Windows CE device. On any other platform the old image is
            // dropped and nothing replaces it.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                try
                {
                    fImage = ImageSource.FromAssembly(anAssembly, aResourceName);
                }
                catch (Exception)
                {
                    // The original exception is replaced, so its details are lost to the caller.
                    throw new Exception("Loading resource " + aResourceName + " is failed. Its name may be wrong");
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Returns true is the project is in the Design Mode
        /// </summary>
        protected bool IsDesignMode
        {
            get
            {
                // On any platform other than Windows CE, this treats the component as being in
                // design mode.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        private void LoadFromStream(MemoryStream aData)
        {
            if (aData == null)
                return;

            if (fImage != null)
            {
                fImage.Dispose();
                fImage = null;
            }

            if (!IsDesignMode)
            {
                try
                {
                    SetImageSource(ImageSource.FromByteStream(aData));
                }
                catch (Exception e)
                {
                    throw new Exception("Opening the stream failed. The error message: " + e.Message);
                }
            }
        }

        /// <summary>
        /// This should be used to load image data from a byte array.
        /// This is for instance used when getting image data from SQL DB.
        /// </summary>
        /// <param name="aData">BLOB data, e.g. the result of a DB query</param>
        public void LoadImageFromArray(byte[] aData)
        {
            if (aData == null)
                return;

            // The old image is disposed before loading. In design mode the source is left null
            // without raising a notification.
            if (fImage != null)
            {
                fImage.Dispose();
                fImage = null;
            }

            if (!IsDesignMode)
            {
                try
                {
                    // Goes through SetImageSource so that listeners receive a change notification.
                    SetImageSource(ImageSource.FromByteArray(aData));
                }
                catch (Exception e)
                {
                    throw new Exception("Opening the data failed. The error message: " + e.Message);
                }
            }
        }
    }
}
