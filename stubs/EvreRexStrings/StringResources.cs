// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its callers: 043 TouchList item styles (namespace EvreRex).
namespace EvreRex
{
    internal static class StringResources
    {
        public static string LookupString(int key)
        {
            return key.ToString();
        }
    }
}
