namespace EvreRex.Native053;

/// <summary>
/// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
/// here; the lookup answers the key's own text.
/// </summary>
internal static class StringTable
{
	internal static string GetString(int key)
	{
		return key.ToString();
	}

	internal static string vx(int key)
	{
		return key.ToString();
	}
}
