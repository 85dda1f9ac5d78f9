/*
 * Lazily builds one shared ResourceManager over this assembly and looks up a single string with
 * it, in a culture that callers set through static accessors.
 */
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using EvreRex.TextViewer;

namespace EvreRex.TextViewerInternals;

[DebuggerNonUserCode]
internal sealed class ResourceText
{
	private static ResourceManager manager;
	private static CultureInfo culture;
	internal ResourceText() {
	}
	internal static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(manager, null))
		{
			ResourceManager resourceManager = new ResourceManager(EncodedStrings.Get(-236461756), typeof(ResourceText).Assembly);
			manager = resourceManager;
		}
		return manager;
	}
	internal static CultureInfo GetCulture()
	{
		return culture;
	}
	internal static void SetCulture(CultureInfo value)
	{
		culture = value;
	}
	internal static string GetString2()
	{
		// A null culture, the default until SetCulture is called, makes ResourceManager use the
		// current UI culture.
		return GetResourceManager().GetString(EncodedStrings.Get(-236461792), culture);
	}
}
