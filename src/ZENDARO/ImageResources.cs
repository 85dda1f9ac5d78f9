/*
 * Gives access to this assembly's embedded resources. The ResourceManager is created lazily on
 * first use, with a base name from Strings.gw. The two bitmap getters fetch named objects through
 * it for the culture set by SetCulture.
 */
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
internal sealed class ImageResources
{
	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(ImageResources.resourceManager, null))
		{
			ResourceManager manager = new ResourceManager(Strings.gw(1870724116), typeof(ImageResources).Assembly);
			ImageResources.resourceManager = manager;
		}
		return ImageResources.resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return ImageResources.resourceCulture;
	}

	internal static void SetCulture(CultureInfo culture)
	{
		ImageResources.resourceCulture = culture;
	}

	internal static Bitmap GetBitmapResourceFirst()
	{
		// A null culture, the default, makes ResourceManager use the current UI culture. The
		// object is cast to Bitmap, so a resource of another type throws InvalidCastException.
		object @object = ImageResources.GetResourceManager().GetObject(Strings.gw(1870724312), ImageResources.resourceCulture);
		return (Bitmap)@object;
	}

	internal static Bitmap GetBitmapResourceSecond()
	{
		object @object = ImageResources.GetResourceManager().GetObject(Strings.gw(1870724296), ImageResources.resourceCulture);
		return (Bitmap)@object;
	}
}
