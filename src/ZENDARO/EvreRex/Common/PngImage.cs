using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using EvreRex.Common.Environment;
using EvreRex.Common.Properties;

namespace EvreRex.Common
{
   /// <summary>
   /// Wrapper class for Image optimized for *.png images (usually handles
   /// files with transparency well).
   /// </summary>
   [DesignTimeVisible(false),
   ToolboxItem(false)]
   public class PngImage : Component, INotifyPropertyChanged
   {
      #region Member fields

      //to indicate that this object is being disposed:
      private bool isDisposing = false;

      //image actually used in drawing:
      private Image image = null;

      // whether to exclude from alpha channel usage
      private bool useColorKey = false;

      //imageFromFile:
      private string filePath = string.Empty;
      //resxName:
      private string resxName = string.Empty;

      // whether to use decode on drawing mode
      private bool decodeOnDrawing = false;

      //size:
      private Size imageSize = Size.Empty;

      /// <summary>
      /// Fixed at construction and never re-evaluated. Every designer/runtime branch in this class
      /// follows it.
      /// </summary>
      private bool isIDE = false;

      //imageName:
      private string imageName = string.Empty;

      //image shown in the designer only:
      private Bitmap imageInDesigner = null;

      #endregion

      #region Constructor

      /// <summary>
      /// The only constructor, which initializes the internal state variables
      /// </summary>
      public PngImage()
      {
         isDisposing = false;
         // The designer branch is chosen when the host process name contains "Designer".
         // IsDesignerMode only returns this value.
         isIDE = Process.GetCurrentProcess().ProcessName.Contains("Designer");
      }
      #endregion

      #region Public props

      /// <summary>
      /// Gets or sets whether to exclude alpha channel elements from the image 
      /// (to exclude transparency). Now become obsolete, as all GDI+ methods are transparent-png aware.
      /// </summary>
      [Obsolete("Please remove this line from code, transparent PNG-s are supported, no color key needed.")]
      public bool UseColorKey
      {
         get
         {
            return useColorKey;
         }
         set
         {
            if (useColorKey != value)
            {
               useColorKey = value;
               OnPropertyChanged(new PropertyChangedEventArgs("UseColorKey"));
            }
         }
      }

      /// <summary>
      /// Determines whether the UseColorKey property should be persisted
      /// </summary>
      /// <returns>false, as default value is false and it should not be persisted.</returns>
      protected virtual bool ShouldSerializeUseColorKey()
      {
         // UseColorKey is never persisted, whatever its value.
         return false;
      }

      /// <summary>
      /// Resets UseColorKey property to its default value
      /// </summary>
      protected virtual void ResetUseColorKey()
      {
         this.UseColorKey = false;
      }


      /// <summary>
      /// Gets or sets assembly resource name
      /// </summary>
      [Description("Sets the current image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest."),
      Browsable(true),
      Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(System.Drawing.Design.UITypeEditor)),
      Category("Image"),
      DefaultValue(typeof(string), "")]
      public string ImageFromResx
      {
         get
         {
            return resxName ?? string.Empty;
         }
         set
         {
            // The two source properties are exclusive: setting one clears the other. An empty
            // value only clears the names; the loaded image stays as it is and no event is raised.
            filePath = string.Empty;
            resxName = value;
            if (!string.IsNullOrEmpty(value))
            {
               // The resource is looked up in the assembly that calls this setter.
               LoadImageFromAssembly(Assembly.GetCallingAssembly(), value);
               OnPropertyChanged(new PropertyChangedEventArgs("ImageFromResx"));
            }
         }
      }

      /// <summary>
      /// Determines whether the ImageFromResx property should be persisted
      /// </summary>
      /// <returns>true when ImageFromResx is not empty, otherwise false.</returns>
      protected virtual bool ShouldSerializeImageFromResx()
      {
         return !string.IsNullOrEmpty(ImageFromResx);
      }

      /// <summary>
      /// Resets ImageFromResx property to its default value
      /// </summary>
      protected virtual void ResetImageFromResx()
      {
         this.ImageFromResx = string.Empty;
      }


      /// <summary>
      /// Gets or sets the image path
      /// </summary>
      [DefaultValue(typeof(string), ""),
      Category("Image"),
      Browsable(true),
      Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(System.Drawing.Design.UITypeEditor)),
      Description("Sets the current image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
      public string ImageFromFile
      {
         get
         {
            return filePath ?? string.Empty;
         }
         set
         {
            resxName = string.Empty;
            filePath = value;
            if (!string.IsNullOrEmpty(value))
            {
               // At runtime a relative path is resolved against the application path. In the
               // designer only the file name part is used.
               LoadImageFromFile(value);
               OnPropertyChanged(new PropertyChangedEventArgs("ImageFromFile"));
            }
         }
      }

      /// <summary>
      /// Determines whether the ImageFromFile property should be persisted
      /// </summary>
      /// <returns>true when ImageFromFile is not empty, otherwise false.</returns>
      protected virtual bool ShouldSerializeImageFromFile()
      {
         return !string.IsNullOrEmpty(ImageFromFile);
      }

      /// <summary>
      /// Resets ImageFromFile property to its default value
      /// </summary>
      protected virtual void ResetImageFromFile()
      {
         this.ImageFromFile = string.Empty;
      }


      /// <summary>
      /// Loads an image from the specified path on disk.
      /// </summary>
      /// <param name="fileName">A file path, either fully qualified or relative to the application directory.</param>
      public void LoadImageFromFile(string fileName)
      {
         // The runtime image is released before loading, so a failed load leaves no image rather
         // than the previous one.
         SecureFree();

         //Design mode desired:
         if (IsDesignerMode())
         {
            string justTheFileNameWithExtension = string.Empty;
            try
            {
               // Path.GetFileName throws on invalid path characters. That failure is rethrown with
               // the localized message, keeping the original as inner exception.
               justTheFileNameWithExtension = Path.GetFileName(fileName);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageFromFileOrUrlErr, ex);
            }
            if (string.IsNullOrEmpty(justTheFileNameWithExtension))
               throw new Exception(Resources.LoadImageFromFileInvalidPath);

            bool successfulLoadFromIDEDirectImageFilename = false;

            // GetDirectFileName is called outside any try block here, so its failures propagate
            // unwrapped.
            string directImageFilePath = GetDirectFileName(justTheFileNameWithExtension);
            if (!string.IsNullOrEmpty(directImageFilePath) && File.Exists(directImageFilePath))
            {
               try
               {
                  ImageInDesignerOnly = new Bitmap(directImageFilePath);
                  successfulLoadFromIDEDirectImageFilename = true;
               }
               catch
               {
                  successfulLoadFromIDEDirectImageFilename = false;
               }
            }

            if (!successfulLoadFromIDEDirectImageFilename)
               throw new Exception(Resources.PngImageNotFoundErr1 + directImageFilePath + Resources.PngImageNotFoundErr2);
         }
         else //deployed, use direct image loading:
         {
            string fullPath = PathForFile(fileName);
            try
            {
               // Image.FromFile keeps the file open until the image is disposed. That happens on
               // the next load or on Dispose.
               image = Image.FromFile(fullPath);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageCannotLoadErr, ex);
            }
         }

      }

      /// <summary>
      /// Sets the image from the Resx of the specified assembly
      /// </summary>
      /// <param name="callingAssembly"></param>
      /// <param name="resourceName"></param>
      public virtual void SetImageFromResx(Assembly callingAssembly, string resourceName)
      {
         this.LoadImageFromAssembly(callingAssembly, resourceName);
      }

      /// <summary>
      /// Loads an embedded resource from the given assembly.
      /// </summary>
      /// <param name="resourceAssembly"></param>
      /// <param name="resourceName"></param>
      public void LoadImageFromAssembly(Assembly resourceAssembly, string resourceName)
      {
         // Also releases the runtime image. The names are set even if the load below fails.
         SecureFree();
         filePath = string.Empty;
         resxName = resourceName;

         //Design mode desired:
         if (IsDesignerMode())
         {
            string directFileName = string.Empty;

            bool successfulLoadFromIDEDirectImageFilename = false;
            bool extensionExclusionOccurred = false;
            try
            {
               // Any exception from the reflection lookup counts the same as a missing file and
               // leads to the manifest-resource fallback.
               directFileName = GetDirectFileName(resourceName);
            }
            catch
            {
               extensionExclusionOccurred = true;
            }
            if (!extensionExclusionOccurred)
            {
               // A file that exists but fails to decode does not fall back to the manifest
               // resource; it ends in the exception below.
               if (File.Exists(directFileName))
               {
                  try
                  {
                     ImageInDesignerOnly = new Bitmap(directFileName);
                     successfulLoadFromIDEDirectImageFilename = true;
                  }
                  catch
                  {
                     successfulLoadFromIDEDirectImageFilename = false;
                  }
               }
               else
                  extensionExclusionOccurred = true;
            }

            string resName = string.Empty;
            if (extensionExclusionOccurred && !successfulLoadFromIDEDirectImageFilename)
            {
               try
               {
                  resName = this.GetResxName(resourceAssembly, resourceName);
                  // GetResxName does not throw when nothing matches; it returns the name
                  // unchanged. Success here therefore only means a name was produced. Whether the
                  // resource exists is decided when the stream is opened below.
                  successfulLoadFromIDEDirectImageFilename = true;
               }
               catch
               {
                  successfulLoadFromIDEDirectImageFilename = false;
               }
            }

            if (successfulLoadFromIDEDirectImageFilename && !string.IsNullOrEmpty(resName))
               if (resourceAssembly != null)
                  try
                  {
                     // For an unknown name the stream is null and the Bitmap constructor rejects
                     // it, which lands in the catch.
                     System.IO.Stream st = resourceAssembly.GetManifestResourceStream(resName);
                     ImageInDesignerOnly = new Bitmap(st);
                  }
                  catch
                  {
                     successfulLoadFromIDEDirectImageFilename = false;
                  }
            if (!successfulLoadFromIDEDirectImageFilename)
               throw new Exception(Resources.PngImageNotFoundByResxNameErr + resourceName + Resources.PngImageNotFoundByResxNameErrMid + resourceAssembly.FullName + Resources.PngImageNotFoundByResxNameErrEnd);
         }
         else
         {
            string thisResName;
            try
            {
               // Every failure here, including an unknown resource name, is reported as one
               // wrapped exception with the original as inner exception.
               thisResName = this.GetResxName(resourceAssembly, resourceName);
               System.IO.Stream stream = resourceAssembly.GetManifestResourceStream(thisResName);
               try
               {
                  image = Image.FromStream(stream);
               }
               finally
               {
                  if (stream != null)
                     ((IDisposable)stream).Dispose();
               }
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageCannotLoadResxNameErr, ex);
            }
         }
      }

      /// <summary>
      /// Loads an embedded resource from the given array.
      /// </summary>
      /// <param name="sourceByteArray"></param>
      public void LoadImageFromArray(byte[] sourceByteArray)
      {
         SecureFree();

         // In the designer only the preview bitmap is set; the runtime image stays null.
         if (IsDesignerMode())
         {
            try
            {
               // A null array makes the MemoryStream constructor throw, which is wrapped like any
               // decode failure.
               using (MemoryStream ms = new MemoryStream(sourceByteArray))
               {
                  this.imageInDesigner = new Bitmap(ms);
               }
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageCannotLoadByteArrayErr, ex);
            }
         }
         else
         {
            try
            {
               // The stream stays open for the lifetime of the image, as GDI+ requires.
               MemoryStream ms = new MemoryStream(sourceByteArray);
               image = Image.FromStream(ms);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageLoadByteArrayNotSupportedErr, ex);
            }
         }
      }

      /// <summary>
      /// Loads an embedded resource from the given System.IO.MemoryStream.     
      /// </summary>
      /// <param name="memoryStream">The source stream containing the image</param>
      public void LoadImageFromStream(System.IO.MemoryStream memoryStream)
      {
         // The stream belongs to the caller and is not disposed here.
         SecureFree();

         if (IsDesignerMode())
         {
            try
            {
               this.ImageInDesignerOnly = new Bitmap(memoryStream);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageCannotLoadMemoryStreamErr, ex);
            }

         }
         else
         {
            try
            {
               image = Image.FromStream(memoryStream);

            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageMemoryStreamNotSupportedErr, ex);
            }
         }
      }

      /// <summary>
      /// Draws the image to the provided Graphics.
      /// </summary>
      /// <param name="gfx">Graphics pane on which to draw</param>
      /// <param name="destinationRectangle">Destination rectangle to draw image</param>
      public void Draw(Graphics gfx, Rectangle destinationRectangle)
      {
         // In the designer the preview bitmap wins; if it is null, the runtime image is drawn
         // instead. With neither loaded, nothing is drawn and no exception is raised.
         if (IsDesignerMode() && this.ImageInDesignerOnly != null)
         {
            try
            {
               gfx.DrawImage(this.ImageInDesignerOnly, destinationRectangle);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageDrawAttemptErr, ex);
            }
         }
         else if (image != null)
         {
            try
            {
               gfx.DrawImage(image, destinationRectangle);
            }
            catch (Exception ex)
            {
               throw new Exception(Resources.PngImageDrawAttemptErr, ex);
            }
         }
      }

      /// <summary>
      /// Securely removes the underlying image pointer
      /// </summary>
      private void SecureFree()
      {
         // Releases only the runtime image. The preview bitmap is released by SecureFreeDesigner
         // or by the ImageInDesignerOnly setter.
         if (image != null)
         {
            image.Dispose();
            image = null;
         }
      }

      /// <summary>
      /// Gets or sets whether the image should be decoded on the fly, 
      /// right before drawing. 
      /// And storing in memory only in encoded form.
      /// </summary>
      [Category("Behavior"),
      Browsable(true),
      Description("Gets or sets whether the image should be decoded on the fly, right before drawing. " +
         "And storing in memory only in encoded form."),
      Obsolete("This functionality is not supported on desktop .NET frameworks.")]
      public bool DecodeOnDrawing
      {
         get
         {
            return decodeOnDrawing;
         }
         set
         {
            if (decodeOnDrawing != value)
            {
               decodeOnDrawing = value;
               OnPropertyChanged(new PropertyChangedEventArgs("DecodeOnDrawing"));
            }
         }
      }

      /// <summary>
      /// Determines whether the DecodeOnDrawing property should be persisted
      /// </summary>
      /// <returns>true when DecodeOnDrawing is set, otherwise false.</returns>
      protected virtual bool ShouldSerializeDecodeOnDrawing()
      {
         // Persisted only when true, matching the default of false.
         return this.DecodeOnDrawing;
      }

      /// <summary>
      /// Resets DecodeOnDrawing property to its default value
      /// </summary>
      protected virtual void ResetDecodeOnDrawing()
      {
         this.DecodeOnDrawing = false;
      }


      /// <summary>
      /// Gets the size of the image, or (0,0) if no image is loaded.
      /// </summary>
      [Browsable(false)]
      public Size Size
      {
         get
         {
            // Reports the size of whichever image the current mode draws, or Size.Empty when that
            // one is not loaded.
            if (!IsDesignerMode())
            {
               if (image != null)
                  return image.Size;
               return Size.Empty;
            }
            else
            {
               if (this.ImageInDesignerOnly != null)
                  return this.ImageInDesignerOnly.Size;
               return Size.Empty;
            }
         }
      }

      /// <summary>
      /// Determines whether the Size property should be persisted
      /// </summary>
      /// <returns>false, indicating Size should not be persisted.</returns>
      protected virtual bool ShouldSerializeSize()
      {
         return false;
      }


      [Description("Specifies the image's name."),
      Category("Design"),
      Browsable(true),
      DefaultValue(typeof(string), "")]
      public string Name
      {
         get
         {
            return imageName;
         }
         set
         {
            if (imageName != value)
            {
               imageName = value;
               OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }

         }
      }

      /// <summary>
      /// Determines whether the Name property should be persisted
      /// </summary>
      /// <returns>false, when name is empty or null, otherwise true.</returns>
      protected virtual bool ShouldSerializeName()
      {
         return !string.IsNullOrEmpty(this.imageName);
      }

      /// <summary>
      /// Resets Name property to its default value
      /// </summary>
      protected virtual void ResetName()
      {
         this.Name = string.Empty;
      }

      /// <summary>
      /// Safe instance release
      /// </summary>
      private void SecureFreeDesigner()
      {
         if (imageInDesigner != null)
         {
            imageInDesigner.Dispose();
            imageInDesigner = null;
         }
      }

      /// <summary>
      /// Gets or sets the designer-only image.
      /// </summary>
      [Category("Image"),
      Description("The Image that will display only in design time."),
      DesignOnly(true),
      Browsable(true)]
      public virtual Bitmap ImageInDesignerOnly
      {
         get
         {
            // Outside the designer this always reads null and writes are ignored, so preview
            // bitmaps never reach the deployed application.
            if (IsDesignerMode())
               return imageInDesigner;
            return null;
         }
         set
         {
            if (IsDesignerMode())
            {
               // The previous preview bitmap is disposed before replacement, so a bitmap assigned
               // here becomes owned by this component.
               if (this.imageInDesigner != null)
               {
                  imageInDesigner.Dispose();
                  imageInDesigner = null;
               }
               imageInDesigner = value;
               OnPropertyChanged(new PropertyChangedEventArgs("ImageInDesignerOnly"));
            }
         }
      }

      /// <summary>
      /// Determines whether the ImageInDesignerOnly property should be persisted
      /// </summary>
      /// <returns>false, ImageInDesignerOnly should not be persisted.</returns>
      protected virtual bool ShouldSerializeImageInDesignerOnly()
      {
         return false;
      }

      #endregion

      private bool IsDesignerMode()
      {
         return this.isIDE;
      }

      /// <summary>
      /// Gets the file path from the path, considering that the image might exist only in IDE
      /// </summary>
      /// <param name="myDir"></param>
      /// <returns></returns>
      private string GetDirectFileName(string myDir)
      {
         // System.Design is loaded by name and the method is found by reflection, so there is no
         // compile-time reference. A missing type or method gives a NullReferenceException. An
         // exception inside the method arrives as a TargetInvocationException.
         Assembly designerReference = Assembly.Load("System.Design");
         Type designerUtilityClass = designerReference.GetType("System.ComponentModel.Design.DesignerUtility");
         MethodInfo mainProc = designerUtilityClass.GetMethod("GetDirectFileName");
         return (string)mainProc.Invoke(null, new object[] { myDir });
      }

      /// <summary>
      /// Gets the full file path from name, taking machine- and application-wide specific route
      /// static
      /// </summary>
      /// <param name="fileName"></param>
      /// <returns></returns>
      private static string PathForFile(string fileName)
      {
         // Path.Combine returns fileName unchanged when it is already rooted.
         return Path.Combine(EnvironmentInformation.GetAppPath(), fileName);
      }

      /// <summary>
      /// Returns embedded resource name from its file path (i.e. path with dirs as with dots and one extension).
      /// </summary>
      /// <param name="resourceAssembly"></param>
      /// <param name="resourceName"></param>
      /// <returns></returns>
      private string GetResxName(Assembly resourceAssembly, string resourceName)
      {
         // An empty name or a null assembly yields an empty string.
         if (string.IsNullOrEmpty(resourceName) || resourceAssembly == null)
            return string.Empty;
         string[] resNames = resourceAssembly.GetManifestResourceNames();
         foreach (string res in resNames)
         {
            // An exact match wins before any partial match.
            if (res.Equals(resourceName))
               return resourceName;
            // A partial match must start the manifest name or follow a dot. So "logo.png" finds
            // "App.Images.logo.png" but not "App.Images.mylogo.png". Only the first occurrence in
            // each name is checked, and the first matching name in manifest order is returned.
            int resCodeIndex = res.IndexOf(resourceName);
            // The first clause short-circuits index 0, so res[resCodeIndex - 1] is only read when
            // the index is above 0; this order must be kept.
            if ((resCodeIndex > -1 && resCodeIndex == 0)
               || (resCodeIndex > -1 && res[resCodeIndex - 1] == '.'))
            {
               return res;
            }
         }
         // With no match the name is returned as given, and the caller's stream lookup decides.
         return resourceName;
      }

      #region IDisposable Section
      /// <summary>
      /// Disposes underlying images
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // When disposing is true, both images are released; base.Dispose then does the Component
         // cleanup.
         if (!this.isDisposing)
         {
            if (disposing)
            {
               // release designer image:
               SecureFreeDesigner();

               // free actually used bitmap:
               SecureFree();
            }

            // done through Component class
            base.Dispose(disposing);
         }
      }
      #endregion
   
      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
      {
         if (PropertyChanged != null)
            PropertyChanged(this, args);
      }

      #endregion

   }
}
