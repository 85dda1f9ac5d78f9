namespace EvreRex.TextViewer
{
    /// <summary>
    /// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
    /// here; the lookup answers the key's own text.
    /// </summary>
    internal static class EncodedStrings
    {
        internal static string Get(int key)
        {
            return key.ToString();
        }
    }
}
