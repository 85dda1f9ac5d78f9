// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its caller: 007 RoundTextBox (EvreRex.RoundTextBox).
namespace EvreRex.RoundTextBox
{
    internal static class StringLookup
    {
        public static string bv(int key)
        {
            return key.ToString();
        }
    }
}
