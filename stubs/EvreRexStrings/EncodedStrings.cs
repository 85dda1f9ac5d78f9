// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its callers: 057 TextWrapper and ResourceText (global, now EvreRex.TextViewerInternals; they import
// EvreRex.TextViewer).
namespace EvreRex.TextViewer
{
    internal static class EncodedStrings
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }
}
