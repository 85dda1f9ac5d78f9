using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Represents one entry of the icon storage. Every entry holds an image, loaded from a file or from a resource, and its caption.
/// </summary>
internal sealed class ImageItem : INotifyPropertyChanged, IDisposable
{
	#region === fields ==============================================================================
	/// <summary>
	/// Image loaded by SetFilePath, SetResourceName or LoadFromAssembly; it only gets filled on
	/// Windows CE, so on the desktop it stays null.
	/// </summary>
	private ImageWrapper _res;
	private string _filePath;
	private string _resourceName;
	private Bitmap _image;
	private string _caption;
	private bool _isChecked;
	#endregion === fields ===========================================================================

	/// <summary>
	/// Create new ImageItem instance.
	/// </summary>
	public ImageItem()
	{}

	#region === event handling ======================================================================
	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, e);
		}
	}

	/// <summary>
	/// Checked state of the item.
	/// </summary>
	public bool GetIsChecked()
	{
		return _isChecked;
	}

	public void SetIsChecked(bool value)
	{
		if (_isChecked != value)
		{
			_isChecked = value;
			// The event is raised under the name "ListenMouseEvents", not "IsChecked", so
			// listeners have to filter on that name. It only fires when the value really changes.
			OnPropertyChanged(new PropertyChangedEventArgs("ListenMouseEvents"));
		}
	}
	#endregion === event handling ===================================================================

	#region === properties ==========================================================================
	protected bool IsCheckedValue()
	{
		return _isChecked;
	}

	/// <summary>
	/// Loaded image resource.
	/// </summary>
	internal ImageWrapper GetLoadedResource()
	{
		return _res;
	}

	internal void SetLoadedResource(ImageWrapper value)
	{
		_res = value;
	}

	/// <summary>
	/// Name of the image file that is going to be loaded from the assets directory.
	/// </summary>
	public string GetFilePath()
	{
		return _filePath;
	}

	public void SetFilePath(string value)
	{
		_filePath = value;
		// The file is only loaded on Windows CE. On the desktop only the path is stored. An empty
		// string passes this check and gets added to the assets path.
		if (_filePath != null && !IsDesktopPlatform())
		{
			// CodeBase gives the folder of the executing assembly, and the assets directory name
			// is then added directly after it.
			string SourceAssemblyFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			string pathXML = SourceAssemblyFolder + Strings.ASSETS_DIRECTORY + value;
			SetLoadedResource(ImageWrapper.FromFile(pathXML));
		}
	}

	protected bool HasFilePath()
	{
		return _filePath != null && !string.Empty.Equals(_filePath);
	}

	/// <summary>
	/// Name of the image resource that is going to be loaded.
	/// </summary>
	public string GetResourceName()
	{
		return _resourceName;
	}

	public void SetResourceName(string value)
	{
		_resourceName = value;
		// A null name stores null and loads nothing. A failed load shows a warning box and keeps
		// the previous resource.
		if (!IsDesktopPlatform() && value != null)
		{
			try
			{
				// GetCallingAssembly gives the assembly of the caller of this setter, so the
				// resource must be embedded in the assembly that sets the name.
				Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
				SetLoadedResource(ImageWrapper.FromResource(assembly, _resourceName));
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(Strings.MSGERR_IMAGELOADED,
					Strings.MSGBOX_INFO,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxDefaultButton.Button1
					);
			}
		}
	}

	protected bool HasResourceName()
	{
		return _resourceName != null && !string.Empty.Equals(_resourceName);
	}

	/// <summary>
	/// Bitmap of the item. The previous bitmap is disposed when a new one is set.
	/// </summary>
	public Bitmap GetBitmap()
	{
		return _image;
	}

	public void SetBitmap(Bitmap value)
	{
		// The item owns its bitmap: setting a new one disposes the old one, even when the same
		// instance is passed in again.
		if (_image != null)
		{
			_image.Dispose();
			_image = null;
		}
		_image = value;
	}

	protected bool HasBitmap()
	{
		return _image != null;
	}

	/// <summary>
	/// Caption of the item.
	/// </summary>
	public string GetCaption()
	{
		return _caption;
	}

	public void SetCaption(string value)
	{
		_caption = value;
	}

	protected bool HasCaption()
	{
		return _caption != null && !string.Empty.Equals(_caption);
	}
	#endregion === properties =======================================================================

	#region === IDisposable Members ==========================================================
	/// <summary>
	/// Resource will be freed
	/// </summary>
	public void Dispose()
	{
		// Both the loaded resource and the bitmap are owned by the item and are released here. A
		// second call does nothing because the fields are set to null.
		if (_res != null)
		{
			_res.Dispose();
			_res = null;
		}

		if (_image != null)
		{
			_image.Dispose();
			_image = null;
		}
	}
	#endregion === IDisposable Members ==========

	/// <summary>
	/// True when the code does not run on Windows CE.
	/// </summary>
	protected bool IsDesktopPlatform()
	{
		return !(Environment.OSVersion.Platform == PlatformID.WinCE);
	}

	/// <summary>
	/// Loads the image from a resource of the given assembly.
	/// </summary>
	public void LoadFromAssembly(Assembly assembly, string resourceName)
	{
		if (assembly == null || resourceName == null || resourceName.Length == 0)
		{
			return;
		}

		// The old resource is disposed before loading, so if the load fails the item is left with
		// no resource at all.
		if (_res != null)
		{
			_res.Dispose();
			_res = null;
		}

		if (!IsDesktopPlatform())
		{
			try
			{
				SetLoadedResource(ImageWrapper.FromResource(assembly, resourceName));
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(Strings.MSGERR_RESOURCELOADED,
					Strings.MSGBOX_INFO,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxDefaultButton.Button1
					);
			}
		}
	}
}
