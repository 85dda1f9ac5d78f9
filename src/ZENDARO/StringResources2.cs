/*
 * Creates one ResourceManager over this assembly on first use, with a base name read from
 * StringResources. GetText looks up a single string through it, in the culture set with
 * SetCulture.
 */
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
internal sealed class StringResources2
{
	private static ResourceManager resourceManager;

	private static CultureInfo culture;

	internal StringResources2()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		// Built on first use and reused for later calls.
		if (object.ReferenceEquals(resourceManager, null))
		{
			ResourceManager manager = new ResourceManager(StringResources.GetString(1828097436), typeof(StringResources2).Assembly);
			resourceManager = manager;
		}
		return resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return culture;
	}

	internal static void SetCulture(CultureInfo value)
	{
		culture = value;
	}

	internal static string GetText()
	{
		// While no culture has been set, the null culture makes ResourceManager use the current UI
		// culture.
		return GetResourceManager().GetString(StringResources.GetString(1828097464), culture);
	}
}
