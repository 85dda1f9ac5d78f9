// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its caller: 049 TImageButton (EvreRex.TransparentControls).
namespace EvreRex.TransparentControls
{
    internal static class p
    {
        public static string cf(int key)
        {
            return key.ToString();
        }
    }
}
