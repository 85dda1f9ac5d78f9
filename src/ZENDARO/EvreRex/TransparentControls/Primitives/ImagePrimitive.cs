using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using EvreRex.Common;

namespace EvreRex.TransparentControls.Primitives
{
  /// <summary>
  /// Draws an optional image into its bounds. It owns the loaded image and releases it on Dispose.
  /// </summary>
  public class ImagePrimitive : PrimitiveBase, IDisposable
  {
    #region Constructors

    public ImagePrimitive()
      : base()
    {      
    }

    #endregion


    #region Image

    private PngImage _pngImage;

    [Category("Image")]
    [Description("Specifies the filling image by file name.")]
    [Browsable(true)]
    [EditorAttribute("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
      "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public string ImageFromFile
    {
      get
      {
        if (_pngImage != null)
          return _pngImage.ImageFromFile;
        else
          return String.Empty;
      }
      // The old image is always released first, so a null or empty value leaves no image. Changed
      // is raised even when the value is unchanged.
      set
      {
        // Dispose the previous image.
        if (_pngImage != null)
        {
          _pngImage.Dispose();
          _pngImage = null;
        }
        // Load the new image.
        if (!String.IsNullOrEmpty(value))
        {
          // ImageFromFile and ImageFromResx share one image, so setting either one replaces what
          // the other loaded.
          _pngImage = new PngImage();
          _pngImage.ImageFromFile = value;
        }
        // Notify the change.
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Required to support designer's Reset() context menu.
    /// </summary>
    protected virtual bool ShouldSerializeImageFromFile()
    {
      // Written only while an image is loaded. An empty value means no image.
      return !String.IsNullOrEmpty(ImageFromFile);
    }

    /// <summary>
    /// Required to support designer's Reset() context menu.
    /// </summary>
    protected virtual void ResetImageFromFile()
    {
      ImageFromFile = String.Empty;
    }


    [Category("Image")]
    [Description("Specifies the filling image by resource name.")]
    [Browsable(true)]
    [EditorAttribute("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
      "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public string ImageFromResx
    {
      get
      {
        if (_pngImage != null)
          return _pngImage.ImageFromResx;
        else
          return String.Empty;
      }
      set
      {
        // Dispose the previous image.
        if (_pngImage != null)
        {
          _pngImage.Dispose();
          _pngImage = null;
        }
        // Load the new image.
        if (!String.IsNullOrEmpty(value))
        {
          _pngImage = new PngImage();
          // The resource is looked up in the assembly that called this setter.
          _pngImage.SetImageFromResx(Assembly.GetCallingAssembly(), value);
        }
        // Notify the change.
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Required to support designer's Reset() context menu.
    /// </summary>
    protected virtual bool ShouldSerializeImageFromResx()
    {
      // Written only while an image is loaded. An empty value means no image.
      return !String.IsNullOrEmpty(ImageFromResx);
    }

    /// <summary>
    /// Required to support designer's Reset() context menu.
    /// </summary>
    protected virtual void ResetImageFromResx()
    {
      ImageFromResx = String.Empty;
    }

    #endregion


    #region Drawing

    protected override void DrawContent(Graphics graphics, Color color, Rectangle myGfxBounds)
    {
      // The color parameter is not used. Nothing is drawn while no image is loaded.
      if (_pngImage != null)
        _pngImage.Draw(graphics, myGfxBounds);
    }

    #endregion


    #region IDisposable Members

    //Implement IDisposable.
    //Do not make this method virtual.
    //A derived class should not be able to override this method.
    public void Dispose()
    {
      Dispose(true);
      // Take yourself off the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the runtime 
    // from inside the finalizer and you should not reference other objects.
    // Only unmanaged resources can be disposed.
    protected virtual void Dispose(bool disposing)
    {
      if (_bDisposed == false)
      {
        // The image is touched only when disposing is true. From the finalizer, the managed image
        // is not referenced.
        if (disposing == true)
        {
          if (_pngImage != null)
          {
            _pngImage.Dispose();
            _pngImage = null;
          }
        }
        // Set in both paths, so a second Dispose does nothing.
        _bDisposed = true;
      }
    }

    //Use C# destructor syntax for finalization code.
    //This destructor will run only if the Dispose method 
    //does not get called.
    //It gives your base class the opportunity to finalize.
    //Do not provide destructors in types derived from this class.
    ~ImagePrimitive()
    {
      // Do not re-create Dispose clean-up code here.
      // Calling Dispose(false) is optimal in terms of
      // readability and maintainability.
      Dispose(false);
    }

    #region Dispose Pattern

    // Track whether Dispose has been called.
    private bool _bDisposed = false;

    #endregion


    #endregion

  } // of class ImagePrimitive
} // namespace
