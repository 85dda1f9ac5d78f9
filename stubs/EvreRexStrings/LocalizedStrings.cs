// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its caller: 038 SerialCrypto (global namespace).
internal static class LocalizedStrings
{
    public static string br(int key)
    {
        return key.ToString();
    }
}
