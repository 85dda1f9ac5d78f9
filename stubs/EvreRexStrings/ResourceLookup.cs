// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its caller: 046 TabControl (EvreRex.ToolBar).
namespace EvreRex.ToolBar
{
    internal static class ResourceLookup
    {
        public static string ag(int key)
        {
            return key.ToString();
        }
    }
}
